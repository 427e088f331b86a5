/// <summary>
/// A window from the spin queue (rate us, artefact, promotion): ok or back hides it, and the queue
/// goes on when it closes.
/// </summary>
public class QueueDialog : DialogBase
{
	public void OnOkClick()
	{
		HideDialog();
	}

	public override bool OnBackPress()
	{
		HideDialog();
		return false;
	}

	public override void CloseDialog()
	{
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
		base.CloseDialog();
	}
}
