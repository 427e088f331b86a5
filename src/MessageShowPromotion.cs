using System;

// окно акции: магазин нужного вида
public class MessageShowPromotion : EventMessage
{
	public EBuyDialogType shopType;

	/// <summary>
	/// options: {"shop": "coins" | "gems" | "extra"}; anything else shows coins.
	/// </summary>
	public MessageShowPromotion(JSON json)
	{
		Enum.TryParse(json.ToJSON("options").ToString("shop"), out shopType);
		playingTime = 0.1f;
	}
}
