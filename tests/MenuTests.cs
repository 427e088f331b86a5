/*
 * Covers the menu and settings dialogs: sound and music switches, the language choice and
 * quitting, in the lobby and in the slot. The sound and language tests start a second TestGame on
 * the first one's Folder to show the choice is stored and read back at the next start. Button
 * labels name the action a click takes, so SOUND OFF shows while sound is on, while icons show the
 * current state. Besides the screen text, the tests check the GameSettings flags and the
 * AudioSources actually playing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// The playing sounds' sources, by clip name.
	static string[] Playing()
	{
		// Sources at volume 0 are left out even while playing, so a muted track counts as silent.
		return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.volume > 0).Select(s => s.clip.name).ToArray();
	}

	[Fact]
	public void LobbyMenuSwitchesSoundForGoodAndQuits()
	{
		string folder;
		using (TestGame game = TestGame.Start())
		{
			folder = game.Folder;
			game.Do("call MenuControl.OnClick");
			string screen = game.Do("show");
			Assert.Contains("buttonQuit/label: QUIT", screen);
			// The lobby menu has no payouts or lobby buttons; the slot's menu has both and no
			// quit.
			Assert.DoesNotContain("buttonPayouts", screen);
			Assert.DoesNotContain("buttonLobby", screen);
			Assert.Contains("soundText: SOUND OFF", screen);
			Assert.Equal("sound_on_sprite", Object.FindObjectsOfType<MenuDialog>().Single().soundIcon.sprite2D.name);
			game.Do("call MenuDialog.OnSoundClick");
			Assert.Contains("soundText: SOUND ON", game.Do("show"));
			// The menu's single switch turns off both sound and music.
			Assert.False(GameSettings.SoundEnable || GameSettings.MusicEnable);
		}
		// A second start keeps the choice.
		using (TestGame again = TestGame.Start(null, folder))
		{
			Assert.False(GameSettings.SoundEnable || GameSettings.MusicEnable);
			again.Do("call MenuControl.OnClick");
			Assert.Contains("soundText: SOUND ON", again.Do("show"));
			Assert.Equal("sound_off_sprite", Object.FindObjectsOfType<MenuDialog>().Single().soundIcon.sprite2D.name);
			again.Do("call MenuDialog.OnQuitClick");
			// Quit ends the game by finishing the host.
			Assert.True(again.Host.Finished);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void SettingsSwitchSoundAndMusicApartAndBackClosesThem()
	{
		using (TestGame game = TestGame.Start())
		{
			game.Do("call MenuControl.OnClick", "call MenuDialog.OnSettingsClick");
			string screen = game.Do("show");
			Assert.Contains("dialogs: SettingsDialog", screen);
			Assert.Contains("header: SETTINGS", screen);
			Assert.Contains("soundText: SOUND ON", screen);
			game.Do("call SettingsDialog.OnMusicClick");
			screen = game.Do("show");
			Assert.Contains("soundText: SOUND ON", screen);
			Assert.Contains("musicText: MUSIC OFF", screen);
			Assert.True(GameSettings.SoundEnable);
			Assert.False(GameSettings.MusicEnable);
			game.Do("call SettingsDialog.OnSoundClick");
			Assert.Contains("soundText: SOUND OFF", game.Do("show"));
			Assert.False(GameSettings.SoundEnable);
			game.Do("back");
			// back closes the settings dialog without quitting.
			Assert.False(game.Host.Finished);
			Assert.Contains("dialogs: \n", game.Do("show").Replace("\r", ""));
		}
	}

	[Fact]
	public void ChosenLanguageRelabelsTheScreenAndIsKept()
	{
		string folder;
		using (TestGame game = TestGame.Start())
		{
			folder = game.Folder;
			game.Do("call MenuControl.OnClick", "call MenuDialog.OnLanguageClick");
			string screen = game.Do("show");
			Assert.Contains("currentLanguage: English", screen);
			Assert.Contains("English/label: English", screen);
			Assert.Contains("Russian/label: Russian", screen);
			// Clicking the row selects it and the dialog call applies the choice; the header and
			// the menu label then read in Russian.
			game.Do("send Russian OnClick", "call LanguageSelectorDialog.OnLanguageClick Russian");
			screen = game.Do("show");
			Assert.Contains("currentLanguage: Russian", screen);
			Assert.Contains("header: ЯЗЫК", screen);
			Assert.Contains("MenuControl/label: МЕНЮ", screen);
			game.Do("back");
			Assert.False(game.Host.Finished);
		}
		using (TestGame again = TestGame.Start(null, folder))
		{
			Assert.Equal("Russian", Localization.language);
			again.Do("call MenuControl.OnClick");
			string screen = again.Do("show");
			Assert.Contains("buttonQuit/label: ВЫХОД", screen);
			Assert.Contains("soundText: ЗВУК ВЫКЛ", screen);
		}
	}

	[Fact]
	public void SlotMusicStopsWithMusicOffAndComesBack()
	{
		// Free spins left: the slot plays, and brings back, the free-spins track.
		using (TestGame game = TestGame.Start(g => g.Answer("games/init",
			g.Read("games/init").Replace("\"free_spins\":0", "\"free_spins\":3"))))
		{
			// The game is downloaded, then opened; the init answer's free spins make the slot play
			// the free-spins track.
			game.Do("send LobbyGameItem1 OnClick", "call LoadGameDialog.OnLoadClick", "wait 3", "send LobbyGameItem1 OnClick", "wait 3");
			Assert.Contains("scene: slot", game.Do("show"));
			Assert.Equal(new[] { "backgroundFreeSpins" }, Playing());
			game.Do("call MenuControl.OnClick");
			string screen = game.Do("show");
			Assert.DoesNotContain("buttonQuit", screen);
			Assert.Contains("buttonPayouts/label: PAYOUTS", screen);
			Assert.Contains("buttonLobby/label: LOBBY", screen);
			game.Do("call MenuDialog.OnSoundClick");
			// Sound off silences every audible source, and switching it on brings the same track
			// back.
			Assert.Empty(Playing());
			game.Do("call MenuDialog.OnSoundClick");
			Assert.Equal(new[] { "backgroundFreeSpins" }, Playing());
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
