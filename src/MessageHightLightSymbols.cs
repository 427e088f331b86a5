// подсветка символов (скаттеров) на барабанах
public class MessageHightLightSymbols : EventMessage
{
	public int symbol_id;
	public int[][] win_symbols; // по барабанам - строки символов
	public float hightLightTime;

	/// <summary>
	/// options: {"symbol": symbol id, "pos": int[reel][rows], "time": seconds}; the queue waits that time.
	/// </summary>
	public MessageHightLightSymbols(JSON json)
	{
		JSON options = json.ToJSON("options");
		symbol_id = options.ToInt("symbol");
		win_symbols = options.ToArray<int[]>("pos");
		hightLightTime = options.ToFloat("time");
		playingTime = hightLightTime;
	}
}
