/*
 * Runs the match-3 bonus game dialog. It hides the current screen's root while open, shows the
 * rules after half a second, and shows a win panel with the coins, wilds and scatters won. The
 * player can replay for an increasing price in money2 or collect. Collecting posts the accumulated
 * parameters to "games/bonus_choice", updates the player and restores the screen. The static
 * current lets other code reach the running instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mach3Dialog : DialogBase
{
    static public Mach3Dialog current;

    public InGameDialog wonResultDialog;
    public InGameDialog rulesDialog;

    public UILabel coinsText;
    public UILabel scatterText;
    public UILabel wildText;

    private Dictionary<string, object> parameters = new Dictionary<string, object>();

    public override EDialogType GetDialogType()
    {
        return EDialogType.BonusGameMatch3;
    }

    void Awake()
    {
        current = this;
        // The request body starts with the game name, the current game id, zero bonus counts and a
        // replay price of 0. Awake requires Game.current.currentGame to be set.
        parameters = new Dictionary<string, object>();
        parameters.Add("game", "match3");
        parameters.Add("game_id", Game.current.currentGame.game_id);
        parameters.Add("bonus_wild", 0);
        parameters.Add("bonus_scatter", 0);
        parameters.Add("bonus_money1", 0);
        parameters.Add("price_money2", 0);
    }

    void Start()
    {
        StartCoroutine("WaitAndShow");
    }

    /// <summary>
    /// Replaces the base show: it only hides the screen root, and HideDialog shows it again.
    /// </summary>
    public override void ShowDialog()
    {
        ScreenBase.currentScreen.currentRoot.gameObject.SetActive(false);
    }

    public override void Init(Dictionary<string, object> parameters)
    {
    }

    /// <summary>
    /// Stores the latest counts for the collect request. replayCost is not read.
    /// </summary>
    public void ShowWinDialog(int c_count, int w_count, int s_count, int replayCost)
    {
        parameters["bonus_wild"] = w_count;
        parameters["bonus_scatter"] = s_count;
        parameters["bonus_money1"] = c_count;

        coinsText.text = Localization.Get("TEXT_WIN_RESULT_MATCH3_COINS").Replace("&value", c_count.ToString());
        // Counts show with a plus sign: a scatter count of 3 shows "+3".
        scatterText.text = "+" + s_count;
        wildText.text = "+" + w_count;

        wonResultDialog.gameObject.SetActive(true);
    }

    IEnumerator WaitAndShow()
    {
        yield return new WaitForSeconds(0.5f);
        rulesDialog.gameObject.SetActive(true);
    }

    public void OnStartClick()
    {
        UIMatchDesk.current.StartMatch3();
        rulesDialog.Hide();
    }

    /// <summary>
    /// Each replay costs 5 more than the last: the first costs 5, the second 10. If the player's
    /// money2 cannot cover the next price, the current result is collected instead.
    /// </summary>
    public void OnMinuteClick()
    {
        int price = (int)parameters["price_money2"];
        price += 5;
        if (Player.current.money2 >= price)
        {
            // Only the latest price is stored and sent with the collect request.
            parameters["price_money2"] = price;
            wonResultDialog.Hide();
            UIMatchDesk.current.StartCoroutine("RestartGame");
        }
        else
        {
            OnCollectClick();
        }
    }

    public void OnCollectClick()
    {
        GameServer.current.Request("games/bonus_choice", "POST", parameters, OnCollect);
        wonResultDialog.Hide();
    }

    /// <summary>
    /// The dialog is hidden whatever the result. The player is updated only on success with a
    /// "player" field.
    /// </summary>
    void OnCollect(RequestData req)
    {
        if (req.isSuccess)
        {
            JSON j = req.Result;
            if (j.fields.ContainsKey("player"))
            {
                Player.UpdatePlayer(j.ToJSON("player"));
            }
        }
        HideDialog();
    }

    public override bool OnBackPress()
    {
        return false;
    }

    /// <summary>
    /// Restores the screen root, resumes the queue and then raises SlotEventFinishBonusGame through
    /// CloseDialog.
    /// </summary>
    public override void HideDialog()
    {
        ScreenBase.currentScreen.currentRoot.gameObject.SetActive(true);
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
        CloseDialog();
    }

    public override void CloseDialog()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventFinishBonusGame, null);
        base.CloseDialog();
    }
}
