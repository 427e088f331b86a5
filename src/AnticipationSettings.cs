/// <summary>
/// Anticipation of the current slot (games/init "anticipation"): when symbolsCount of
/// anticipationSymbols have landed on the first anticipationReels, the reels after that one spin
/// longer and bounce differently. Times arrive as integer milliseconds, like SpinMode's.
/// </summary>
public class AnticipationSettings
{
	public int[] anticipationReels;
	public int[] anticipationSymbols;
	public int symbolsCount;
	public float addTimeRotation;
	public float bounceDuration;
	public float bounceImpositionPxl;
	// Rows per second added to the reel's speed for the extra rotation.
	public float reelSpeed;

	public AnticipationSettings(JSON json)
	{
		anticipationReels = json.ToArray<int>("anticipationReels");
		anticipationSymbols = json.ToArray<int>("anticipationSymbols");
		symbolsCount = json.ToInt("symbolsCount");
		// 1500 becomes 1.5f seconds.
		addTimeRotation = json.ToInt("addTimeRotation") * 0.001f;
		bounceDuration = json.ToInt("bounceDuration") * 0.001f;
		bounceImpositionPxl = json.ToFloat("bounceImpositionPxl");
		reelSpeed = json.ToFloat("reelSpeed");
	}
}
