using UnityEngine;

// 개발 중 인스펙터를 통해 조작할 목적으로 사용하는 스크립트다.
// 다른 스크립트에서는 사용하지 말것!
public class EditorSettingScript : MonoBehaviour
{
	public enum AssetBundle { Server, Local }
	/// <summary>
	/// Defaults to the server as the bundle source.
	/// </summary>
	public static AssetBundle BundleOption = AssetBundle.Server;
}
