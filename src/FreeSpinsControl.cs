/*
 * Shows a panel counting free spins. It slides in on SlotEventStartFreeSpins, and the count
 * follows SlotGame.OnFreeSpinsChanged. When SlotEventShowFreeSpinsWin arrives with free_spins at
 * 0, it waits 1 s, raises SlotEventFinishFreeSpins and resets. spin_counter counts spins made
 * while current_free_spin is positive and decides whether new_free_spins is subtracted from the
 * displayed count.
 */
using System.Collections;
using UnityEngine;

public class FreeSpinsControl : MonoBehaviour
{
    public Transform FreeSpinsPanel;
    public UILabel freeSpinsCount;
    private bool freeSpinsIsEnabled;
    private int spin_counter;
    private int spinRem = -1;

    private void Awake()
    {
        SlotGame.OnFreeSpinsChanged += OnFreeSpins;
        EventAggregator.AddListener(ESlotEvent.SlotEventStartFreeSpins, StartFreeSpins);
        EventAggregator.AddListener(ESlotEvent.SlotEventSpin, OnSpin);
        EventAggregator.AddListener(ESlotEvent.SlotEventShowFreeSpinsWin, FinishFreeSpins);
        FreeSpinsPanel.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        SlotGame.OnFreeSpinsChanged -= OnFreeSpins;
        EventAggregator.RemoveListener(ESlotEvent.SlotEventStartFreeSpins, StartFreeSpins);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin, OnSpin);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventShowFreeSpinsWin, FinishFreeSpins);
    }

    public void OnFreeSpins()
    {
        if (freeSpinsIsEnabled)
        {
            // Before any free spin is counted, the full free_spins shows; after that, new spins
            // are held back, so 12 with 3 new shows 9.
            int value = spin_counter == 0 ? SlotGame.current.free_spins : SlotGame.current.free_spins - SlotGame.current.new_free_spins;
            freeSpinsCount.text = value.ToString();
        }
    }

    private void StartFreeSpins(EventMessage mes)
    {
        if (Game.debug)
            Debug.LogWarning("####### OnFreeSpinsStart");
        ShowPanel();
        OnNewFreespins(null);
        // Set after OnNewFreespins, so change events before this point leave the label alone.
        freeSpinsIsEnabled = true;
    }

    private void OnNewFreespins(EventMessage mes)
    {
        if (SlotGame.current.new_free_spins > 0)
        {
            int startValue = spin_counter == 0 ? SlotGame.current.free_spins : SlotGame.current.free_spins - SlotGame.current.new_free_spins;
            // If a count-up tween is still on the label, it is removed and the final value is
            // written directly instead of starting another.
            if (freeSpinsCount.GetComponent<TweenValue>() == null)
                TweenValue.BeginLabel(freeSpinsCount, 1f, startValue, SlotGame.current.free_spins, "{0:0}").onFinishAction = OnFinishTweenLabel;
            else
            {
                Destroy(freeSpinsCount.GetComponent<TweenValue>());
                freeSpinsCount.text = SlotGame.current.free_spins.ToString();
            }
        }
    }

    void OnFinishTweenLabel()
    {
        freeSpinsCount.text = SlotGame.current.free_spins.ToString();
        // Removing the component lets the next batch of new spins start a fresh tween.
        Destroy(freeSpinsCount.GetComponent<TweenValue>());
    }

    private void OnSpin(EventMessage mes)
    {
        if (SlotGame.current.current_free_spin > 0)
        {
            spin_counter++;
        }
    }

    private void FinishFreeSpins(EventMessage mes)
    {
        // Clearing the flag first ensures the finish sequence runs once per free-spins round.
        if (freeSpinsIsEnabled && SlotGame.current.free_spins==0)
        {
            freeSpinsIsEnabled = false;
            StartCoroutine(WaitAndFinishFreeSpins());
        }
    }

    IEnumerator WaitAndFinishFreeSpins()
    {
        yield return new WaitForSeconds(1f);
        EventAggregator.CallEvent(ESlotEvent.SlotEventFinishFreeSpins, null);
        OnFreeSpinsFinish();
    }

    public void OnFreeSpinsFinish()
    {
        if (Game.debug)
            Debug.LogWarning("####### OnFreeSpinsFinish");
        spin_counter = 0;
        freeSpinsIsEnabled = false;
        HidePanel();
        spinRem = -1;
        freeSpinsCount.text = "0";
    }

    private void ShowPanel()
    {
        FreeSpinsPanel.gameObject.SetActive(true);
        // Slides in to y = -264; HidePanel moves it to y = -500 at the same x.
        TweenPosition twPosition = TweenPosition.Begin(FreeSpinsPanel.gameObject, 0.5f, new Vector3(370f, -264f, 0f));
        twPosition.method = UITweener.Method.EaseOut;
        // Clears an OnHide callback in case Begin returns the tween HidePanel configured, so
        // showing cannot end by deactivating the panel.
        twPosition.onFinishAction = null;
    }

    private void HidePanel()
    {
        TweenPosition twPosition = TweenPosition.Begin(FreeSpinsPanel.gameObject, 0.5f, new Vector3(370f, -500f, 0f));
        twPosition.method = UITweener.Method.EaseIn;
        twPosition.onFinishAction = OnHide;
    }

    private void OnHide()
    {
        FreeSpinsPanel.gameObject.SetActive(false);
    }
}
