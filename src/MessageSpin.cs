using System.Collections.Generic;

// запуск барабанов
public class MessageSpin : EventMessage
{
	public List<int> reels = new List<int>(); // id барабанов, которые крутятся

	public MessageSpin()
	{
	}
}
