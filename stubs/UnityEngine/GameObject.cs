// Stand-in for the Unity engine (UnityEngine.dll): GameObject, Component, Behaviour and MonoBehaviour
// with Unity's lifecycle (Awake/OnEnable/OnDisable called by name, Start before the first Update),
// activation, component queries, SendMessage, and starting and stopping coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab, keep;
		public int layer;
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; } = true;
		/// <summary>
		/// A destroyed object reads as inactive here; in Unity, reading this from a destroyed
		/// GameObject throws MissingReferenceException instead.
		/// </summary>
		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool live => activeInHierarchy && !prefab;

		public GameObject(string name) : this(name, new Transform()) { }
		public GameObject(string name, params Type[] components)
			: this(name, (Transform)Create(components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform)))
		{
			foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		internal GameObject(string name, Transform t)
		{
			this.name = name;
			transform = t;
			Attach(t);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		/// This object and all below it, parents first.
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (var child in transform.children.ToArray())
				foreach (var g in child.gameObject.Tree()) yield return g;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var need in new[] { r.m_Type0, r.m_Type1 })
					if (GetComponent(need) == null) AddComponent(need);
			var c = (Component)Create(type);
			Attach(c);
			if (live) Wake(c);
			return c;
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour m) || m.destroyed) return;
			if (!m.awoken) { m.awoken = true; Engine.Send(m, "Awake"); }
			if (m.enabled && !m.enabledCalled && !m.destroyed && m.gameObject.live) { m.enabledCalled = true; Engine.Send(m, "OnEnable"); }
		}

		internal static void Activate(GameObject g)
		{
			foreach (var c in g.components.ToArray()) { if (!g.live) return; Wake(c); }
			foreach (var child in g.transform.children.ToArray())
				if (child.gameObject.activeSelf && g.live) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour m) { m.Disable(); m.StopAllCoroutines(); }
			foreach (var child in g.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = live;
			activeSelf = value;
			if (!was && live) Activate(this);
			else if (was && !live) Deactivate(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => InChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren<T>(includeInactive).ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(InChildren<T>(includeInactive)); }
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
		IEnumerable<T> InChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in components.OfType<T>()) yield return c;
			foreach (var child in transform.children.ToArray())
				if (includeInactive || child.gameObject.activeSelf)
					foreach (var c in child.gameObject.InChildren<T>(includeInactive)) yield return c;
		}

		public void SendMessage(string methodName) => Message(methodName, null, false);
		public void SendMessage(string methodName, object value) => Message(methodName, value, true);
		void Message(string methodName, object value, bool hasValue)
		{
			if (!live) return;
			bool received = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) received |= Engine.SendWith(m, methodName, value, hasValue);
			if (!received) Engine.Log.WriteLine("Error: SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set => go.name = value; }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName) => go.SendMessage(methodName);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour m && m.awoken && go != null && go.live)
				{
					if (value) GameObject.Wake(m); else m.Disable();
				}
			}
		}
		public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, enabledCalled;

		internal void Disable()
		{
			if (!enabledCalled) return;
			enabledCalled = false;
			Engine.Send(this, "OnDisable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var mi = Engine.Methods(GetType(), methodName).FirstOrDefault(m => typeof(IEnumerator).IsAssignableFrom(m.ReturnType));
			if (mi == null) { Engine.Log.WriteLine("Error: Coroutine '" + methodName + "' couldn't be started!"); return null; }
			if (!go.live) return Begin(null, methodName);
			var routine = (IEnumerator)Engine.Invoke(this, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
			return routine == null ? null : Begin(routine, methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (go == null || !go.live)
			{
				Engine.Log.WriteLine("Error: Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			if (routine == null) return null;
			var co = new Coroutine(this, routine, methodName);
			Engine.coroutines.Add(co);
			co.Advance();
			return co;
		}

		public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true; }
	}
}
