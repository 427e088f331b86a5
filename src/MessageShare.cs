// публикация в соцсети
public class MessageShare : EventMessage
{
	public string title;
	public string message;
	public string imageUrl = string.Empty; // картинки для публикации нет

	public MessageShare(EShareType shareType, string title, string message)
	{
		this.title = title;
		this.message = message;
	}
}
