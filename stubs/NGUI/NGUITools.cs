// Stand-in for NGUI's NGUITools (child creation, parent search) and BetterList (the geometry
// buffers widgets fill).
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		if(parent != null)
		{
			// NGUI's AddChild also sets the child's localRotation to identity; here SetParent
			// keeps the child's world rotation, so the child's local rotation need not be
			// identity.
			go.transform.SetParent(parent.transform);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddChild<T>(this GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		string name = typeof(T).Name;
		go.name = name.StartsWith("UI") ? name.Substring(2) : name;
		return go.AddComponent<T>();
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if(go == null)
		{
			return null;
		}
		for(Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if(comp != null)
			{
				return comp;
			}
		}
		return null;
	}
}

public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size = 0;

	public void Add(T item)
	{
		if(size == buffer.Length)
		{
			System.Array.Resize(ref buffer, size == 0 ? 32 : size * 2);
		}
		buffer[size++] = item;
	}
}
