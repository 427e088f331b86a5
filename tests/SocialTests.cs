/*
 * Checks the social login from the lobby: what the status label shows, which attach and login
 * requests reach the server, and which player is current after connect and logout, also across a
 * second start on the same folder. Each test starts a fresh session with TestGame.Start. The last
 * test edits the attach and login answers so that connecting brings in another player.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	/// <summary>
	/// Prefix of the lobby status line, which reads CONNECT before connecting and RATING after.
	/// </summary>
	const string Label = "Lobby/currentRoot/socialStatusLabel: ";

	[Fact]
	public void ConnectAttachesOnceAndTheSamePlayerStays()
	{
		using (TestGame game = TestGame.Start())
		{
			Assert.Contains(Label + "CONNECT", game.Do("show"));
			game.Do("call LobbyScreen.OnFBShareClick");
			Assert.Contains(Label + "RATING", game.Do("show"));
			// The attach carries the Facebook user id and the key k1 from the first login; Single
			// also checks it was sent once.
			Assert.Matches("^facebook/attach access_token=standin-\\w+&fb_user_id=100000000000001&key=k1$", game.Server.Requests.Single(r => r.StartsWith("facebook/attach")));
			Assert.False(Transition.isActive());
			// Login count before logging out, compared below to show that logout sends no new
			// login.
			int logins = game.Paths().Count(p => p == "users/login");

			// The same player: logging out keeps it, without a login with an empty key.
			game.Do("call MenuControl.OnClick", "call MenuDialog.OnLogoutClick");
			Assert.Contains(Label + "CONNECT", game.Do("show"));
			Assert.Equal(logins, game.Paths().Count(p => p == "users/login"));

			// Only the first login on this device attaches.
			game.Do("call LobbyScreen.OnFBShareClick");
			Assert.Contains(Label + "RATING", game.Do("show"));
			// Reconnecting after logout sends no second attach.
			Assert.Single(game.Paths(), "facebook/attach");
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void RatingShowsTheScoreTableWithPicturesAndInvites()
	{
		using (TestGame game = TestGame.Start())
		{
			game.Do("call LobbyScreen.OnFBShareClick");
			// The first click connects; the second opens the rating and asks for publish_actions.
			string printed = game.Do("call LobbyScreen.OnFBShareClick");
			Assert.Contains("publish_actions", printed);
			game.Do("call FBRatingDialog.OnRatingClick", "call FBRatingDialog.InviteMoreFriends");
			string screen = game.Do("show");
			Assert.Contains("dialogs: FBRatingDialog", screen);
			Assert.Contains("ratingBlank(Clone)/labelName: Anna", screen);
			Assert.Contains("ratingBlank(Clone)/labelLevel: [ffff99]★[-] Level 7", screen);
			Assert.Contains("friendBlank(Clone)/labelName: Local Player", game.Do("call FBRatingDialog.OnFriendsClick", "show"));   // the score it posted
			// Every visible friend item must have its picture loaded.
			Assert.All(Engine.AllObjects().OfType<FacebookFriendItem>().Where(i => i.gameObject.activeInHierarchy),
				i => Assert.NotNull(i.textureItem.mainTexture));
			// Pictures are cached under host/cache, named by user id.
			Assert.True(File.Exists(Path.Combine(game.Folder, "host", "cache", "100001.jpg")));
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void LevelUpShareAsksPublishPermissionAndPosts()
	{
		using (TestGame game = TestGame.Start())
		{
			game.Do("call LobbyScreen.OnFBShareClick");
			JSON level = new JSON("{\"options\":{\"level\":4,\"max_bet\":100,\"reward\":500}}");
			// The level-up dialog is opened directly with level 4, without a spin.
			DialogManager.ShowDialog(EDialogType.LevelUpDialog, new Dictionary<string, object> { { "message", new MessageLevelUpWindow(level) } });
			game.Do("send toggleSocial OnClick");
			string printed = game.Do("call LevelUpDialog.OnCollectClick");
			Assert.Contains("publish_actions", printed);
			// The post's og:title carries the level, 4.
			Assert.Contains("\"og:title\":\"4\"", printed);
			Assert.Contains("Ok Response", printed);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void AnotherPlayerAfterLoginAndThePlayerFromBeforeAfterLogoutInThisStartAndTheNext()
	{
		// folder keeps this run's PlayerPrefs and cache, and login keeps the original login answer
		// for the second start.
		string folder, login = null;
		using (TestGame game = TestGame.Start(g =>
		{
			string other = "{\"user\":{\"key\":\"k2\"},\"player\":{\"id\":42,\"level\":9,\"experience\":1500,\"exp_start\":1200,\"exp_next\":2000,\"money1\":777,\"money2\":5}}";
			g.Answer("facebook/attach", other);
			login = g.Read("users/login");
			// Logins are answered in turn: the first gets key k1, and the login after the attach
			// gets the other player with k2.
			g.Answer("users/login", "[" + login + "," + other + "]");
		}))
		{
			folder = game.Folder;
			game.Do("call LobbyScreen.OnFBShareClick");
			Assert.Contains("ExperienceControl/levelText: 9", game.Do("show"));
			// After the attach the client logs in again and then reloads the games list, in that
			// order.
			List<string> after = game.Paths().SkipWhile(p => p != "facebook/attach").ToList();
			Assert.Equal(new[] { "facebook/attach", "users/login", "games/list" }, after.Take(3));
			Assert.Contains("key=k2", game.Last("users/login"));

			game.Do("call MenuControl.OnClick");
			Assert.Contains("buttonLogout/label: FACEBOOK / Log Out", game.Do("show"));
			game.Do("call MenuDialog.OnLogoutClick");
			// Logout brings back the first player: level 3 and a login with k1.
			Assert.Contains("ExperienceControl/levelText: 3", game.Do("show"));
			Assert.Contains("key=k1", game.Last("users/login"));

			// Connecting again attaches again and brings the other player back.
			game.Do("call LobbyScreen.OnFBShareClick");
			// Unlike a plain reconnect, connecting after this logout sends a second attach.
			Assert.Equal(2, game.Paths().Count(p => p == "facebook/attach"));
			Assert.Contains("ExperienceControl/levelText: 9", game.Do("show"));
			Assert.Equal(0, Engine.ExceptionCount);
		}
		// The next start is the other player's; connecting and logging out goes back to the first.
		using (TestGame again = TestGame.Start(g => g.Answer("users/login", login), folder))
		{
			// This start logs in as the saved other player; connect and logout then return to k1.
			again.Do("call LobbyScreen.OnFBShareClick", "call MenuControl.OnClick", "call MenuDialog.OnLogoutClick");
			Assert.Contains("key=k1", again.Last("users/login"));
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
