using System.Collections.Generic;

// сдвиг барабана на новые символы
public class MessageShiftReel : EventMessage
{
	public int reel_id;
	public int direction; // -1 назад, иначе вперёд
	public List<SymbolInfo> symbols = new List<SymbolInfo>();

	/// <summary>
	/// options: {"reel", "direction", "symbols": keys of SlotGame.symbols fed into the reel}
	/// </summary>
	public MessageShiftReel(JSON json)
	{
		JSON options = json.ToJSON("options");
		reel_id = options.ToInt("reel");
		direction = options.ToInt("direction");
		foreach (int id in options.ToArray<int>("symbols"))
		{
			symbols.Add(SlotGame.current.symbols[id]);
		}
	}
}
