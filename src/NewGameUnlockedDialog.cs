/*
 * Announces a newly unlocked game with its icon and lets the player go to the lobby. Hiding the
 * dialog resumes the event queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewGameUnlockedDialog : DialogBase
{
    public UI2DSprite gameIcon;

    public override EDialogType GetDialogType()
    {
        return EDialogType.NewGameUnlocked;
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        // The game list is refreshed before the icon is looked up.
        Game.current.UpdateGameList();
        MessageGameAvailable mes = (MessageGameAvailable)parameters["new_game"];
        // Icon names follow "game_<id>_short": game_id 7 gives "game_7_short".
        string iconName = "game_" + mes.game_id + "_short";
        // Loads every sprite under the Resources folder "gameicons" and uses the first with that
        // name. If none matches, the icon is left as it was.
        Sprite[] sprites = Resources.LoadAll<Sprite>("gameicons");
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == iconName)
            {
                gameIcon.sprite2D = sprites[i];
                gameIcon.MakePixelPerfect();
                break;
            }
        }

    }

    public override bool OnBackPress()
    {
        HideDialog();
        return false;
    }

    public void OnLobbyClick()
    {
        HideDialog();
        // With coins left in the slot game, leaving goes through the exit confirmation dialog.
        // Otherwise the lobby scene loads at once.
        if (SlotGame.current.coins > 0)
        {
            DialogManager.ShowDialog(EDialogType.ConfirmExitSlotDialog, null);
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("lobby");
        }

    }

    public override void HideDialog()
    {
        // The base hide runs before the queue resumes.
        base.HideDialog();
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
    }
}
