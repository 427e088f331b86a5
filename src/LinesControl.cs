/*
 * Handles the plus and minus line buttons. Each click raises the lines-click and
 * skip-win-animation events, then asks SlotGame to change the line count. The label follows
 * SlotGame.OnLinesChange through the base registration hooks.
 */
using UnityEngine;

public class LinesControl : GameBaseControl
{
    public UILabel linesCountText;

    public void OnClickPlus()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventLinesClick, null);
        EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation, null);
        SlotGame.current.IncrementLines();
    }

    public void OnClickMinus()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventLinesClick, null);
        EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation, null);
        SlotGame.current.DecrementLines();
    }

    private void OnLinesCountChange(int count) {
        linesCountText.text = count.ToString();
    }

    public override void RegisterListeners()
    {
        SlotGame.OnLinesChange += OnLinesCountChange;
    }

    public override void UnregisterListeners()
    {
        SlotGame.OnLinesChange -= OnLinesCountChange;
    }
}
