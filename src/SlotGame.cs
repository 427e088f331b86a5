using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The slot scene: loads the game pack, asks the server for the reels and every spin, drives the
/// reels and plays the spin result (lines, combinations, big win, the command queue).
/// </summary>
public class SlotGame : MonoBehaviour
{
	public static SlotGame current;

	public static SpinMode CurrentSpinMode = new SpinMode();
	public static AnticipationSettings CurrentAnticipation;

	public static System.Action<float> OnBetChange;
	public static System.Action<int> OnLinesChange;
	public static System.Action OnFreeSpinsChanged;

	public GameResourcesPack resourcesPack;
	public Dictionary<int, SymbolInfo> symbols = new Dictionary<int, SymbolInfo>(); // id символа и его описание
	public List<UIReel> reels = new List<UIReel>(); // по id барабана

	public bool extra_wild_support;
	public bool extra_scatter_support;
	public bool extra_bonus_support;

	// состояние игры с сервера
	public int free_spins;
	public int new_free_spins;
	public int current_free_spin;
	public int coins;
	private List<int> lockedReels = new List<int>();

	public float bet;
	public int lines;
	private float[] bets = new float[0];
	private int betIndex;
	private int maxLines = 1;

	private Dictionary<string, SpinMode> spinModes = new Dictionary<string, SpinMode>();
	private string spinModeName = "normalSpin";

	private AssetBundle bundle;
	private bool unloaded;

	private MessageSpinResult spinResult;
	private List<int> spinReels = new List<int>();
	private List<int> stoppedReels = new List<int>();
	private bool stopSent;
	private int pauses; // QueueEventPause минус QueueEventResume

	/// <summary>
	/// The whole stake of a spin, the bet on every line.
	/// </summary>
	public float maxBet
	{
		get { return bet * lines; }
	}

