/*
 * Shows SlotGame.current.maxBet and refreshes it whenever the bet or line count changes. A click
 * raises the same events as the line buttons and then applies the maximum bet. The label is only
 * written on a change event.
 */
using UnityEngine;

public class MaxBetControl : GameBaseControl
{
    public UILabel maxBetCountText;

    private void Start()
    {
    }

    public void OnMaxBetClick()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventLinesClick, null);
        EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation, null);
        SlotGame.current.SetMaxBet();
    }

    private void OnBetCountChange(float count)
    {
        SetMaxBet();
    }

    private void OnLinesCountChange(int count)
    {
        SetMaxBet();
    }

    private void SetMaxBet()
    {
        // Keeps up to two decimals, so 12.5 shows as "12.5" and 10 shows as "10".
        maxBetCountText.text = string.Format("{0:0.##}", SlotGame.current.maxBet);
    }

    public override void RegisterListeners()
    {
        SlotGame.OnBetChange += OnBetCountChange;
        SlotGame.OnLinesChange += OnLinesCountChange;
    }

    public override void UnregisterListeners()
    {
        SlotGame.OnBetChange -= OnBetCountChange;
        SlotGame.OnLinesChange -= OnLinesCountChange;
    }
}
