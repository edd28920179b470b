// Stands in for the engine's Component, Behaviour and MonoBehaviour (life-cycle state, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Component hands name, tag, active, component lookups, the shortcut properties and messages
	/// to its gameObject_; Behaviour passes each real change of enabled on a MonoBehaviour to
	/// Engine.EnabledChanged; MonoBehaviour starts coroutines from an IEnumerator or from a method
	/// found by name, stops them by name, routine or handle by walking a copy of coroutines_, and
	/// leaves InvokeRepeating and CancelInvoke to Engine.
	/// </summary>
	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObject_;

		public GameObject gameObject { get { return gameObject_; } }
		public Transform transform { get { return gameObject_ == null ? null : gameObject_.transform; } }
		public override string name { get { return gameObject_ != null ? gameObject_.name : base.name; } set { if (gameObject_ != null) gameObject_.name = value; else base.name = value; } }
		public string tag { get { return gameObject_.tag; } set { gameObject_.tag = value; } }
		public bool active { get { return gameObject_.active; } set { gameObject_.active = value; } }

		public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject_.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject_.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject_.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject_.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject_.GetComponentInParent<T>(); }

		public Animation animation { get { return gameObject_.animation; } }
		public Renderer renderer { get { return gameObject_.renderer; } }
		public Collider collider { get { return gameObject_.collider; } }
		public Collider2D collider2D { get { return gameObject_.collider2D; } }
		public AudioSource audio { get { return gameObject_.audio; } }
		public ParticleSystem particleSystem { get { return gameObject_.particleSystem; } }
		public Rigidbody2D rigidbody2D { get { return gameObject_.rigidbody2D; } }
		public Camera camera { get { return gameObject_.camera; } }

		public void SendMessage(string methodName) { gameObject_.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject_.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject_.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject_.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject_.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObject_.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabled_ = true;
		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken_, started_, enabledState_;
		[NonSerialized] internal List<Coroutine> coroutines_ = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("StartCoroutine: no method " + methodName + " on " + GetType().Name); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator e;
			try { e = (IEnumerator)m.Invoke(this, args); }
			catch (TargetInvocationException ex) { Engine.Report(ex.InnerException); return null; }
			return Coroutine.Start(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines_.ToArray()) if (c.methodName_ == methodName) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines_.ToArray()) if (c.routine_ == routine) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines_.ToArray()) c.Stop(); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}
}
