/*
 * Asks whether to leave the extra game: continue or back press just closes it, while exit closes
 * it and then returns to the lobby.
 */
using UnityEngine;

public class ConfirmExitExtraGame : DialogBase
{
	public override EDialogType GetDialogType()
	{
		return EDialogType.ConfirmExitSlotDialog;
	}

	public override bool OnBackPress ()
	{
		OnContinueClick();
        return false;
	}
	
	public void OnContinueClick()
	{
		HideDialog();
	}
	
	public void OnExitClick()
	{
		HideDialog();
		
		SlotGame.current.GoToLobby();
	}
}
