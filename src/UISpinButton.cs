/*
 * The slot machine's spin button, switching between spin and stop modes as slot events arrive.
 * Event handlers set mode, locked and the visual state; OnButtonClick reads them to send spin or
 * stop events. A press held for one second opens the auto-spin selector instead. StartAutoSpin
 * runs a counted series that is decremented on each stop event, and any click during it cancels
 * it. Listeners added in Start are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class UISpinButton : MonoBehaviour 
{
	internal ESpinButtonMode mode;
	private bool isPressed;

	[Space(10)]
	public BoxCollider2D collider;
	public UI2DSprite sprite;


	[Space(10)]
	public EButtonState startState;
	private EButtonState buttonState;

	public Color normalColor = Color.white;
	public Color pressedColor = Color.white;
	public Color disableColor = Color.white;

	public SpriteAnimation animation;

	public static UISpinButton current;

	[Space(10)]
	public Sprite spinSprite;
	public Sprite stopSprite;
	public Sprite autoStopSprite;

	public UILabel autoCountLabel;

	private bool auto_mode;
	private int auto_counter;
	
    private float startPressTime;
    private float longClickTime = 1f;
    private bool isSpinPressed;

	public bool IsAutoMode{
		get{return auto_mode;}
	}

	public bool locked;

	private void Awake()
	{
		current = this;
	}
	
	// Use this for initialization
	void Start () 
	{
        EventAggregator.AddListener(ESlotEvent.SlotEventCanStop, OnCanStop);
        EventAggregator.AddListener(ESlotEvent.SlotEventCanSpin, OnCanSpin);
        EventAggregator.AddListener(ESlotEvent.SlotEventStop, OnStop);
        EventAggregator.AddListener(ESlotEvent.SlotEventLockSpinButton, OnLockSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventStopAutoSpin, StopAutoSpin);

		// Starting through StopAutoSpin leaves auto mode off and sets the spin mode from the
		// free-spin count.
		StopAutoSpin (null);
    }
	
	private void OnDestroy()
	{
        EventAggregator.RemoveListener(ESlotEvent.SlotEventCanStop, OnCanStop);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventCanSpin,OnCanSpin);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventStop,OnStop);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventLockSpinButton, OnLockSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventStopAutoSpin, StopAutoSpin);
    }
	
	private void OnCanStop(EventMessage mes)
	{
		// During free spins, stopping is enabled only if the current spin mode allows it;
		// otherwise the button keeps its current state.
		if (SlotGame.current.free_spins > 0 && !SlotGame.CurrentSpinMode.canStop){
			return;
		}
		locked = false;	
		mode = ESpinButtonMode.stop;
		SetButtonState(EButtonState.normal);
		if (!auto_mode){
			// In auto mode the sprite keeps the auto-stop image.
			sprite.sprite2D = stopSprite;
		}
	}

	private void OnStop(EventMessage mes)
	{
        locked = true;
		mode = ESpinButtonMode.stop;
		SetButtonState(EButtonState.disabled);
		if (auto_mode){
			// Each stop event in auto mode uses up one auto-spin.
			UpdateAutoSpinCount ();
		}
    }


	private void OnCanSpin(EventMessage mes)
	{
		locked = false;	
		mode = ESpinButtonMode.spin;
		SetButtonState(EButtonState.normal);
		animation.Play();
		if (!auto_mode){
			sprite.sprite2D = spinSprite;
		}
    }

    private void OnLockSpin(EventMessage mes)
    {
        locked = true;
        mode = ESpinButtonMode.spin;
        SetButtonState(EButtonState.disabled);
    }

	public void StartAutoSpin(int count)
	{
		auto_mode = true;
		auto_counter = count;
		sprite.sprite2D = autoStopSprite;
		autoCountLabel.enabled = true;
		autoCountLabel.text = count.ToString();
		SlotGame.current.SetSpinMode("autoSpin");

		// Clears auto_mode for the call below, because OnButtonClick would otherwise take the auto
		// branch and stop the auto-spin it is starting; a spin it cannot pay stops the auto-spin.
		auto_mode = false;
		OnButtonClick();
		// A count of 0 or less leaves auto mode off after that single spin.
		auto_mode = auto_counter > 0;
	}

	public void StopAutoSpin(EventMessage mes)
	{
		auto_mode = false;
		auto_counter = 0;
		sprite.sprite2D = spinSprite;
		autoCountLabel.enabled = false;
		// The spin mode returns to free spins while any remain, otherwise to normal spins.
		SlotGame.current.SetSpinMode(SlotGame.current.free_spins > 0 ? "freeSpin" : "normalSpin");
		

	}

	public void UpdateAutoSpinCount()
	{
		auto_counter--;
		// Reaching 0 or below ends auto mode and hides the counter label.
		if (auto_counter <= 0){
			StopAutoSpin(null);
		}
		else{
			autoCountLabel.text = auto_counter.ToString();
		}
	}

	public void OnPress(bool pressed)
    {
		// Outside spin mode a press acts at once; in spin mode the release decides between a click
		// and a long press.
		if (pressed && mode != ESpinButtonMode.spin)
        {
            OnButtonClick();
            return;
        }

		isSpinPressed = pressed;
		if (pressed)
        {
            startPressTime = Time.time;
        }
        else
        {
            // A release within one second counts as a click. After that, Update has already
            // handled the hold as a long press, so nothing happens here.
            if (Time.time - startPressTime < longClickTime)
            {
                OnButtonClick();
            }
        }
    }

	

    private void Update()
    {
        // Clearing isSpinPressed makes the long press fire once per hold.
        if (isSpinPressed && Time.time - startPressTime >= longClickTime )
        {
            isSpinPressed = false;

            OnButtonLongClick();
        }
    }

    public void OnButtonClick()
	{
		// During auto mode any click only cancels the auto-spin, whatever the mode.
		if (auto_mode)
        {
            StopAutoSpin(null);
            return;
        }
		
		if (locked)
			return;

		
		if (mode == ESpinButtonMode.stop)
		{
            // Locking blocks repeated stop clicks until OnCanStop or OnCanSpin unlocks the button.
            locked = true;
            EventAggregator.CallEvent(ESlotEvent.SlotEventRealStopClick);
            EventAggregator.CallEvent(ESlotEvent.SlotEventStopClick, new EventMessage());
            SetButtonState(EButtonState.disabled);
        }
		else if (mode == ESpinButtonMode.spin)
		{
			// click on SPIN button
			EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation); // if we have win animation - skip it!!!
			if(SlotGame.current.CanSpin()) // can spin - so spin 
			{
				locked = true;
				EventAggregator.CallEvent(ESlotEvent.SlotEventSpinClick);
				
				EventAggregator.CallEvent(ESlotEvent.SlotEventLockButtons);
				// The spin event itself is sent 0.1 s later by WaitAndSpin, carrying the reels
				// from SlotGame.
				StartCoroutine(WaitAndSpin());
                SetButtonState(EButtonState.disabled);
			}
			else /// not enough for spin - show buydialog!
			{
				StopAutoSpin(null);
				EventAggregator.CallEvent(ESlotEvent.SlotEventUnlockButtons);
				EventAggregator.CallEvent(ESlotEvent.SlotEventHUDBuyButtonClick);
				return;
			}
		}
	}
	
	private void OnButtonLongClick()
    {
        AutoSpinSelector.current.Show();
    }

	private IEnumerator WaitAndSpin()
	{
		// wait animation
		yield return new WaitForSeconds(0.1f);

		MessageSpin ms = new MessageSpin();
		ms.reels = SlotGame.current.GetReelsForSpin();

		EventAggregator.CallEvent(ESlotEvent.SlotEventSpin,ms);
	}

	public void SetButtonState(EButtonState state)
	{
		buttonState = state;

		switch (state)
		{
			case EButtonState.normal:
			{
				SetNormal();
				break;
			}
			case EButtonState.pressed:
			{
				SetPressed();
				break;
			}
			case EButtonState.disabled:
			{
				SetDisabled();
				// Disabling also clears the pressed flag.
				isPressed = false;
				break;
			}
		}
	}

	private void SetNormal()
	{
		sprite.color = normalColor;
		collider.enabled = true;
	}

	private void SetPressed()
	{
		sprite.color = pressedColor;
		collider.enabled = true;
	}

	private void SetDisabled()
	{
        // In auto mode disabling is skipped, so the collider stays on and a click can still cancel
        // the auto-spin.
        if (auto_mode)
            return;
		sprite.color = disableColor;
		collider.enabled = false;
	}
}
