/// <summary>
/// Ad provider contract: show three ad kinds and query state.
/// </summary>
public interface IAdsPlatform
{
    void ShowInterstitial();
    void ShowVideoInterstitial();
    void ShowRewardVideo();
    bool StillShow();
    bool WasShow();
    bool SupportedByPlatform();
    bool HaveRewardVideo();
}
