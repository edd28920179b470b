// Stands in for the engine's Resources folder: text assets, view files (prefabs) and blank art placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> placeholders_ = new Dictionary<string, Object>();
		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			bool guessed = false;
			string f = Path.Combine(Root, path);
			bool view = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (view && File.Exists(f + ".prefab"))
			{
				GameObject go = ViewLoader.LoadAsset(path);
				return go == null || type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
				foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
					if (File.Exists(f + ext)) return new TextAsset(File.ReadAllBytes(f + ext)) { name = Path.GetFileName(path) };
			if (type == typeof(Object))
			{
				// No file: art is not shipped; sound under Audio/, a clip under an Animation/ folder, any other extension-less path is an image.
				if (Path.GetFileName(path).Contains(".")) return null;
				type = path.StartsWith("Audio/") ? typeof(AudioClip) : path.Contains("/Animation/") ? typeof(AnimationClip) : typeof(Texture2D);
				guessed = true;
			}
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(TextAsset))
			{
				Debug.LogWarning("Resources.Load: nothing at " + path + " for " + type.Name);
				return null;
			}
			string key = type.FullName + ":" + path;
			Object o;
			// Where Unity returns null for a missing asset, a blank instance of the type is made
			// and kept per type and path, so repeated loads give the same object until it is
			// destroyed.
			if (!placeholders_.TryGetValue(key, out o) || !o)
			{
				o = (Object)Activator.CreateInstance(type, true);
				o.name = Path.GetFileName(path);
				if (guessed && type == typeof(Texture2D)) Debug.LogWarning("Resources.Load: no file for " + path + "; a blank " + type.Name + " stands in");
				placeholders_[key] = o;
			}
			return o;
		}

		/// <summary>
		/// Unloads nothing here.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

	}

	public class TextAsset : Object
	{
		byte[] bytes_;
		public TextAsset() { bytes_ = new byte[0]; }
		internal TextAsset(byte[] bytes) { bytes_ = bytes; }
		public byte[] bytes { get { return bytes_; } }
		public string text { get { int k = bytes_.Length >= 3 && bytes_[0] == 0xEF && bytes_[1] == 0xBB && bytes_[2] == 0xBF ? 3 : 0; return System.Text.Encoding.UTF8.GetString(bytes_, k, bytes_.Length - k); } }
		public override string ToString() { return text; }
	}
}
