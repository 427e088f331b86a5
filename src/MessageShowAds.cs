// показать рекламу
public class MessageShowAds : EventMessage
{
	public EAdsType adsType;

	public MessageShowAds(EAdsType adsType)
	{
		this.adsType = adsType;
	}

	/// <summary>
	/// options: {"type": an ad type name as in game_settings, e.g. "video_interstitial"}
	/// </summary>
	public MessageShowAds(JSON json)
	{
		adsType = AdsController.ParseAdsType(json.ToJSON("options").ToString("type"));
		playingTime = 0.1f;
	}
}
