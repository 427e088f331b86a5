/*
 * Bet plus and minus buttons change the game's bet, and a label shows each new bet pushed through
 * SlotGame.OnBetChange.
 */
using UnityEngine;

public class BetControl : GameBaseControl
{
    public UILabel betCountText;

    #region SLOT TEST
    public void OnClickPlus()
    {
        // Both events go out before the bet changes, and the skip event also hides open panels
        // such as the auto-spin picker.
        EventAggregator.CallEvent(ESlotEvent.SlotEventBetClick, null);

        EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation, null);

        SlotGame.current.IncrementBet();
    }

    public void OnClickMinus()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventBetClick, null);

        EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation, null);

        SlotGame.current.DecrementBet();
    }
    #endregion

    private void OnBetCountChange(float count)
    {
        // Shows up to two decimals with trailing zeros dropped, so 2.5 shows "2.5", 3 shows "3"
        // and 1.234 shows "1.23".
        betCountText.text = string.Format("{0:0.##}", count);
    }

    public override void RegisterListeners()
    {
        SlotGame.OnBetChange += OnBetCountChange;
    }

    public override void UnregisterListeners()
    {
        SlotGame.OnBetChange -= OnBetCountChange;
    }
}
