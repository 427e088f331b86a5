// итог фриспинов
public class MessageFreeSpinsResult : EventMessage
{
	public MessageFreeSpinsResult(JSON json)
	{
		// The event queue waits only 0.1 seconds after raising this.
		playingTime = 0.1f;
	}
}
