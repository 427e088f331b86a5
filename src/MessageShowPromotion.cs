using System;

// окно акции
public class MessageShowPromotion : EventMessage
{
	public EPromoType promoType;
	public string text;

	/// <summary>
	/// options: {"type": "discount" | "sale" | "info", "text": what the window says}; another type
	/// is none.
	/// </summary>
	public MessageShowPromotion(JSON json)
	{
		JSON options = json.ToJSON("options");
		Enum.TryParse(options.ToString("type"), out promoType);
		text = options.ToString("text");
		playingTime = 0.1f;
	}
}
