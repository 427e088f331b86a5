using System.Collections.Generic;

// ленты барабанов и стартовые позиции (games/init)
public class MessageInitReels : EventMessage
{
	public Dictionary<int, List<SymbolInfo>> reels = new Dictionary<int, List<SymbolInfo>>(); // id барабана и его лента
	public int[] start_positions = new int[0];

	public MessageInitReels()
	{
	}
}
