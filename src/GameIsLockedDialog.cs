/*
 * Shows a dialog that needs no parameters and closes when the back button is pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameIsLockedDialog : DialogBase
{
    public override EDialogType GetDialogType()
    {
        return EDialogType.GameIsLockedDialog;
    }

    public override void Init(Dictionary<string, object> parameters)
    {
    }

    public override bool OnBackPress()
    {
        HideDialog();
        return false;
    }
}
