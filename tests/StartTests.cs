/*
 * Checks the start of the game: the first login creates a user and the lobby loads, and a second
 * start on the same folder reuses the saved key. Back closes an open dialog before quitting, a
 * failed login can be retried from its error dialog, and the call command reaches only public
 * button methods.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartLogsInAndShowsTheLobby()
	{
		string folder;
		using (TestGame game = TestGame.Start())
		{
			folder = game.Folder;
			string screen = game.Do("show");
			Assert.Contains("scene: lobby", screen);
			Assert.Contains("Money1Control/moneyText: 10000", screen);
			Assert.Contains("ExperienceControl/levelText: 3", screen);
			// A new user is created first, then the login follows.
			Assert.Equal(new[] { "users/new", "users/login" }, game.Paths().Take(2));
			foreach (string path in new[] { "payments/list", "games/list", "other_games/list", "bonus/info" })
				Assert.Contains(path, game.Paths());
			Assert.Equal(0, Engine.ExceptionCount);
		}
		// A second start logs in with the key the first one saved.
		using (TestGame again = TestGame.Start(null, folder))
		{
			Assert.Equal("users/login", again.Paths()[0]);
			Assert.DoesNotContain("users/new", again.Paths());
			// The saved key k1 goes with this first login.
			Assert.Contains("key=k1", again.Server.Requests[0]);
		}
	}

	[Fact]
	public void BackClosesTheOpenDialogFirstThenQuits()
	{
		using (TestGame game = TestGame.Start())
		{
			game.Do("call MenuControl.OnClick");
			Assert.Contains("MenuDialog", game.Do("show"));
			game.Do("back");
			// The first back only closes the menu, and the host keeps running until the second
			// one.
			Assert.False(game.Host.Finished);
			Assert.DoesNotContain("MenuDialog", game.Do("show"));
			game.Do("back");
			Assert.True(game.Host.Finished);
		}
	}

	[Fact]
	public void AFailedLoginOpensErrorDialogWhoseRetryLogsInAndLoadsTheLobby()
	{
		// The login answers an error first and the real login on retry.
		using (TestGame game = TestGame.Start(g => g.Answer("users/login", "[{\"error\":\"server busy\"}," + g.Read("users/login") + "]")))
		{
			TestGame.Shows(game.Do("show"), "scene: start", "dialogs: ErrorDialog", "descrText: Something went wrong. Please try again.");
			// Lobby data is not requested until a login succeeds.
			Assert.DoesNotContain("games/list", game.Paths());
			game.Do("call ErrorDialog.OnRetryClick");
			string screen = game.Do("show");
			TestGame.Shows(screen, "scene: lobby", "Money1Control/moneyText: 10000", "ExperienceControl/levelText: 3");
			Assert.DoesNotContain("ErrorDialog", screen);
		}
	}

	[Fact]
	public void CallReachesOnlyAButtonsPublicMethodsAndABadArgumentLeavesTheSessionGoing()
	{
		using (TestGame game = TestGame.Start())
		{
			// A property setter is refused, and money2 keeps its login value of 50.
			Assert.Contains("no public method", game.Do("call Player.set_money2 100"));
			Assert.Equal(50, Player.current.money2);
			Assert.Contains("cannot convert", game.Do("call LobbyGameSelector.OnPress x"));
			// After the failed conversion the session still runs and opens the map dialog.
			Assert.Contains("dialogs: MapDialog", game.Do("call LobbyScreen.OnMapClick", "show"));
		}
	}
}
