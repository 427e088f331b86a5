// окно нового уровня
public class MessageLevelUpWindow : EventMessage
{
	public int level;
	public float max_level_bet;
	public float reward;

	/// <summary>
	/// options: {"level", "max_bet" (the new level's highest bet), "reward"}
	/// </summary>
	public MessageLevelUpWindow(JSON json)
	{
		JSON options = json.ToJSON("options");
		level = options.ToInt("level");
		max_level_bet = options.ToFloat("max_bet");
		reward = options.ToFloat("reward");
		playingTime = 0.1f;
	}
}
