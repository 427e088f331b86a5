/*
 * Exercises the lobby's screens through TestGame: game items and their downloads, the map, the
 * museum, the other-games list and the older carousel. Tests that check what is kept start a
 * second TestGame on the first one's Folder, so the bundle written under host/cache is there at
 * the next start. Failing cases are prepared in the start callback, before the lobby runs, by
 * deleting a served bundle or writing a broken one into the cache. Find and Status read live
 * components rather than the screen text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	static T Find<T>(string name) where T : Component
	{
		// Only objects active in the hierarchy count, and of several matches the last is taken;
		// Last throws when none is active with that name.
		return Engine.AllObjects().OfType<T>().Last(c => c.name == name && c.gameObject.activeInHierarchy);
	}

	static Sprite Status(int id)
	{
		// Tests compare the returned sprite by reference with the LobbyScreen's load, lock and
		// unlock sprites.
		return Find<LobbyGameItem>("LobbyGameItem" + id).statusSprite.sprite2D;
	}

	[Fact]
	public void LobbyItemsShowTheirStateDownloadAndOpenTheGame()
	{
		string folder;
		using (TestGame game = TestGame.Start())
		{
			folder = game.Folder;
			Assert.Same(LobbyScreen.current.loadSprite, Status(1));   // a fresh cache holds no game
			Assert.Same(LobbyScreen.current.lockSprite, Status(4));
			// The locked game 4 answers a click with GameIsLockedDialog, which back closes.
			game.Do("send LobbyGameItem4 OnClick");
			Assert.Contains("dialogs: GameIsLockedDialog", game.Do("show"));
			game.Do("back");
			game.Do("send LobbyGameItem1 OnClick");
			Assert.Contains("LoadGameDialog(Clone)/text: Download Game 1?", game.Do("show"));
			game.Do("call LoadGameDialog.OnLoadClick");
			// The download asks bundles/game1.unity3d and stores the served body in the cache; the
			// test data serves the text game1.
			Assert.Contains("bundles/game1.unity3d", game.Paths());
			Assert.Equal("game1", File.ReadAllText(Path.Combine(folder, "host", "cache", "game1.unity3d")));
			Assert.Equal(0, Engine.ExceptionCount);
		}
		// The next start finds the download in the cache: a click opens the game.
		using (TestGame again = TestGame.Start(null, folder))
		{
			// The second start passes null for setup and the first game's Folder, so it reads the
			// same cache and finds game 1 unlocked.
			Assert.Same(LobbyScreen.current.unlockSprite, Status(1));
			again.Do("send LobbyGameItem1 OnClick");
			Assert.Equal("slot", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AFailedDownloadLeavesTheItemOfferingTheDownloadAgain()
	{
		// With the bundle gone from the served data, the download of game 1 fails.
		using (TestGame game = TestGame.Start(g => File.Delete(Path.Combine(g.DataFolder, "bundles", "game1.unity3d"))))
		{
			game.Do("send LobbyGameItem1 OnClick", "call LoadGameDialog.OnLoadClick", "wait 1");
			// After the failure the item keeps the load sprite, and a click offers the download
			// again while the lobby scene stays.
			Assert.Same(LobbyScreen.current.loadSprite, Status(1));
			game.Do("send LobbyGameItem1 OnClick");
			Assert.Equal("lobby", Application.loadedLevelName);
			Assert.Contains("LoadGameDialog(Clone)/text: Download Game 1?", game.Do("show"));
		}
	}

	[Fact]
	public void AGameThatFailsToLoadLeavesTheNextGameLoading()
	{
		// Games 1 and 2 are marked downloaded, then game 1's cached bundle is overwritten with
		// text that cannot load.
		using (TestGame game = TestGame.Start(g => { g.Downloaded(1); g.Downloaded(2); File.WriteAllText(Path.Combine(g.Folder, "host", "cache", "game1.unity3d"), "broken"); }))
		{
			// Game 1 fails to open; the menu returns to the lobby, after which game 2 loads its
			// reels and asks games/init with game_id=2.
			game.Do("send LobbyGameItem1 OnClick", "wait 2", "call MenuControl.OnClick", "call MenuDialog.OnLobbyClick", "wait 2");
			Assert.Contains("reel 0: 4 3 2", game.Do("send LobbyGameItem2 OnClick", "wait 2", "show"));
			Assert.Contains("games/init game_id=2", game.Last("games/init"));
		}
	}

	[Fact]
	public void ArtifactsProgressCountsThePiecesOnTheGameAfterTheLastOpenedOne()
	{
		using (TestGame game = TestGame.Start(g => g.Answer("users/login",
			g.Read("users/login").Replace("\"artefacts_level\":5", "\"artefacts_level\":10"))))
		{
			// Raising artefacts_level from 5 to 10 makes the item of game 3 count 2 pieces.
			Assert.Contains("LobbyGameItem3/statusSprite/artifactsProgress/countLabel: 2", game.Do("show"));
		}
	}

	[Fact]
	public void MapOpensAtTheCurrentGameAndItsLobbyButtonReturns()
	{
		using (TestGame game = TestGame.Start())
		{
			game.Do("call LobbyScreen.OnMapClick");
			MapDialog map = Engine.AllObjects().OfType<MapDialog>().Single();
			// The map hides the lobby's current root while open and shows it again on closing.
			Assert.False(LobbyScreen.current.currentRoot.gameObject.activeSelf);
			// Icons show for games 1 to 3 and not for game 4.
			Assert.Equal(new[] { true, true, true, false }, map.mapObjects.Select(o => o.gameIcon.enabled));
			Assert.Equal(new Vector3(100, -100, 0), map.mapTransform.localPosition);   // at game 2
			BetterList<Vector3> verts = new BetterList<Vector3>();
			// OnFill writes the line's vertices into the given lists, so the geometry can be
			// measured without drawing.
			map.ui_line.OnFill(verts, new BetterList<Vector2>(), new BetterList<Color32>());
			Assert.Equal(9 * 4, verts.size);   // one segment, game 1 to game 2
			Assert.Equal(16f, (verts.buffer[0] - verts.buffer[1]).magnitude, 3);   // a quad's end across the line: 16 wide
			game.Do("call MapDialog.CloseDialog");
			Assert.Contains("dialogs: \n", game.Do("show"));
			Assert.True(LobbyScreen.current.currentRoot.gameObject.activeSelf);
		}
	}

	[Fact]
	public void MuseumShowsTheCollectedArtifactsOfTheSelectedGame()
	{
		using (TestGame game = TestGame.Start())
		{
			game.Do("call LobbyScreen.OnTrophiesClick");
			Assert.Contains("Exposition1/expositionTitle: Game 1", game.Do("show"));
			MuseumExposition[] expositions = ScreenMuseum.current.expositions;
			// Counts the exposition's four artifact slots that hold a texture.
			System.Func<MuseumExposition, int> pictures = e =>
				new[] { e.artifact1, e.artifact2, e.artifact3, e.artifact4 }.Count(a => a.mainTexture != null);
			Assert.Equal(4, pictures(expositions[0]));   // artefacts_level 5: game 1 whole, one piece of game 2
			game.Do("send MuseumGameItem2 OnClick");
			Assert.Equal(1, pictures(expositions[1]));
			game.Do("send MuseumGameItem3 OnClick");
			Assert.Equal(0, pictures(expositions[0]));
			game.Do("send MuseumGameItem4 OnClick");   // locked: stays on game 3
			Assert.True(Find<MuseumGameItem>("MuseumGameItem3").selection.activeSelf);
			// back from the museum lands in the lobby scene.
			game.Do("back");
			Assert.Equal("lobby", Application.loadedLevelName);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void OtherGamesDialogListsTheEntriesAndOpensTheirPage()
	{
		using (TestGame game = TestGame.Start())
		{
			game.Do("call LobbyScreen.OnOtherGamesClick");
			Assert.Contains("OtherGame1/nameLabel: Other Game 1", game.Do("wait 1", "show"));
			Assert.NotNull(Find<OtherGameItem>("OtherGame1").imageTexture.mainTexture);
			// The host's output logs an opened address as OpenURL followed by the address.
			Assert.Contains("OpenURL https://example.com/other1", game.Do("send OtherGame1 OnClick"));
			game.Do("back");
			Assert.Contains("dialogs: \n", game.Do("show"));
		}
	}

	[Fact]
	public void CarouselTurnsByDragAndItsFrontItemDownloadsAndOpensTheGame()
	{
		using (TestGame game = TestGame.Start())
		{
			// The carousel item at 180 degrees is the front one and is drawn fully opaque.
			Assert.Equal(1f, Engine.AllObjects().OfType<LobbyGameItem_old>().Single(i => i.currentAngle == 180).GetComponent<UI2DSprite>().alpha);
			game.Do("send OtherGamesItem OnClick");
			Assert.Contains("OtherGame1/nameLabel: Other Game 2", game.Do("show"));   // the banners
			game.Do("back");
			game.Do("send LobbyGameItem_old2 OnClick");   // not at the front: no answer
			Assert.Contains("dialogs: \n", game.Do("show"));
			// A press, a drag of -720 on x and a release turn the carousel; the 3-second wait lets
			// it settle with game 2 at the front.
			game.Do("send LobbyGameItem_old2 OnPress true", "send LobbyGameItem_old2 OnDrag -720,0", "send LobbyGameItem_old2 OnPress false", "wait 3");
			game.Do("send LobbyGameItem_old2 OnClick");
			Assert.Contains("LoadGameDialog(Clone)/text: Download Game 2?", game.Do("show"));
			game.Do("call LoadGameDialog.OnLoadClick");
			Assert.True(File.Exists(Path.Combine(game.Folder, "host", "cache", "game2.unity3d")));
			Assert.Equal(0, Engine.ExceptionCount);
			game.Do("send LobbyGameItem_old2 OnClick");
			Assert.Equal("slot", Application.loadedLevelName);
			game.Do("wait 2", "back", "wait 2");   // back in the lobby, game 2 turned straight to the front
			Assert.Equal(1f, Find<LobbyGameItem_old>("LobbyGameItem_old2").GetComponent<UI2DSprite>().alpha);
		}
	}
}
