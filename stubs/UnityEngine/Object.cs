// Stand-in for the Unity engine (UnityEngine.dll): Object, with Unity's "destroyed equals null" rule,
// Destroy/DestroyImmediate/DontDestroyOnLoad, FindObjectsOfType and Instantiate (clones an object tree,
// its components and their fields, pointing references inside the tree at the clones).
#pragma warning disable SYSLIB0050 // the [NonSerialized]/[Serializable] flags are read as Unity reads them
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] readonly int id = ++lastId;
		static int lastId;
		[NonSerialized] string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => id;

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (Dead(obj)) return;
			Engine.destroys.Add((obj, Engine.now + t));
		}
		public static void DestroyImmediate(Object obj) { if (!Dead(obj)) DestroyNow(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (Dead(obj)) return;
			// Only GameObjects and components are handled here; any other Object, such as a
			// texture, is left as it is, unlike Unity, which destroys assets too.
			switch (obj)
			{
				case GameObject go:
					var tree = go.Tree().ToList();
					foreach (var g in tree) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m) m.Disable();
					foreach (var g in tree) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m && m.awoken && !m.destroyed) Engine.Send(m, "OnDestroy");
					foreach (var g in tree) { g.destroyed = true; foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour m) m.StopAllCoroutines(); } }
					go.transform.Detach();
					break;
				// A Transform is removed like any other component here; Unity refuses to destroy
				// one.
				case Component comp:
					if (comp is MonoBehaviour mb)
					{
						mb.Disable();
						if (mb.awoken) Engine.Send(mb, "OnDestroy");
						mb.StopAllCoroutines();
					}
					comp.destroyed = true;
					comp.gameObject.components.Remove(comp);
					break;
			}
		}

		/// Keeps the object's root through scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			// A component given as target does nothing in this stub; Unity keeps that component's
			// GameObject.
			if (target is GameObject go) go.transform.root.gameObject.keep = true;
		}

		/// Active scene objects of that type (not prefabs, not inactive ones).
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Searches components only, so GameObject as T finds nothing here, unlike Unity, which
			// returns the scene's GameObjects.
			return Engine.components.Where(c => !c.destroyed && c.gameObject.live).OfType<T>().ToArray();
		}

		/// A GameObject or a component: the clone of its object tree, or the clone's counterpart of the component.
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			// An Object that is neither a GameObject nor a component fails this cast here; Unity
			// clones such Objects, a ScriptableObject for one, too.
			var src = original as GameObject ?? ((Component)original).gameObject;
			var root = CloneTree(src, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
			root.name = src.name + "(Clone)";
			if (position.HasValue) { root.transform.localPosition = position.Value; root.transform.localEulerAngles = rotation.eulerAngles; }
			if (root.live) GameObject.Activate(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, (Transform)Create(src.transform.GetType()));
			go.activeSelf = src.activeSelf; go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
				if (c != src.transform) { var cc = (Component)Create(c.GetType()); go.Attach(cc); map[c] = cc; }
			foreach (var child in src.transform.children)
				CloneTree(child.gameObject, map).transform.Attach(go.transform);
			return go;
		}

		internal static object Create(Type t) => Activator.CreateInstance(t, true);

		/// Copies every instance field but the engine's own bookkeeping ([NonSerialized]) and delegates;
		/// references into the cloned tree point at the clones; arrays, lists and [Serializable] classes
		/// are copied; other objects (dictionaries...) keep the clone's own initial value, as in Unity.
		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (CopyValue(f.GetValue(from), map, depth, out var v)) f.SetValue(to, v);
				}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			switch (v)
			{
				case null: case string: case ValueType: return true;
				case Object o: result = map.TryGetValue(o, out var c) ? c : o; return true;
				case Delegate: return false;
				case Array a when a.Rank > 1: return false;   // Unity serializes no multidimensional array
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth, out var e) ? e : a.GetValue(i), i);
					result = arr; return true;
			}
			var t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v) list.Add(CopyValue(item, map, depth, out var e) ? e : item);
				result = list; return true;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly && depth < 7)
			{
				result = Create(t);
				CopyFields(v, result, map, depth + 1);
				return true;
			}
			return false;
		}
	}
}
