// новый уровень артефактов
public class MessageShowArtefact : EventMessage
{
	public MessageShowArtefact(JSON json)
	{
		playingTime = 0.1f;
	}
}
