using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A promotion from the spin queue: its kind and the server's text. No EDialogType names it, so
/// SlotGame shows it as a custom dialog. The queue goes on when it closes.
/// </summary>
public class PromotionDialog : QueueDialog
{
	public UILabel typeLabel;
	public UILabel textLabel;

	public override void Init(Dictionary<string, object> parameters)
	{
		MessageShowPromotion mes = (MessageShowPromotion)parameters["message"];
		typeLabel.text = mes.promoType.ToString();
		textLabel.text = mes.text;
	}
}
