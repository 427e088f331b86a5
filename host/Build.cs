// The start: does Unity's part — the one helper that makes an object with its component and fills its
// null serialized references, as a scene or prefab file would.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Build
{
	const int MaxDepth = 3;

	/// An inactive object carrying T, its null references filled; the caller sets lists and values, then Activate.
	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = NewObject(name, parent);
		go.SetActive(false);
		return (T)Add(go, typeof(T), 0);
	}

	/// Adds T to an existing object and fills its null references.
	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)Add(go, typeof(T), 0);
	}

	/// A child object carrying T (filled), under parent; it wakes when the parent is activated.
	public static T Child<T>(Component parent, string name) where T : Component
	{
		return (T)Add(NewObject(name, parent.transform), typeof(T), 0);
	}

	/// A bare child object (active itself, so it wakes with its parent).
	public static GameObject Child(Component parent, string name)
	{
		return NewObject(name, parent.transform);
	}

	public static void Activate(GameObject go)
	{
		go.SetActive(true);
	}

	/// A blank asset (Sprite, AudioClip, Texture2D, Font...) with a name.
	public static T Blank<T>(string name) where T : Object
	{
		return (T)Blank(typeof(T), name);
	}

	/// A new object under parent (inactive when it is a root); transformType gives it a RectTransform.
	public static GameObject NewObject(string name, Transform parent, Type transformType = null)
	{
		GameObject go = transformType == null ? new GameObject(name) : new GameObject(name, transformType);
		if (parent != null) go.transform.SetParent(parent, false);
		else go.SetActive(false);
		return go;
	}

	static Component Add(GameObject go, Type type, int depth)
	{
		Component c = go.AddComponent(type);
		if (depth < MaxDepth) Fill(c, depth);
		return c;
	}

	/// Each null reference field that Unity serializes (public or [SerializeField], not static or
	/// [NonSerialized]), through the bases down to MonoBehaviour.
	static void Fill(Component c, int depth)
	{
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
				if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(c) as Object != null) continue;
				object value = null;
				if (f.FieldType == typeof(GameObject)) value = NewObject(f.Name, c.transform);
				else if (typeof(Transform).IsAssignableFrom(f.FieldType)) value = NewObject(f.Name, c.transform, f.FieldType).transform;
				else if (typeof(Component).IsAssignableFrom(f.FieldType))
				{
					if (!f.FieldType.IsAbstract) value = Add(NewObject(f.Name, c.transform), f.FieldType, depth + 1);
				}
				else value = Blank(f.FieldType, f.Name);
				if (value != null) f.SetValue(c, value);
			}
		}
	}

	static Object Blank(Type type, string name)
	{
		if (type == typeof(Texture)) type = typeof(Texture2D);
		if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
		Object asset = (Object)Activator.CreateInstance(type, true);
		asset.name = name;
		return asset;
	}
}
