/*
 * Slides a side panel in and out with position tweens and works through a shared GamePanelGroup so
 * other panels get pushed away. It also animates collected coins: a coin symbol is copied off the
 * reel, flown to the panel and played, then flown onto the skull image before the counter updates.
 * isVisible holds the target state, inProcess blocks toggles until a tween finishes, and
 * canCloseByButton blocks every hide during a coin animation, which ends by raising
 * QueueEventResume.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePanelController : MonoBehaviour {

	public static GamePanelController current;

	public UI2DSprite skulImage;
	public UILabel skulCounter;

	public GameObject panel;
	public GameObject content;

	//Panel part
	private bool isVisible;
	private bool inProcess;


	public Transform parentTransform;

	public UIButton openButton;
	public GameObject closeButton;


	private Vector2 visiblePosition = new Vector2(-6, 6);
	private Vector2 hidePosition = new Vector2(-310, 6);

	private GamePanelGroup group;


	public GameObject coinAnimation;

	private bool canCloseByButton = true;


	void Awake()
	{
		current = this;
		closeButton.SetActive(false);
		content.SetActive(false);

		EventAggregator.AddListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventHighlightCoin, OnRecieveNewCoin);
		// A skip-win event hides an open panel with the normal 0.3 second tween.
		EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, ForceHide);
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventHighlightCoin, OnRecieveNewCoin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, ForceHide);
	}

	private void ForceHide(EventMessage mes)
	{
		if (isVisible) 
			Hide(false);
	}

	// Use this for initialization
	void Start () {
		group = transform.GetComponentInParent<GamePanelGroup>();
		group.panels.Add(panel);

		// Overrides the field defaults: the panel's scene position becomes the hidden one, and the
		// shown one lies 304 units to its right.
		hidePosition = panel.transform.localPosition;
		visiblePosition = hidePosition + new Vector2(304, 0);
	}

	private void OnLockButtons(EventMessage mes)
	{
		openButton.isEnabled = false;
	}
	
	private void OnUnlockButtons(EventMessage mes)
	{
		openButton.isEnabled = true;
	}

	/// <summary>
	/// The counter refreshes on every click, even while a tween is running and the toggle is
	/// ignored.
	/// </summary>
	public void OnOpenButtonClick()
	{
		UpdateCounter();

		if (inProcess)
			return;

		if (isVisible) 
			Hide();
		else
			Show();
		inProcess = true;
	}

	private void Show()
	{
		closeButton.SetActive(true);
		content.SetActive(true);

		TweenPosition tp = TweenPosition.Begin(panel, 0.3f, visiblePosition);
		tp.onFinishAction = OnFinishVisibleProcess;
		tp.method = UITweener.Method.EaseOut;
		isVisible = true;

		group.Show(gameObject);
	}

	private void Hide(bool force = false)
	{
		if(!canCloseByButton)
			return;
			
		closeButton.SetActive(false);
		float time = 0.3f;
		if(force)
			time = 0.1f;

		TweenPosition tp = TweenPosition.Begin(panel, time, hidePosition);
		tp.onFinishAction = OnFinishVisibleProcess;
		if(force)
			tp.onFinishAction = null;
		tp.method = UITweener.Method.EaseIn;
		isVisible = false;
	}

	private void DeepHide()
	{
		if(!canCloseByButton)
			return;

		closeButton.SetActive(false);
		// Pushes the panel 100 units further left than its hidden spot when another panel of the
		// group opens.
		TweenPosition tp = TweenPosition.Begin(panel, 0.1f, hidePosition + new Vector2(-100, 0));
		tp.onFinishAction = null;
		tp.method = UITweener.Method.EaseIn;
		isVisible = false;
	}

	private void OnFinishVisibleProcess() // run after visible process
	{
		inProcess = false;
		if(!isVisible)
		{
			// Once this panel has fully hidden, the group force-hides the other panels and the
			// content is switched off.
			group.Hide(panel);
			content.SetActive(false);
		}
	}

	public void UpdateCounter()
	{
		// Shows the coin count out of ten, for example "3 / 10".
		skulCounter.text = SlotGame.current.coins + " / 10";
	}

	private void OnRecieveNewCoin(EventMessage mes)
	{
		MessageHighlightCoin msg = mes as MessageHighlightCoin;

		UISymbol coin = SlotGame.current.GetSymbolOnReel(msg.reel_id, msg.pos_on_reel);

		GameObject coinObj = new GameObject("COIN", typeof(UI2DSprite));
		coinObj.transform.SetParent(parentTransform);
		coinObj.transform.position = coin.transform.position;
		coinObj.transform.localScale = Vector2.one;

		coinObj.GetComponent<UI2DSprite>().sprite2D = coin.symbol.normalSprite;
		coinObj.GetComponent<UI2DSprite>().MakePixelPerfect();

		// The coin flies to the local origin of parentTransform in 0.5 seconds, the same time the
		// coroutine waits before showing the panel.
		TweenPosition.Begin(coinObj, 0.5f, Vector3.zero);
		StartCoroutine(AnimateCoin(coinObj));
	}

	private System.Collections.IEnumerator AnimateCoin(GameObject go)
	{
		// Set before any wait so no hide can cut in, and reset before the final Hide, which would
		// otherwise return without hiding.
		canCloseByButton = false;
		yield return new WaitForSeconds(0.5f);
		Show();

		GameObject go_coin = GameObject.Instantiate(coinAnimation);
		go_coin.transform.parent = go.transform;
		go_coin.transform.localScale = Vector3.one;
		go_coin.transform.localPosition = Vector3.zero;

		yield return new WaitForSeconds(4);
		go.GetComponent<UI2DSprite>().depth = 10;
		GameObject.Destroy(go_coin);

		// The skull's world position is converted into parentTransform space, the space the coin's
		// local position uses.
		TweenPosition.Begin(go, 0.5f, parentTransform.InverseTransformPoint(skulImage.transform.position));

		yield return new WaitForSeconds(0.5f);
		UpdateCounter();
		GameObject.Destroy(go);
		canCloseByButton = true;
		Hide();
		
		yield return new WaitForSeconds(0.5f);
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume);
	}
}
