/*
 * Back press does nothing while the spin button is locked or in stop mode, otherwise it asks
 * before leaving if coins remain.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenSlot : ScreenBase 
{
	void Start () 
	{

	}

	void Update () 
	{
	}

	public override void OnBackPress()
	{
		if (UISpinButton.current.locked || UISpinButton.current.mode == ESpinButtonMode.stop)
		{
			return;
		}

		if (SlotGame.current.coins > 0)
		{
			DialogManager.ShowDialog(EDialogType.ConfirmExitSlotDialog, null);
		}
		else
		{
			SceneManager.LoadScene("lobby");
		}
	}
}
