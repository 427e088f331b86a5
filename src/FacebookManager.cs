/*
 * Drives the Facebook side of the game from UI events. It covers init through FB.Init,
 * read-permission login with a one-time attach of the account to the game server, and logout. It
 * also handles publish-permission login for sharing and score posting, level-up score updates,
 * friend invites, and canvas payments checked by polling the game server. One live instance is
 * kept in current, set in Awake, and its event listeners live from Start to OnDestroy. Share
 * requests and the score callback wait in currentShare and onSetScore while the publish login
 * runs, and PublishLoginCallback finishes them.
 */
using UnityEngine;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour
{
	public static FacebookManager current;

	private const long FacebookAppId = 0L; // app id приложения в Facebook

	/// <summary>
	/// Decides whether share and score requests go straight out or first open the publish login;
	/// set by the permission check after login and by a successful publish login.
	/// </summary>
	private bool havePublishPermissions = false;
	/// <summary>
	/// Last share request, kept so PublishLoginCallback can post it once permission is granted.
	/// </summary>
	private MessageShare currentShare;

	/// <summary>
	/// Callback from SetScoreWithPromtPermissions, waiting for the publish login to finish.
	/// </summary>
	private Action onSetScore;

	void Awake()
	{
		current = this;
	}

	// Use this for initialization
	void Start()
	{
		EventAggregator.AddListener(ESlotEvent.SlotEventSocialLogin, OnLoginClick);
		EventAggregator.AddListener(ESlotEvent.SlotEventSocialLogout, OnLogoutClick);
		EventAggregator.AddListener(ESlotEvent.SlotEventSocialShare, OnShareClick);
		EventAggregator.AddListener(ESlotEvent.SlotEventLevelUp, OnLevelUp);

		CallFBInit();
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSocialLogin, OnLoginClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSocialLogout, OnLogoutClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSocialShare, OnShareClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLevelUp, OnLevelUp);
	}

	public void CallFBInit()
	{
		FB.Init(OnInitComplete, OnHideUnity);
	}

	private void OnLoginClick(EventMessage mes)
	{
		CallFBLogin();
	}

	private void OnLogoutClick(EventMessage mes)
	{
		FB.LogOut();
		// back to the player from before the login, when the login changed it
		if(PlayerPrefs.HasKey("OLD_AUTH_KEY"))
		{
			// Removing FB_INITED lets the next successful login post facebook/attach again.
			PlayerPrefs.DeleteKey("FB_INITED");
			Player.current.OnFbLogout();
		}
		EventAggregator.CallEvent(ESlotEvent.SlotEventSocialProfileChanged);
	}

	private void OnInitComplete()
	{
		EventAggregator.CallEvent(ESlotEvent.SlotEventFBInited);
	}

	private void OnHideUnity(bool isGameShown)
	{
		if(Game.debug)
		{
			Debug.Log("Is game showing? " + isGameShown);
		}
	}

	private void CallFBLogin()
	{
		List<string> permissions = new List<string>();
		permissions.Add("public_profile");
		FB.LogInWithReadPermissions(permissions, LoginCallback);
	}

	private void CallFBLoginForPublish()
	{
		List<string> permissions = new List<string>();
		permissions.Add("publish_actions");
		FB.LogInWithPublishPermissions(permissions, PublishLoginCallback);
	}

	#region LOGIN
	private void LoginCallback(IResult result)
	{
		if(result.Error != null)
		{
			Debug.LogWarning("Error Response:\n" + result.Error);
		}
		else if(!FB.IsLoggedIn)
		{
			EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoginFiled);
			Debug.LogWarning("Login cancelled by Player");
		}
		else // логин прошёл успешно
		{
			EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoggedIn);
			EventAggregator.CallEvent(ESlotEvent.SlotEventSocialProfileChanged);
			CheckPublishPermissions();

			// FB_INITED holds the token of the first login on this device, so the server attach
			// runs only until logout clears the key.
			if(!PlayerPrefs.HasKey("FB_INITED"))
			{
				// OnFacebookAttached closes this transition, except when it hands over to a player
				// switch.
				Transition.Set(true);
				PlayerPrefs.SetString("FB_INITED", AccessToken.CurrentAccessToken.TokenString);
				PlayerPrefs.Save();

				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("access_token", AccessToken.CurrentAccessToken.TokenString);
				param.Add("fb_user_id", AccessToken.CurrentAccessToken.UserId);
				GameServer.current.Request("facebook/attach", "POST", param, OnFacebookAttached);
			}
		}
	}

	private void OnFacebookAttached(RequestData req) // call when login anew
	{
		if(req.isSuccess)
		{
			if(req.Result.fields.ContainsKey("player")) // merging two accounts
			{
				JSON playerJson = req.Result.ToJSON("player");
				// A different id means the Facebook account already belongs to another server
				// player; the game switches to that player and OnPlayerReinited reloads the game
				// list.
				if(playerJson.ToInt("id") != Player.current.id)
				{
					Player.current.OnFBLogin(req, OnPlayerReinited);
				}
				else
				{
					Transition.Set(false);
				}
			}
			else
			{
				Transition.Set(false);
			}
		}
	}

	public void OnPlayerReinited()
	{
		Game.current.LoadGameList();
		// Posts the new player's level as the Facebook score; OnLevelUp does not read the null
		// message.
		OnLevelUp(null);
	}

	private void CheckPublishPermissions()
	{
		FB.API("me/permissions/publish_actions", HttpMethod.POST, CheckPublishLoginCallback);
	}

	private void CheckPublishLoginCallback(IResult result)
	{
		if(result.Error != null)
		{
			Debug.LogWarning("Error Response:\n" + result.Error);
		}
		else if(FB.IsLoggedIn)
		{
			Debug.LogWarning(result.RawResult);
			// Permission counts as held whenever the raw response text contains "granted"
			// anywhere.
			havePublishPermissions = result.RawResult.Contains("granted");
		}
	}

	private void PublishLoginCallback(IResult result)
	{
		if(result.Error != null)
		{
			Debug.LogWarning("Error Response:\n" + result.Error);
		}
		else if(FB.IsLoggedIn)
		{
			Debug.LogWarning(result.RawResult);
			// The flag is set before the pending share is posted and before the score goes out.
			havePublishPermissions = true;
			if(currentShare != null)
			{
				Share();
			}

			SetRatingScore();
		}
			
		// Also called after an error or a cancel, so callers always get their callback back, once.
		if(onSetScore != null)
		{
			onSetScore();
			onSetScore = null;
		}
	}
	#endregion

	#region SHARE
	public void OnShareClick(EventMessage mes)
	{
		// The event must carry a MessageShare; any other message type throws InvalidCastException
		// here.
		currentShare = (MessageShare)mes;

		if(havePublishPermissions)
		{
			Share();
		}
		else
		{
			CallFBLoginForPublish();
		}
	}

	private void Share()
	{
		// Builds an Open Graph object from the pending share; it is sent serialized as the level
		// parameter of a custom action post marked as explicitly shared.
		JSON data = new JSON();
		data.fields.Add("og:url", "https://www.facebook.com/games/fairytale_slots");
		data.fields.Add("og:title", currentShare.title);
		data.fields.Add("og:type", "fairytale_slots:level");
		data.fields.Add("og:image", currentShare.imageUrl);
		data.fields.Add("og:description", currentShare.message);
		data.fields.Add("fb:app_id", FacebookAppId);

		var param = new Dictionary<string, string>();
		param.Add("level", data.serialized);
		Debug.LogWarning(data.serialized);
		param.Add("fb:explicitly_shared", "true");

		FB.API("me/fairytale_slots:reach", HttpMethod.POST, ShareCallback, param);
	}

	private void ShareCallback(IResult result)
	{
		if(result.Error != null)
		{
			Debug.LogWarning("Error Response:\n" + result.Error);
		}
		else
		{
			Debug.LogWarning("Ok Response:\n" + result.RawResult);
		}
	}
	#endregion

	#region INVITE
	public void Invite()
	{
		// The request goes out with app_non_users as its only filter, no recipients and no extra
		// data.
		var filters = new List<object>() { "app_non_users" };

		FB.AppRequest(
			"Play with me in Fairy Tale Slots!",
			null,
			filters,
			null,
			0,
			string.Empty,
			string.Empty,
			HandleResult
		);
	}

	private void HandleResult(IResult result)
	{

	}
	#endregion

	#region RATING
	public void SetScoreWithPromtPermissions(Action _onSetScore)
	{
		onSetScore = _onSetScore;
		// When not logged in, nothing is posted and the callback is not called here.
		if(FB.IsLoggedIn)
		{
			if(havePublishPermissions)
			{
				SetRatingScore();

				if(onSetScore != null)
				{
					onSetScore();
				}
			}
			else
			{
				CallFBLoginForPublish();
			}
		}
	}

	private void OnLevelUp(EventMessage mes)
	{
		SetRatingScore();
	}

	private void SetRatingScore()
	{
		if(FB.IsLoggedIn)
		{
			WWWForm scoreForm = new WWWForm();
			// Example: at level 12 the form posts score=12 to the logged-in user's scores path,
			// with no result callback.
			scoreForm.AddField("score", Player.current.level);
			FB.API(AccessToken.CurrentAccessToken.UserId + "/scores", HttpMethod.POST, null, scoreForm);
		}
	}
	#endregion

	#region PAY
	/// <summary>
	/// Pay the specified pack_name.
	/// </summary>
	/// <param name="pack_name">Pack_name.</param>
	public void Pay(string pack_name)
	{
		// The product URL names the player on the game server; the pack name is appended in the
		// Pay call.
		string str = GameServer.current.domain + "/facebook/package?player_id=" + Player.current.id + "&package=";
		var epoch = TimeSpan.FromTicks(DateTime.Now.Ticks);

		// The request id is seconds taken from DateTime.Now ticks, then "@" and the pack name,
		// such as "12345.6@pack1"; OnPay splits it at "@".
		FB.Canvas.Pay(str + pack_name, "purchaseitem", 1, null, null, epoch.TotalSeconds + "@" + pack_name, null, null, OnPay);
	}

	private void OnPay(IResult result)
	{
		if(Game.debug)
		{
			Debug.LogWarning("######## ONPAY" + result.RawResult);
		}

		JSON json = new JSON(result.RawResult);
		// Only a completed payment goes on to the server check.
		if(json.ToString("status") == "completed")
		{
			var paym_id = json.ToString("payment_id");
			var req_id = json.ToString("request_id");

			var parse_req_id = req_id.Split('@');
			var pack_id = parse_req_id[1];

			StartCoroutine(CheckFBPurchace(paym_id));
		}
	}

	IEnumerator CheckFBPurchace(string payment_id)
	{
		// Asks the server up to six times, one second apart, whether the payment is recorded.
		int counter = 6;
		while(counter > 0)
		{
			yield return new WaitForSeconds(1);
			counter--;

			bool can_break = false;
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("payment_id", payment_id);

			// The callback raises the purchase event and sets can_break once the server reports
			// the payment; a returned player updates the local state either way.
			RequestData rd = GameServer.current.Request("facebook/check_payment", "POST", parameters, rq =>
				{
					if(rq.isSuccess)
					{
						if(rq.Result.fields.ContainsKey("payment_exist") && rq.Result.ToBoolean("payment_exist"))
						{
							EventAggregator.CallEvent(ESlotEvent.SlotEventOnPurchaseEvent);
							can_break = true;
						}

						if(rq.Result.fields.ContainsKey("player"))
						{
							Player.UpdatePlayer(rq.Result.ToJSON("player"));
						}

					}
				});

			while(rd != null)
			{
				yield return new WaitForSeconds(0.2f);
			}

			if(can_break)
			{
				break;
			}
		}
		yield return 0;
	}
	#endregion
}
