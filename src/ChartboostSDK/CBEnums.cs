namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
	
	/// <summary>
	/// Numbering starts at 1, so the default value 0 is not a named level type.
	/// </summary>
	public enum CBLevelType
	{
		/// <summary>
		/// For games with a concept of levels, the highest level reached by the user (e.g. the highest castle the user can attack).
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		/// <summary>
		/// For games with a concept of areas or worlds, the area or world the user just completed (e.g, world 3-2).
		/// </summary>
		CURRENT_AREA = 2,
		/// <summary>
		/// For games with a concept of character levels, the character's current level (e.g. level 19 dragon).
		/// </summary>
		CHARACTER_LEVEL = 3,
		/// <summary>
		/// For any other level concept with a sequential ordering (e.g. for a stage-based game, game.getStageNumber().
		/// </summary>
		OTHER_SEQUENTIAL = 4,
		/// <summary>
		/// For any other level concept with no sequential ordering involved (e.g. for a car game, game.getCurrentCarSkin()).
		/// </summary>
		OTHER_NONSEQUENTIAL = 5
	}

	/// <summary>
	/// UriInvalid is 0 and so the default.
	/// </summary>
	public enum CBClickError
	{
		/// <value>The URI refers to an international store (such as the App Store) and the specific URI format could not be determined.</value>
		UriInvalid,
		/// <value>The URI refers to a store URI scheme supported by the Chartboost SDK but the URI itself does not appear to be correctly formatted. Or the URI does not refer to a recognized app store URI.</value>
		UriUnrecognized,
		/// <value>The Age Gate confirmation was not received.</value>
		AgeGateFailure,
		/// <value>An unexpected internal error occurred.</value>
		Internal
	}
}
