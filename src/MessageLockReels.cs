// заблокированные барабаны
public class MessageLockReels : EventMessage
{
	public int[] reels; // id заблокированных барабанов

	/// <summary>
	/// options: {"reels": ids of every reel locked from now on; empty unlocks all}
	/// </summary>
	public MessageLockReels(JSON json)
	{
		reels = json.ToJSON("options").ToArray<int>("reels");
		playingTime = 0.1f;
	}
}
