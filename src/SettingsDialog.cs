using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sound and music switches of GameSettings; each label shows its switch's state.
/// </summary>
public class SettingsDialog : DialogBase
{
	public UILabel soundText, musicText;

	public override EDialogType GetDialogType()
	{
		return EDialogType.SettingsDialog;
	}

	// MenuDialog opens it without parameters
	public override void Init(Dictionary<string, object> parameters)
	{
		SetTexts();
	}

	public void OnSoundClick()
	{
		GameSettings.SoundEnable = !GameSettings.SoundEnable;
		SetTexts();
	}

	public void OnMusicClick()
	{
		GameSettings.MusicEnable = !GameSettings.MusicEnable;
		SetTexts();
	}

	void SetTexts()
	{
		soundText.text = Localization.Get(GameSettings.SoundEnable ? "TEXT_SOUND_ON" : "TEXT_SOUND_OFF");
		musicText.text = Localization.Get(GameSettings.MusicEnable ? "TEXT_MUSIC_ON" : "TEXT_MUSIC_OFF");
	}

	// back-btn -> close-button
	public override bool OnBackPress()
	{
		HideDialog();
		return false;
	}
}
