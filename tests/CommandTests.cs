/*
 * Each test opens the slot of game 1 with spin answers cut from data/games/spin.json, spins, and
 * follows one command of the answer as the slot's queue plays it. The slot adds every ESlotEvent
 * it raises to events; Open clears the list once the slot is open, so only the test's own spins
 * leave events there. Resumed tells whether SlotEventCanSpin was raised, and tests check it before
 * and after the step that should hold the queue. Lit, BetLocked and the show text read the reels',
 * the bet's and the dialogs' states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// The commands of a spin answer, played by the slot's queue through the real classes.
public class CommandTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts with its own empty list.
	/// </summary>
	readonly List<ESlotEvent> events = new List<ESlotEvent>();   // every slot event raised, in order

	/// The slot of game 1; its spins answer, in turn, count entries of data/games/spin.json from the
	/// first one carrying the command; edit may change their text.
	TestGame Open(string command, int count = 1, Func<string, string> edit = null)
	{
		List<string> all = TestGame.Items("games/spin");
		// FindIndex gives -1 when no entry names the command, and GetRange then throws; count
		// entries from the found one must also exist. With count 3 the found entry and the two
		// after it are joined with commas.
		string answers = string.Join(",", all.GetRange(all.FindIndex(e => e.Contains("\"name\":\"" + command + "\"")), count));
		// The edit sees the joined text, so a Replace changes every matching entry at once.
		TestGame game = TestGame.OpenSlot(edit == null ? answers : edit(answers), events);
		events.Clear();
		return game;
	}

	/// A lit symbol draws its sprite above the others.
	static int Lit(int reel) { return SlotGame.current.reels[reel].GetComponentsInChildren<SpriteRenderer>().Count(r => r.sortingOrder == -12); }

	/// <summary>
	/// The bet counts as locked when the first UIButton under the single BetControl is disabled.
	/// </summary>
	static bool BetLocked() { return !Engine.AllObjects().OfType<BetControl>().Single().GetComponentInChildren<UIButton>().isEnabled; }

	bool Resumed() { return events.Contains(ESlotEvent.SlotEventCanSpin); }

	[Fact]
	public void FreeSpinsAfterLitScattersSpinByThemselvesCountingDownWithTheBetLockedUntilTheirWin()
	{
		using (TestGame game = Open("StartFreeSpins", 3))
		{
			game.Do(TestGame.Spin);
			game.Do("wait 5");
			// Reels 0, 2 and 4 each hold one lit symbol before the free spins begin.
			Assert.Equal(new[] { 1, 0, 1, 0, 1 }, Enumerable.Range(0, 5).Select(Lit));
			TestGame.Shows(game.Do("wait 3", "show"), "FreeSpinsPanel/freeSpinsCount: 1");
			Assert.True(BetLocked());
			Assert.False(SlotGame.CurrentSpinMode.canStop);   // the freeSpin mode
			TestGame.Shows(game.Do("wait 5", "show"), "FreeSpinsPanel/freeSpinsCount: 0");
			Assert.DoesNotContain("freeSpinsCount", game.Do("wait 5", "show"));
			// Three answers were taken in all: the player's spin and the two that followed by
			// themselves.
			Assert.Equal(3, game.Paths().Count(p => p == "games/spin"));
			Assert.Contains(ESlotEvent.SlotEventFinishFreeSpins, events);
			Assert.False(BetLocked());
			Assert.True(SlotGame.CurrentSpinMode.canStop);
			Assert.Equal(2, SlotGame.current.current_free_spin);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void LevelUpShowsLevelRewardAndMaxBetAndItsCollectUpdatesThePlayerAndResumes()
	{
		using (TestGame game = Open("ShowLevelUpBonus"))
		{
			game.Do(TestGame.Spin);
			// The level-up dialog holds the queue, so SlotEventCanSpin has not been raised while
			// it is open.
			TestGame.Shows(game.Do("wait 4", "show"), "dialogs: LevelUpDialog", "levelText: 4", "bonusText: 500", "featuresText: New max bet: 10");
			Assert.False(Resumed());
			game.Do("call LevelUpDialog.OnCollectClick", "wait 1");
			Assert.Equal("bonus/levelup_collect", game.Paths().Last());
			Assert.Equal(11000, Player.current.money1);
			Assert.True(Resumed());
		}
	}

	[Fact]
	public void ANewGameWalksTheMapThenItsWindowLeavesThroughTheExitConfirmationWhenCoinsAreHeld()
	{
		// The answer's coins go from 0 to 3, so leaving the unlock window passes through the exit
		// confirmation.
		using (TestGame game = Open("NewGameAvailable", 1, a => a.Replace("\"coins\":0", "\"coins\":3")))
		{
			game.Do(TestGame.Spin);
			// The map opens over the unlock window and asks games/list; 6 seconds later it has
			// closed, leaving the window alone.
			Assert.Contains("dialogs: NewGameUnlockedDialog, MapDialog", game.Do("wait 3", "show"));
			Assert.Equal("games/list", game.Paths().Last());
			Assert.Contains("dialogs: NewGameUnlockedDialog\n", game.Do("wait 6", "show"));
			Assert.Equal("game_4_short", Engine.AllObjects().OfType<NewGameUnlockedDialog>().Single().gameIcon.sprite2D.name);
			Assert.False(Resumed());
			// The lobby button keeps the slot scene and shows ConfirmExitExtraGame, and the queue
			// has resumed by then.
			TestGame.Shows(game.Do("call NewGameUnlockedDialog.OnLobbyClick", "show"), "scene: slot", "dialogs: ConfirmExitExtraGame");
			Assert.True(Resumed());
		}
	}

	[Fact]
	public void ACoinFliesToTheCounterThenTheQueueGoesOn()
	{
		using (TestGame game = Open("HighlightCoin"))
		{
			game.Do(TestGame.Spin);
			game.Do("wait 4");
			Assert.False(Resumed());
			// The counter reads 1 of 10 only after the coin lands, later than the first 4 seconds,
			// and only then does the queue go on.
			Assert.Contains("GamePanelController/skulCounter: 1 / 10", game.Do("wait 5", "show"));
			Assert.True(Resumed());
		}
	}

	[Fact]
	public void BigSymbolsLightAndALockedReelStaysInPlaceAndLitThroughTheNextSpin()
	{
		using (TestGame game = Open("LockReel", 2))
		{
			game.Do(TestGame.Spin);
			game.Do("wait 6");
			// The big symbols light three symbols each on reels 0 and 4, and reel 0 is locked for
			// the next spin.
			Assert.Equal(new[] { 3, 0, 0, 0, 3 }, Enumerable.Range(0, 5).Select(Lit));
			Assert.True(SlotGame.current.ReelIsLocked(0));
			game.Do(TestGame.Spin);
			// Half a second into the next spin the locked reel already shows 7 7 7 and stays lit
			// while the others spin.
			TestGame.Shows(game.Do("wait 0.5", "show"), "reel 0: 7 7 7");
			Assert.Equal(3, Lit(0));
			TestGame.Shows(game.Do("wait 5", "show"), "reel 0: 7 7 7", "reel 1: 2 1 5", "reel 4: 4 5 6");
			Assert.False(SlotGame.current.ReelIsLocked(0));   // the second answer unlocks it
		}
	}

	[Fact]
	public void ShiftsMoveTheirReelsDownOrUpByTheSymbolsTheyBringBesideTheQueueTheLastReelToStopToo()
	{
		// The edit moves the answer's shift from reel 3 to reel 4, the last reel to stop.
		using (TestGame game = Open("ShiftReel", 1, a => a.Replace("\"reel\":3", "\"reel\":4")))
		{
			game.Do(TestGame.Spin);
			TestGame.Shows(game.Do("wait 3", "show"), "reel 1: 8 4 5", "reel 4: 4 5 7", "reel 3: 5 6 1");
			// IndexOf gives the first occurrence, so the first shift must come before the first
			// win.
			Assert.True(events.IndexOf(ESlotEvent.SlotEventShiftReel) < events.IndexOf(ESlotEvent.SlotEventWin));
		}
	}

	[Fact]
	public void RateUsArtefactAndPromotionWindowsHoldTheQueueInTurnThenTheAdLetsItGoOn()
	{
		using (TestGame game = Open("ShowRateUs"))
		{
			game.Do(TestGame.Spin);
			Assert.Contains("dialogs: RateUsDialog", game.Do("wait 4", "show"));
			Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=" + Game.current.package_name, game.Do("call RateUsDialog.OnRateClick"));
			TestGame.Shows(game.Do("wait 1", "show"), "dialogs: ArtefactDialog", "pieceLabel: 2 / 4");   // artefacts_level 6: game 2, piece 2
			// back closes the artefact dialog and the queue shows its next window.
			TestGame.Shows(game.Do("back", "wait 1", "show"), "dialogs: PromotionDialog", "typeLabel: sale", "textLabel: Coins -50% today");
			Assert.False(Resumed());
			game.Do("call PromotionDialog.OnOkClick", "wait 1");
			Assert.True(events.IndexOf(ESlotEvent.ShowAds) < events.IndexOf(ESlotEvent.SlotEventCanSpin));
		}
	}

	[Fact]
	public void ThePayoutsButtonShowsThePacksPayTableWhosePagesTurn()
	{
		using (TestGame game = Open("ShowAds"))
		{
			// The ShowAds answer only opens the slot; no spin is made in this test.
			TestGame.Shows(game.Do("call MenuControl.OnClick", "call MenuDialog.OnPayoutsClick", "show"), "dialogs: UIPayTable", "Page1/label");
			Assert.Contains("Page2/label", game.Do("call UIPayTable.OnNextClick", "show"));
			Assert.Contains("Page1/label", game.Do("call UIPayTable.OnPrevClick", "show"));
			Assert.Contains("dialogs: \n", game.Do("call UIPayTable.OnReturnToGameClick", "wait 1", "show"));
		}
	}
}
