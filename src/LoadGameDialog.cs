/*
 * Asks the player to confirm loading a game and, on confirmation, asks the lobby item that opened
 * it to load the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadGameDialog : DialogBase
{
    public UILabel text;
    Component item;   // LobbyGameItem or the carousel's LobbyGameItem_old: both have Load

    public override EDialogType GetDialogType()
    {
        return EDialogType.LoadGameDialog;
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        // parameters must contain "lobbyItem" as a Component and "gameInfo" as a GameInfo.
        item = (Component)parameters["lobbyItem"];
        GameInfo info = (GameInfo)parameters["gameInfo"];

        text.text = Localization.Get("TEXT_LOAD_GAME").Replace("&gameName", info.name);
    }

    public void OnLoadClick()
    {
        // SendMessage calls Load on the components of the item's GameObject, so the item's exact
        // type does not matter here.
        item.SendMessage("Load");
        HideDialog();
    }

    public override bool OnBackPress()
    {
        HideDialog();
        return false;
    }
}
