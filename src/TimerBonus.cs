/// <summary>
/// Countdown to the next lobby bonus.
/// </summary>
public class TimerBonus : CountdownTimer<TimerBonus>
{
	protected override ESlotEvent StartedEvent { get { return ESlotEvent.SlotEventBonusTimerStarted; } }
	protected override ESlotEvent FinishedEvent { get { return ESlotEvent.SlotEventBonusTimerFinished; } }
}
