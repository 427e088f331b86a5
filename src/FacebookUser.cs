/*
 * Holds one Facebook user for friend and rating lists, built from a game-server row or a Facebook
 * score entry, and fetches that user's picture. Server rows only request the picture URL, leaving
 * fb_image empty for list items to download. LoadImage reads a cached texture, or requests the
 * picture and caches it. Each picture path sets imgIsLoaded, calls onImageLoaded and, for the
 * logged-in account, raises SlotEventFBLoggedIn.
 */
using UnityEngine;
using Facebook.Unity;
using System;

public class FacebookUser
{
	public string fb_id = string.Empty;
	public string fb_name = string.Empty;
	public int level = 1;
	public string image_url = string.Empty;

	public int index = 0;

	public Texture2D fb_image;

	public Action onImageLoaded;

	public bool imgIsLoaded = false;
	private bool is_blank_image = false;

	public FacebookUser(string id)
	{
		fb_id = id;
	}

	public FacebookUser(JSON json, EFBSource source)
	{
		// Facebook score entries supply score, user.name and user.id, and start no picture request
		// here.
		if(source == EFBSource.server)
		{
			index = json.ToInt("index");
			fb_id = json.ToString("facebook_id");
			fb_name = json.ToString("name");
			level = json.ToInt("level");

			GetUserPicture();
		}
		else
		{
			level = json.ToInt("score");
			fb_name = json.ToJSON("user").ToString("name");
			fb_id = json.ToJSON("user").ToString("id");
		}
	}

	public void GetProfile()
	{
		FB.API("me?fields=id,name,picture", HttpMethod.GET, onGetProfile);
	}

	public void GetUserPicture()
	{
		FB.API(fb_id + "/picture?redirect=false", HttpMethod.GET, OnGetUserPicture);
	}

	private void onGetProfile(IResult result)
	{
		if(Game.debug)
		{
			Debug.LogWarning(" ERROR load fb user image = " + result.Error);
		}

		if(result.Error != null) 
		{
			return;
		}

		JSON json = new JSON(result.RawResult);

		if(json.fields.ContainsKey("id"))
		{
			fb_id = json.ToString("id");
		}

		if(json.fields.ContainsKey("name"))
		{
			fb_name = json.ToString("name");
		}

		LoadImage(null);
	}

	public void LoadImage(Action onLoaded)
	{
		// Combining with null leaves the delegate unchanged, so the null passed from onGetProfile
		// adds no listener.
		onImageLoaded += onLoaded;

		if(CacheManager.isCached(fb_id + ".jpg"))
		{
			fb_image = CacheManager.LoadTexture(fb_id + ".jpg");
			imgIsLoaded = true;
			if(onImageLoaded != null)
			{
				onImageLoaded();
			}
			if(fb_id == AccessToken.CurrentAccessToken.UserId)
			{
				EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoggedIn);
			}
		}
		else
		{
			FB.API(fb_id + "/picture?redirect=true", HttpMethod.GET, OnLoadImage);
		}
	}

	private void OnLoadImage(IGraphResult res)
	{
		// On error fb_image keeps its old value, yet listeners still run and can fall back to
		// image_url.
		if(string.IsNullOrEmpty(res.Error))
		{
			fb_image = res.Texture;
			CacheManager.SaveTexture(fb_image, fb_id + ".jpg");
		}
			
		imgIsLoaded = true;
		if(onImageLoaded != null)
		{
			onImageLoaded();
		}
		if(fb_id == AccessToken.CurrentAccessToken.UserId)
		{
			EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoggedIn);
		}
	}

	private void OnGetUserPicture(IResult res)
	{
		JSON json = new JSON(res.RawResult);
		// With redirect=false the response is JSON, and its data.url is read as the picture
		// address.
		image_url = json.ToJSON("data").ToString("url");

		imgIsLoaded = true;

		if(onImageLoaded != null)
		{
			onImageLoaded();
		}

		if(fb_id == AccessToken.CurrentAccessToken.UserId)
		{
			EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoggedIn);
		}
	}

	public enum EFBSource
	{
		fb = 0,
		server = 1,
	}
}
