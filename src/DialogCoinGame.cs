/*
 * Runs a three-round coin bonus game. Init loads the bonus base and three coefficient arrays. Each
 * stage fills ten prize slots and re-enables the coins, and a coin landing in a slot reports
 * through PrizeSlotObject.OnPrizeSelect. Round 1 adds its slot's coins to the win, rounds 2 and 3
 * multiply it, and a zero in round 3 offers a gem-paid retry from the round 2 total. Collecting
 * posts every slot choice and the gems spent to the server, applies its reply and closes. The
 * current screen root is hidden while the dialog is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogCoinGame : DialogBase
{
	/// <summary>
	/// Set in Awake to the latest instance.
	/// </summary>
	public static DialogCoinGame current;
    public UILabel textRound;
    public UILabel textWinCount;

    [Space(10)]
    public List<CoinObject> coins;
	public List<PrizeSlotObject> slots;

    public int coinsBonusSum;

    [Space(10)]
    public GameObject startDialog;
    public GameObject riskDialog;
	public GameObject looseDialog;
	public GameObject collectDialog;

    [Space(10)]
    public UILabel bigRoundText;

    [Space(10)]
    public AudioClip round1;
    public AudioClip round2;
    public AudioClip round3;
    public AudioClip loose;
    public AudioClip win;

    public AudioClip onSelect;
	public AudioClip onCollisions;

    [Space(10)]
    public UILabel winLabel;
    public UILabel looseLabel;

    public UIButton againButton;
    public UILabel againCostLabel;

    /// <summary>
    /// Slot indexes in pick order; each retried round 3 appends one more, and the whole list is
    /// sent as the choice.
    /// </summary>
    public List<int> selectionInGame = new List<int>();
	private Dictionary<int, int[]> stageCoeffs = new Dictionary<int, int[]>();
	private int currentStage = 1;
	private int m_winSum;
	/// <summary>
	/// Win after round 2, used as the retry stake and as the win restored on retry.
	/// </summary>
	private int m_winSum2Stage;

	public int winSum
	{
		get
		{
			return m_winSum;
		}
		set
		{
			// The label tweens from the old value to the new one over one second before the field
			// changes.
			TweenValue.BeginLabel(textWinCount, 1f, m_winSum, value);
			m_winSum = value;
		}
	}
	
	private int costForPlayAgain;

	/// <summary>
	/// Gems spent on retries, sent to the server as price_money2.
	/// </summary>
	private int money2sum;

	public override EDialogType GetDialogType()
	{
		return EDialogType.BonusGameCoin;
	}
    
	private void Awake()
	{
		current = this;
		// These are static events, so OnDestroy must unsubscribe or a destroyed dialog would still
		// be called.
		CoinObject.OnCoinClick += OnCoinClick;
		CoinObject.onSelect += OnCoinSelect;
		CoinObject.onCollision += OnCoinCollisions;
		PrizeSlotObject.OnPrizeSelect += OnPrizeSelect;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		CoinObject.OnCoinClick -= OnCoinClick;
		CoinObject.onSelect -= OnCoinSelect;
		CoinObject.onCollision -= OnCoinCollisions;
		PrizeSlotObject.OnPrizeSelect -= OnPrizeSelect;
		// Resumes the event queue whenever the dialog is destroyed, on any path.
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume);
	}

	void OnCoinClick()
	{
		foreach (CoinObject coin in coins)
		{
			// One click locks every coin; they unlock again when the next stage starts.
			coin.interactable = false;
		}
	}
	
	void OnCoinSelect()
	{
		GameSound.PlayFX(onSelect);
	}
	
	void OnCoinCollisions()
	{
		GameSound.PlayFX(onCollisions);
	}

	void OnPrizeSelect (PrizeSlotObject sender)
	{
		sender.ShowPrize();
		switch (currentStage)
		{
			case 1:
				// Round 1 adds: from 0, a 250 slot gives 250. Round 2 multiplies: a 3 slot turns
				// 250 into 750, which is saved as the round 2 stake.
				winSum += sender.winCoin;
				currentStage = 2;
				selectionInGame.Add(slots.IndexOf(sender));
				
				StartCoroutine(StartStage2());
				StartCoroutine(WaitAndShowRoundText(2, 2.5f));
				GameSound.PlayFX(win);
				break;
			case 2:
				winSum *= sender.winCoin;
				m_winSum2Stage = winSum;
				currentStage = 3;
				selectionInGame.Add(slots.IndexOf(sender));
				
				StartCoroutine(StartStage3());
				GameSound.PlayFX(win);
				break;
			case 3:
				// Round 3 multiplies the stake again; a 0 slot leaves winSum at 0 and leads to the
				// loss dialog.
				winSum *= sender.winCoin;
				currentStage = 3;
				selectionInGame.Add(slots.IndexOf(sender));

			if (sender.winCoin > 0)
			{
				OnWin();
				GameSound.PlayFX(win);
			}
			else 
			{
				OnLoose();
				GameSound.PlayFX(loose);
			}

			break;
		}
	}
    
	public override void Init (Dictionary<string, object> parameters)
	{
		JSON jsonData = (JSON)parameters["json"];
        
        // coins_bonus is the round 1 base, divided by each stage 1 coefficient.
        coinsBonusSum = jsonData.ToInt("coins_bonus");

		// Each stage array needs at least ten entries, one per slot.
		stageCoeffs.Add(1, jsonData.ToArray<int>("stage1"));
		stageCoeffs.Add(2, jsonData.ToArray<int>("stage2"));
		stageCoeffs.Add(3, jsonData.ToArray<int>("stage3"));

		StartCoroutine(StartStage1());
	}
    
	IEnumerator StartStage1()
	{
        startDialog.SetActive(true);

        currentStage = 1;
        SetRoundText(1);
		
        int[] coeffs = stageCoeffs[1];
        for (int i = 0; i < 10; i++)
		{
			// Slot value is the base divided by its coefficient in integers: 1000 over 4 gives
			// 250, and 1000 over 3 gives 333. A zero coefficient throws.
			slots[i].SetPrize(coinsBonusSum/coeffs[i], 1);
		}

		ResetCoins();

        yield return new WaitForSeconds(1f);
		// Coins unlock one second after the slots are filled.
		SetCoinsInteractable();
	}
	
	private void ResetCoins()
	{
		foreach (CoinObject coin in coins)
		{
			coin.ResetCoin();
		}
	}

	private void SetCoinsInteractable()
	{
		foreach (CoinObject coin in coins)
		{
			coin.interactable = true;
		}
	}

	IEnumerator StartStage2()
	{
		yield return new WaitForSeconds(2f);
		currentStage = 2;
		SetRoundText(2);
		
        int[] coeffs = stageCoeffs[2];
        for (int i = 0; i < 10; i++)
		{
			slots[i].SetPrize(coeffs[i], 2);
		}

		ResetCoins();

        yield return new WaitForSeconds(1f);
		SetCoinsInteractable();
	}
	
	IEnumerator StartStage3(bool whithDialog = true)
	{
		if (whithDialog)
		{
    		// Shown on the first pass only; a paid retry passes false and skips it.
    		riskDialog.SetActive(true);
		}

        yield return new WaitForSeconds(2f);
		currentStage = 3;
		SetRoundText(3);

        int[] coeffs = stageCoeffs[3];
        for (int i = 0; i < 10; i++)
        {
			slots[i].SetPrize(coeffs[i], 3);
		}

		ResetCoins();

        yield return new WaitForSeconds(1f);
		SetCoinsInteractable();
	}

	IEnumerator StartFinishGame()
	{
		yield return new WaitForSeconds(2f);
		startDialog.SetActive(true);
	}

	void OnWin()
	{
		winLabel.text = Localization.Get("TEXT_COIN_GAME_WIN").Replace("&value", winSum.ToString());
		collectDialog.SetActive(true);
	}
	
	void OnLoose()
	{
		// The replay cost in gems scales with the round 2 stake (the loss left winSum at 0): 500
		// gives 14000, which gives ceil(14000/10000*10/3) = 5. It is always at least 1.
		float requireAmount = m_winSum2Stage * 28f;

		costForPlayAgain = Mathf.Max(1, Mathf.CeilToInt(requireAmount / 10000 * 10f / 3)); //10000 gems == 10$; 3 playing
		
		// The button is disabled when the player has fewer gems than the cost.
		againButton.isEnabled = Player.current.money2 >= costForPlayAgain;
		againCostLabel.text = costForPlayAgain.ToString();
		
		looseDialog.SetActive(true);
	}
	
	public void OnAgainClick()
	{
		looseDialog.SendMessage("Hide");
		
		money2sum += costForPlayAgain;
		// Gems are deducted locally at once and are also tallied for the server.
		Player.current.money2 -= costForPlayAgain;
		
		// Restores the round 2 win before round 3 is replayed.
		winSum = m_winSum2Stage;
		
		StartCoroutine(StartStage3(false));
		StartCoroutine(WaitAndShowRoundText(3, 0.5f));
	}
	
	private void SetRoundText(int round)
	{
		textRound.text = Localization.Get("TEXT_COIN_ROUND") + " : " + round;
	}

	IEnumerator WaitAndShowRoundText(int round, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		AnimateBigRoundText(round);
	}
	
	private void AnimateBigRoundText(int round)
	{
		// Rounds 1 and 2 have their own clips; any other round number plays round3.
		GameSound.PlayFX(round == 1 ? round1 : (round == 2 ? round2 : round3));
		bigRoundText.transform.localScale = Vector2.zero;
		bigRoundText.alpha = 1f;

		bigRoundText.text = Localization.Get("TEXT_COIN_ROUND") + " : " + round;
		bigRoundText.depth = 20;
		TweenScale mTweenScale = TweenScale.Begin(bigRoundText.gameObject, 0.8f, Vector2.one);
		mTweenScale.method = UITweener.Method.BounceIn;
		// The text bounces to full size over 0.8 seconds. After a one-second delay it fades over
		// 0.5 seconds and is then shrunk to zero.
		TweenAlpha mTweenAlpha = TweenAlpha.Begin(bigRoundText.gameObject, 0.5f, 0);
		mTweenAlpha.delay = 1f;
		mTweenAlpha.onFinishAction = OnFinishAnimate;
	}
	
	void OnFinishAnimate()
	{
		bigRoundText.transform.localScale = Vector2.zero;
	}
	
	public void OnStartClick()
	{
		startDialog.SendMessage("Hide");
		StartCoroutine(WaitAndShowRoundText(1, 0.5f));
	}
	
	public void OnTakeMoneyClick()
	{
		// Takes the same path as collecting, whatever the current win.
		OnCollectClick();
	}
	
	public void OnRiskClick()
	{
		riskDialog.SendMessage("Hide");
		StartCoroutine(WaitAndShowRoundText(3, 0.5f));
	}
	
	public void OnCollectClick()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		
		parameters.Add("game", "coins");
		parameters.Add("choice", selectionInGame.ToArray());
		parameters.Add("game_id", Game.current.currentGame.game_id);
		parameters.Add("price_money2", money2sum);
		
		GameServer.current.Request("games/bonus_choice", "POST", parameters, OnChois);
	}
	
	void OnChois (RequestData req)
	{
		if (req.isSuccess)
    	{
			JSON jsonData = req.Result;
	        StartCoroutine(WaitAndCloseDialog(jsonData));
	    }
	    else
	    {
	        // On failure the counter is refreshed and the dialog closes without applying a result.
	        GamePanelController.current.UpdateCounter();
			HideDialog();
		}
	}

	IEnumerator WaitAndCloseDialog(JSON jsonData) 
	{
		yield return new WaitForSeconds(1f);
		
		if (jsonData.fields.ContainsKey("player")) 
		{
			Player.UpdatePlayer(jsonData.ToJSON("player"));
		}
		
		if (jsonData.fields.ContainsKey("state")) 
		{
			SlotGame.current.ParseGameState(jsonData.ToJSON("state"));
		}

        GamePanelController.current.UpdateCounter();
		HideDialog();
	}

	public override bool OnBackPress()
	{
		// Back press is ignored for the whole game.
		return false;
	}

	public override void ShowDialog()
	{
        // This override skips the base tween and the DialogShow event; the current screen root is
        // hidden instead.
        ScreenBase.currentScreen.currentRoot.gameObject.SetActive(false);
	}
	
	public override void HideDialog()
	{
        ScreenBase.currentScreen.currentRoot.gameObject.SetActive(true);
        // Closes at once, without the base shrink tween or the DialogHide event.
        CloseDialog();
	}

    public override void CloseDialog()
	{
		EventAggregator.CallEvent(ESlotEvent.SlotEventFinishBonusGame);
		base.CloseDialog();
	}
}
