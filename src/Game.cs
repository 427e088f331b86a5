/*
 * Boots the app and holds its global state: one MonoBehaviour that survives scene loads exposes
 * itself through a static reference, loads the saved sound, music and language settings, and
 * starts player setup. Once the player is ready, prices are set up and the game list is fetched
 * from the server, and then the lobby scene loads. Choosing a game stores its info and loads the
 * slot scene. GameSettings holds both the saved client preferences, in static fields, and the
 * server-sent ad setup, which turns platform names into ad platform objects before the ads
 * controller is initialized. Reward-video events send a collect request, and its response updates
 * the remaining count, shows a dialog and refreshes the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Chartboost;
using UnityEngine.SceneManagement;
using System;

public class Game : MonoBehaviour
{
	public static Game current;
	/// <summary>
	/// When no instance has been set yet, debug reports true, so code that runs before Awake
	/// behaves as in debug mode.
	/// </summary>
	public static bool debug { get { return current == null ? true : current.m_Debug; } }
	public bool m_Debug;

	public Font defaultFont;

	[Space(10)]
	public int client_version = 4;
	public string package_name = "mobi.seldatra.fairytaleslots";


	public GameInfo currentGame;
	[Space(10)]
	public EGamePlatform gamePlatform = EGamePlatform.Android;
	public GameSettings gameSettings = new GameSettings();

	[Space(20)]
	public GameObject AdsControllersObject;
	internal Vector3 currentGameLobbyScrollPosition = Vector3.zero;
	public List<GameInfo> gameList = new List<GameInfo>();
	/// <summary>
	/// Holds the bundle loaded by LoadSceneByName so that it can be unloaded before the next one is
	/// fetched.
	/// </summary>
	AssetBundle currentSceneAssetBandle = null;


	[Space(5)]
	[Header("AdColony Android")]
	public string AdColonyAppIdAndroid = string.Empty;
	public string AdColonyZoneInterstitialAndroid = string.Empty;
	public string AdColonyZoneRewardedAndroid = string.Empty;
	[Header("AdColony IOS")]
	public string AdColonyAppIdIOS = string.Empty;
	public string AdColonyZoneInterstitialIOS = string.Empty;
	public string AdColonyZoneRewardedIOS = string.Empty;
	[Header("AdColony Amazon")]
	public string AdColonyAppIdAmazon = string.Empty;
	public string AdColonyZoneInterstitialAmazon = string.Empty;
	public string AdColonyZoneRewardedAmazon = string.Empty;

	[Header("Vungle")]
	[Space(5)]
	public string VungleAppIdAndroid = string.Empty;
	public string VungleAppIdIOS = string.Empty;
	public string VungleAppIdWP8 = string.Empty;

	[Space(20)]
	[Header("Push Notifications")]
	public string GoogleProjectID = "YOUR_GOOGLE_PROJECT_ID";
	[NonSerialized]
	[HideInInspector]
	public string GooglePushToken = string.Empty;

	void Awake()
	{
		// The static reference is set first so other code can reach Game.current during this
		// frame, and GameSettings.Init runs here so Start can read the saved language.
		current = this;

		EventAggregator.InitEventAggregator();
		GameSettings.Init ();
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Both objects survive scene changes, so the lobby and slot scenes share this instance and
		// the ad controllers.
		DontDestroyOnLoad (gameObject);
		DontDestroyOnLoad (AdsControllersObject);
		EventAggregator.AddListener (ESlotEvent.OnGetVideoReward, OnGetVideoReward);
		// Calls a static method on an Android Java class and stores the returned string as the
		// push token.
		using (var android = new AndroidJavaObject("mobi.seldatra.pushutils.gcm"))
		{
			android.CallStatic<string>("registerGCM", GoogleProjectID);
			GooglePushToken = android.CallStatic<string>("registerGCM", GoogleProjectID);
		}
		
	}

	void OnDestroy()
	{
        // Unregistering keeps the aggregator from holding a callback to this destroyed object.
        EventAggregator.RemoveListener (ESlotEvent.OnGetVideoReward, OnGetVideoReward);
	}

	void Start()
	{
		Localization.language = GameSettings.GameLanguage;
		// Player setup is asynchronous, and prices and the game list are requested only from
		// OnPlayerInited, after it finishes.
		Player.Init(OnPlayerInited);
	}

	public void OnPlayerInited()
	{
		PriceManager.Init();
		LoadGameList();
		OtherGamesController.Init ();
	}

	void OnFacebookComplite(EventMessage mes)
	{
		// Player.Init runs again only after login has finished and no player exists, so a repeated
		// callback does not start a second init.
		if (FB.IsLoggedIn && FB.IsInitialized && Player.current == null)
		{
			Player.Init(OnPlayerInited);
		}
	}

	public void LoadGameList()
	{
		// This uses the same endpoint as UpdateGameList, but it also moves to the lobby once the
		// list is parsed, while UpdateGameList only refreshes gameList.
		GameServer.current.Request ("games/list", "POST", OnLoadGameList);
	}

	void OnLoadGameList(RequestData req)
	{
		OnGetGameList (req);
		LoadScene ("lobby");
	}

	public void UpdateGameList()
	{
		GameServer.current.Request ("games/list", "POST", OnGetGameList);
	}

	void OnGetGameList(RequestData req)
	{
		// The list is replaced rather than added to, so a response without "games_list" leaves it
		// empty.
		gameList = new List<GameInfo>();
		JSON data = req.Result;
		if (data.fields.ContainsKey("games_list")) {
			JSON[] games = data.ToArray<JSON>("games_list");
			foreach(JSON gameFields in games)
			{
				gameList.Add(new GameInfo(gameFields));
			}
		}
	}

	void Update()
	{
		// Escape is ignored while a transition is active. Otherwise the ad SDK may take the press
		// first, and the current screen gets it only when CloseDialog returns true.
		if (Input.GetKeyUp(KeyCode.Escape) && !Transition.isActive())
		{
			if(ChartboostSDK.CBExternal.onBackPressed())return;
			if (!DialogManager.current.CloseDialog()) return;
			ScreenBase.currentScreen.OnBackPress();
		}
	}

	public void LoadScene(string sceneName)
	{
		// Marks a transition as active, which Update checks before it handles Escape.
		Transition.Set(true);
		SceneManager.LoadScene(sceneName);
	}

	public void LoadGame(GameInfo info)
	{
		Transition.Set (true);
		// The chosen game is stored on the persistent instance before the load, so the slot scene
		// can read it through Game.current.
		currentGame = info;
		SceneManager.LoadScene ("slot");
	}	

	IEnumerator LoadSceneByName(string scenePath, string sceneName)
	{
		// Unload(true) also destroys the objects loaded from the previous bundle, so only one
		// scene bundle is held at a time.
		if (currentSceneAssetBandle != null) currentSceneAssetBandle.Unload(true);
		WWW www = new WWW(scenePath);
		// Yielding the WWW suspends the coroutine until the download finishes.
		yield return www;
		currentSceneAssetBandle = www.assetBundle;
		currentSceneAssetBandle.LoadAllAssets();
		SceneManager.LoadScene (sceneName);
	}

	void OnGetVideoReward(EventMessage mes)
	{
		GameServer.current.Request("bonus/rewardvideo_bonus_collect", OnCollectVideoReward);
	}
	
	void OnCollectVideoReward(RequestData req)
	{
		// A failed request changes nothing: no count update, no dialog and no player refresh.
		if (req.isSuccess)
		{
			JSON data = req.Result;
			if (data.fields.ContainsKey("game_settings"))
			{
				JSON setting = data.ToJSON("game_settings");
				// The remaining count comes from the server value, and the dialog receives the
				// amount under the key "ad_rewardvideo_money1".
				current.gameSettings.ad_rewardvideo_left = setting.ToInt("ad_rewardvideo_left");
				Dictionary<string, object> payload = new Dictionary<string, object>();
				payload.Add("ad_rewardvideo_money1", setting.ToInt("ad_rewardvideo_money1"));
				DialogManager.ShowDialog(EDialogType.EarnedVideoRewardDialog, payload);
			}
			if (req.Result.fields.ContainsKey("player"))
			{
				Player.UpdatePlayer(req.Result.ToJSON("player"));
			}
		}
	}

}

/// <summary>
/// Static members are client preferences saved in PlayerPrefs, and instance members are filled from
/// the server by ParseSettings.
/// </summary>
public class GameSettings
{
	/// <summary>
	/// Keyed by the platform name the server sends, with one object per name however many ad types
	/// list it.
	/// </summary>
	public Dictionary<string, IAdsPlatform> ad_platforms = new Dictionary<string, IAdsPlatform>();
	/// <summary>
	/// Maps each ad type to the platform names the server listed for it, in the server's order.
	/// </summary>
	public Dictionary<EAdsType, string[]> ad_types_platforms = new Dictionary<EAdsType, string[]>();
	public string update_url = string.Empty;
	public bool ad_show_after_launch;
	public bool ad_show_in_lobby;
	public bool ad_show_before_exit;
	public int ad_rewardvideo_left;

	public EAdsType ad_type_after_launch;
	public EAdsType ad_type_in_lobby;
	public EAdsType ad_type_before_exit;
	
	public static bool m_soundEnable = true;
	public static bool SoundEnable
	{
		get {
			return m_soundEnable;
		}
		set
		{
			m_soundEnable = value;
			// The value in memory changes first, and a failed save is swallowed, so the sound
			// event below still fires.
			try
			{
				PlayerPrefs.SetInt("SOUND", value ? 1 : 0);
				PlayerPrefs.Save();
			}
			catch { }
			// Listeners are told the new state on every set, even when the value is unchanged.
			if(value)
			{
				EventAggregator.CallEvent(ESlotEvent.SlotEventSettingsSoundOn, null);
			}
			else 
			{	
				EventAggregator.CallEvent(ESlotEvent.SlotEventSettingsSoundOff, null);
			}

		}
	}

	public static bool m_musicEnable = true;
	public static bool MusicEnable
	{
		get {
			return m_musicEnable;
		}
		set
		{
			m_musicEnable = value;
			try
			{
				PlayerPrefs.SetInt("MUSIC", value ? 1 : 0);
				PlayerPrefs.Save();
			}
			catch { }
			if(value)
			{
				EventAggregator.CallEvent(ESlotEvent.SlotEventSettingsMusicOn, null);
			}
			else
			{
				EventAggregator.CallEvent(ESlotEvent.SlotEventSettingsMusicOff, null);
			}

		}
	}

	public static string m_language = "English";
	public static string GameLanguage
	{
		get
		{
			return m_language;
		}
		set
		{
			m_language = value;
			try
			{
				PlayerPrefs.SetString("GAMELANGUAGE", value);
				PlayerPrefs.Save();
			}
			catch { }
		}
	}

	public static void Init()
	{
		// Missing keys default to sound on, music on and English, and any stored int other than 1
		// reads as off.
		m_soundEnable = PlayerPrefs.GetInt("SOUND", 1) == 1;
		m_musicEnable = PlayerPrefs.GetInt("MUSIC", 1) == 1;
		m_language = PlayerPrefs.GetString("GAMELANGUAGE", "English");
	}

	public void ParseSettings(JSON json)
	{
		ad_type_after_launch = AdsController.ParseAdsType(json.ToString("ad_show_after_launch"));
		ad_type_in_lobby = AdsController.ParseAdsType(json.ToString("ad_show_in_lobby"));
		ad_type_before_exit = AdsController.ParseAdsType(json.ToString("ad_show_before_exit"));
		ad_rewardvideo_left = json.ToInt("ad_rewardvideo_left");
		
		// Each of the four platform lists is optional, and an absent list leaves that ad type with
		// no entry in ad_types_platforms.
		if (json.fields.ContainsKey ("ad_banner_platforms")) {
			ParsePlatforms(json.ToArray<string>("ad_banner_platforms"));
			ad_types_platforms.Add(EAdsType.banner, json.ToArray<string>("ad_banner_platforms"));
		}

		if (json.fields.ContainsKey ("ad_static_platforms")) {
			ParsePlatforms(json.ToArray<string>("ad_static_platforms"));
			ad_types_platforms.Add(EAdsType.static_interstitial, json.ToArray<string>("ad_static_platforms"));
		}

		if (json.fields.ContainsKey ("ad_video_platforms")) {
			ParsePlatforms(json.ToArray<string>("ad_video_platforms"));
			ad_types_platforms.Add(EAdsType.video_interstitial, json.ToArray<string>("ad_video_platforms"));
		}
		
		if (json.fields.ContainsKey ("ad_rewardvideo_platforms")) {
			ParsePlatforms(json.ToArray<string>("ad_rewardvideo_platforms"));
			ad_types_platforms.Add(EAdsType.rewardvideo_interstitial, json.ToArray<string>("ad_rewardvideo_platforms"));
		}
		// Called only after both platform dictionaries have been filled from every list that is
		// present.
		AdsController.Init();

		update_url = json.ToString ("update_url");
	}

	private void ParsePlatforms (string[] strs)
	{
		// In the editor no platform objects are created, so ad_platforms stays empty while
		// ad_types_platforms still receives the name lists.
		if (Application.isEditor) {
			return;
		}
		for (int i = 0; i < strs.Length; i++) {
			// Unknown names are skipped. A name already present keeps its first object, so
			// "vungle" listed for both video and reward video gives one AdsVungle.
			switch (strs[i]) {
			case "seldatra" : {
				if(!ad_platforms.ContainsKey(strs[i])) 
					ad_platforms.Add(strs[i], new AdsSeldatra());
				break;
			}
			case "applovin" : {
					if(!ad_platforms.ContainsKey(strs[i])) 
						ad_platforms.Add(strs[i], new AdsApplovin());
					break;
				}
			case "chartboost" : {
					if (!ad_platforms.ContainsKey(strs [i]))
						ad_platforms.Add (strs [i], new AdsChartboost ());
					break;
				}
			case "vungle" : {
					if (!ad_platforms.ContainsKey(strs [i]))
						ad_platforms.Add (strs [i], new AdsVungle ());
					break;
				}
			case "adcolony" : {
					if (!ad_platforms.ContainsKey(strs [i]))
						ad_platforms.Add (strs [i], new AdsAdcolony ());
					break;
				}
			}
		}
	}
}
