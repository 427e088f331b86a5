/*
 * Drives the daily bonus wheel. While the bonus timer runs it shows a countdown label; once the
 * timer expires it enables the spin button and prepares the prize. The timer is started from a
 * bonus-info event or from server JSON passed to ParseRequest. A null TimerDailyBonus.current
 * after StartTimer is treated as ready to collect, and the prize is then fetched from "bonus/info"
 * into prize, which OnClickSpin hands to the wheel. Spinning slides the object toward
 * centerPosition under a darkening shadow, and the collect event runs ResetWheel to send it back.
 * current points at the most recently awakened instance.
 */
using System.Collections;
using UnityEngine;

public class DailyBonusController : MonoBehaviour
{
    public static DailyBonusController current;

    public UILabel bonusText;
    private bool timerStarted;
    public BonusWheel wheel;
    private WheelPrize prize;
    public UI2DSprite lockShadow;
    private Vector3 startPosition;
    private Vector3 centerPosition;
    public GameObject buttonSpin;
    private string KEY_COLLECT = "BTN_LOBBY_WHEEL_SPIN";

    void Awake()
    {
        current = this;
        // Buttons stay disabled until the timer state is known.
        SetActive(false);
        EventAggregator.AddListener(ESlotEvent.SlotEventOnGetBonusInfo, OnGetBonusInfo);
        EventAggregator.AddListener(ESlotEvent.SlotEventDailyBonusCollect, OnCollectDailyBonus);
        EventAggregator.AddListener(ESlotEvent.SlotEventDailyBonusTimerStarted, OnDailyBonusTimerStarded);
        EventAggregator.AddListener(ESlotEvent.SlotEventDailyBonusTimerFinished, OnDailyBonusTimerFinished);
        EventAggregator.AddListener(ESlotEvent.SlotEventPlayerReinited, Restart);
    }

    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventOnGetBonusInfo, OnGetBonusInfo);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventDailyBonusCollect, OnCollectDailyBonus);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventDailyBonusTimerStarted, OnDailyBonusTimerStarded);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventDailyBonusTimerFinished, OnDailyBonusTimerFinished);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventPlayerReinited, Restart);
    }

    void Restart(EventMessage mes)
    {
        // Re-captures startPosition and centerPosition from the current transform and starts
        // TikTimer again.
        Start();
    }

    void OnGetBonusInfo(EventMessage mes)
    {
        MessageBonusInfo mesBonusInfo = (MessageBonusInfo)mes;
        prize = new WheelPrize();
        prize.id = mesBonusInfo.dailyBonus_id;
        prize.prizeType = mesBonusInfo.dailyBonus_type;
        prize.count = mesBonusInfo.dailyBonus_count;
        TimerDailyBonus.StartTimer(mesBonusInfo.dailyBonusTimer);
        // No running countdown after StartTimer is taken to mean the bonus can be collected now.
        if (TimerDailyBonus.current == null)
        {
            OnDailyBonusTimerFinished(null);
        }
        else
        {
            OnDailyBonusTimerStarded(null);
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Started by name so StopCoroutine("TikTimer") can end it; the loop exits at once if
        // timerStarted is still false.
        StartCoroutine("TikTimer");
        startPosition = transform.localPosition;
        // Converts the world origin into this object's local space, halves it and offsets it by
        // startPosition; OnClickSpin tweens the object to this point.
        centerPosition = transform.InverseTransformPoint(Vector3.zero) * 0.5f;
        centerPosition += startPosition;
    }

    IEnumerator TikTimer()
    {
        // Refreshes the countdown text twice a second until timerStarted is cleared or the object
        // is gone.
        while (gameObject && timerStarted)
        {
            bonusText.text = TimerDailyBonus.GetTimerStr();
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void OnCollectDailyBonus(EventMessage mess)
    {
       StartCoroutine(ResetWheel());
    }

    public void ParseRequest(JSON json)
    {
        if (json.fields.ContainsKey("player"))
        {
            Player.UpdatePlayer(json.ToJSON("player"));
        }

        JSON dailyBonusJson = json.ToJSON("daily_bonus");

        // Expects a "daily_bonus" object with a "time_left" field; the same ready/running split as
        // OnGetBonusInfo follows.
        TimerDailyBonus.StartTimer(dailyBonusJson.ToInt("time_left"));
        
        if (TimerDailyBonus.current == null)
        {
            OnDailyBonusTimerFinished(null);
        }
        else
        {
            OnDailyBonusTimerStarded(null);
        }
    }

    public void OnClickSpin()
    {
        // Disables the buttons and hides the spin button so the wheel cannot be spun twice; prize
        // holds whatever the last bonus info stored.
        SetActive(false);
        buttonSpin.SetActive(false);
        wheel.Rotate(prize);
        bonusText.enabled = false;
        TweenPosition.Begin(gameObject, 0.8f, centerPosition);
        TweenScale.Begin(gameObject, 0.8f, Vector2.one);
        // The shadow is blown up to cover the view, starts fully transparent and fades to 30%
        // black over 0.5 s.
        lockShadow.transform.localScale = Vector2.one*10f;
        lockShadow.color = new Color(0,0,0,0);
        TweenColor.Begin(lockShadow.gameObject, 0.5f, new Color(0,0,0,0.3f));
        EventAggregator.CallEvent(ESlotEvent.SlotEventStartWheelOfFortune, null);
    }

    IEnumerator ResetWheel()
    {
        TweenColor.Begin(lockShadow.gameObject, 0.5f, new Color(0, 0, 0, 0));
        wheel.RotateBack();
        // The timeline is a 0.5 s shadow fade, then a 0.5 s move back with scale to half, then 2 s
        // more before the shadow shrinks away and the spin button returns.
        yield return new WaitForSeconds(0.5f);
        TweenPosition.Begin(gameObject, 0.5f, startPosition);
        TweenScale.Begin(gameObject, 0.5f, Vector2.one * 0.5f);
        yield return new WaitForSeconds(2f);
        lockShadow.transform.localScale = Vector2.zero;
        buttonSpin.SetActive(true);
    }

    private void OnDailyBonusTimerStarded(EventMessage mes)
    {
        SetActive(false);
        timerStarted = true;
        // Clears the text so nothing stale shows before the first tick sets the countdown.
        bonusText.text = string.Empty;
        bonusText.enabled = true;
        StartCoroutine("TikTimer");
    }

    private void OnDailyBonusTimerFinished(EventMessage mes)
    {
        timerStarted = false;
        StopCoroutine("TikTimer");
        // Swaps the countdown for the localized collect caption and enables the buttons.
        bonusText.text = Localization.Get(KEY_COLLECT);
        SetActive(true);

        // Until this reply arrives, or if it fails, prize keeps its previous value.
        GameServer.current.Request("bonus/info", "POST", delegate (RequestData result)
        {
            if (result.isSuccess)
            {
                //сохраняем инфу о призе
                MessageBonusInfo mesBonusInfo = new MessageBonusInfo(result.Result);
                prize = new WheelPrize();
                prize.id = mesBonusInfo.dailyBonus_id;
                prize.prizeType = mesBonusInfo.dailyBonus_type;
                prize.count = mesBonusInfo.dailyBonus_count;
            }
        });
    }

    void SetActive(bool active)
    {
        // Looks up the child buttons on every call, so buttons added later are included.
        UIButton[] buttons = GetComponentsInChildren<UIButton>();

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].isEnabled = active;
        }
    }
}
