/*
 * Shows a level-up reward from a MessageLevelUpWindow and collects it from the server when the
 * player taps Collect. The player is updated from the response if it holds a "player" object. The
 * dialog closes whether or not the request succeeded. Closing resumes the event queue and, if the
 * Facebook share toggle is visible and checked, raises a share event with the level and bonus
 * texts.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpDialog : DialogBase 
{
    public UILabel levelText;
    public UILabel bonusText;
    public UILabel featuresText;
    public UIButton collectButton;
    public UIToggle toggleSocial;
    public UILocalize locale;

    public override EDialogType GetDialogType()
    {
        return EDialogType.LevelUpDialog;
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        // parameters must hold a MessageLevelUpWindow under "message".
        MessageLevelUpWindow mes = (MessageLevelUpWindow)parameters["message"];
        levelText.text = mes.level.ToString();

        string feature = Localization.Get("TEXT_NEW_LVL_FEATURES_1");
        feature = feature.Replace("&max_bet", mes.max_level_bet.ToString());
        featuresText.text = feature;

        // The "0.##" format keeps at most two decimals: a reward of 150.5 shows "150.5", 200 shows
        // "200".
        bonusText.text = string.Format("{0:0.##}", mes.reward);

        // Without a Facebook login the share toggle is hidden. CloseDialog then skips sharing,
        // because isActiveAndEnabled is false.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            locale.key = "TEXT_SHARE_WITH_FACEBOOK";
            locale.Refresh();
        } 
        else
        {
            toggleSocial.gameObject.SetActive(false);
        }
    }

    public void OnCollectClick()
    {
        GameServer.current.Request("bonus/levelup_collect", OnCollect);
        // Disabling the button stops repeated taps from sending more collect requests while the
        // first is pending.
        collectButton.isEnabled = false;
    }

    void OnCollect(RequestData req)
    {
        if (req.isSuccess)
        {
            if (req.Result.fields.ContainsKey("player"))
            {
                Player.UpdatePlayer(req.Result.ToJSON("player"));
            }
        }
        // Runs after failure as well, so the dialog never waits for a retry.
        CloseDialog();
    }

    public override void CloseDialog()
    {
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
        if (toggleSocial.isActiveAndEnabled && toggleSocial.value)
        {
            // The shared values are the label texts as displayed, not the original numbers.
            EventAggregator.CallEvent(ESlotEvent.SlotEventSocialShare, new MessageShare(EShareType.levelup, levelText.text, bonusText.text));
        }
        base.CloseDialog();
    }

    public override bool OnBackPress()
    {
        // The back button does not close this dialog. Collect is the only way out.
        return false;
    }
}
