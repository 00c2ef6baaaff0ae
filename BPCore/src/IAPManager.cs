using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using PelbeLor.Library;

/// <summary>
/// Registers the store products with Unity IAP.
/// </summary>
public class IAPManager : TMonoSingleton<IAPManager>, IStoreListener
{
	public struct PurchasingData
	{
		public string productId;
		public ProductType type;
	}

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	public void SetProducts(List<PurchasingData> purchasingDataList)
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (var purchasingData in purchasingDataList)
		{
			builder.AddProduct(purchasingData.productId, purchasingData.type);
		}

		UnityPurchasing.Initialize(this, builder);
	}

	#region IStoreListener
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogWarning(string.Format("IAP initialize failed: {0}", error));
	}

	/// <summary>
	/// Nothing here grants a purchase, so it is left pending and the store offers it again on the
	/// next start.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		return PurchaseProcessingResult.Pending;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.LogWarning(string.Format("IAP purchase failed: {0}", reason));
	}
	#endregion
}
