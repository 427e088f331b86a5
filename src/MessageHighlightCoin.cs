// подсветка монеты на барабане
public class MessageHighlightCoin : EventMessage
{
	public int reel_id;
	public int pos_on_reel;

	/// <summary>
	/// options: {"reel": reel id, "pos": row on that reel}
	/// </summary>
	public MessageHighlightCoin(JSON json)
	{
		JSON options = json.ToJSON("options");
		reel_id = options.ToInt("reel");
		pos_on_reel = options.ToInt("pos");
		playingTime = 0.1f;
	}
}
