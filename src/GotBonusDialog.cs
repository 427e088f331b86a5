/*
 * Shows the bonus the player won by putting it into the localized TEXT_WHEEL_YOU_WIN text.
 */
using UnityEngine;
using System.Collections.Generic;

public class GotBonusDialog : DialogBase
{
    public UILabel textLabel;

    public override EDialogType GetDialogType()
    {
        return EDialogType.GotBonusDialog;
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        // parameters must contain a "bonus" entry that is a string. It replaces the &value
        // placeholder as is, with no number formatting.
        string bonus = (string)parameters["bonus"];
        textLabel.text = Localization.Get("TEXT_WHEEL_YOU_WIN").Replace("&value", bonus.ToString());
    }

    public override bool OnBackPress()
    {
        HideDialog();
        return false;
    }
}
