/*
 * Runs a slide-out panel for buying one of three boosts with money2. Start registers the panel
 * with the parent GamePanelGroup, requests prices from "boost/list" and works out the hidden and
 * shown positions. OnGetBoostList then fills the labels and the price table and sets isInited,
 * which gates buying. OnOpenButtonClick slides the panel in or out and ignores further clicks
 * through inProcess until OnFinishVisibleProcess runs at the tween's end. While the player has an
 * active boost, SetMode hides the panel, disables the open button and shows the boost icon.
 * Otherwise the lock and unlock events from EventAggregator toggle the button.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoostPanelController : MonoBehaviour
{
	/// <summary>
	/// Holds the last instance to run Awake, for static access.
	/// </summary>
	public static BoostPanelController current;
	
	public GameObject panel;
	public GameObject content;

	private bool isVisible;
	private bool inProcess;

	public UIButton openButton;
	public GameObject closeButton;
	private GamePanelGroup group;

	public List<UILabel> costTexts;
	public List<UILabel> valueTexts;

	Dictionary<int, int> boostPrice = new Dictionary<int, int>();

	/// <summary>
	/// Both positions are replaced in Start from where the panel was placed.
	/// </summary>
	private Vector2 visiblePosition = new Vector2(-6, 6);
	private Vector2 hidePosition = new Vector2(-310, 6);

	private bool canCloseByButton = true;

	private bool isInited = false;

	private bool boostMode = false;

	public UI2DSprite iconBoost;

	private void Awake()
	{
		current = this;

		closeButton.SetActive(false);
		content.SetActive(false);

		EventAggregator.AddListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, ForceHide);

		Player.OnBoostChanged += OnBoostStateChanged;

		// Reads the boost already active before any change event arrives, so the button and icon
		// start in the right state.
		boostMode = Player.current.active_boost > 0;
		SetMode();
	}

	private void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, ForceHide);

		Player.OnBoostChanged -= OnBoostStateChanged;
	}

	/// <summary>
	/// Skipping the win animation also closes an open panel.
	/// </summary>
	void ForceHide(EventMessage mes)
	{
		if (isVisible)
			Hide(false);
	}

	private void OnBoostStateChanged(int old_boost, int new_boost)
	{
		// boostMode is always refreshed, but SetMode runs only on a real change. OnGetBoostList
		// passes the same value twice so that it refreshes the flag without hiding the panel or
		// toggling buttons.
		boostMode = new_boost > 0;

		if (old_boost != new_boost)
		{
			SetMode();
		}
	}

	void SetMode()
	{
		if (boostMode)
		{
			if (isVisible)
			{
				Hide(false);
			}
			// OnLockButtons ignores its argument, so null is passed.
			OnLockButtons(null);
			iconBoost.gameObject.SetActive(true);
		}
		else
		{
			OnUnlockButtons(null);
			iconBoost.gameObject.SetActive(false);
		}
	}

	void Start()
	{
		group = transform.GetComponentInParent<GamePanelGroup>();
		group.panels.Add(panel);

		SetMode();

		GameServer.current.Request("boost/list", "POST", OnGetBoostList);

		// Example: a panel placed at (-310, 6) gives a shown position of (-6, 6), a 304 px slide
		// to the right.
		hidePosition = panel.transform.localPosition;
		visiblePosition = hidePosition + new Vector2(304, 0);
	}

	void OnGetBoostList(RequestData req)
	{
		if (!req.isSuccess) return;

		// A fresh dictionary, so a repeated response cannot add duplicate keys.
		boostPrice = new Dictionary<int, int>();
		JSON pricesJson = req.Result.ToJSON("boosts_list");
		// Reads entries "1" to "3", so costTexts and valueTexts need at least three labels each.
		// Prices are keyed by the same ids OnBuyClick uses. A value of 2 shows as "x2".
		for (int i = 1; i <= 3; i++)
		{
			JSON boostInfo = pricesJson.ToJSON(i.ToString());
			costTexts[i - 1].text = boostInfo.ToInt("price_money2").ToString();
			valueTexts[i - 1].text = "x"+boostInfo.ToInt("value");
			boostPrice.Add(i, boostInfo.ToInt("price_money2"));
		}

		OnBoostStateChanged(Player.current.active_boost, Player.current.active_boost);
		isInited = true;
	}

	void OnLockButtons(EventMessage mes)
	{
		openButton.isEnabled = false;
	}

	void OnUnlockButtons(EventMessage mes)
	{
		// During an active boost the button stays disabled even after the slot unlocks buttons.
		if (!boostMode)
			openButton.isEnabled = true;
	}

	public void OnOpenButtonClick()
	{
		if (inProcess)
			return;

		if (isVisible)
		{
			Hide();
		}
		else
		{
			Show();
		}

		// Cleared again only by OnFinishVisibleProcess, so clicks during the 0.3 s slide are
		// ignored.
		inProcess = true;
	}

	void Show()
	{
		content.SetActive(true);
		closeButton.SetActive(true);
		TweenPosition tw = TweenPosition.Begin(panel, 0.3f, visiblePosition);
		tw.onFinishAction = OnFinishVisibleProcess;
		tw.method = UITweener.Method.EaseOut;

		isVisible = true;

		group.Show(panel);
	}

	void Hide(bool force = false)
	{
		if (!canCloseByButton)
			return;
		closeButton.SetActive(false);
		// With force, the slide takes 0.1 s instead of 0.3 s and has no finish callback.
		// inProcess, the group and the content are then left as they are.
		TweenPosition tw = TweenPosition.Begin(panel, force?0.1f:0.3f, hidePosition);
		tw.onFinishAction = OnFinishVisibleProcess;
		if (force) tw.onFinishAction = null;
		tw.method = UITweener.Method.EaseIn;

		isVisible = false;
	}

	void DeepHide()
	{
		if (!canCloseByButton)
			return;
		closeButton.SetActive(false);
		// Slides 100 px beyond the hidden position in 0.1 s, with no finish callback.
		TweenPosition tw = TweenPosition.Begin(panel, 0.1f, hidePosition + new Vector2(-100f,0));
		tw.onFinishAction = null;
		tw.method = UITweener.Method.EaseIn;

		isVisible = false;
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
		// No buy before the boost list has loaded or while one is pending.
		if (!isInited)
			return;
		// With too little money2 the player is sent to the gems shop instead of buying.
		if (Player.current.money2 < boostPrice[id])
		{
			PriceManager.OpenShopDialog(EBuyDialogType.gems);
			Hide(false);
			return;
		}

		Hide(false);

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("boost", id);

		// Blocks further buys until OnBuyBoost answers.
		isInited = false;
		GameServer.current.Request("boost/buy", "POST", dict, OnBuyBoost);
	}

	public void OnBuyBoost(RequestData req)
	{
		if (req.isSuccess && req.Result.fields.ContainsKey("player"))
		{
			Player.UpdatePlayer(req.Result.ToJSON("player"));
		}
		// Restored whether or not the request succeeded, so a failed purchase does not block later
		// ones.
		isInited = true;
	}

	void OnFinishVisibleProcess()
	{
		// Runs when a show or unforced hide tween ends. Only after a hide does it release the
		// panel from the group and deactivate the content.
		inProcess = false;
		if (!isVisible)
		{
			group.Hide(panel);
			content.SetActive(false);
		}
	}
}
