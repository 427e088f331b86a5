/// <summary>
/// Builds reel spin settings from JSON and keeps the default for any absent key. Durations and
/// delays arrive as integer milliseconds and are stored as seconds. Speeds, ratios and pixel sizes
/// are taken as floats unchanged. Win display settings go into a nested WinParameters, which
/// follows the same millisecond rule.
/// </summary>
public class SpinMode
{
	public bool useAnticipation = false;
	/// <summary>
	/// Five entries by default. The JSON arrays replace these at their own length, so counts can
	/// differ from five.
	/// </summary>
	public int[] directions = new []{1,1,1,1,1};
	public float spinSpeed = 12f;
	public float spinDuration = 2f;
	public float[] spinStartDelay = new []{0f,0f,0f,0f,0f};
	public float[] spinStopDelay = new []{0f,0f,0f,0f,0f};
	public float spinStartAcceleration = 0.1f;
	public float spinAccelerationRatio = 0.1f;
	public float spinStopDeceleration = 0.1f;
	public float spinDecelerationRatio = 0.1f;
	public float bounceDuration = 0.2f;
	public float bounceImpositionPxl = 40f;
	public float bounceStopDuration = 0.2f;
	public float bounceStopImpositionPxl = 40f;
	public bool canSpin = true;
	public bool canStop = true;
	public bool useSingleStopSound = true;
	public WinParameters winParameters = new WinParameters();

	public SpinMode(JSON json)
	{
		if (json.fields.ContainsKey("directions"))
		{
			directions = json.ToArray<int>("directions");
		}
		if (json.fields.ContainsKey("spinSpeed"))
		{
			spinSpeed = json.ToFloat("spinSpeed");
		}
		if (json.fields.ContainsKey("spinDuration"))
		{
			// Milliseconds to seconds: 2000 becomes 2 s.
			spinDuration = json.ToInt("spinDuration") * 0.001f;
		}
		if (json.fields.ContainsKey("spinStartDelay"))
		{
			// Each delay is converted separately, e.g. [0, 100, 200] becomes 0, 0.1 and 0.2 s.
			int[] startDelayInt = json.ToArray<int>("spinStartDelay");
			spinStartDelay = new float[startDelayInt.Length];
			for (int i = 0; i < startDelayInt.Length; i++)
			{
				spinStartDelay[i] = startDelayInt[i] * 0.001f;
			}			
		}
		if (json.fields.ContainsKey("spinStartAcceleration"))
		{
			spinStartAcceleration = json.ToInt("spinStartAcceleration") * 0.001f;
		}
		if (json.fields.ContainsKey("spinAccelerationRatio"))
		{
			spinAccelerationRatio = json.ToFloat("spinAccelerationRatio");
		}
		if (json.fields.ContainsKey("spinStopDeceleration"))
		{
			spinStopDeceleration = json.ToInt("spinStopDeceleration") * 0.001f;
		}
		if (json.fields.ContainsKey("spinDecelerationRatio"))
		{
			spinDecelerationRatio = json.ToFloat("spinDecelerationRatio");
		}
		if (json.fields.ContainsKey("spinStopDelay"))
		{
			int[] stopDelayInt = json.ToArray<int>("spinStopDelay");
			spinStopDelay = new float[stopDelayInt.Length];
			for (int i = 0; i < stopDelayInt.Length; i++)
			{
				spinStopDelay[i] = stopDelayInt[i] * 0.001f;
			}
		}
		if (json.fields.ContainsKey("bounceDuration"))
		{
			bounceDuration = json.ToInt("bounceDuration") * 0.001f;
		}
		if (json.fields.ContainsKey("bounceImpositionPxl"))
		{
			bounceImpositionPxl = json.ToFloat("bounceImpositionPxl");
		}
		if (json.fields.ContainsKey("bounceStopDuration"))
		{
			bounceStopDuration = json.ToInt("bounceStopDuration") * 0.001f;
		}
		if (json.fields.ContainsKey("bounceStopImpositionPxl"))
		{
			bounceStopImpositionPxl = json.ToFloat("bounceStopImpositionPxl");
		}
		if (json.fields.ContainsKey("canSpin"))
		{
			canSpin = json.ToBoolean("canSpin");
		}
		if (json.fields.ContainsKey("canStop"))
		{
			canStop = json.ToBoolean("canStop");
		}
		if (json.fields.ContainsKey("useSingleStopSound"))
		{
			useSingleStopSound = json.ToBoolean("useSingleStopSound");
		}

		if (json.fields.ContainsKey("useAnticipation"))
		{
			useAnticipation = json.ToBoolean("useAnticipation");
		}

		if (json.fields.ContainsKey("win"))
		{
			winParameters = new WinParameters(json.ToJSON("win"));
		}
	}

	/// <summary>
	/// Keeps every default.
	/// </summary>
	public SpinMode()
	{
	}
}



/// <summary>
/// Timing and visibility of the win display. Defaults hold for any key the JSON lacks.
/// </summary>
public class WinParameters
{
	public bool loop_single_win_lines = false;
	public bool show_all_win_lines = true;
	public float time_all_win_lines = 2f;
	public bool show_win_animations = true;

	public WinParameters()
	{
	}

	public WinParameters(JSON json)
	{
		if (json.fields.ContainsKey("show_all_win_lines"))
		{
			show_all_win_lines = json.ToBoolean("show_all_win_lines");
		}
		if (json.fields.ContainsKey("time_all_win_lines"))
		{
			// Milliseconds: 1500 gives 1.5 s.
			time_all_win_lines = json.ToInt("time_all_win_lines") * 0.001f;
		}
		if (json.fields.ContainsKey("show_win_animations"))
		{
			show_win_animations = json.ToBoolean("show_win_animations");
		}
        // Always false after parsing, since no JSON key sets it.
        loop_single_win_lines = false;
	}
}
