// пустое событие очереди, только время ожидания
public class MessageEmpty : EventMessage
{
	public MessageEmpty(float time)
	{
		playingTime = time;
	}
}
