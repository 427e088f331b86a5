/*
 * Carries a free spin count, given directly or read as the integer options value of a server
 * command.
 */
using UnityEngine;

// запуск бонусных фриспинов
public class MessageStartFreeSpins : EventMessage
{
	public int free_spins_count;

	public MessageStartFreeSpins(int count)
	{
		free_spins_count = count;
		playingTime = 0.1f;
	}

	public MessageStartFreeSpins(JSON json)
	{
		free_spins_count = json.ToInt("options");
		playingTime = 0.1f;
	}
}
