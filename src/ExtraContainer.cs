/*
 * Shows a counter on a label and opens the extra shop dialog on click, unless a button-lock event
 * has arrived without a later unlock.
 */
using UnityEngine;

public class ExtraContainer : MonoBehaviour
{
	public UI2DSprite sprite;
	public UILabel label;

	private bool canPress = true;

	void Awake()
	{
		EventAggregator.AddListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
	}

	void OnLockButtons(EventMessage mes)
	{
		canPress = false;
	}

	void OnUnlockButtons(EventMessage mes)
	{
		canPress = true;
	}

	public void UpdateCounter(int count)
	{
		label.text = "" + count;
	}

	public void OnContainerClick()
	{
		if (canPress)
			DialogManager.ShowDialog(EDialogType.ExtraShopDialog, null);
	}
}
