/// <summary>
/// Countdown to the next daily bonus (the wheel).
/// </summary>
public class TimerDailyBonus : CountdownTimer<TimerDailyBonus>
{
	protected override ESlotEvent StartedEvent { get { return ESlotEvent.SlotEventDailyBonusTimerStarted; } }
	protected override ESlotEvent FinishedEvent { get { return ESlotEvent.SlotEventDailyBonusTimerFinished; } }
}
