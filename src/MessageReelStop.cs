// остановился барабан (для звука)
public class MessageReelStop : EventMessage
{
	public int reelID;

	public MessageReelStop(int reelID)
	{
		this.reelID = reelID;
	}
}
