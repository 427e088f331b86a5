/*
 * Shows a dialog by snapping scaleObject to zero on enable and bouncing it to full size; Hide
 * shrinks it and then deactivates the dialog, and each step raises a slot event.
 */
using UnityEngine;

public class InGameDialog : MonoBehaviour {

    public GameObject scaleObject;

    void OnEnable()
    {
        scaleObject.transform.localScale = Vector3.zero;
        Show();
    }

    public void Show()
    {
        TweenScale tween = TweenScale.Begin(scaleObject, 0.5f, Vector3.one);
        tween.method = UITweener.Method.BounceIn;
        // Clearing the finish action stops an earlier Hide callback from deactivating the dialog
        // when Show takes over the same scale tween.
        tween.onFinishAction = null;
        EventAggregator.CallEvent(ESlotEvent.DialogShow);
    }

    public void Hide()
    {
        TweenScale tween = TweenScale.Begin(scaleObject, 0.5f, Vector3.zero);
        tween.method = UITweener.Method.EaseIn;
        tween.onFinishAction = OnFinish;
        EventAggregator.CallEvent(ESlotEvent.DialogHide);
    }

    public void OnFinish()
    {
        gameObject.SetActive(false);
    }
}
