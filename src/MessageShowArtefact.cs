// новый уровень артефактов
public class MessageShowArtefact : EventMessage
{
	public int artefacts_level;

	/// <summary>
	/// options: {"level": the artefacts level reached}
	/// </summary>
	public MessageShowArtefact(JSON json)
	{
		artefacts_level = json.ToJSON("options").ToInt("level");
		playingTime = 0.1f;
	}
}
