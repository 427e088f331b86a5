/*
 * Shows a dialog whose tap sprite fades in, and that only code can close. HideDialog fades the
 * sprite out and raises QueueEventResume.
 */
using UnityEngine;
using System.Collections.Generic;

public class FirstDoubleDialog : DialogBase
{
    public UI2DSprite spritetap;

    public override EDialogType GetDialogType()
    {
        return EDialogType.FirstDoubleDialog;
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        // Alpha starts at 0 so the fade in Start begins from invisible.
        spritetap.alpha = 0;
    }

    void Start()
    {
        // Fades to full alpha over 0.5 s after a 0.5 s delay, so the sprite is fully visible one
        // second after Start.
        TweenAlpha anim = TweenAlpha.Begin(spritetap.gameObject, 0.5f, 1);
        anim.delay = 0.5f;
    }

    public override bool OnBackPress()
    {
        // The back button does not close this dialog.
        return false;
    }

    public override void HideDialog()
    {
        TweenAlpha.Begin(spritetap.gameObject, 0.2f, 0);
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
        base.HideDialog();
    }
}
