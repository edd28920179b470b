// Stands in for the engine's base Object: identity, names, null-after-destroy, Instantiate and Destroy.
using System;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }

	public class Object
	{
		static int nextId_;
		[NonSerialized] int id_ = ++nextId_;
		[NonSerialized] internal bool destroyed_;
		[NonSerialized] string name_ = "";

		public virtual string name { get { return name_; } set { name_ = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return id_; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed_; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && !this; }
		public override int GetHashCode() { return id_; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

		// Destroyed at the end of the frame (or of the next frame when called between frames).
		public static void Destroy(Object obj) { if (obj) Engine.QueueDestroy(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		/// <summary>
		/// Does nothing here; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		internal Object CloneObject()
		{
			Object o = (Object)MemberwiseClone();
			o.id_ = ++nextId_;
			return o;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard error with a level tag instead of to the Unity console and log.
		/// </summary>
		static void Write(string level, object message) { Console.Error.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception e) { Write("Exception", e.ToString().Replace('\n', ' ').Replace("\r", "")); }
	}
}
