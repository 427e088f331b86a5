/// <summary>
/// Anticipation of the current slot (games/init "anticipation"): when symbolsCount of
/// anticipationSymbols have landed on the first anticipationReels, the reels after that one spin
/// longer and bounce differently. Times arrive as integer milliseconds, like SpinMode's.
/// </summary>
public class AnticipationSettings
{
	public int[] anticipationReels = new int[0];
	public int[] anticipationSymbols = new int[0];
	public int symbolsCount = 2;
	public float addTimeRotation = 1f;
	public float bounceDuration = 0.2f;
	public float bounceImpositionPxl = 40f;
	public float reelSpeed = 0f;

	public AnticipationSettings()
	{
	}

	/// <summary>
	/// Every field keeps its default unless the key is present.
	/// </summary>
	public AnticipationSettings(JSON json)
	{
		if (json.fields.ContainsKey("anticipationReels"))
		{
			anticipationReels = json.ToArray<int>("anticipationReels");
		}
		if (json.fields.ContainsKey("anticipationSymbols"))
		{
			anticipationSymbols = json.ToArray<int>("anticipationSymbols");
		}
		if (json.fields.ContainsKey("symbolsCount"))
		{
			symbolsCount = json.ToInt("symbolsCount");
		}
		// 1500 becomes 1.5f seconds.
		if (json.fields.ContainsKey("addTimeRotation"))
		{
			addTimeRotation = json.ToInt("addTimeRotation") * 0.001f;
		}
		if (json.fields.ContainsKey("bounceDuration"))
		{
			bounceDuration = json.ToInt("bounceDuration") * 0.001f;
		}
		if (json.fields.ContainsKey("bounceImpositionPxl"))
		{
			bounceImpositionPxl = json.ToFloat("bounceImpositionPxl");
		}
		// Rows per second added to the reel's speed for the extra rotation.
		if (json.fields.ContainsKey("reelSpeed"))
		{
			reelSpeed = json.ToFloat("reelSpeed");
		}
	}
}
