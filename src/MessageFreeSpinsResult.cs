// итог фриспинов
public class MessageFreeSpinsResult : EventMessage
{
	public float total_win;

	/// <summary>
	/// options: {"win": total won during the free spins}
	/// </summary>
	public MessageFreeSpinsResult(JSON json)
	{
		total_win = json.ToJSON("options").ToFloat("win");
		playingTime = 0.1f;
	}
}
