/*
 * Checks that ads appear where the server's login settings and spin commands ask for them: a
 * rewarded video from the free-coins button, and interstitials at launch, on entering the lobby,
 * after a spin and before exit. Each case starts a TestGame whose canned server answers are edited
 * by string replacement, drives it with Do commands and reads the printed "ad shown" lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests
{

	/// <summary>
	/// Counts non-overlapping occurrences of part by how much shorter text gets with them removed;
	/// for text "ab ab" and part "ab": (5 - 1) / 2 = 2.
	/// </summary>
	static int Count(string text, string part) { return (text.Length - text.Replace(part, "").Length) / part.Length; }

	[Fact]
	public void FreeCoinsPlaysARewardedVideoAndShowsTheRewardTheServerGives()
	{
		// The login allows 3 videos (on adcolony); this answer grants 500 coins and leaves none.
		using (TestGame game = TestGame.Start(g => g.Answer("bonus/rewardvideo_bonus_collect",
			g.Read("bonus/rewardvideo_bonus_collect").Replace("\"ad_rewardvideo_left\":2,\"ad_rewardvideo_money1\":1000", "\"ad_rewardvideo_left\":0,\"ad_rewardvideo_money1\":500"))))
		{
			Assert.True(LobbyScreen.current.buttonFreeCoins.isEnabled);
			string clicked = game.Do("call LobbyScreen.OnFreeCoinsClick");
			Assert.Equal(1, Count(clicked, "ad shown: adcolony rewarded video"));
			// Exactly one collect request went out for the one video.
			Assert.Equal(1, game.Paths().Count(p => p == "bonus/rewardvideo_bonus_collect"));
			string screen = game.Do("show");
			Assert.Contains("dialogs: EarnedVideoRewardDialog", screen);
			Assert.Contains("EarnedVideoRewardDialog(Clone)/rewardLabel: You earned 500 coins!", screen);
			Assert.Equal(0, Game.current.gameSettings.ad_rewardvideo_left);
			// None left: the button goes off and a click shows nothing.
			game.Do("back", "wait 1");
			Assert.False(LobbyScreen.current.buttonFreeCoins.isEnabled);
			Assert.DoesNotContain("ad shown", game.Do("call LobbyScreen.OnFreeCoinsClick"));
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void LoginSettingsAndSpinCommandsShowTheirAdTypeOnTheFirstListedPlatform()
	{
		// "nonesuch" leads the video list, yet the asserts expect vungle, the second name, so a
		// platform the game does not know is passed over.
		using (TestGame game = TestGame.Start(g =>
		{
			g.Answer("users/login", g.Read("users/login").Replace(
				"\"ad_show_after_launch\":\"nothing\",\"ad_show_in_lobby\":\"nothing\",\"ad_show_before_exit\":\"nothing\"",
				"\"ad_show_after_launch\":\"video_interstitial\",\"ad_show_in_lobby\":\"static_interstitial\",\"ad_show_before_exit\":\"video_interstitial\"," +
				"\"ad_static_platforms\":[\"seldatra\"],\"ad_video_platforms\":[\"nonesuch\",\"vungle\",\"chartboost\"]"));
			// A spin asks for a video ad; game 1's bundle is already downloaded.
			g.Answer("games/spin", g.Read("games/spin").Replace("\"commands\":[]",
				"\"commands\":[{\"name\":\"ShowAds\",\"options\":{\"type\":\"video_interstitial\"}}]"));
			g.Downloaded(1);
		}))
		{
			// After launch (at login), then on entering the lobby.
			int launch = game.Output.IndexOf("ad shown: vungle video"), lobby = game.Output.IndexOf("ad shown: seldatra interstitial");
			// Compares positions in the output: the launch video must come before the lobby
			// interstitial.
			Assert.True(launch >= 0 && lobby > launch);
			Assert.DoesNotContain("ad shown", game.Do("send LobbyGameItem1 OnClick", "wait 2"));
			// Pressing and releasing the spin button plays the edited spin; Single also proves
			// only one ad line was printed.
			string spin = game.Do("send SpinButton OnPress true", "send SpinButton OnPress false", "wait 3");
			Assert.Equal("ad shown: vungle video", spin.Split('\n').Single(l => l.StartsWith("ad shown")).Trim());
			// Each entry into the lobby, then before exit.
			Assert.Contains("ad shown: seldatra interstitial", game.Do("back", "show"));
			Assert.Equal("lobby", Application.loadedLevelName);
			// Back in the lobby leaves the game: the host finishes and the before-exit video is
			// shown.
			string exit = game.Do("back");
			Assert.True(game.Host.Finished);
			Assert.Equal("ad shown: vungle video", exit.Split('\n').Single(l => l.StartsWith("ad shown")).Trim());
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
