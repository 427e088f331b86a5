// выигрышная комбинация
public class MessageWinCombination : EventMessage
{
	public WinCombination combination;

	public MessageWinCombination(WinCombination combination)
	{
		this.combination = combination;
		// The message lasts as long as the combination it carries.
		playingTime = combination.playingTime;
	}
}
