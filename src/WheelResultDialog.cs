using UnityEngine;

/// <summary>
/// Prize of the bonus wheel. It is opened hidden when the wheel starts turning and shown by
/// CastomShowDialog when the wheel stops.
/// </summary>
public class WheelResultDialog : DialogBase
{
	public UILabel prizeTypeLabel;
	public UILabel prizeCountLabel;

	public override EDialogType GetDialogType()
	{
		return EDialogType.WheelResultDialog;
	}

	// stays hidden while the wheel turns
	public override void ShowDialog()
	{
		if (scaleObject != null)
		{
			scaleObject.transform.localScale = Vector3.zero;
		}
	}

	public void InitContent(WheelPrize prize)
	{
		prizeTypeLabel.text = prize.prizeType.ToString();
		prizeCountLabel.text = prize.count.ToString();
	}

	public void CastomShowDialog()
	{
		base.ShowDialog();
	}

	public void OnCollectClick()
	{
		GameServer.current.Request("bonus/daily_collect", OnCollect);
	}

	// the answer gives the balance and the next countdown; the wheel goes back
	void OnCollect(RequestData req)
	{
		if (req.isSuccess)
		{
			DailyBonusController.current.ParseRequest(req.Result);
			EventAggregator.CallEvent(ESlotEvent.SlotEventDailyBonusCollect);
			HideDialog();
		}
	}

	// closed only by the collect button
	public override bool OnBackPress()
	{
		return false;
	}
}
