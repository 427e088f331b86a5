/*
 * Drives the daily bonus button. Server bonus info starts a countdown in TimerBonus, and while it
 * runs the buttons are disabled and a coroutine shows the remaining time and lowers a gold sprite.
 * When the timer finishes, the buttons re-enable and the label shows the localized collect text. A
 * click then posts a collect request, whose reply restarts the timer, updates the player and shows
 * the won amount. A player reinit event reruns Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusController : MonoBehaviour {

    public static BonusController current;
    public UILabel bonusText;

    private string KEY_COLLECT = "TEXT_DAILYBONUS_COLLECT";

    private bool timerStarted;
    private int time_interval;

    public Transform gold_transform;
    public GameObject particles;

    private void Awake()
    {
        // Buttons stay disabled until bonus info tells whether the timer is running.
        SetActive(false);
        EventAggregator.AddListener(ESlotEvent.SlotEventOnGetBonusInfo, OnGetBonusInfo);
        EventAggregator.AddListener(ESlotEvent.SlotEventBonusTimerStarted, OnBonusTimerStarded);
        EventAggregator.AddListener(ESlotEvent.SlotEventBonusTimerFinished, OnBonusTimerFinished);

        EventAggregator.AddListener(ESlotEvent.SlotEventPlayerReinited, Restart);
    }

    private void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventOnGetBonusInfo, OnGetBonusInfo);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventBonusTimerStarted, OnBonusTimerStarded);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventBonusTimerFinished, OnBonusTimerFinished);

        EventAggregator.RemoveListener(ESlotEvent.SlotEventPlayerReinited, Restart);
    }

    private void Restart(EventMessage mes)
    {
        Start();
    }

    private void OnGetBonusInfo(EventMessage mes)
    {
        MessageBonusInfo msg = mes as MessageBonusInfo;

        TimerBonus.StartTimer(msg.bonusTimer);
        time_interval = msg.bonusTimer;

        // A null TimerBonus.current after starting is taken as no time left, so the bonus is
        // collectable at once.
        if (TimerBonus.current == null)
        {
            OnBonusTimerFinished(null);
        }
        else
        {
            OnBonusTimerStarded(null);
        }
    }

    // Use this for initialization
    void Start () {
        // The loop ends at once unless timerStarted is already set; otherwise the running loop is
        // started from OnBonusTimerStarded.
        StartCoroutine("TikTimer");
	}

    private IEnumerator TikTimer()
    {
        while (gameObject && timerStarted)
        {
            bonusText.text = TimerBonus.GetTimerStr();
            
            float y_pos = 0; 
            if (TimerBonus.GetTimer() > 0)
            {
                // The offset is -41 times the remaining fraction: with an interval of 3600 and 900
                // left, y is -10.25, and it is 0 once time is up.
                y_pos = -41f * Mathf.Clamp((float)TimerBonus.GetTimer() / time_interval, 0, 1);
            }
            y_pos = Mathf.Clamp(y_pos, -41, 0);
            gold_transform.localPosition = new Vector3(0, y_pos, 0);

            yield return new WaitForSeconds(0.5f);
        }
    }

    public void OnClick()
    {
        // Clicks are ignored while the countdown runs.
        if (timerStarted)
            return;

        GameObject go = GameObject.Instantiate(particles);
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0, 32, 0);
        go.transform.localEulerAngles = new Vector3(-88, 179, 179);
        go.transform.localScale = Vector3.one;
        GameObject.Destroy(go, 3);

        // Buttons are disabled before the request, so the bonus cannot be collected a second time
        // while the reply is pending.
        SetActive(false);
        OnCollectBonus();
    }

    private void OnCollectBonus()
    {
        GameServer.current.Request("bonus/collect", "POST", (RequestData result) =>
        {
            if (result.isSuccess)
            {
                ParseRequest(result.Result);

                EventAggregator.CallEvent(ESlotEvent.SlotEventBonusCollect);
            }
        });
    }

    private void ParseRequest(JSON json)
    {
        JSON bonusData = json.ToJSON("bonus");
        // The next countdown is time_left plus next_bonus_time, while time_interval alone scales
        // the gold offset.
        TimerBonus.StartTimer(bonusData.ToInt("time_left") + bonusData.ToInt("next_bonus_time"));

        time_interval = bonusData.ToInt("time_interval");

        if (json.fields.ContainsKey("player"))
        {
            Player.UpdatePlayer(json.ToJSON("player"));
        }

        if (bonusData.fields.ContainsKey("money1"))
        {
            float bonus = bonusData.ToFloat("money1");

            // The dialog shows money1 with up to two decimals, so 150.5 shows as "150.5".
            DialogManager.ShowDialog(EDialogType.GotBonusDialog, new Dictionary<string, object>
            {
                {"bonus", string.Format("{0:0.##}",bonus)}
            });
        }

        if (TimerBonus.current == null)
        {
            OnBonusTimerFinished(null);
        }
        else
        {
            OnBonusTimerStarded(null);
        }
    }

    private void OnBonusTimerStarded(EventMessage mes)
    {
        timerStarted = true;

        StartCoroutine("TikTimer");
        SetActive(false);
        // Clears the localization key so the label shows the countdown text instead of the collect
        // text.
        bonusText.GetComponent<UILocalize>().key = string.Empty;
        bonusText.GetComponent<UILocalize>().Refresh();
    }

    private void OnBonusTimerFinished(EventMessage mes)
    {
        SetActive(true);

        timerStarted = false;
        // The coroutine is stopped by name, matching how it was started.
        StopCoroutine("TikTimer");

        bonusText.GetComponent<UILocalize>().key = KEY_COLLECT;
        bonusText.GetComponent<UILocalize>().Refresh();
    }

    private void SetActive(bool active)
    {
        UIButton[] ui_btns = GetComponentsInChildren<UIButton>();
        for (int i = 0; i < ui_btns.Length; i++)
        {
            ui_btns[i].isEnabled = active;
        }
    }
}
