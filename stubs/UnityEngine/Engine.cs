// Stands in for the engine's player loop: simulated time, life-cycle messages, invokes, destroy queue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return (float)Engine.delta_; } }
		public static float time { get { return (float)Engine.time_; } }
		public static int frameCount { get { return Engine.frameCount_; } }
		public static float timeScale { get; set; } = 1f;
	}

	// The entry the Host and tests drive: one call to Frame() runs one frame of 1/30 s simulated time.
	public static class Engine
	{
		public const float Step = 1f / 30f;
		internal static double time_, delta_ = Step;
		internal static int frameCount_;
		internal static bool inFrame_, endOfFrame_;
		internal static readonly List<GameObject> roots_ = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> pendingStart_ = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines_ = new List<Coroutine>();
		class Invocation { public MonoBehaviour owner; public string method; public double due; public float repeat; }
		static readonly List<Invocation> invokes_ = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue_ = new List<KeyValuePair<Object, double>>();

		public static IList<GameObject> Roots { get { return roots_.AsReadOnly(); } }
		public static bool QuitRequested { get; internal set; }

		public static void Frame()
		{
			inFrame_ = true; endOfFrame_ = false;
			frameCount_++;
			// Each frame advances simulated time by exactly Step times timeScale, which is 1/30 s
			// at scale 1, unlike Unity, where deltaTime follows the measured real frame time.
			delta_ = Step * Time.timeScale;
			time_ += delta_;
			WWW.Poll();
			RunStarts();
			// No FixedUpdate message is sent to any behaviour, and Rigidbody2D.Step runs once per
			// frame with the frame delta; Unity steps physics on its fixed timestep, possibly
			// several times or not at all in one frame, and calls FixedUpdate at each step.
			Rigidbody2D.Step((float)delta_);
			foreach (MonoBehaviour mb in behaviours_.ToArray())
				if (mb.started_ && mb.enabledState_ && !mb.destroyed_) Call(mb, "Update");
			RunInvokes();
			Coroutine.RunAll(false);
			foreach (MonoBehaviour mb in behaviours_.ToArray())
				if (mb.started_ && mb.enabledState_ && !mb.destroyed_) Call(mb, "LateUpdate");
			endOfFrame_ = true;
			Coroutine.RunAll(true);
			foreach (KeyValuePair<Object, double> kv in destroyQueue_.ToArray())
				if (kv.Value <= time_ + 1e-6) { destroyQueue_.Remove(kv); DestroyNow(kv.Key); }
			behaviours_.RemoveAll(b => b.destroyed_);
			coroutines_.RemoveAll(c => c.done_);
			inFrame_ = false; endOfFrame_ = false;
		}

		// ---- type lookup (view files, AddComponent(string))
		static readonly Dictionary<string, Type> types_ = new Dictionary<string, Type>();
		public static Type FindType(string name)
		{
			Type t;
			lock (types_)
			{
				if (types_.TryGetValue(name, out t)) return t;
				t = Search(name);
				if (t == null)
				{
					foreach (string f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					{
						try { AssemblyName an = AssemblyName.GetAssemblyName(f); bool loaded = false; foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) if (AssemblyName.ReferenceMatchesDefinition(a.GetName(), an)) loaded = true; if (!loaded) Assembly.Load(an); }
						catch (Exception) { }
					}
					t = Search(name);
				}
				if (t != null) types_[name] = t;
				return t;
			}
		}
		static Type Search(string name)
		{
			Type best = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type t = a.GetType(name, false);
				if (t != null) return t;
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type x in all)
					if (x != null && x.Name == name && (best == null || !typeof(Component).IsAssignableFrom(best) && typeof(Component).IsAssignableFrom(x))) best = x;
			}
			return best;
		}

		// ---- live objects
		internal static List<GameObject> AllLive()
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject r in roots_.ToArray()) l.AddRange(r.Walk(true));
			return l;
		}

		// ---- life cycle
		internal static void Awaken(MonoBehaviour mb)
		{
			mb.awoken_ = true;
			behaviours_.Add(mb);
			pendingStart_.Add(mb);
			Call(mb, "Awake");
			if (!mb.destroyed_ && mb.enabled_ && !mb.enabledState_ && mb.gameObject_.alive) { mb.enabledState_ = true; Call(mb, "OnEnable"); }
		}

		internal static void Activate(GameObject go)
		{
			foreach (GameObject g in new List<GameObject>(go.Walk(false)))
				foreach (Component c in g.components_.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed_ || !g.alive) continue;
					if (!mb.awoken_) Awaken(mb);
					else if (mb.enabled_ && !mb.enabledState_) { mb.enabledState_ = true; Call(mb, "OnEnable"); }
				}
		}

		internal static void Deactivate(GameObject go)
		{
			List<GameObject> l = new List<GameObject>();
			Stack<Transform> st = new Stack<Transform>();
			st.Push(go.transform);
			while (st.Count > 0)
			{
				Transform t = st.Pop();
				if (t.gameObject_ != go && !t.gameObject_.activeSelf_) continue;
				l.Add(t.gameObject_);
				for (int i = t.children_.Count - 1; i >= 0; --i) st.Push(t.children_[i]);
			}
			foreach (GameObject g in l)
				foreach (Component c in g.components_.ToArray())
					if (c is MonoBehaviour mb)
					{
						mb.StopAllCoroutines();
						if (mb.enabledState_) { mb.enabledState_ = false; Call(mb, "OnDisable"); }
					}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.gameObject_ == null || !mb.awoken_ || !mb.gameObject_.alive) return;
			if (mb.enabled_ && !mb.enabledState_) { mb.enabledState_ = true; Call(mb, "OnEnable"); }
			else if (!mb.enabled_ && mb.enabledState_) { mb.enabledState_ = false; Call(mb, "OnDisable"); }
		}

		static void RunStarts()
		{
			for (int round = 0; round < 100 && pendingStart_.Count > 0; ++round)
			{
				bool any = false;
				foreach (MonoBehaviour mb in pendingStart_.ToArray())
				{
					if (mb.destroyed_) { pendingStart_.Remove(mb); continue; }
					if (!mb.enabledState_ || mb.started_) continue;
					pendingStart_.Remove(mb);
					mb.started_ = true; any = true;
					Call(mb, "Start");
				}
				if (!any) break;
			}
		}

		// ---- destroy
		internal static void QueueDestroy(Object o, double delay = 0) { destroyQueue_.Add(new KeyValuePair<Object, double>(o, time_ + delay)); }

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed_) return;
			if (o is GameObject go)
			{
				if (go.dying_) return;
				List<GameObject> all = new List<GameObject>(go.Walk(true));
				foreach (GameObject g in all) g.dying_ = true;
				foreach (GameObject g in all)
					foreach (Component c in g.components_.ToArray())
						if (c is MonoBehaviour mb && mb.enabledState_) { mb.enabledState_ = false; Call(mb, "OnDisable"); }
				foreach (GameObject g in all)
					foreach (Component c in g.components_.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed_)
						{
							mb.StopAllCoroutines(); CancelInvoke(mb, null);
							if (mb.awoken_) Call(mb, "OnDestroy");
						}
				if (go.destroyed_) return;
				Transform t = go.transform;
				if (t.parent_ != null) { t.parent_.children_.Remove(t); t.parent_ = null; }
				else roots_.Remove(go);
				foreach (GameObject g in all) { g.destroyed_ = true; foreach (Component c in g.components_) c.destroyed_ = true; }
			}
			else if (o is Transform) Debug.LogError("Can't destroy a Transform; destroy its GameObject");
			else if (o is Component comp)
			{
				if (comp is MonoBehaviour mb)
				{
					if (mb.enabledState_) { mb.enabledState_ = false; Call(mb, "OnDisable"); }
					mb.StopAllCoroutines(); CancelInvoke(mb, null);
					if (mb.awoken_ && !mb.destroyed_) Call(mb, "OnDestroy");
				}
				if (comp.gameObject_ != null) comp.gameObject_.components_.Remove(comp);
				comp.destroyed_ = true;
			}
			else o.destroyed_ = true;
		}

		// ---- invokes
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			invokes_.Add(new Invocation { owner = mb, method = method, due = time_ + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method) { invokes_.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method)); }
		static void RunInvokes()
		{
			foreach (Invocation inv in invokes_.ToArray())
			{
				if (inv.owner.destroyed_) { invokes_.Remove(inv); continue; }
				if (inv.due > time_ + 1e-6 || !invokes_.Contains(inv)) continue;
				if (inv.repeat < 0) invokes_.Remove(inv);
				else inv.due += Math.Max(inv.repeat, 1e-4);
				Call(inv.owner, inv.method);
			}
		}

		// ---- messages by reflection (any visibility, inherited)
		static readonly Dictionary<(Type, string), MethodInfo[]> methods_ = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type t, string name)
		{
			MethodInfo[] r;
			if (methods_.TryGetValue((t, name), out r)) return r;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
			return methods_[(t, name)] = l.ToArray();
		}

		internal static MethodInfo FindMethod(Type t, string name, object value)
		{
			MethodInfo[] ms = Methods(t, name);
			if (value != null) foreach (MethodInfo m in ms) if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) return m;
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			return ms.Length > 0 ? ms[0] : null;
		}

		internal static bool Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { value != null && pt.IsInstanceOfType(value) ? value : ps[0].HasDefaultValue ? ps[0].DefaultValue : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, null);
			if (m != null) Invoke(mb, m, null);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.components_.ToArray())
			{
				// Only the enabled flag of each behaviour is checked; whether the GameObject is
				// active is not, so SendMessage reaches objects that are inactive here, unlike
				// Unity, which sends no messages to inactive objects.
				if (!(c is MonoBehaviour mb) || !mb.enabled_ || mb.destroyed_) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, value);
				if (m != null) any |= Invoke(mb, m, value);
			}
			return any;
		}

		internal static void Report(Exception e)
		{
			Debug.LogException(e);
		}
	}
}
