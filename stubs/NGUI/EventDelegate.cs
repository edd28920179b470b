// Stands in for NGUI's EventDelegate: a callback, or a method named on a MonoBehaviour, run by a UI event.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	object[] mArgs;
	Callback mCallback;

	public bool oneShot = false;

	// An argument bound to a member of an object, read each time the delegate runs (a slider's value).
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;

		public Parameter(UnityEngine.Object obj, string field)
		{
			this.obj = obj;
			this.field = field;
		}

		public object value
		{
			get
			{
				Type t = obj.GetType();
				PropertyInfo p = t.GetProperty(this.field);
				return p != null ? p.GetValue(obj) : t.GetField(this.field).GetValue(obj);
			}
		}
	}

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName) : this(target, methodName, null) { }

	// Used by the engine's view loader (by reflection) for onClick entries set in a view.
	public EventDelegate(MonoBehaviour target, string methodName, object[] args)
	{
		mTarget = target;
		mMethodName = methodName;
		mArgs = args;
	}

	public MonoBehaviour target { get { return mCallback != null ? mCallback.Target as MonoBehaviour : mTarget; } }

	public string methodName { get { return mCallback != null ? mCallback.Method.Name : mMethodName; } }

	public bool isValid
	{
		get
		{
			if (mCallback != null)
			{
				UnityEngine.Object o = mCallback.Target as UnityEngine.Object;
				return ReferenceEquals(o, null) || o != null;
			}
			return !ReferenceEquals(mTarget, null) && mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	public bool Execute()
	{
		if (!isValid) return false;
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		MethodInfo mi = FindMethod(mTarget.GetType(), mMethodName);
		if (mi == null)
		{
			Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
			return false;
		}
		ParameterInfo[] ps = mi.GetParameters();
		object[] args = null;
		if (ps.Length > 0)
		{
			args = new object[ps.Length];
			for (int i = 0; i < ps.Length; ++i)
			{
				if (mArgs != null && i < mArgs.Length) args[i] = mArgs[i] is Parameter p ? p.value : mArgs[i];
				else if (ps[i].ParameterType.IsValueType) args[i] = Activator.CreateInstance(ps[i].ParameterType);
			}
		}
		try
		{
			mi.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	static MethodInfo FindMethod(Type t, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (; t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
				if (m.Name == name) return m;
		}
		return null;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return false;
		if (obj is Callback cb) return mCallback != null && mCallback.Equals(cb);
		if (obj is EventDelegate d)
		{
			if (mCallback != null || d.mCallback != null) return Equals(mCallback, d.mCallback);
			return ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
		}
		return false;
	}

	public override int GetHashCode() { return 0; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// Runs a copy of the list, so delegates added during the run are skipped. An exception
		// from one delegate stops the rest here, whereas NGUI logs it and goes on.
		EventDelegate[] copy = list.ToArray();
		foreach (EventDelegate del in copy)
		{
			if (del == null) continue;
			del.Execute();
			if (del.oneShot) list.Remove(del);
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(callback)) return d;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(ev)) return;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
