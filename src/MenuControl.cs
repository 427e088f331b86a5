/*
 * Opens the menu dialog and passes the name of the loaded scene under "location".
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuControl : GameBaseControl
{
    public void OnClick()
    {
        EDialogType type = EDialogType.MenuDialog;
        Dictionary<string, object> ext = new Dictionary<string, object>();
        ext.Add("location", Application.loadedLevelName);
        DialogManager.ShowDialog(type, ext);
    }
}