	void Awake()
	{
		current = this;
		CurrentSpinMode = new SpinMode();

		EventAggregator.AddListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventStopClick, OnStopClick);
		EventAggregator.AddListener(ESlotEvent.SlotEventReelStop, OnReelStop);
		EventAggregator.AddListener(ESlotEvent.QueueEventPause, OnQueuePause);
		EventAggregator.AddListener(ESlotEvent.QueueEventResume, OnQueueResume);
		EventAggregator.AddListener(ESlotEvent.SlotEventStartBonusGame, OnStartBonusGame);
		EventAggregator.AddListener(ESlotEvent.SlotEventLevelUp, OnLevelUp);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowGameAvailableWin, OnGameAvailable);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowRateUsWin, OnRateUs);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowArtefact, OnArtefact);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowPromotion, OnPromotion);
		EventAggregator.AddListener(ESlotEvent.SlotEventHighlightBigSymbolStart, OnHighlightBigSymbols);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowPayTable, OnShowPayTable);
		EventAggregator.AddListener(ESlotEvent.SlotEventHUDBuyButtonClick, OnBuyClick);
		EventAggregator.AddListener(ESlotEvent.SlotEventLockReels, OnLockReels);
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventStopClick, OnStopClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventReelStop, OnReelStop);
		EventAggregator.RemoveListener(ESlotEvent.QueueEventPause, OnQueuePause);
		EventAggregator.RemoveListener(ESlotEvent.QueueEventResume, OnQueueResume);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventStartBonusGame, OnStartBonusGame);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLevelUp, OnLevelUp);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowGameAvailableWin, OnGameAvailable);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowRateUsWin, OnRateUs);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowArtefact, OnArtefact);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowPromotion, OnPromotion);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventHighlightBigSymbolStart, OnHighlightBigSymbols);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowPayTable, OnShowPayTable);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventHUDBuyButtonClick, OnBuyClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockReels, OnLockReels);

		// Every way out of the scene unloads the slot once (GoToLobby may have done it already).
		OnSlotUnloaded();
		if (bundle != null)
		{
			bundle.Unload(false);
		}
	}

	void Start()
	{
		GameResourcesLoader.Load(Game.current.currentGame.cacheUrl, OnLoadPack);
	}

	/// <summary>
	/// UIReel has no Update of its own: the slot moves every reel once a frame.
	/// </summary>
	void LateUpdate()
	{
		for (int i = 0; i < reels.Count; i++)
		{
			reels[i].MLateUpdate(Time.deltaTime);
		}
	}

	#region LOADING
	private void OnLoadPack(WWW www)
	{
		// The loader disposes www after this call, so the bundle is taken now.
		bundle = www.assetBundle;
		GameObject packPrefab = null;
		foreach (Object asset in bundle.LoadAllAssets())
		{
			GameObject go = asset as GameObject;
			if (go != null && go.GetComponent<GameResourcesPack>() != null)
			{
				packPrefab = go;
			}
		}

		GameObject packObject = Instantiate(packPrefab);
		packObject.transform.SetParent(transform);
		resourcesPack = packObject.GetComponent<GameResourcesPack>();
		resourcesPack.Init();

		foreach (SymbolInfo symbol in resourcesPack.symbols)
		{
			symbols[symbol.id] = symbol;
		}
		reels = new List<UIReel>(resourcesPack.reelsContainer);
		reels.Sort((reel1, reel2) => reel1.id.CompareTo(reel2.id));

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("game_id", Game.current.currentGame.game_id);
		GameServer.current.Request("games/init", "POST", param, OnInit);
	}

	/// <summary>
	/// A failed request is sent again from ErrorDialog and comes back here.
	/// </summary>
	private void OnInit(RequestData req)
	{
		if (!req.isSuccess)
		{
			return;
		}
		JSON data = req.Result;

		extra_wild_support = data.ToBoolean("extra_wild_support");
		extra_scatter_support = data.ToBoolean("extra_scatter_support");
		extra_bonus_support = data.ToBoolean("extra_bonus_support");

		JSON modes = data.ToJSON("spin_modes");
		foreach (string name in modes.fields.Keys)
		{
			spinModes[name] = new SpinMode(modes.ToJSON(name));
		}
		CurrentAnticipation = new AnticipationSettings(data.ToJSON("anticipation"));

		bets = data.ToArray<float>("bets");
		maxLines = data.ToInt("lines");
		ParseGameState(data.ToJSON("state"));

		// Raised once the flags and the state are known: its listeners read them.
		EventAggregator.CallEvent(ESlotEvent.SlotEventOnSlotLoaded, new MessageOnSlotLoaded() { pack = resourcesPack });

		// ленты барабанов: id символов -> описания символов
		Dictionary<int, List<SymbolInfo>> strips = new Dictionary<int, List<SymbolInfo>>();
		int[][] reelsInt = data.ToArray<int[]>("reels");
		for (int i = 0; i < reelsInt.Length; i++)
		{
			List<SymbolInfo> strip = new List<SymbolInfo>();
			for (int j = 0; j < reelsInt[i].Length; j++)
			{
				strip.Add(symbols[reelsInt[i][j]]);
			}
			strips.Add(i, strip);
		}
		EventAggregator.CallEvent(ESlotEvent.SlotEventReceiveReels, new MessageInitReels() { reels = strips, start_positions = data.ToArray<int>("start_positions") });

		SetBet(0);
		SetLines(maxLines);
		SetSpinMode(free_spins > 0 ? "freeSpin" : "normalSpin");
		EventAggregator.CallEvent(ESlotEvent.SlotEventCanSpin);
		Transition.Set(false);
	}

	/// <summary>
	/// Only the keys present are taken: a bonus game's state may carry fewer.
	/// </summary>
	public void ParseGameState(JSON state)
	{
		if (state.fields.ContainsKey("free_spins"))
		{
			free_spins = state.ToInt("free_spins");
		}
		if (state.fields.ContainsKey("new_free_spins"))
		{
			new_free_spins = state.ToInt("new_free_spins");
		}
		if (state.fields.ContainsKey("current_free_spin"))
		{
			current_free_spin = state.ToInt("current_free_spin");
		}
		if (state.fields.ContainsKey("coins"))
		{
			coins = state.ToInt("coins");
		}
		if (state.fields.ContainsKey("locked_reels"))
		{
			lockedReels = new List<int>(state.ToArray<int>("locked_reels"));
		}

		if (OnFreeSpinsChanged != null)
		{
			OnFreeSpinsChanged();
		}
	}

	public void GoToLobby()
	{
		OnSlotUnloaded();
		Game.current.LoadScene("lobby");
	}

	private void OnSlotUnloaded()
	{
		if (unloaded)
			return;
		unloaded = true;
		EventAggregator.CallEvent(ESlotEvent.SlotEventOnSlotUnloaded);
	}
	#endregion

	#region BET AND LINES
	private void SetBet(int index)
	{
		if (bets.Length == 0)
			return;
		betIndex = Mathf.Clamp(index, 0, bets.Length - 1);
		bet = bets[betIndex];
		if (OnBetChange != null)
		{
			OnBetChange(bet);
		}
	}

	private void SetLines(int count)
	{
		lines = Mathf.Clamp(count, 1, maxLines);
		if (OnLinesChange != null)
		{
			OnLinesChange(lines);
		}
	}

	public void IncrementBet()
	{
		SetBet(betIndex + 1);
	}

	public void DecrementBet()
	{
		SetBet(betIndex - 1);
	}

	public void IncrementLines()
	{
		SetLines(lines + 1);
	}

	public void DecrementLines()
	{
		SetLines(lines - 1);
	}

	public void SetMaxBet()
	{
		SetBet(bets.Length - 1);
		SetLines(maxLines);
	}

	/// <summary>
	/// Free spins cost nothing; otherwise the player must pay the bet on every line.
	/// </summary>
	public bool CanSpin()
	{
		return free_spins > 0 || Player.current.money1 >= maxBet;
	}
	#endregion

	#region REELS
	/// <summary>
	/// "normalSpin", "freeSpin" or "autoSpin"; before games/init the default mode stays.
	/// </summary>
	public void SetSpinMode(string name)
	{
		spinModeName = name;
		SpinMode mode;
		if (spinModes.TryGetValue(name, out mode))
		{
			CurrentSpinMode = mode;
		}
		EventAggregator.CallEvent(ESlotEvent.SlotEventSpinModeChanged);
	}

	public bool ReelIsLocked(int id)
	{
		return lockedReels.Contains(id);
	}

	/// <summary>
	/// Locked reels stay where they are.
	/// </summary>
	public List<int> GetReelsForSpin()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < reels.Count; i++)
		{
			if (!ReelIsLocked(reels[i].id))
			{
				list.Add(reels[i].id);
			}
		}
		return list;
	}

	/// <summary>
	/// pos is the row from the top, as the server counts it.
	/// </summary>
	public UISymbol GetSymbolOnReel(int reel_id, int pos)
	{
		UIReel reel = reels[reel_id];
		if (reel.delta.y < 0)
		{
			pos = reel.count - 1 - pos;
		}
		return reel.symbols_on_reel[pos];
	}

	/// <summary>
	/// Frame ids are 1-based.
	/// </summary>
	public FrameInfo GetFrameInfo(int id)
	{
		return resourcesPack.frames[id - 1];
	}
	#endregion

	#region SPIN
	private void OnSpin(EventMessage mes)
	{
		spinReels = new List<int>(((MessageSpin)mes).reels);
		stoppedReels.Clear();
		spinResult = null;
		stopSent = false;

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("game_id", Game.current.currentGame.game_id);
		param.Add("bet", bet.ToString(CultureInfo.InvariantCulture));
		param.Add("lines", lines);
		GameServer.current.Request("games/spin", "POST", param, OnSpinResult);
	}

	/// <summary>
	/// A failed request is sent again from ErrorDialog; the reels keep spinning meanwhile.
	/// </summary>
	private void OnSpinResult(RequestData req)
	{
		if (!req.isSuccess)
		{
			return;
		}
		spinResult = new MessageSpinResult(req.Result);
		EventAggregator.CallEvent(ESlotEvent.SlotEventReceiveSpinResult, spinResult);
		EventAggregator.CallEvent(ESlotEvent.SlotEventCanStop);
		StartCoroutine(WaitAndStop());
	}

	private IEnumerator WaitAndStop()
	{
		yield return new WaitForSeconds(CurrentSpinMode.spinDuration);
		StopReels();
	}

	private void OnStopClick(EventMessage mes)
	{
		if (spinResult == null || stopSent)
			return;
		foreach (ReelStopScenario scenario in spinResult.reelStopScenarios.Values)
		{
			scenario.byStopButton = true;
		}
		StopReels();
	}

	private void StopReels()
	{
		if (stopSent)
			return;
		stopSent = true;
		MessageStop ms = new MessageStop();
		foreach (KeyValuePair<int, List<SymbolInfo>> reel in spinResult.winResult)
		{
			// A reel reverses its list in place, so each gets a copy.
			ms.AddReel(reel.Key, new List<SymbolInfo>(reel.Value));
		}
		EventAggregator.CallEvent(ESlotEvent.SlotEventStop, ms);
	}

	/// <summary>
	/// Shifted reels report a stop too; only the reels of the running spin are counted.
	/// </summary>
	private void OnReelStop(EventMessage mes)
	{
		int id = ((MessageStopReel)mes).reel.id;
		if (!spinReels.Contains(id) || stoppedReels.Contains(id))
			return;
		stoppedReels.Add(id);
		if (stoppedReels.Count == spinReels.Count)
		{
			StartCoroutine(ShowSpinResult());
		}
	}

	private IEnumerator ShowSpinResult()
	{
		// Starts in the last reel's stop event: a frame later, so that reel takes a shift too.
		yield return null;
		MessageSpinResult result = spinResult;
		pauses = 0;
		EventAggregator.CallEvent(ESlotEvent.SlotEventAllReelsStop, result);

		foreach (EventInQueue shift in result.shiftCommands)
		{
			EventAggregator.CallEvent(shift.eventType, shift.message);
		}

		EventAggregator.CallEvent(ESlotEvent.SlotEventWin, result);

		WinParameters win = CurrentSpinMode.winParameters;
		if (win.show_all_win_lines && result.lines.Length > 0)
		{
			MessageShowLines showLines = new MessageShowLines() { lines = result.lines };
			showLines.playingTime = win.time_all_win_lines;
			EventAggregator.CallEvent(ESlotEvent.SlotEventShowLines, showLines);
			yield return new WaitForSeconds(showLines.playingTime);
		}

		if (win.show_win_animations)
		{
			foreach (WinCombination combination in result.winCombinations)
			{
				MessageWinCombination mwc = new MessageWinCombination(combination);
				EventAggregator.CallEvent(ESlotEvent.SlotEventShowWinCombination, mwc);
				yield return new WaitForSeconds(mwc.playingTime);
			}
		}

		// большой выигрыш: диалог из пакета игры, очередь ждёт его закрытия
		if (result.mega_win || result.big_win)
		{
			GameObject prefab = result.mega_win ? resourcesPack.megaWinPrefab : resourcesPack.bigWinPrefab;
			DialogBase dialog = null;
			if (prefab != null)
			{
				dialog = DialogManager.ShowCustomDialog(prefab, result.mega_win ? EDialogType.MegaWinDialog : EDialogType.BigWinDialog, null);
			}
			EventAggregator.CallEvent(result.mega_win ? ESlotEvent.SlotEventMegaWin : ESlotEvent.SlotEventBigWin, result);
			if (dialog != null)
			{
				EventAggregator.CallEvent(ESlotEvent.QueueEventPause);
				while (pauses > 0 && dialog != null)
					yield return null;
				pauses = 0;
			}
		}

		// очередь команд: задержка, событие, время его проигрывания, пауза до QueueEventResume
		foreach (EventInQueue item in result.commands)
		{
			yield return new WaitForSeconds(item.time);
			EventAggregator.CallEvent(item.eventType, item.message);
			if (item.message != null)
			{
				yield return new WaitForSeconds(item.message.playingTime);
			}
			while (pauses > 0)
				yield return null;
		}

		EndSpin();
	}

	/// <summary>
	/// Free spins left or auto mode spin again; otherwise the player gets the buttons back.
	/// </summary>
	private void EndSpin()
	{
		bool autoMode = UISpinButton.current.IsAutoMode;
		if (free_spins > 0)
		{
			if (!autoMode && spinModeName != "freeSpin")
			{
				SetSpinMode("freeSpin");
			}
			StartCoroutine(SpinAgain());
			return;
		}
		if (autoMode)
		{
			if (CanSpin())
			{
				StartCoroutine(SpinAgain());
				return;
			}
			EventAggregator.CallEvent(ESlotEvent.SlotEventStopAutoSpin);
		}
		if (spinModeName == "freeSpin")
		{
			SetSpinMode("normalSpin");
		}
		EventAggregator.CallEvent(ESlotEvent.SlotEventCanSpin);
		EventAggregator.CallEvent(ESlotEvent.SlotEventUnlockButtons);
	}

	/// <summary>
	/// What a click on the spin button does, without the button.
	/// </summary>
	private IEnumerator SpinAgain()
	{
		EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation);
		EventAggregator.CallEvent(ESlotEvent.SlotEventSpinClick);
		EventAggregator.CallEvent(ESlotEvent.SlotEventLockButtons);
		yield return new WaitForSeconds(0.1f);
		MessageSpin ms = new MessageSpin();
		ms.reels = GetReelsForSpin();
		EventAggregator.CallEvent(ESlotEvent.SlotEventSpin, ms);
	}
	#endregion

	#region QUEUE EVENTS
	private void OnQueuePause(EventMessage mes)
	{
		pauses++;
	}

	/// <summary>
	/// A resume may come before its pause (a window closed at once): the count evens out.
	/// </summary>
	private void OnQueueResume(EventMessage mes)
	{
		pauses--;
	}

	private void OnStartBonusGame(EventMessage mes)
	{
		MessageStartBonusGame m = (MessageStartBonusGame)mes;
		EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimationForBonusGame);
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("json", m.jsonBonusGameData);
		DialogManager.ShowDialog(m.gameType, param);
	}

	private void OnLevelUp(EventMessage mes)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("message", mes);
		DialogManager.ShowDialog(EDialogType.LevelUpDialog, param);
	}

	/// <summary>
	/// The map walks to the new game over its window; each resumes the queue when it closes, so
	/// one more pause is counted here.
	/// </summary>
	private void OnGameAvailable(EventMessage mes)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("new_game", mes);
		EventAggregator.CallEvent(ESlotEvent.QueueEventPause);
		DialogManager.ShowDialog(EDialogType.NewGameUnlocked, param);
		DialogManager.ShowDialog(EDialogType.MapDialog, param);
	}

	private void OnRateUs(EventMessage mes)
	{
		DialogManager.ShowDialog(EDialogType.RateUsDialog, null);
	}

	private void OnArtefact(EventMessage mes)
	{
		DialogManager.ShowDialog(EDialogType.ArtefactDialog, null);
	}

	/// <summary>
	/// No EDialogType names the promotion window: its prefab is loaded beside the other dialogs.
	/// </summary>
	private void OnPromotion(EventMessage mes)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("message", mes);
		DialogManager.ShowCustomDialog(Resources.Load<GameObject>("Dialogs/PromotionDialog"), EDialogType.invalid, param);
	}

	/// <summary>
	/// Big symbols light up on the reels as the symbols of HighlightSymbols do.
	/// </summary>
	private void OnHighlightBigSymbols(EventMessage mes)
	{
		EventAggregator.CallEvent(ESlotEvent.SlotEventHighlightSymbols, mes);
	}

	private void OnShowPayTable(EventMessage mes)
	{
		DialogManager.ShowCustomDialog(resourcesPack.payTablePrefab, EDialogType.PayoutsDialog, null);
	}

	private void OnBuyClick(EventMessage mes)
	{
		PriceManager.OpenShopDialog(EBuyDialogType.coins);
	}

	/// <summary>
	/// The message names every locked reel; they keep their symbols animated. Raised once while
	/// the reels still spin (a spinning reel has no symbols yet) and once more from the queue.
	/// </summary>
	private void OnLockReels(EventMessage mes)
	{
		lockedReels = new List<int>(((MessageLockReels)mes).reels);
		foreach (int id in lockedReels)
		{
			for (int row = 0; row < reels[id].count; row++)
			{
				reels[id].AnimateSymbolWhileReelIsLocked(row);
			}
		}
	}
	#endregion
}
