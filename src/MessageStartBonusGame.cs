// запуск бонусной игры
public class MessageStartBonusGame : EventMessage
{
	public JSON jsonBonusGameData;
	public EDialogType gameType = EDialogType.BonusGameBoxes;
	public bool needPause = true;
	public ESlotEvent eventType = ESlotEvent.SlotEventStartBonusGame;
	public bool isDoubleGame;

	public MessageStartBonusGame(JSON json)
	{
		// Only the options object is kept; its game field picks the dialog and the event.
		jsonBonusGameData = json.ToJSON("options");

		string game = jsonBonusGameData.ToString("game");
		switch(game)
		{
			case "boxes": gameType = EDialogType.BonusGameBoxes; break;
			// All three box variants open the same boxes dialog, and unknown names keep the
			// defaults above.
			case "money_boxes": gameType = EDialogType.BonusGameBoxes; break;
			case "fs_boxes": gameType = EDialogType.BonusGameBoxes; break;
			case "match3": gameType = EDialogType.BonusGameMatch3; break;
			case "coins": gameType = EDialogType.BonusGameCoin; break;
			// The double game swaps the event and drops the pause, which ParseCommands checks.
			case "double": eventType = ESlotEvent.SlotEventStartDouble;isDoubleGame = true;needPause = false; break;
		}

		playingTime = 0.1f;
	}
}
