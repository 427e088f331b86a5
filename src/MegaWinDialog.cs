/*
 * Shows a mega-win dialog that closes itself five seconds after Init and resumes the event queue
 * when it closes. The back button does not close it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MegaWinDialog : DialogBase
{
    public override EDialogType GetDialogType()
    {
        return EDialogType.MegaWinDialog;
    }

    /// <summary>
    /// Every Init starts its own five-second timer.
    /// </summary>
    public override void Init(Dictionary<string, object> parameters)
    {
        StartCoroutine(WaitAndClose());
    }

    IEnumerator WaitAndClose()
    {
        yield return new WaitForSeconds(5);
        CloseDialog();
    }

    public override bool OnBackPress()
    {
        return false;
    }

    public override void CloseDialog()
    {
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
        base.CloseDialog();
    }
}
