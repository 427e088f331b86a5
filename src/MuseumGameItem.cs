using System;
using UnityEngine;

/// <summary>
/// A game in the museum list; a click on an unlocked one selects its exposition.
/// </summary>
public class MuseumGameItem : MonoBehaviour
{
	public static Action<int> onMuseumItemClick;

	public int id;
	public string gameName;
	public bool isEnable;

	public UI2DSprite statusSprite;
	public GameObject selection;

	// info is null when the server's list has no game with this id: the item stays locked
	public void Init(GameInfo info)
	{
		isEnable = info != null && info.unlocked;
		if (info != null)
		{
			id = info.id;
			gameName = info.name;
		}
		statusSprite.sprite2D = isEnable ? ScreenMuseum.current.unlockedSprite : ScreenMuseum.current.lockedSprite;
		selection.SetActive(false);
	}

	public void SetSelection(int selectedId)
	{
		selection.SetActive(selectedId == id);
	}

	public void OnClick()
	{
		if (isEnable && onMuseumItemClick != null)
		{
			onMuseumItemClick(id);
		}
	}
}
