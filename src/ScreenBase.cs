using UnityEngine;

/// <summary>
/// Base of the lobby, slot and museum screens: the current screen gets the back key, and full-screen
/// dialogs hide its root while they are open.
/// </summary>
public class ScreenBase : MonoBehaviour
{
	public static ScreenBase currentScreen;

	public Transform currentRoot;

	void Awake()
	{
		currentScreen = this;
		OnAwake();
	}

	public virtual void OnAwake()
	{
	}

	public virtual void OnBackPress()
	{
	}
}
