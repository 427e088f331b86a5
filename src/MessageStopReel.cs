/// <summary>
/// Event message carrying one UIReel reference to its listeners.
/// </summary>
public class MessageStopReel : EventMessage
{
	public UIReel reel;

	public MessageStopReel(UIReel reel)
	{
		this.reel = reel;
	}
}
