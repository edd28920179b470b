// Stands in for the engine's GameObject: components, activation, lookups by name/tag, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components_ = new List<Component>();
		[NonSerialized] Transform transform_;
		[NonSerialized] internal bool activeSelf_ = true;
		[NonSerialized] internal bool dying_;
		[NonSerialized] internal bool asset_; // a prefab asset (or a tree being built): not in the scene, no life cycle

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			asset_ = asset;
			transform_ = new Transform();
			transform_.gameObject_ = this;
			components_.Add(transform_);
			if (!asset) Engine.roots_.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transform_; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform_; t != null; t = t.parent_)
					if (!t.gameObject_.activeSelf_) return false;
				return !destroyed_;
			}
		}
		internal bool alive { get { return !asset_ && activeInHierarchy; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelf_ == value || destroyed_) return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			if (asset_) return;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		// ---- components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("AddComponent: no component type " + className); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform_;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null && !rc.m_Type0.IsAbstract) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject_ = this;
			components_.Add(c);
			if (c is MonoBehaviour mb && alive) Engine.Awaken(mb);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components_) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in components_) if (type.IsInstanceOfType(c)) return c; return null; }

		public T GetComponentInChildren<T>() { T[] a = GetComponentsInChildren<T>(false); return a.Length > 0 ? a[0] : default(T); }
		public T GetComponentInChildren<T>(bool includeInactive) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			foreach (GameObject g in Walk(includeInactive)) foreach (Component c in g.components_) if (c is T t) l.Add(t);
			return l.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			// Parents are searched whether or not they are active, unlike Unity's
			// GetComponentInParent, which by default returns only components on active
			// GameObjects.
			for (Transform t = transform_; t != null; t = t.parent_) { T c = t.gameObject_.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}

		// Pre-order walk of this object and its descendants (active ones only unless includeInactive).
		internal IEnumerable<GameObject> Walk(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			Stack<Transform> st = new Stack<Transform>();
			st.Push(transform_);
			while (st.Count > 0)
			{
				Transform t = st.Pop();
				if (!includeInactive && !t.gameObject_.activeSelf_) continue;
				yield return t.gameObject_;
				for (int i = t.children_.Count - 1; i >= 0; --i) st.Push(t.children_[i]);
			}
		}

		// ---- legacy accessors
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// ---- lookups among live objects
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Engine.AllLive())
			{
				if (!g.activeInHierarchy) continue;
				Transform t = g.transform_;
				int i = parts.Length - 1;
				for (; i >= 0 && t != null && t.gameObject_.name == parts[i]; --i) t = t.parent_;
				if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Any string matches as a tag and an unknown tag just gives null in this stub, unlike
			// Unity, which throws for a tag that is not defined in its tag list.
			foreach (GameObject g in Engine.AllLive()) if (g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}

		// ---- messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in new List<GameObject>(Walk(false))) any |= Engine.Send(g, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver on " + name);
		}
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = transform_; t != null; t = t.parent_) any |= Engine.Send(t.gameObject_, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver on " + name);
		}
	}
}
