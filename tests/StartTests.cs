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
			Assert.False(game.Host.Finished);
			Assert.DoesNotContain("MenuDialog", game.Do("show"));
			game.Do("back");
			Assert.True(game.Host.Finished);
		}
	}

	[Fact]
	public void AnErrorReplyOpensErrorDialogWhoseRetrySendsTheRequestAgain()
	{
		using (TestGame game = TestGame.Start(g => g.Answer("bonus/info",
			"[{\"error\":\"server busy\"},{\"error\":\"server busy\"}" + string.Concat(Enumerable.Repeat("," + System.IO.File.ReadAllText(System.IO.Path.Combine(g.DataFolder, "bonus", "info.json")), 5)) + "]")))
		{
			Assert.Contains("ErrorDialog", game.Do("show"));
			int asked = game.Paths().Count(p => p == "bonus/info");
			game.Do("call ErrorDialog.OnRetryClick");
			Assert.Contains("ErrorDialog", game.Do("show"));   // failed again: the dialog opens again
			game.Do("call ErrorDialog.OnRetryClick");
			Assert.True(game.Paths().Count(p => p == "bonus/info") > asked);
			string screen = game.Do("show");
			Assert.Contains("scene: lobby", screen);
			Assert.DoesNotContain("ErrorDialog", screen);
			Assert.Contains("BonusController/bonusText: 00:", screen);
		}
	}
}
