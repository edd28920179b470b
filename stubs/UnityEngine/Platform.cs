// Stands in for the engine's platform services: Application, PlayerPrefs, Screen, Input, layers, caching,
// and the Android bridge classes (present so Android branches compile; never reached on a desktop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				dir = Path.GetFullPath(dir).TrimEnd('/', '\\');
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void Quit() { Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	// Kept on disk as PlayerPrefs.json in the persistent data folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values_;
		static string file_;

		static Dictionary<string, JsonElement> Values()
		{
			string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			if (values_ == null || f != file_)
			{
				file_ = f;
				values_ = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(f)) : new Dictionary<string, JsonElement>();
			}
			return values_;
		}
		static void Set(string key, object v) { Values()[key] = JsonSerializer.SerializeToElement(v); Save(); }
		internal static void Reload() { values_ = null; }

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values().Remove(key)) Save(); }
		public static void DeleteAll() { Values().Clear(); Save(); }
		public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values())); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { JsonElement e; return Values().TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { JsonElement e; return Values().TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { JsonElement e; return Values().TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Home = 278, Menu = 319 }

	public static class Input
	{
		static readonly HashSet<KeyCode> down_ = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down_.Contains(key); }
		// For the Host: the key reads as pressed during the next frame only.
		public static void SetKeyDown(KeyCode key) { down_.Add(key); }
		internal static void EndFrame() { down_.Clear(); }
	}

	public struct LayerMask
	{
		static readonly List<string> names_ = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string layerName)
		{
			int i = names_.IndexOf(layerName);
			if (i < 0 && !string.IsNullOrEmpty(layerName) && names_.Count < 32) { names_.Add(layerName); i = names_.Count - 1; }
			return i;
		}
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("Android bridge: " + className); }
		public FieldType GetStatic<FieldType>(string fieldName) { throw new NotSupportedException(); }
		public void Call(string methodName, params object[] args) { throw new NotSupportedException(); }
		public void CallStatic(string methodName, params object[] args) { throw new NotSupportedException(); }
		public IntPtr GetRawObject() { throw new NotSupportedException(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
