// показать выигрышные линии, playingTime - время показа
public class MessageShowLines : EventMessage
{
	public int[] lines = new int[0]; // номера линий с 1

	public MessageShowLines()
	{
	}
}
