/*
 * Shows a panel of three boosts whose prices and values come from a "boost/list" request, and
 * sends "boost/buy" when one is chosen. isInited is false until the list arrives and while a
 * purchase is pending. While it is false, the panel cannot open and button unlocking is blocked.
 * boostMode is set when Player.current.active_boost is positive. While it is set, SetMode locks
 * the inherited buttons, shows iconBoost, and the OnUnlockButtons override keeps the buttons
 * locked against global unlock events.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostControl : GameBaseControl {

    public Transform panelBoost;
    /// <summary>
    /// Changes only when a slide tween finishes, so a click during the slide-in still reads false
    /// and calls ShowPanel again.
    /// </summary>
    private bool panelIsVisible = false;
    public List<UILabel> costTexts;
    public List<UILabel> valueTexts;
    private bool isInited = false;

    private bool boostMode = false;
    public UI2DSprite iconBoost;

    public override void RegisterListeners() {
        Player.OnBoostChanged += OnBoostStateChanged;
        EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimation);
        // RegisterListeners runs from the base Awake, so the panel starts sliding to its hidden
        // position before Start deactivates it.
        HidePanel();
    }

    public override void UnregisterListeners()
    {
        Player.OnBoostChanged -= OnBoostStateChanged;
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimation);
    }

    void OnSkipAnimation(EventMessage mes)
    {
        HidePanel();
    }

    // Use this for initialization
    void Start () {
        panelBoost.gameObject.SetActive(false);
        SetMode();
        GameServer.current.Request("boost/list", "POST", OnGetBoostList);
    }

    void OnBoostStateChanged(int old_boost, int new_boost) {
        Debug.LogWarning("########################## boost " + old_boost + " " + new_boost);
        boostMode = new_boost > 0;
        // Calls with equal values, such as the one after the list loads, only refresh boostMode
        // without toggling the buttons here.
        if(old_boost != new_boost) SetMode();
    }

    void SetMode() {
        if(boostMode)
        {
            OnLockButtons(null);
            iconBoost.gameObject.SetActive(true);
        }
        else
        {
            OnUnlockButtons(null);
            iconBoost.gameObject.SetActive(false);
        }
    }

    void OnGetBoostList(RequestData req) {
        if(!req.isSuccess) return;
        var boosts = req.Result.ToJSON("boosts_list");
        // Server keys "1" to "3" fill label indexes 0 to 2, so costTexts and valueTexts each need
        // at least three entries.
        for(int i=1; i<=3; i++) {
            var boost = boosts.ToJSON(i.ToString());
            costTexts[i-1].text = boost.ToInt("price_money2").ToString();
            valueTexts[i-1].text = boost.ToInt("value").ToString();
        }
        // Re-applies the current boost now that isInited is true, so unlocking is no longer
        // blocked and the buttons take the boost's state.
        isInited = true;
        OnBoostStateChanged(Player.current.active_boost, Player.current.active_boost);
        SetMode();
    }

    public void OnBoostClick() {
        if(panelIsVisible)
        {
            HidePanel();
        }
        else
            ShowPanel();
    }

    void ShowPanel()
    {
        // Clicks before the list has loaded, or while a purchase is pending, do nothing.
        if(!isInited) return;
        panelBoost.gameObject.SetActive(true);
        Vector3 pos = panelBoost.localPosition;
        // The shown position is y = -70 and the hidden one is y = -700; both keep the current x
        // and z.
        pos.y = -70;
        TweenPosition tween = TweenPosition.Begin(panelBoost.gameObject, 0.5f, pos);
        tween.method = UITweener.Method.EaseOut;
        tween.onFinishAction = OnShow;
    }

    void OnShow()
    {
        panelIsVisible = true;
    }

    private void HidePanel()
    {
        Vector3 pos = panelBoost.localPosition;
        pos.y = -700;
        TweenPosition tween = TweenPosition.Begin(panelBoost.gameObject, 0.5f, pos);
        tween.method = UITweener.Method.EaseOut;
        tween.onFinishAction = OnHide;
    }

    void OnHide()
    {
        panelIsVisible = false;
        panelBoost.gameObject.SetActive(false);
    }

    public void OnBuy1Click()
    {
        OnBuyClick(1);
    }

    public void OnBuy2Click()
    {
        OnBuyClick(2);
    }

    public void OnBuy3Click()
    {
        OnBuyClick(3);
    }

    void OnBuyClick(int id)
    {
        HidePanel();
        var ext = new Dictionary<string, object>();
        ext.Add("boost", id);
        // Blocks reopening and unlocking until OnBuyBoost sets the flag back, which happens
        // whether or not the request succeeded.
        isInited = false;
        GameServer.current.Request("boost/buy", "POST", ext, OnBuyBoost);
    }

    public void OnBuyBoost(RequestData req)
    {
        if(req.isSuccess && req.Result.fields.ContainsKey("player"))
        {
            Player.UpdatePlayer(req.Result.ToJSON("player"));
        }
        isInited = true;
    }

    public override void OnUnlockButtons(EventMessage mes) {
        // Unlocking passes to the base only once data is loaded and no boost is active; the base
        // then also checks free spins and auto mode.
        if(isInited && !boostMode) base.OnUnlockButtons(null);
    }
}
