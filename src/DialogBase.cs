/*
 * Base for every dialog: DialogManager calls Init and then ShowDialog. HideDialog runs an exit
 * tween before CloseDialog destroys the object. OnDestroy reports through the static OnCloseDialog
 * so the manager can drop the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogBase : MonoBehaviour {
	
	public static System.Action<DialogBase> OnCloseDialog;

	public UIPanel dialogPanel;
	public GameObject scaleObject;

	public virtual EDialogType GetDialogType()
	{
		return EDialogType.invalid;
	}
	
	public virtual void ShowDialog()
	{
		if (scaleObject != null)
		{
			// Scales in from zero to full size over 0.6 seconds; without a scale object the dialog
			// appears at once.
			MTweenScale mTweenScale = MTweenScale.Begin(scaleObject, 0.6f, Vector3.one);
			mTweenScale.from = Vector3.zero;
			mTweenScale.method = UITweener.Method.BounceIn;
			mTweenScale.onFinishAction = null;
		}

		EventAggregator.CallEvent(ESlotEvent.DialogShow, null);
	}
	
	public virtual void Init(Dictionary<string, object> parameters)
	{
	}
	
	public virtual bool OnBackPress()
	{
		// True tells DialogManager it may hide this dialog on back press; overrides return false
		// to refuse or when they hide themselves.
		return true;
	}
	
	public virtual void HideDialog()
	{
		EventAggregator.CallEvent(ESlotEvent.DialogHide, null);

		if (scaleObject != null)
		{
			MTweenScale mTweenScale = MTweenScale.Begin(scaleObject, 0.3f, Vector3.zero);
			mTweenScale.method = UITweener.Method.EaseIn;
			// CloseDialog waits for the 0.3-second shrink to finish; with no scale object it runs
			// at once.
			mTweenScale.onFinishAction = CloseDialog;
		}else
			CloseDialog();
	}
	
	public virtual void CloseDialog()
	{
		Destroy(gameObject);
	}
	
	protected virtual void OnDestroy()
	{
		if (OnCloseDialog != null)
		{
			OnCloseDialog(this);
		}
	}
}
