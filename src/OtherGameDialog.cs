using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The maker's other games: one row per entry of the list OtherGamesController hands it
/// ("gameslist" icons or "singlelist" banners); a row's click opens its store page.
/// </summary>
public class OtherGameDialog : DialogBase
{
	public OtherGameItem blankItem;

	public override EDialogType GetDialogType()
	{
		return EDialogType.OtherGameDialog;
	}

	public override void Init(Dictionary<string, object> parameters)
	{
		// An unknown id hands neither list: the dialog opens empty.
		object list;
		if (!parameters.TryGetValue("gameslist", out list))
			parameters.TryGetValue("singlelist", out list);

		if (list != null)
		{
			int index = 0;
			foreach (OtherGamesInfo info in (List<OtherGamesInfo>)list)
			{
				GameObject item = GameObject.Instantiate(blankItem.gameObject);
				item.name = "OtherGame" + (++index);
				item.transform.SetParent(blankItem.transform.parent);
				item.transform.localScale = Vector3.one;
				item.GetComponent<OtherGameItem>().Init(info);
			}
		}
		blankItem.gameObject.SetActive(false);
	}

	public override bool OnBackPress()
	{
		HideDialog();
		return false;
	}
}

public class OtherGameItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UITexture imageTexture;
	OtherGamesInfo info;

	public void Init(OtherGamesInfo info)
	{
		this.info = info;
		nameLabel.text = info.name;
		StartCoroutine(LoadImage());
	}

	private IEnumerator LoadImage()
	{
		WWW www = new WWW(info.image_url);
		yield return www;
		if(www.error == null)
		{
			imageTexture.mainTexture = www.texture;
		}
		www.Dispose();
	}

	public void OnClick()
	{
		Application.OpenURL(info.url);
	}
}
