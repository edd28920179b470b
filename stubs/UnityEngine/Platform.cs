// Stands in for the engine's platform services: Application, Screen, Input, layers, caching,
// and the Android bridge classes (present so Android branches compile; never reached on a desktop).
using System;
using System.Collections.Generic;
using System.IO;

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
		/// <summary>
		/// Only logs the address; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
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

	public enum KeyCode { None = 0, Escape = 27 }

	// No keyboard here: no key is ever down.
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public struct LayerMask
	{
		static readonly List<string> names_ = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string layerName)
		{
			int i = names_.IndexOf(layerName);
			// An unknown name is added as a new layer while fewer than 32 exist, where Unity
			// returns -1.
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
