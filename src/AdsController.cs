using UnityEngine;

/// <summary>
/// Lives on Game.AdsControllersObject. Shows an ad type on the first platform that
/// ad_types_platforms lists for it and that can show it: on ShowAds, after launch, on each entry
/// into the lobby and before exit (the types the server names in game_settings).
/// </summary>
public class AdsController : MonoBehaviour
{
	public static AdsController current;

	LobbyScreen lobby;

	void Awake()
	{
		current = this;
	}

	void Start()
	{
		EventAggregator.AddListener(ESlotEvent.ShowAds, OnShowAds);
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.ShowAds, OnShowAds);
	}

	/// <summary>
	/// Called by GameSettings.ParseSettings once the platforms exist: the ad after launch.
	/// </summary>
	public static void Init()
	{
		current.ShowAds(Game.current.gameSettings.ad_type_after_launch);
	}

	/// <summary>
	/// The EAdsType of that name; an unknown name means no ad.
	/// </summary>
	public static EAdsType ParseAdsType(string name)
	{
		if (System.Enum.IsDefined(typeof(EAdsType), name))
			return (EAdsType)System.Enum.Parse(typeof(EAdsType), name);
		return EAdsType.nothing;
	}

	public bool VideoRewardAvailable()
	{
		return GetPlatform(EAdsType.rewardvideo_interstitial) != null;
	}

	void Update()
	{
		// A new lobby screen means the lobby has just been entered.
		if (LobbyScreen.current != null && LobbyScreen.current != lobby)
		{
			lobby = LobbyScreen.current;
			ShowAds(Game.current.gameSettings.ad_type_in_lobby);
		}
	}

	void OnApplicationQuit()
	{
		ShowAds(Game.current.gameSettings.ad_type_before_exit);
	}

	void OnShowAds(EventMessage mes)
	{
		ShowAds((mes as MessageShowAds).adsType);
	}

	/// <summary>
	/// The platform raises OnGetVideoReward itself when a reward video is watched to the end.
	/// Banners have no call in IAdsPlatform, so nothing shows for them.
	/// </summary>
	void ShowAds(EAdsType type)
	{
		IAdsPlatform platform = GetPlatform(type);
		// No ad starts over one that is still on the screen.
		if (platform == null || AdOnScreen()) return;
		switch (type)
		{
		case EAdsType.static_interstitial:
			platform.ShowInterstitial();
			break;
		case EAdsType.video_interstitial:
			platform.ShowVideoInterstitial();
			break;
		case EAdsType.rewardvideo_interstitial:
			platform.ShowRewardVideo();
			break;
		}
	}

	/// <summary>
	/// The server lists platforms in order of preference; null when none can show the type now.
	/// </summary>
	IAdsPlatform GetPlatform(EAdsType type)
	{
		GameSettings settings = Game.current.gameSettings;
		string[] names;
		if (!settings.ad_types_platforms.TryGetValue(type, out names)) return null;
		foreach (string name in names)
		{
			IAdsPlatform platform;
			if (settings.ad_platforms.TryGetValue(name, out platform) && platform.SupportedByPlatform()
				&& (type != EAdsType.rewardvideo_interstitial || platform.HaveRewardVideo()))
				return platform;
		}
		return null;
	}

	bool AdOnScreen()
	{
		foreach (IAdsPlatform platform in Game.current.gameSettings.ad_platforms.Values)
			if (platform.StillShow()) return true;
		return false;
	}
}
