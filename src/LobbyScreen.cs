/*
 * Drives the lobby screen. On awake it publishes itself as LobbyScreen.current and starts a
 * once-a-second poll that enables the free-coins button only while a reward video is ready and
 * ad_rewardvideo_left is above zero. It also subscribes to social profile changes. Start fills the
 * game items from Game.current.gameList, requests bonus info from the server, restores the scroll
 * position Game.current keeps for the current game and sets the social label. Button handlers
 * mostly raise EventAggregator events or open dialogs and scenes rather than calling other screens
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using System.Security.Cryptography;
using Facebook.MiniJSON;

public class LobbyScreen : ScreenBase 
{
    public static LobbyScreen current;

    public Sprite lockSprite;
    public Sprite unlockSprite;
    public Sprite loadSprite;
    public Sprite progressSprite;
    public UIArtifactsProgress artifactsProgress;
    public UIScrollView scrollGames;
    [Space(10)]
    public UIButton buttonFreeCoins;

    [Space(10)]
    public UIButton buttonFB;
    public UILocalize socialStatusLabel;

    public List<LobbyGameItem> itemsList = new List<LobbyGameItem>();

    public override void OnAwake()
    {
        current = this;

        StartCoroutine(CheckVideoRewardAvailable());

        EventAggregator.AddListener(ESlotEvent.SlotEventSocialProfileChanged, OnSocialProfileChanged);      

    }

    /// <summary>
    /// Removes the listener added in OnAwake so the aggregator does not call into a destroyed
    /// screen.
    /// </summary>
    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSocialProfileChanged, OnSocialProfileChanged);
    }
    
    public void UpdateBonusInfo()
    {
        GameServer.current.Request("bonus/info", "POST", OnGetBonusInfo);
    }

    /// <summary>
    /// Only a successful result is broadcast, but Transition.Set(false) runs whether or not the
    /// request succeeded.
    /// </summary>
    private void OnGetBonusInfo(RequestData req)
    {
        if (req.isSuccess)
            EventAggregator.CallEvent(ESlotEvent.SlotEventOnGetBonusInfo, new MessageBonusInfo(req.Result));
        Transition.Set(false);
    }
    
    /// <summary>
    /// mes is never read, which is why Start can call this with null to set the label the first
    /// time.
    /// </summary>
    void OnSocialProfileChanged(EventMessage mes)
    {
    	socialStatusLabel.key = FB.IsLoggedIn ? "TEXT_FB_RATING" : "TEXT_FB_CONNECT";
        socialStatusLabel.Refresh();

        StartCoroutine(WaitAndCheck());
    }

    /// <summary>
    /// Re-reads FB.IsLoggedIn once a second for as long as the GameObject exists, so the label
    /// follows the login state even without a profile-changed event.
    /// </summary>
    IEnumerator WaitAndCheck()
    {
        while(gameObject)
        {
            for (int i = 0; i < 5; ++i)
            {
                yield return new WaitForSeconds(1);
                socialStatusLabel.key = FB.IsLoggedIn ? "TEXT_FB_RATING" : "TEXT_FB_CONNECT";
                socialStatusLabel.Refresh();
            }
        }
    }

    void Start()
    {
        InitGamesList(Game.current.gameList);

        UpdateBonusInfo();

        // jump scroll panel to map pos after current level closed
        if (scrollGames != null && Game.current.currentGame != null)
        {
            scrollGames.transform.localPosition = Game.current.currentGameLobbyScrollPosition;
        }

        OnSocialProfileChanged(null);


        Resources.UnloadUnusedAssets();

        if (Game.debug) {Debug.LogWarning("############# FB.IsLoggedIn = " + FB.IsLoggedIn);}
    }

    void InitGamesList(List<GameInfo> gameInfoList)
    {         
        // Example: lastOpenedGame 2 gives 3, so the item for game 3 carries the artifact progress.
        int playedGameLastLevelId = Player.current.lastOpenedGame + 1;
        foreach (LobbyGameItem item in itemsList) 
        {
            // Items with game_id 0 are skipped; an item whose id has no GameInfo is not
            // initialised but can still get the progress marker.
            if (item.game_id == 0) continue;
            GameInfo info = gameInfoList.Find((g) => g.id == item.game_id);
            if (info != null)
            {
                item.Init(info);
            }
            if (item.game_id == playedGameLastLevelId)  // положение прогресса
            {
                AddArtifactsProgress(item); 
            }
        }
    }

    private void AddArtifactsProgress(LobbyGameItem item) // прогресс части артефакта
    {
        // Four artifacts per game: artefacts_level 10 with lastOpenedGame 2 gives 10 - 2*4 = 2
        // artifacts collected for the next game.
        int total_artefacts_count = Player.current.artefacts_level - Player.current.lastOpenedGame * 4;
        artifactsProgress.Init(item.statusSprite.transform, total_artefacts_count);
    }
  
    void UpdateGames()
    {
        
    }

    public override void OnBackPress()
    {
        // Back on the lobby quits the application.
        Application.Quit();
    }

    public void OnTrophiesClick()
    {
        Game.current.LoadScene("museum");
    }

    public void OnMapClick()
    {
        DialogManager.ShowDialog(EDialogType.MapDialog, null);
    }

    /// <summary>
    /// When not logged in, login is requested through an event; when logged in, the score is posted
    /// and OnSetScore shows the rating dialog half a second later.
    /// </summary>
    public void OnFBShareClick()
    {
        if (!FB.IsLoggedIn)
        {
            EventAggregator.CallEvent(ESlotEvent.SlotEventSocialLogin, null);
        }
        else
        {
            FacebookManager.current.SetScoreWithPromtPermissions(OnSetScore);
        }
    }

    public void OnSetScore()
    {
        StartCoroutine(WaitAndShowRating());
    }

    IEnumerator WaitAndShowRating()
    {
        yield return new WaitForSeconds(0.5f);
        DialogManager.ShowDialog(EDialogType.FBRatingDialog, null);
    }

    public void OnOtherGamesClick()
    {
        OtherGamesController.current.Show(1);
    }
    
    IEnumerator CheckVideoRewardAvailable()
    {
        while(gameObject)
        {
            buttonFreeCoins.isEnabled = AdsController.current.VideoRewardAvailable() && Game.current.gameSettings.ad_rewardvideo_left > 0;
            yield return new WaitForSeconds(1);
        }
    }

    public void OnFreeCoinsClick()
    {
        // The button state can lag the poll by up to a second, so the same condition is checked
        // again before the ad event is raised.
        if(AdsController.current.VideoRewardAvailable() && Game.current.gameSettings.ad_rewardvideo_left > 0)
        {
        	EventAggregator.CallEvent(ESlotEvent.ShowAds, new MessageShowAds(EAdsType.rewardvideo_interstitial));
        }        
    }
}
