/*
 * Shows how many coins a rewarded video earned, read as an int from ad_rewardvideo_money1 and put
 * into the localised text's &value.
 */
using UnityEngine;
using System.Collections.Generic;

public class EarnedVideoRewardDialog : DialogBase
{
	public UILabel rewardLabel;

	public override EDialogType GetDialogType()
	{
		return EDialogType.EarnedVideoRewardDialog;
	}

	public override void Init (Dictionary<string, object> parameters)
	{
		int rewardMoney = (int)parameters["ad_rewardvideo_money1"];

		rewardLabel.text = Localization.Get("TEXT_EARNED_REWARD_VIDEO").Replace("&value", rewardMoney.ToString());
	}

	// back-btn -> close-button
	public override bool OnBackPress()
	{
		HideDialog();
		// Returns false so DialogManager does not hide it again.
		return false;
	}
}
