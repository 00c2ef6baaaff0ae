// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with no billing; initialization answers with a store that sells nothing.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum PurchaseProcessingResult
	{
		Pending
	}

	public enum PurchaseFailureReason
	{
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable
	}

	public class Product
	{
	}

	public class PurchaseEventArgs
	{
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
	}

	public interface IExtensionProvider
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return s_Instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly HashSet<string> m_ProductIds = new HashSet<string>();

		/// <summary>
		/// The module is ignored here, though Unity IAP builds its store from it.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			m_ProductIds.Add(id);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Calls the listener at once, inside this call; Unity IAP answers later, once the store
		/// replies.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.m_ProductIds.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			StandaloneStore store = new StandaloneStore();
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>
	/// The store behind UnityPurchasing here: no payment can be made, so it offers nothing to buy.
	/// </summary>
	internal class StandaloneStore : IStoreController, IExtensionProvider
	{
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}
