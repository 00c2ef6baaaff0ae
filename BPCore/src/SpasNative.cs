using System;
using UnityEngine;

namespace PelbeLor.Native
{
	/// <summary>
	/// Bridge to the device's native side. Requests go out to the Android plugin, which answers by
	/// sending a message to this object's callback methods; the answers arrive as events.
	/// </summary>
	public class SpasNative : MonoBehaviour
	{
		private const string m_kPluginClassName = "com.nativebridge.DeviceInfo";
		private const string m_kObjectName = "SpasNative";

		private static SpasNative s_instance;

		public Action<string> OnNetworkContryIsoEvent;
		public Action<string> OnSimCountryIsoEvent;
		public Action<string> OnDeviceCountryIsoEvent;

		public static SpasNative Instance
		{
			get { return s_instance; }
		}

		/// <summary>
		/// Creates the object the plugin answers to; it lives across scenes. A second call does
		/// nothing.
		/// </summary>
		public static void Init()
		{
			if (s_instance != null)
				return;

			GameObject go = new GameObject(m_kObjectName);
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<SpasNative>();
		}

		public void GetNetworkContryIso()
		{
			callPlugin("getNetworkCountryIso", "OnNetworkCountryIso");
		}

		public void GetSimCountryIso()
		{
			callPlugin("getSimCountryIso", "OnSimCountryIso");
		}

		public void GetDeviceCountryIso()
		{
			callPlugin("getDeviceCountryIso", "OnDeviceCountryIso");
		}

		private void callPlugin(string methodName, string callbackName)
		{
			if (Application.platform != RuntimePlatform.Android)
				return;

			using (AndroidJavaClass plugin = new AndroidJavaClass(m_kPluginClassName))
			{
				plugin.CallStatic(methodName, gameObject.name, callbackName);
			}
		}

		#region plugin callbacks
		void OnNetworkCountryIso(string code)
		{
			if (OnNetworkContryIsoEvent != null)
				OnNetworkContryIsoEvent(code);
		}

		void OnSimCountryIso(string code)
		{
			if (OnSimCountryIsoEvent != null)
				OnSimCountryIsoEvent(code);
		}

		void OnDeviceCountryIso(string code)
		{
			if (OnDeviceCountryIsoEvent != null)
				OnDeviceCountryIsoEvent(code);
		}
		#endregion
	}
}
