/// <summary>
/// Base of every event message. playingTime is how long the event queue waits after raising it.
/// </summary>
public class EventMessage
{
	public float playingTime;

	public EventMessage()
	{
	}
}
