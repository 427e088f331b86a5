// открылась новая игра
public class MessageGameAvailable : EventMessage
{
	public int game_id;

	/// <summary>
	/// options: {"game_id": id of the unlocked game}
	/// </summary>
	public MessageGameAvailable(JSON json)
	{
		game_id = json.ToJSON("options").ToInt("game_id");
		playingTime = 0.1f;
	}
}
