using UnityEngine;

/// <summary>
/// Like NGUITools.AddChild&lt;T&gt;: a new child object of the parent carrying a T.
/// </summary>
public static class GUITools
{
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.layer = parent.layer;
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go.AddComponent<T>();
	}
}
