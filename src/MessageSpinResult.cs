/*
 * Turns one spin response from the game server into what the reels and the event queue need. The
 * constructor parses player state, game state into SlotGame, the visible symbol grid, wins and
 * commands. It then builds one stop scenario per reel and, when the spin mode asks for it,
 * anticipation. Order matters: the integer grid from ParseReelsResult feeds each WinCombination
 * and the anticipation search, and the stop scenarios are shared with SlotGame's reels. Commands
 * become EventInQueue entries in response order, with shift commands kept in their own list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// результат спина - основная логика
public class MessageSpinResult : EventMessage
{
	public Dictionary<int, List<SymbolInfo>> winResult; // id барабана и список символов на нем после остановки (видимые)
	/// <summary>
	/// Raw symbol ids per reel and row, indexed like winResult.
	/// </summary>
	private int[][] winResultInt;
	public float total_win;
	public PlayerState playerState;
	public int[] lines = new int[0]; // линии, на которых есть выигрыш
	public List<WinCombination> winCombinations = new List<WinCombination>();

	/// <summary>
	/// Queued events in the order the server sends commands; ShiftReel entries go to shiftCommands
	/// instead.
	/// </summary>
	public List<EventInQueue> commands = new List<EventInQueue>();
	public List<EventInQueue> shiftCommands = new List<EventInQueue>();

	public int add_exp;
	public float sub_money1;

	public Dictionary<int, ReelStopScenario> reelStopScenarios = new Dictionary<int, ReelStopScenario>(); // сценарии остановки барабанов со спецэффектами 
	public bool big_win;
	public bool mega_win;

	public MessageSpinResult(JSON jsonData)
	{
		playingTime = 0.1f;
		if(jsonData.fields.ContainsKey("player"))
		{
			playerState = new PlayerState(jsonData.ToJSON("player")); // заполняем объект хранения инфы об игроке и деньгах
		}

		if(jsonData.fields.ContainsKey("state"))
		{
			// Runs before ParseCommands, which reads SlotGame.current.free_spins when it handles a
			// double game.
			SlotGame.current.ParseGameState(jsonData.ToJSON("state"));
		}

		if(jsonData.fields.ContainsKey("reels"))
		{
			ParseReelsResult(jsonData.ToJSON("reels"));
		}

		if(jsonData.fields.ContainsKey("win"))
		{
			ParseWinResult(jsonData.ToJSON("win"));
		}


		if(jsonData.fields.ContainsKey("commands"))
		{
			ParseCommands(jsonData);
		}
			
		add_exp = jsonData.ToInt("add_exp");
		sub_money1 = jsonData.ToFloat("sub_money1");
		big_win = jsonData.ToBoolean("big_win");
		mega_win = jsonData.ToBoolean("mega_win");

		// Needs the reels key, because the scenarios are built by iterating winResult.
		BuildReelsStopScenario(); // считаем сценарии остановки барабанов и если необходимо - антиципацию
	}

	private void ParseReelsResult(JSON json) // id символов на барабанах
	{	
		winResult = new Dictionary<int, List<SymbolInfo>>();
		// Example: values [[3,1,0],[2,2,5]] makes reel 0 hold symbols[3], symbols[1], symbols[0]
		// and reel 1 hold symbols[2], symbols[2], symbols[5].
		winResultInt = json.ToArray<int[]>("values");
		for(int i=0; i<winResultInt.Length; i++)
		{
			List<SymbolInfo> symbols = new List<SymbolInfo>();
			for(int j=0; j<winResultInt[i].Length; j++)
			{
				symbols.Add(SlotGame.current.symbols[winResultInt[i][j]]);
			}
			winResult.Add(i, symbols);
		}
	}

	private void ParseWinResult(JSON json)
	{
		total_win = json.ToFloat("total");
		JSON[] comb = json.ToArray<JSON>("list"); // массив комбов для более детального описания выигрыша

		List<int> lineList = new List<int>();
		for(int i=0; i<comb.Length; i++)
		{
			if(comb[i].fields.ContainsKey("line"))
			{
				lineList.Add(comb[i].ToInt("line"));
			}

			winCombinations.Add(new WinCombination(comb[i], winResultInt));
		}
		lines = lineList.ToArray(); // перевод List в массив
	}

	private void ParseCommands(JSON json)
	{
		commands = new List<EventInQueue>();
		shiftCommands = new List<EventInQueue>();

		JSON[] cmds = json.ToArray<JSON>("commands"); // собираю список из имён необходимых событий в конкретной игре
		MessageStartBonusGame bonusGameMessage = null;
		// Command names not matched below are skipped without error.
		for(int i=0; i<cmds.Length; i++)
		{
			string cmd = cmds[i].ToString("name");
			switch(cmd)
			{
				case "HighlightSymbols":
					commands.Add(CreateCommand(ESlotEvent.SlotEventHighlightSymbols, new MessageHightLightSymbols(cmds[i])));
				break;
				case "StartBonusGame":
					bonusGameMessage = new MessageStartBonusGame(cmds[i]);
					if(!bonusGameMessage.isDoubleGame)
					{
					commands.Add(CreateCommand(ESlotEvent.SlotEventStopAutoSpin, null)); // если не double - остановить автоспин
					}

					// A double offered during free spins is dropped entirely, so neither its event
					// nor a pause is queued.
					if(bonusGameMessage.isDoubleGame && SlotGame.current.free_spins > 0) // double не в фриспинах
					{
						break;
					}

					commands.Add(CreateCommand(bonusGameMessage.eventType, bonusGameMessage));
					if(bonusGameMessage.needPause) // double - пауза не нужна
					{
						commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
					}
				break;
				case "StartFreeSpins":
					commands.Add(CreateCommand(ESlotEvent.SlotEventStartFreeSpins, new MessageStartFreeSpins(cmds[i])));
				break;
				case "ShowPromotionWindow":
					MessageShowPromotion promoMes = new MessageShowPromotion(cmds[i]);
					promoMes.playingTime = 0.01f;
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowPromotion, promoMes));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
				break;
				case "ShowFreeSpinsWin":
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowFreeSpinsWin, new MessageFreeSpinsResult(cmds[i])));
				break;
				case "ShowLevelUpBonus":
					commands.Add(CreateCommand(ESlotEvent.SlotEventLevelUp, new MessageLevelUpWindow(cmds[i])));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
				break;
				case "HighlightCoin":
					commands.Add(CreateCommand(ESlotEvent.SlotEventHighlightCoin, new MessageHighlightCoin(cmds[i])));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
				break;
				case "NewGameAvailable":
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowGameAvailableWin, new MessageGameAvailable(cmds[i])));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
				break;
				case "ShowRateUs":
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowRateUsWin, null));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
				break;
				case "LockReel":
					// LockReel is raised at once while parsing, and again through its queued
					// entry.
					MessageLockReels lockMess = new MessageLockReels(cmds[i]);
					EventAggregator.CallEvent(ESlotEvent.SlotEventLockReels, lockMess);
					commands.Add(CreateCommand(ESlotEvent.SlotEventLockReels, lockMess));
				break;
				case "ShiftReel":
					shiftCommands.Add(CreateCommand(ESlotEvent.SlotEventShiftReel, new MessageShiftReel(cmds[i])));
					break;
				case "HighlightBigSymbols":
					commands.Add(CreateCommand(ESlotEvent.SlotEventHighlightBigSymbolStart, new MessageHightLightBigSymbols(cmds[i])));
					commands.Add(CreateCommand(ESlotEvent.SlotEventHighlightBigSymbolFinish, new MessageEmpty(0.5f)));
				break;
				case "ShowArtefactsLevelUp":
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowArtefact, new MessageShowArtefact(cmds[i])));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
				break;
				case "ShowAds":
					commands.Add(CreateCommand(ESlotEvent.ShowAds, new MessageShowAds(cmds[i])));
				break;
			}
		}
	}
		

	private EventInQueue CreateCommand(ESlotEvent eventType, EventMessage mes)
	{
		// Every command gets a time of 0.1, whatever its message.
		return new EventInQueue() {eventType = eventType, message = mes, time = 0.1f};
	}

	/// <summary>
	/// Prepare reels stop scenarios
	/// </summary>
	private void BuildReelsStopScenario() // формируем описание остановки барабанов
	{
		// Each reel gets a fresh scenario, stored both here and on the matching SlotGame reel, so
		// later edits show in both.
		foreach(KeyValuePair<int, List<SymbolInfo>> rs in winResult) // id барабанов и символы на них
		{
			int id = rs.Key; // id барабана

			ReelStopScenario scenario = new ReelStopScenario(id); // создаём
			reelStopScenarios.Add(id, scenario);
			SlotGame.current.reels[id].stopScenario = scenario;
		}

		if(SlotGame.CurrentSpinMode.useAnticipation) // антиципация - когда словили определённую комбу символов
		{
			int[] anticipationReels = SlotGame.CurrentAnticipation.anticipationReels;
			int[] symbols_ids = SlotGame.CurrentAnticipation.anticipationSymbols;
			int symbols_count = SlotGame.CurrentAnticipation.symbolsCount;

			List<int> symps = new List<int>(); // символы антиципации, выпавшие на барабанах
			// Reels are scanned from index 0 for as many reels as anticipationReels holds; the
			// array's values themselves are not read.
			for(int i=0; i<anticipationReels.Length; i++)
			{
				symps.AddRange(winResultInt[i].Where(symb => symbols_ids.Contains(symb)));

				// Example: symbolsCount 2 and anticipation symbol 9, with one 9 on reel 0 and one
				// on reel 1, reach the count at i=1, so anticipation starts after reel 1. symps is
				// then cut to the qualifying ids and keeps growing, so a later reel can call
				// BuildAnticipation again.
				if(symps.GroupBy(x => x).Where(x => x.Count() >= symbols_count).Count() > 0) // набралось нужное количество символов
				{
					symps = symps.GroupBy(x => x).Where(x => x.Count() >= symbols_count).Select(x => x.Key).ToList();

					BuildAnticipation(i, symps);
				}
			}
		}
	}

	private void BuildAnticipation(int reel_id_start, List<int> symbols_ids) // id барабана, после которого начинается антиципация, и символы антиципации
	{
		// GetUpperBound(0) is the last reel index, Length-1, and a start there leaves no later
		// reel to slow.
		if(reel_id_start == winResultInt.GetUpperBound(0)) // последний барабан - выход 
		{
			return;
		}

		for(int i=0; i<=winResultInt.GetUpperBound(0); i++)
		{
			// Example with five reels and start 1: reels 2 to 4 get the longer spin, bounce and
			// speed settings, while reels 0 and 1 get only the symbols to activate and the
			// anticipation flag.
			if(i > reel_id_start) // барабаны после стартового
			{
				SlotGame.current.reels[i].stopScenario.addTimeRotation = SlotGame.CurrentAnticipation.addTimeRotation; // добавить время вращения
				SlotGame.current.reels[i].stopScenario.SetBounceDuration(SlotGame.CurrentAnticipation.bounceDuration); // длительность отскока
				SlotGame.current.reels[i].stopScenario.SetBounceImpositionPxl(SlotGame.CurrentAnticipation.bounceImpositionPxl); // величина отскока в пикселях
				SlotGame.current.reels[i].stopScenario.reelSpeed = SlotGame.CurrentAnticipation.reelSpeed;
				SlotGame.current.reels[i].stopScenario.activateSymbols = symbols_ids.ToArray();
				SlotGame.current.reels[i].stopScenario.anticipationActive = true;
			} else
			{
				SlotGame.current.reels[i].stopScenario.activateSymbols = symbols_ids.ToArray();
				SlotGame.current.reels[i].stopScenario.anticipationActive = true; // параметры барабана, остановив который, начинается антиципация
			}
		}
	}
}
