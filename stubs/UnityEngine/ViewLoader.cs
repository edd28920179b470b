// Stands in for prefab assets: builds a GameObject tree from a JSON view file (see the node format below).
// Node: {"name", "components":[type], "active", "tag", "layer", "values":{member|"Type.member": value},
//        "fields":{field: node | "View/Path" | "./child/path" (an existing descendant; ".." is the parent) | [any of these] | null (stays empty)}, "children":[node], "onClick":["Type.Method(ArgType)"],
//        "onChange":["Type.Method(ArgType.member)"] (a slider's or progress bar's change, the argument read when it runs)}
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class ViewLoader
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int WireDepth = 4;
		static readonly Dictionary<string, GameObject> cache_ = new Dictionary<string, GameObject>();
		static readonly HashSet<string> loading_ = new HashSet<string>();
		static readonly HashSet<(Component, string)> keepEmpty_ = new HashSet<(Component, string)>();


		internal static GameObject LoadAsset(string path)
		{
			GameObject go;
			if (cache_.TryGetValue(path, out go) && go) return go;
			if (!loading_.Add(path)) { Debug.LogError("View " + path + " refers to itself"); return null; }
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(Resources.Root, path + ".prefab")), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
				{
					List<KeyValuePair<GameObject, JsonProperty>> clicks = new List<KeyValuePair<GameObject, JsonProperty>>();
					go = Build(doc.RootElement, null, Path.GetFileName(path), clicks, path);
					foreach (GameObject g in new List<GameObject>(go.Walk(true)))
						foreach (Component c in g.components_.ToArray())
							if (c is MonoBehaviour) Wire(c, 0);
					foreach (KeyValuePair<GameObject, JsonProperty> kv in clicks) AddClicks(kv.Key, kv.Value, path);
				}
				// Later loads of the path give this same tree, as Unity gives the same prefab
				// asset, until it is destroyed.
				cache_[path] = go;
				return go;
			}
			finally { loading_.Remove(path); if (loading_.Count == 0) keepEmpty_.Clear(); }
		}

		static GameObject Build(JsonElement node, Transform parent, string defaultName, List<KeyValuePair<GameObject, JsonProperty>> clicks, string view)
		{
			JsonElement e;
			GameObject go = new GameObject(node.TryGetProperty("name", out e) ? e.GetString() : defaultName, true);
			if (parent != null) { go.transform.parent_ = parent; parent.children_.Add(go.transform); }
			if (node.TryGetProperty("active", out e)) go.activeSelf_ = e.GetBoolean();
			if (node.TryGetProperty("tag", out e)) go.tag = e.GetString();
			if (node.TryGetProperty("layer", out e)) go.layer = e.ValueKind == JsonValueKind.Number ? e.GetInt32() : LayerMask.NameToLayer(e.GetString());
			if (node.TryGetProperty("components", out e))
				foreach (JsonElement c in e.EnumerateArray())
				{
					Type t = Engine.FindType(c.GetString());
					if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) Debug.LogError("View " + view + ": no component type " + c.GetString());
					else if (go.GetComponent(t) == null || go.GetComponent(t).GetType() != t) go.AddComponent(t);
				}
			if (node.TryGetProperty("values", out e))
				foreach (JsonProperty p in e.EnumerateObject())
				{
					bool any = false;
					foreach (KeyValuePair<Component, MemberInfo> m in Targets(go, p.Name))
					{
						any = true;
						try { SetMember(m.Key, m.Value, Convert(p.Value, MemberType(m.Value))); }
						catch (Exception ex) { Debug.LogError("View " + view + ": value " + p.Name + ": " + ex.Message); }
					}
					if (!any) Debug.LogError("View " + view + ": no member for value " + p.Name + " on " + go.name);
				}
			if (node.TryGetProperty("children", out e))
				foreach (JsonElement c in e.EnumerateArray()) Build(c, go.transform, "GameObject", clicks, view);
			if (node.TryGetProperty("fields", out e))
				foreach (JsonProperty p in e.EnumerateObject())
				{
					List<KeyValuePair<Component, MemberInfo>> targets = Targets(go, p.Name);
					if (targets.Count == 0) { Debug.LogError("View " + view + ": no field " + p.Name + " on " + go.name); continue; }
					string field = p.Name.Substring(p.Name.LastIndexOf('.') + 1);
					if (p.Value.ValueKind == JsonValueKind.Null) { foreach (KeyValuePair<Component, MemberInfo> m in targets) keepEmpty_.Add((m.Key, field)); continue; }
					List<object> built = new List<object>();
					bool isList = p.Value.ValueKind == JsonValueKind.Array;
					foreach (JsonElement item in isList ? new List<JsonElement>(p.Value.EnumerateArray()) : new List<JsonElement> { p.Value })
					{
						string path = item.ValueKind == JsonValueKind.String ? item.GetString() : null;
						if (path == null) built.Add(Build(item, go.transform, field, clicks, view));
						else if (!path.StartsWith("./")) built.Add(path);
						else
						{
							Transform t = go.transform;
							foreach (string part in path.Substring(2).Split('/')) t = t == null ? null : part == ".." ? t.parent_ : t.Find(part);
							if (t == null) Debug.LogError("View " + view + ": no " + path + " under " + go.name + " for " + p.Name);
							built.Add(t == null ? null : t.gameObject_);
						}
					}
					foreach (KeyValuePair<Component, MemberInfo> m in targets)
					{
						Type mt = MemberType(m.Value);
						Type et = ElementType(mt);
						try
						{
							if (et == null) SetMember(m.Key, m.Value, Ref(built.Count > 0 ? built[0] : null, mt));
							else
							{
								IList l = mt.IsArray ? (IList)Array.CreateInstance(et, built.Count) : (IList)Activator.CreateInstance(mt);
								for (int i = 0; i < built.Count; ++i) { if (mt.IsArray) l[i] = Ref(built[i], et); else l.Add(Ref(built[i], et)); }
								SetMember(m.Key, m.Value, l);
							}
						}
						catch (Exception ex) { Debug.LogError("View " + view + ": field " + p.Name + ": " + ex.Message); }
					}
				}
			foreach (JsonProperty p in node.EnumerateObject())
				if (p.Name == "onClick" || p.Name == "onChange") clicks.Add(new KeyValuePair<GameObject, JsonProperty>(go, p));
			return go;
		}

		// A built child or a view path, as the member's type wants it.
		static object Ref(object v, Type t)
		{
			if (v is string path) return Resources.Load(path, t);
			GameObject go = v as GameObject;
			if (go == null || t == typeof(GameObject) || t == typeof(Object)) return go;
			if (t == typeof(Transform)) return go.transform;
			Component c = go.GetComponent(t);
			// A referenced node lacking the wanted component gets one added and wired here; in
			// Unity a serialized reference can only point at a component that already exists.
			if (c == null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) { c = go.AddComponent(t); if (c is MonoBehaviour) Wire(c, 1); }
			return c;
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		// Components of the node with a member of that name ("Type.member" picks the component type).
		static List<KeyValuePair<Component, MemberInfo>> Targets(GameObject go, string key)
		{
			List<KeyValuePair<Component, MemberInfo>> l = new List<KeyValuePair<Component, MemberInfo>>();
			int dot = key.LastIndexOf('.');
			Type only = dot > 0 ? Engine.FindType(key.Substring(0, dot)) : null;
			string name = key.Substring(dot + 1);
			foreach (Component c in go.components_)
			{
				if (dot > 0 && (only == null || !only.IsInstanceOfType(c))) continue;
				MemberInfo m = Member(c.GetType(), name);
				if (m != null) l.Add(new KeyValuePair<Component, MemberInfo>(c, m));
			}
			return l;
		}

		static MemberInfo Member(Type t, string name)
		{
			for (Type x = t; x != null && x != typeof(Object); x = x.BaseType)
			{
				FieldInfo f = x.GetField(name, All);
				if (f != null && !f.IsInitOnly && !f.IsLiteral) return f;
				PropertyInfo p = x.GetProperty(name, All);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
			}
			return null;
		}
		static Type MemberType(MemberInfo m) { return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType; }
		static void SetMember(object target, MemberInfo m, object v)
		{
			if (m is FieldInfo f) f.SetValue(target, v);
			else ((PropertyInfo)m).SetValue(target, v);
		}

		static float F(JsonElement a, int i, float def) { return i < a.GetArrayLength() ? a[i].GetSingle() : def; }
		static object Convert(JsonElement v, Type t)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsPrimitive) return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
			if (t == typeof(Vector2)) return new Vector2(F(v, 0, 0), F(v, 1, 0));
			if (t == typeof(Vector3)) return new Vector3(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0));
			if (t == typeof(Vector4)) return new Vector4(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 0));
			if (t == typeof(Rect)) return new Rect(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 0));
			if (t == typeof(Color) || t == typeof(Color32))
			{
				float s = 1f;
				foreach (JsonElement x in v.EnumerateArray()) if (x.GetSingle() > 1f) s = 255f;
				Color c = new Color(F(v, 0, 0) / s, F(v, 1, 0) / s, F(v, 2, 0) / s, F(v, 3, s) / s);
				if (t == typeof(Color)) return c;
				return new Color32((byte)(c.r * 255 + 0.5f), (byte)(c.g * 255 + 0.5f), (byte)(c.b * 255 + 0.5f), (byte)(c.a * 255 + 0.5f));
			}
			if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String) return Resources.Load(v.GetString(), t);
			Type et = ElementType(t);
			if (et != null && v.ValueKind == JsonValueKind.Array)
			{
				List<JsonElement> items = new List<JsonElement>(v.EnumerateArray());
				IList l = t.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Count; ++i) { object x = Convert(items[i], et); if (t.IsArray) l[i] = x; else l.Add(x); }
				return l;
			}
			throw new FormatException("can't convert " + v.GetRawText() + " to " + t.Name);
		}

		// Fills still-empty serialized GameObject/Component fields: a descendant named after the field,
		// else an ancestor's (or own) component of that type, else a new child named after the field.
		static void Wire(Component c, int depth)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					if (f.GetCustomAttribute<HideInInspector>() != null || keepEmpty_.Contains((c, f.Name))) continue;
					Type ft = f.FieldType;
					object cur = f.GetValue(c);
					if (cur == null && ft == typeof(string)) { f.SetValue(c, ""); continue; }
					if (cur == null && ElementType(ft) != null) { f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft)); continue; }
					bool isGo = ft == typeof(GameObject) || ft == typeof(Transform);
					if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) continue;
					if (cur is Object o && o) continue;
					Transform own = c.transform;
					Transform hit = Descendant(own, f.Name);
					if (hit != null) { f.SetValue(c, Ref(hit.gameObject_, ft)); continue; }
					if (!isGo)
					{
						Component found = null;
						for (Transform a = own; a != null && found == null; a = a.parent_) found = a.gameObject_.GetComponent(ft);
						if (found != null) { f.SetValue(c, found); continue; }
					}
					// Unity leaves an unassigned reference null; this stub instead makes a child
					// for it, and the nesting of such made-up children stops at WireDepth levels,
					// past which the field stays null.
					if (depth >= WireDepth) continue;
					GameObject child = new GameObject(f.Name, true);
					child.transform.parent_ = own; own.children_.Add(child.transform);
					if (!isGo) child.AddComponent(ft);
					f.SetValue(c, ft == typeof(GameObject) ? child : ft == typeof(Transform) ? (object)child.transform : child.GetComponent(ft));
					foreach (Component n in child.components_.ToArray()) if (n is MonoBehaviour) Wire(n, depth + 1);
				}
		}

		static Transform Descendant(Transform root, string name)
		{
			Queue<Transform> q = new Queue<Transform>(root.children_);
			while (q.Count > 0)
			{
				Transform t = q.Dequeue();
				if (t.gameObject_.name == name) return t;
				foreach (Transform c in t.children_) q.Enqueue(c);
			}
			return null;
		}

		// "onClick": ["Type.Method"] or ["Type.Method(ArgType)"] -> EventDelegates on the node's UIButton;
		// "onChange": ["Type.Method(ArgType.member)"] -> on its UIProgressBar (UISlider), the argument bound to that member.
		static void AddClicks(GameObject go, JsonProperty list, string view)
		{
			Type bt = Engine.FindType(list.Name == "onClick" ? "UIButton" : "UIProgressBar"), et = Engine.FindType("EventDelegate");
			if (bt == null || et == null) { Debug.LogError("View " + view + ": " + list.Name + " needs UIButton, UIProgressBar and EventDelegate"); return; }
			Component button = go.GetComponent(bt) ?? go.AddComponent(bt);
			IList onClick = (IList)bt.GetField(list.Name).GetValue(button);
			foreach (JsonElement item in list.Value.EnumerateArray())
			{
				string s = item.GetString();
				string arg = null;
				int par = s.IndexOf('(');
				if (par > 0) { arg = s.Substring(par + 1).TrimEnd(')').Trim(); s = s.Substring(0, par); }
				int dot = s.LastIndexOf('.');
				Type tt = Engine.FindType(s.Substring(0, dot));
				Component target = null;
				for (Transform a = go.transform; a != null && target == null && tt != null; a = a.parent_) target = a.gameObject_.GetComponent(tt);
				if (target == null) { Debug.LogError("View " + view + ": no " + s.Substring(0, dot) + " above " + go.name + " for onClick"); continue; }
				object[] args = null;
				if (!string.IsNullOrEmpty(arg))
				{
					int member = arg.IndexOf('.');
					Type at = Engine.FindType(member > 0 ? arg.Substring(0, member) : arg);
					object a = at == typeof(GameObject) ? (object)go : at == null ? null : go.GetComponent(at);
					args = new object[] { member > 0 ? Activator.CreateInstance(et.GetNestedType("Parameter"), a, arg.Substring(member + 1)) : a };
				}
				onClick.Add(Activator.CreateInstance(et, target, s.Substring(dot + 1), args));
			}
		}
	}
}
