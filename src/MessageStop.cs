using System.Collections.Generic;

// остановка прокрутки барабанов, основное - символы на экране
public class MessageStop : EventMessage 
{
	public Dictionary<int, List<SymbolInfo>> reels = new Dictionary<int, List<SymbolInfo>>(); // id барабана и его символы
	public bool skipDelayOnStop;

	public MessageStop()
	{
	}	

	/// <summary>
	/// The first symbol list added for a reel wins; later adds for the same id are ignored.
	/// </summary>
	public void AddReel(int id, List<SymbolInfo> symbols)
	{
		if(!reels.ContainsKey(id)) // если барабан ещё не добавлен - добавить
		{
			reels.Add(id, symbols);
		}
	}
}
