/*
 * Shows the in-game menu. Buttons that do not fit the given location, or the Facebook login state,
 * are destroyed. It has a single sound toggle saved in GameSettings. Most actions open another
 * dialog, load a scene or raise an event, and then close the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuDialog : DialogBase 
{
    enum EMenuLocation
    {
        lobby,
        slot
    }

    public Transform buttonQuit, buttonPayouts, buttonLobby;
    public UI2DSprite soundIcon;
    public UILabel soundText;
    public Sprite sound_on_sprite, sound_off_sprite;
    public Transform buttonLogout;

    private bool soundEnable = true;

    EMenuLocation menuLocation = EMenuLocation.lobby;

    public override EDialogType GetDialogType()
    {
        return EDialogType.MenuDialog;
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        menuLocation = EMenuLocation.lobby;
        // parameters must contain a string "location". "lobby" removes the payouts and lobby
        // buttons. Any other value removes the quit button.
        if ((string)parameters["location"] == "lobby")
        {
            Destroy(buttonPayouts.gameObject);
            Destroy(buttonLobby.gameObject);
        }
        else
        {
            Destroy(buttonQuit.gameObject);
        }

        // The payouts button is kept only for "slot".
        if ((string)parameters["location"] != "slot")
        {
            Destroy(buttonPayouts.gameObject);
        }

        // Without a Facebook login the logout button is removed. Otherwise its label names the
        // Facebook logout.
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            Destroy(buttonLogout.gameObject);
        }
        else
        {
            UILabel label = buttonLogout.GetComponentInChildren<UILabel>();
            label.text = "FACEBOOK / Log Out";
        }

        // The toggle starts from the music setting only. After a toggle, music and sound share one
        // value.
        soundEnable = GameSettings.MusicEnable;
        SetSoundIcons();
    }

    public void OnSettingsClick()
    {
        // The next dialog is shown before this one closes.
        DialogManager.ShowDialog(EDialogType.SettingsDialog, null);
        CloseDialog();
    }

    public void OnQuitClick()
    {
        Application.Quit();
    }

    public void OnLobbyClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("lobby");
        CloseDialog();
    }

    public void OnPayoutsClick()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventShowPayTable, null);
        CloseDialog();
    }

    public void OnShareClick()
    {
        CloseDialog();
    }

    public void OnSoundClick()
    {
        soundEnable = !soundEnable;
        SetSoundStatus();
    }

    public void OnLanguageClick()
    {
        DialogManager.ShowDialog(EDialogType.LanguageSelectorDialog, null);
        CloseDialog();
    }

    void SetSoundStatus()
    {
        SetSoundIcons();

        GameSettings.MusicEnable = soundEnable;
        GameSettings.SoundEnable = soundEnable;
    }

    void SetSoundIcons()
    {
        soundIcon.sprite2D = soundEnable ? sound_on_sprite : sound_off_sprite;
        // The label names the action the button performs: when sound is on it shows the
        // TEXT_SOUND_OFF text.
        soundText.text = Localization.Get(soundEnable ? "TEXT_SOUND_OFF" : "TEXT_SOUND_ON");
    }

    public void OnLogoutClick()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventSocialLogout, null);
        CloseDialog();
    }

    public override bool OnBackPress()
    {
        HideDialog();
        return false;
    }
}
