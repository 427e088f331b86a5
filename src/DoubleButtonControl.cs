/*
 * Runs the double-or-nothing game after a win. A button blinks, and each click reveals the next
 * outcome from the server's "double_bonus" array: a 1 doubles the shown win, and any other value
 * wipes it. The outcomes arrive with the SlotEventStartDouble message, and at most hits.Length - 1
 * clicks are taken. money1 is adjusted locally. The number of clicks is reported to
 * "games/bonus_choice" when the game ends by a loss, by the last allowed click, or by a spin or
 * skip event. The StartDouble coroutine blinks while doubleProcess is set, and pause freezes it
 * during each reveal.
 */
using System.Collections;
using UnityEngine;

public class DoubleButtonControl : MonoBehaviour
{
    public static DoubleButtonControl current;
    public UI2DSprite buttonSprite;
    public BoxCollider2D collider;
    public WinControl winControl;
    public Sprite winSprite, doubleSprite;
    public UI2DSprite statusSprite;
    private bool doubleProcess;
    private bool doubleState;
    private bool pause;
    private int[] hits;
    private int currentHit;
    private int maxHit;
    /// <summary>
    /// The amount currently at stake; it starts at the spin's win and doubles after every winning
    /// click.
    /// </summary>
    private float lastWin;
    public GameObject doubleWinAnim;
    public Transform targetWinAnim;

    void Awake()
    {
        current = this;
        EventAggregator.AddListener(ESlotEvent.SlotEventStartDouble, OnStartDoubleGame);
        EventAggregator.AddListener(ESlotEvent.SlotEventSpinClick, FinishDoubleGame);
        EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, FinishDoubleGame);
    }

    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventStartDouble, OnStartDoubleGame);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSpinClick, FinishDoubleGame);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, FinishDoubleGame);
    }

    // Use this for initialization
    private void Start()
    {
        SetDoubleEnable(false);
        buttonSprite.enabled = false;
        statusSprite.sprite2D = winSprite;
        statusSprite.MakePixelPerfect();
    }

    private void CheckFirstWin()
    {
        if (!PlayerPrefs.HasKey("FIRST_WIN"))
        {
            // The stored key makes the first-double dialog appear only once for as long as
            // PlayerPrefs keep it.
            PlayerPrefs.SetString("FIRST_WIN", string.Empty);
            PlayerPrefs.Save();
            EventAggregator.CallEvent(ESlotEvent.QueueEventPause, null);
            DialogManager.ShowDialog(EDialogType.FirstDoubleDialog, null);
        }
    }

    private void OnStartDoubleGame(EventMessage mes)
    {
        // No double game is offered during auto spins.
        if (UISpinButton.current.IsAutoMode)
            return;

        CheckFirstWin();

        MessageStartBonusGame gameMes = (MessageStartBonusGame)mes;
        hits = gameMes.jsonBonusGameData.ToArray<int>("double_bonus");
        currentHit = 0;
        // A loss on the first click takes back the spin's win.
        lastWin = winControl.lastWin;
        maxHit = hits.Length - 1;
        // Example: hits of length 3 gives maxHit 2, so two clicks are allowed; with fewer than two
        // entries the game never starts.
        if (maxHit <= 0) return;
        SetDoubleEnable(true);
        
        doubleProcess = true;
        StartCoroutine("StartDouble");
    }

    public void FinishDoubleGame(EventMessage mes)
    {
        // Reports only if the game was still running; SendResult itself also skips when no click
        // was made.
        if (doubleProcess)
        {
            SendResult();
        }
        doubleProcess = false;
        StopCoroutine("StartDouble");
        SetDoubleEnable(false);
    }

    IEnumerator StartDouble()
    {
        while (doubleProcess)
        {
            while (pause) yield return new WaitForSeconds(0.1f);
            SetButtonColor();
            // Flips every 0.1 s between full alpha and nearly invisible.
            doubleState = !doubleState;
            yield return new WaitForSeconds(0.1f);
        }
        SetDoubleEnable(false);
    }

    void SetButtonColor()
    {
        buttonSprite.alpha = doubleState ? 1 : 0.01f;
    }

    public void OnClick()
    {
        pause = true;
        collider.enabled = false;
        // The button is left showing the revealed outcome, at full alpha for a win and faint for a
        // loss.
        doubleState = hits[currentHit] == 1;
        SetButtonColor();
        currentHit++;
        if (doubleState)
        {
            OnWin();
        }
        else
        {
            OnLoose();
        }
    }

    private void OnWin()
    {
        RunWinAnimation();
        float oldWin = winControl.lastWin;
        // The display doubles and money1 gains the previous amount; for example, a win of 50 shows
        // 100 and money1 rises by 50.
        winControl.OnWinEvent(oldWin * 2f);
        this.lastWin = oldWin*2f;
        Player.current.money1 += oldWin;
        // After 1 s, clicking is re-enabled only if clicks remain.
        StartCoroutine("WaitAndContinue", (currentHit < maxHit));

        if (currentHit >= maxHit)
        {
            SendResult();
            doubleProcess = false;
        }
        EventAggregator.CallEvent(ESlotEvent.SlotEventDoubleWin, null);
    }

    void RunWinAnimation()
    {
        float animationTime = 1f;
        GameObject go = Instantiate(doubleWinAnim);
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        // The clone is destroyed shortly after its 1 s flight to targetWinAnim ends.
        Destroy(go, animationTime*1.1f);
        TweenPosition.Begin(go, animationTime, transform.InverseTransformPoint(targetWinAnim.position));
    }

    private void OnLoose()
    {
        // Removes the whole stake; after one winning click from 50, lastWin is 100, so 100 is
        // taken off.
        Player.current.money1 -= lastWin;
        winControl.OnWinEvent(0f);
        SendResult();
        doubleProcess = false;
        // This also reaches FinishDoubleGame through its skip listener; doubleProcess is already
        // false there, so the result is not sent twice.
        EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation, null);
        StartCoroutine("WaitAndContinue", false);
        EventAggregator.CallEvent(ESlotEvent.SlotEventDoubleLoose, null);
    }

    IEnumerator WaitAndContinue(bool withContinue)
    {
        yield return new WaitForSeconds(1f);
        if (!withContinue) doubleProcess = false;
        // The collider comes back only while the game is still in progress.
        collider.enabled = doubleProcess;
        pause = false;
    }

    void SetDoubleEnable(bool enable)
    {
        collider.enabled = enable;
        buttonSprite.enabled = enable;
        statusSprite.sprite2D = enable ? doubleSprite : winSprite;
        statusSprite.MakePixelPerfect();
    }

    private void SendResult()
    {
        if (currentHit == 0) return;

        var ext = new System.Collections.Generic.Dictionary<string, object>();
        ext.Add("game", "double");
        // choice carries the number of clicks made, which is the index of the next unrevealed
        // outcome.
        ext.Add("choice", currentHit);
        ext.Add("game_id", Game.current.currentGame.game_id);
        GameServer.current.Request("games/bonus_choice", "POST", ext, OnChois);
    }

    private void OnChois(RequestData req)
    {
        if (req.isSuccess)
        {
            JSON json = req.Result;
            if (json.fields.ContainsKey("player"))
                Player.UpdatePlayer(json.ToJSON("player"));
        }
    }
}
