using UnityEngine;

/// <summary>
/// Only a flag for whether the image has loaded; Start and Update do nothing.
/// </summary>
public class UILobbyGameItem : MonoBehaviour
{
	public bool imageIsloaded = false;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
