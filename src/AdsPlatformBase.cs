/// <summary>
/// What every ad platform keeps alike from its SDK's callbacks: whether an ad is on the screen and
/// whether one has been shown since launch. The platforms add IAdsPlatform themselves.
/// </summary>
public abstract class AdsPlatformBase
{
	bool showing; // an ad is on the screen
	bool shown; // an ad has been displayed since launch

	protected void OnAdShown()
	{
		showing = shown = true;
	}

	protected void OnAdClosed()
	{
		showing = false;
	}

	public bool StillShow()
	{
		return showing;
	}

	public bool WasShow()
	{
		return shown;
	}
}
