/*
 * Fills one list row with a Facebook user's name, rank, level and avatar. When no avatar texture
 * is loaded yet, it waits on the user's onImageLoaded. It then takes fb_image, or downloads
 * image_url and stores the texture back on the shared user for other rows.
 */
using UnityEngine;
using System.Collections;

public class FacebookFriendItem : MonoBehaviour 
{
	public UILabel labelName;
	public UILabel labelIndex;
	public UILabel labelLevel;
	public UITexture textureItem;

	private FacebookUser user;

	// Use this for initialization
	void Start () 
	{
	
	}

	public void Init(FacebookUser user)
	{
		this.user = user;

		labelName.text = user.fb_name;
		labelIndex.text = user.index + ".";
		labelLevel.text = "[ffff99]★[-] Level " + user.level;
		if(user.fb_image == null)
		{
			user.onImageLoaded += OnTextureLoaded;
		}
		else
		{
			textureItem.mainTexture = user.fb_image;
		}
	}

	private void OnTextureLoaded()
	{
		// Destroyed Unity objects compare equal to null, so a callback arriving after the row is
		// gone does nothing.
		if(this != null)
		{
			if(user.fb_image != null)
			{
				textureItem.mainTexture = user.fb_image;
			}
			else if(user.image_url != string.Empty)
			{
				StartCoroutine(LoadAvatar());
			}
		}
	}

	private IEnumerator LoadAvatar()
	{
		WWW www = new WWW(user.image_url);
		yield return www;
		if(www.error == null)
		{
			textureItem.mainTexture = www.texture;
			user.fb_image = www.texture;
		}
		www.Dispose();
	}
}
