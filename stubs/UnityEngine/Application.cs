// Stand-in for Unity's Application, Debug, PlayerPrefs, Screen, SystemInfo, Input and GUIUtility: values the host sets, logs to the console, no input.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41 }
	public enum LogType { Error, Warning, Log, Exception }
	public enum DeviceType { Handheld }
	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4, Landscape = 3 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static string dataPath { get { return EngineHost.DataPath; } }
		public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }
		/// <summary>
		/// Fixed here, while Unity reads both version and product name from the build's player
		/// settings.
		/// </summary>
		public static string version { get; } = "1.0.0";
		public static string productName { get; } = "Game";
		/// <summary>
		/// Always English here, whatever the device is set to; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Only logs, and the run goes on; a Unity player shuts down instead.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only logs the address; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }

		internal static void Log(LogType type, string condition, string stackTrace)
		{
			var handler = logMessageReceived;
			if (handler != null)
				handler(condition, stackTrace, type);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
		}

		static void Write(LogType type, object message, string stackTrace = "")
		{
			string text = message == null ? "Null" : message is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text + (string.IsNullOrEmpty(stackTrace) ? "" : "\n" + stackTrace));
			Application.Log(type, text, stackTrace ?? string.Empty);
		}
	}

	// Kept in memory for one run, as a fresh install would have them.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return s_values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return s_values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
		public static void Save() { }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 720 by 1280 portrait screen here; Unity reports the device's display.
		/// </summary>
		public static int width { get; } = 720;
		public static int height { get; } = 1280;
		public static float dpi { get; } = 320f;
		public static ScreenOrientation orientation { get; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed answers here; Unity reads these from the device.
		/// </summary>
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceName { get { return "localhost"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string deviceUniqueIdentifier { get; } = "00000000000000000000000000000000";
		public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
		public static int systemMemorySize { get { return 4096; } }
	}

	public enum KeyCode { Escape }

	// No screen is touched here: every query answers "no input".
	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = string.Empty;
	}
}
