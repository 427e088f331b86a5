using UnityEngine;

/// <summary>
/// Asks for a rating from the spin queue; rate opens the game's store page. The queue goes on when
/// it closes.
/// </summary>
public class RateUsDialog : QueueDialog
{
	public override EDialogType GetDialogType()
	{
		return EDialogType.RateUsDialog;
	}

	public void OnRateClick()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Game.current.package_name);
		HideDialog();
	}
}
