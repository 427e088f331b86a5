// загружен пакет ресурсов слота
public class MessageOnSlotLoaded : EventMessage
{
	public GameResourcesPack pack;

	public MessageOnSlotLoaded()
	{
	}
}
