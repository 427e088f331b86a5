/*
 * Drives the slot of game 1 through a TestGame session and checks what the screen shows, what the
 * server is asked and which slot events are raised. Each test opens the slot with
 * TestGame.OpenSlot, passing one of the spin answers from Answers or an edited login or init
 * answer. It then issues typed commands and reads the printed screen. xUnit makes a new instance
 * for each test, so events starts empty, and it fills only when a test passes it to OpenSlot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SlotTests
{
	readonly List<ESlotEvent> events = new List<ESlotEvent>();   // every slot event raised, in order
	// data/games/spin.json: 0 loss, 1 two-line win, 2 big win
	static readonly List<string> Answers = TestGame.Items("games/spin");

	/// <summary>
	/// Counts the games/spin requests the server received, so a test can tell whether a spin
	/// reached it.
	/// </summary>
	static int Spins(TestGame game) { return game.Paths().Count(p => p == "games/spin"); }


	[Fact]
	public void OpeningAGameLoadsItsPackInitsTheReelsAndShowsBetAndLines()
	{
		using (TestGame game = TestGame.OpenSlot(null, events))
		{
			TestGame.Shows(game.Do("show"), "scene: slot", "BetControl/betCountText: 1", "LinesControl/linesCountText: 20", "MaxBetControl/maxBetCountText: 20", "reel 0: 4 3 2", "reel 4: 6 5 4");
			Assert.Contains("games/init game_id=1", game.Server.Requests.Last());
			// Filtering to these three and comparing the whole sequence checks both that each was
			// raised exactly once and their order.
			ESlotEvent[] order = { ESlotEvent.SlotEventOnSlotLoaded, ESlotEvent.SlotEventReceiveReels, ESlotEvent.SlotEventCanSpin };
			Assert.Equal(order, events.Where(e => order.Contains(e)));
			Assert.False(Transition.isActive());
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void BetAndLinesStepWithinTheirBoundsAndMaxBetTakesTheHighest()
	{
		using (TestGame game = TestGame.OpenSlot())
		{
			// Minus at bet 1 and plus at 20 lines change nothing, so these are the lower and upper
			// bounds.
			TestGame.Shows(game.Do("call BetControl.OnClickMinus", "call LinesControl.OnClickPlus", "show"), "BetControl/betCountText: 1", "LinesControl/linesCountText: 20");
			// The expected max-bet counts equal bet times lines in each case: 1×20=20, 5×19=95,
			// and after max bet 20×20=400, with the extra plus leaving bet at 20.
			TestGame.Shows(game.Do("call BetControl.OnClickPlus", "call BetControl.OnClickPlus", "call LinesControl.OnClickMinus", "show"),
				"BetControl/betCountText: 5", "LinesControl/linesCountText: 19", "MaxBetControl/maxBetCountText: 95");
			TestGame.Shows(game.Do("call MaxBetControl.OnMaxBetClick", "call BetControl.OnClickPlus", "show"), "BetControl/betCountText: 20", "MaxBetControl/maxBetCountText: 400");
		}
	}

	[Fact]
	public void ASpinTakesTheStakeAtOncePaysWhenTheReelsStopThenShowsItsLinesAndCombinationsAndTheButtonIsReady()
	{
		using (TestGame game = TestGame.OpenSlot(Answers[1], events))
		{
			// Loading already raised CanSpin and other events, so clearing keeps only those of
			// this spin.
			events.Clear();
			game.Do(TestGame.Spin);
			Assert.Contains("games/spin game_id=1&bet=1&lines=20", game.Server.Requests.Last());
			// The request bets 1 on 20 lines, and the stake of 20 leaves 10000 − 20 = 9980 before
			// any reel has stopped.
			Assert.Equal(9980, Player.current.money1);
			TestGame.Shows(game.Do("wait 2", "show"), "reel 0: 2 1 3", "reel 2: 2 1 5", "reel 4: 5 6 3");
			Assert.Equal(10010, Player.current.money1);
			Assert.Equal(1520, Player.current.experience);
			game.Do("wait 6");
			ESlotEvent[] order = { ESlotEvent.SlotEventSpinClick, ESlotEvent.SlotEventSpin, ESlotEvent.SlotEventReceiveSpinResult, ESlotEvent.SlotEventCanStop,
				ESlotEvent.SlotEventStop, ESlotEvent.SlotEventReelStop, ESlotEvent.SlotEventAllReelsStop, ESlotEvent.SlotEventWin, ESlotEvent.SlotEventShowLines,
				ESlotEvent.SlotEventShowWinCombination, ESlotEvent.SlotEventCanSpin, ESlotEvent.SlotEventUnlockButtons };
			// Distinct keeps each event's first appearance, because reel stops and win
			// combinations repeat; their counts are checked separately below.
			Assert.Equal(order, events.Where(e => order.Contains(e)).Distinct());
			Assert.Equal(5, events.Count(e => e == ESlotEvent.SlotEventReelStop));
			Assert.Equal(2, events.Count(e => e == ESlotEvent.SlotEventShowWinCombination));
			Assert.Contains("WinControl/winText: 50", game.Do("show"));
		}
	}

	[Fact]
	public void BackIsIgnoredDuringASpinAndTheStopButtonStopsTheReelsAtOnce()
	{
		using (TestGame game = TestGame.OpenSlot(Answers[0], events))
		{
			game.Do(TestGame.Spin);
			// Back during a spin leaves the slot scene in place.
			Assert.Contains("scene: slot", game.Do("back", "show"));
			// A press while the reels spin acts as the stop, and within 0.8 seconds every reel has
			// stopped on the loss answer.
			game.Do("send SpinButton OnPress true", "wait 0.8");
			Assert.Contains(ESlotEvent.SlotEventAllReelsStop, events);
			Assert.Contains("reel 4: 3 4 5", game.Do("show"));
		}
	}

	[Fact]
	public void ASpinThePlayerCannotPayOpensTheCoinShopInstead()
	{
		// The login answer is edited to 300 coins, below the max-bet stake of 20×20=400, so the
		// spin cannot be paid.
		using (TestGame game = TestGame.OpenSlot(null, null, g => g.Answer("users/login", g.Read("users/login").Replace("\"money1\":10000", "\"money1\":300"))))
		{
			game.Do("call MaxBetControl.OnMaxBetClick");
			game.Do(TestGame.Spin);
			Assert.Contains("dialogs: BuyDialog", game.Do("show"));
			// No games/spin request is sent when the stake cannot be paid.
			Assert.Equal(0, Spins(game));
		}
	}

	[Fact]
	public void TheBigWinDialogAndAQueuedWindowHoldTheQueueUntilTheyClose()
	{
		// The big-win answer gets an added ShowLevelUpBonus command, so a level-up window is
		// queued behind the win dialog.
		using (TestGame game = TestGame.OpenSlot(Answers[2]
			.Replace("\"commands\":[]", "\"commands\":[{\"name\":\"ShowLevelUpBonus\",\"options\":{\"level\":4,\"max_bet\":10,\"reward\":500}}]"), events))
		{
			events.Clear();
			game.Do(TestGame.Spin);
			Assert.Contains("dialogs: MegaWinDialog", game.Do("wait 6", "show"));
			Assert.Contains("dialogs: LevelUpDialog", game.Do("wait 5", "show"));
			game.Do("wait 5");
			// Even after all the waits, no CanSpin is raised while the level-up dialog stays open;
			// only collecting it releases the queue.
			Assert.DoesNotContain(ESlotEvent.SlotEventCanSpin, events);
			game.Do("call LevelUpDialog.OnCollectClick");
			Assert.Contains(ESlotEvent.SlotEventCanSpin, events);
		}
	}

	[Fact]
	public void ALongPressChoosesAutoSpinsThatCountDownUntilAPressStopsThem()
	{
		using (TestGame game = TestGame.OpenSlot(Answers[0]))
		{
			// Holding the button 1.5 seconds opens the selector, and choosing 10 starts auto spins
			// whose label reads 8 after the wait, so it counts down.
			game.Do("send SpinButton OnPress true", "wait 1.5", "send SpinButton OnPress false", "call AutoSpinSelector.OnSelect 10", "wait 3");
			Assert.Contains("SpinButton/autoCountLabel: 8", game.Do("show"));
			game.Do(TestGame.Spin);
			// Spins so far; the count must not grow over the next five seconds after the press,
			// and the label must disappear.
			int spins = Spins(game);
			Assert.DoesNotContain("autoCountLabel", game.Do("wait 5", "show"));
			Assert.Equal(spins, Spins(game));
		}
	}

	[Fact]
	public void LeavingWithCoinsAsksFirstElseBackAndTheMenuGoStraightToTheLobby()
	{
		// The server answers games/init in turn: the first open gets 3 coins, and later opens get
		// the unedited answer with 0.
		using (TestGame game = TestGame.OpenSlot(null, events, g => g.Answer("games/init", "[" + g.Read("games/init").Replace("\"coins\":0", "\"coins\":3") + "," + g.Read("games/init") + "]")))
		{
			TestGame.Shows(game.Do("back", "show"), "scene: slot", "dialogs: ConfirmExitExtraGame");
			Assert.Contains("scene: lobby", game.Do("call ConfirmExitExtraGame.OnExitClick", "wait 2", "show"));
			// Leaving through the dialog unloads the slot exactly once.
			Assert.Equal(1, events.Count(e => e == ESlotEvent.SlotEventOnSlotUnloaded));
			// The second open has no coins, so the back button returns to the lobby without
			// asking.
			Assert.Contains("scene: lobby", game.Do("send LobbyGameItem1 OnClick", "wait 2", "call BackButtonControl.OnClick", "wait 2", "show"));
			Assert.Contains("MenuDialog(Clone)/buttonPayouts/label", game.Do("send LobbyGameItem1 OnClick", "wait 2", "call MenuControl.OnClick", "show"));
			Assert.Contains("scene: lobby", game.Do("call MenuDialog.OnLobbyClick", "wait 2", "show"));
		}
	}
}
