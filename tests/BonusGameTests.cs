/*
 * Exercises game 1's slot bonus features end to end: the box choice, coin stages, match-3 and
 * double bonus games, plus boosts and extra symbols. Each test opens the slot through Open, which
 * hands canned spin and bonus_choice answers to TestGame.OpenSlot, then drives it with Do commands
 * and checks the printed screen, the requests sent and the player's state. The events list is
 * given to OpenSlot and cleared once the slot is open, so CanSpin counts only spins that finish
 * during the test itself.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xunit;

public class BonusGameTests
{
	readonly List<ESlotEvent> events = new List<ESlotEvent>();   // every slot event raised, in order

	/// The slot of game 1; spins and bonusChoice answer in turn.
	TestGame Open(string spins, string bonusChoice, Action<TestGame> edit = null)
	{
		// A null bonusChoice registers no bonus_choice answer here; edit runs after it, so it can
		// add or override answers.
		TestGame game = TestGame.OpenSlot(spins, events, g =>
		{
			if (bonusChoice != null) g.Answer("games/bonus_choice", bonusChoice);
			if (edit != null) edit(g);
		});
		// Drops the events raised while opening, so CanSpin starts from zero.
		events.Clear();
		return game;
	}

	// A spin's queue has run to its end as often as the button got ready again.
	int CanSpin() { return events.Count(e => e == ESlotEvent.SlotEventCanSpin); }

	/// Spins into the match-3 game and starts it on a board with no row of three: ids (x + 2y) % 4, all plain.
	static MatchItem[,] StartPlainMatch3(TestGame game)
	{
		game.Do(TestGame.Spin);
		game.Do("wait 6", "call Mach3Dialog.OnStartClick");
		MatchItem[,] m = UIMatchDesk.current.matrix;
		// Index i gives x = i % 7 and y = i / 7; the id (x + 2y) % 4 makes row 0 read 0 1 2 3 0 1
		// 2 and row 1 read 2 3 0 1 2 3 0, so row neighbours differ by 1 and column neighbours by 2
		// modulo 4, and no two equal ids touch.
		foreach (int i in Enumerable.Range(0, 49)) { m[i % 7, i / 7].id = (i % 7 + 2 * (i / 7)) % 4; m[i % 7, i / 7].itemType = EMatch3ItemType.item; }
		return m;
	}

	/// Spin 0 (a loss) or 1 (a win of 50) of data/games/spin.json, starting the bonus game of options.
	static string SpinWith(int item, string options) { return TestGame.Items("games/spin")[item].Replace("\"commands\":[]", "\"commands\":[{\"name\":\"StartBonusGame\",\"options\":" + options + "}]"); }


	[Fact]
	public void TheChosenBoxGoesToTheServerEveryBoxShowsItsPrizeAndAFreeSpinsPrizeStartsFreeSpins()
	{
		string awards = "{\"1\":{\"money1\":500},\"2\":{\"money2\":5},\"3\":{\"wild\":1},\"4\":{\"scatter\":2},\"5\":{\"free_spins\":3},\"6\":{\"bonus\":1}}";
		// Two spin answers in turn: the one starting the box game, then a plain loss for the free
		// spin; the choice answer is edited to grant 3 free spins and 4 wilds.
		using (TestGame game = Open(SpinWith(0, "{\"game\":\"fs_boxes\",\"awards\":" + awards + "}") + "," + TestGame.Items("games/spin")[0],
			TestGame.Items("games/bonus_choice")[0].Replace("\"free_spins\":0", "\"free_spins\":3").Replace("\"wild\":1", "\"wild\":4")))
		{
			game.Do(TestGame.Spin);
			Assert.Contains("dialogs: DialogBoxGame", game.Do("wait 6", "show"));
			// Box 5 holds the free_spins award of 3; the others show their own awards, 500, 5, 2
			// and 1.
			TestGame.Shows(game.Do("call DialogBoxGame.OnBoxSelect box5", "wait 3", "show"), "box5/prizeContent(Clone)/count: 3", "box1/prizeContent(Clone)/count: 500",
				"box2/prizeContent(Clone)/count: 5", "box4/prizeContent(Clone)/count: 2", "box6/prizeContent(Clone)/count: 1");
			Assert.Equal(0, CanSpin());
			game.Do("wait 2");
			// Two seconds later the chosen box has been sent as choice=5.
			Assert.Contains("games/bonus_choice game=fs_boxes&choice=5&game_id=1", game.Last("games/bonus_choice"));
			TestGame.Shows(game.Do("show"), "FreeSpinsPanel/freeSpinsCount", "wildContainer/label: 4");
			game.Do("wait 6");
			Assert.Equal(2, game.Paths().Count(p => p == "games/spin"));   // the free spin went by itself
			Assert.Equal(1, CanSpin());
		}
	}

	[Fact]
	public void CoinStagesPayTheBonusDividedThenMultiplyAndALostRiskCanBeReplayedForGemsCountedInTheCollect()
	{
		// Slot n shows coins_bonus divided by stage1[n - 1]: 1000 / 1 = 1000, 1000 / 4 = 250, 1000
		// / 10 = 100; stage 2 and 3 values are multipliers, and 0 is a loss.
		string coins = "{\"game\":\"coins\",\"coins_bonus\":1000,\"stage1\":[1,2,4,5,10,1,2,4,5,10],\"stage2\":[1,2,3,1,2,3,1,2,3,2],\"stage3\":[0,2,0,3,0,2,0,3,0,2]}";
		using (TestGame game = Open(SpinWith(0, coins), TestGame.Items("games/bonus_choice")[1]))
		{
			game.Do(TestGame.Spin);
			TestGame.Shows(game.Do("wait 6", "show"), "slot1/text: 1000", "slot3/text: 250", "slot5/text: 100");
			// coin1 lands in slot 3 and wins 250; the slots then show stage 2, where slot 3 holds
			// x3.
			game.Do("call DialogCoinGame.OnStartClick", "send coin1 OnClick", "send slot3 OnTriggerEnter2D coin1", "wait 4");
			TestGame.Shows(game.Do("show"), "textWinCount: 250", "slot3/text: x3");
			// coin2 in slot 2 (x2) makes 500, then risk moves on to stage 3.
			game.Do("send coin2 OnClick", "send slot2 OnTriggerEnter2D coin2", "wait 4", "call DialogCoinGame.OnRiskClick");
			// coin3 in slot 1 hits stage3[0] = 0 and loses the 500.
			string lost = game.Do("send coin3 OnClick", "send slot1 OnTriggerEnter2D coin3", "wait 3", "show");
			TestGame.Shows(lost, "textWinCount: 0", "looseDialog/scaleObject/againCostLabel: 5", "slot2/text: x2");
			Assert.DoesNotContain("slot1/text", lost);   // a zero of stage 3 shows the hat, no text
			// Replaying for 5 gems, coin4 in slot 4 hits stage3[3] = 3: 500 * 3 = 1500.
			game.Do("call DialogCoinGame.OnAgainClick", "wait 4", "send coin4 OnClick", "send slot4 OnTriggerEnter2D coin4", "wait 3");
			Assert.Contains("collectDialog/scaleObject/winLabel: You win 1500 coins!", game.Do("show"));
			// 45 is the login's 50 gems less the replay's 5.
			Assert.Equal(45, Player.current.money2);
			game.Do("call DialogCoinGame.OnCollectClick", "wait 3");
			// choice lists the zero-based slot of each drop: slots 3, 2, 1 and 4 give [2,1,0,3].
			Assert.Contains("games/bonus_choice game=coins&choice=[2,1,0,3]&game_id=1&price_money2=5", game.Last("games/bonus_choice"));
			Assert.Equal(11480, Player.current.money1);
			Assert.Equal(1, CanSpin());
			Assert.Empty(DialogManager.current.dialogsList);   // the closed dialog left the manager
		}
	}

	[Fact]
	public void AMatch3SwapMakingARowOfThreeRemovesAndScoresItAnotherGoesBackAndTheCollectSendsTheWins()
	{
		using (TestGame game = Open(SpinWith(0, "{\"game\":\"match3\"}"), TestGame.Items("games/bonus_choice")[2]))
		{
			// The top row 4 4 2 4, the first a wild.
			MatchItem[,] m = StartPlainMatch3(game);
			// Rows 0 and 6 both read 4 4 2 4, (2,0) and (2,6) keeping the formula's id 2.
			m[0, 0].id = m[1, 0].id = m[3, 0].id = m[0, 6].id = m[1, 6].id = m[3, 6].id = 4;   // the bottom row keeps a move
			m[0, 0].itemType = EMatch3ItemType.wild;
			MatchItem[] top = { m[0, 0], m[1, 0], m[2, 0], m[3, 0] };

			// The formula gives (5,3) id 3 and (5,4) id 1; swapped, neither makes three in a line,
			// so the tile goes back and the score stays 0.
			game.Do("send match3[5,3] OnPress true", "send match3[5,4] OnPress true", "wait 1");
			Assert.Equal(0, UIMatchDesk.current.score);
			Assert.Equal(3, m[5, 3].GetMatrixPosition().y);   // back in its place

			// Dragging (3,0) left swaps it with (2,0), making 4 4 4 2 with the wild first; the
			// three 4s go and the 2 ends at (3,0).
			game.Do("send match3[3,0] OnPress true", "send match3[3,0] OnDrag -50,0");
			Assert.Same(top[2], m[3, 0]);
			Assert.DoesNotContain(top[0], m.Cast<MatchItem>());
			Assert.DoesNotContain(top[3], m.Cast<MatchItem>());
			Assert.Equal(2, UIMatchDesk.current.score);   // 3 items, bet 1 on 20 lines: (int)(1 * 3 * 20 / 30)
			Assert.Equal(1, UIMatchDesk.current.wilds);
			game.Do("wait 1");
			Assert.All(UIMatchDesk.current.deskTransform.GetComponentsInChildren<UI2DSprite>().Where(s => s.depth == 2),
				s => Assert.NotNull(s.GetComponent<UIMatchItem>()));   // a removed tile's picture went with it

			// 62 seconds outlasts the round's time and brings up the result.
			TestGame.Shows(game.Do("wait 62", "show"), "wonResultDialog/scaleObject/coinsText: You win 2 coins!", "wildText: +1");
			game.Do("call Mach3Dialog.OnCollectClick", "wait 2");
			Assert.Contains("game=match3&game_id=1&bonus_wild=1&bonus_scatter=0&bonus_money1=2&price_money2=0", game.Last("games/bonus_choice"));
			Assert.Equal(3, Player.current.extraWild);
			Assert.Equal(1, CanSpin());
		}
	}

	[Fact]
	public void ASwapJustBeforeTheTimeRunsOutHasItsWholeCascadeScoredBeforeTheResult()
	{
		using (TestGame game = Open(SpinWith(0, "{\"game\":\"match3\"}"), TestGame.Items("games/bonus_choice")[2]))
		{
			MatchItem[,] m = StartPlainMatch3(game);
			// (2,5) down makes 4 4 4 in the bottom row; the fallen row then makes 5 5 5.
			m[0, 6].id = m[1, 6].id = m[2, 5].id = 4;
			m[1, 5].id = m[2, 6].id = m[3, 6].id = 5;
			// At 59.2 seconds the swap comes just before time runs out; the 4 seconds let the
			// cascade finish.
			game.Do("wait 59.2", "send match3[2,5] OnPress true", "send match3[2,5] OnDrag 0,-50", "wait 4");
			Assert.Equal(10, UIMatchDesk.current.score);
			Assert.Contains("coinsText: You win 10 coins!", game.Do("show"));
		}
	}

	[Fact]
	public void TheDoubleExplainsItselfOnceThenEachClickWinsOrLosesByTheServersListAndSendsTheSteps()
	{
		// Both spins are the win of 50, with double lists [1,0,1] and [0,1]; a 1 wins the click's
		// step and a 0 loses it.
		using (TestGame game = Open(SpinWith(1, "{\"game\":\"double\",\"double_bonus\":[1,0,1]}") + "," + SpinWith(1, "{\"game\":\"double\",\"double_bonus\":[0,1]}"), "{}"))
		{
			game.Do(TestGame.Spin);
			// The first double shows its explanation; the second spin below opens with no dialog.
			Assert.Contains("dialogs: FirstDoubleDialog", game.Do("wait 8", "show"));
			Assert.Equal(0, CanSpin());
			game.Do("call FirstDoubleDialog.HideDialog");
			DoubleButtonControl.current.OnClick();   // a click as NGUI sends it, while the collider is on
			Assert.Equal(10060, Player.current.money1);   // 10010 with the win of 50, doubled
			Assert.False(DoubleButtonControl.current.collider.enabled);   // no click during the step's pause
			Assert.Contains("WinControl/winText: 100", game.Do("wait 1", "show"));
			Assert.True(DoubleButtonControl.current.collider.enabled);
			game.Do("send DoubleButtonControl OnClick");
			// The second click hits 0 and loses the 100: 10060 - 100 = 9960.
			Assert.Equal(9960, Player.current.money1);
			// choice counts the clicks made, 2 here.
			Assert.Contains("game=double&choice=2&game_id=1", game.Last("games/bonus_choice"));
			Assert.Single(game.Paths(), p => p == "games/bonus_choice");   // the loss sends its step once

			game.Do(TestGame.Spin);
			Assert.Contains("dialogs: \n", game.Do("wait 8", "show"));
			game.Do("send DoubleButtonControl OnClick");
			Assert.Equal(9960, Player.current.money1);   // the first click lost the spin's win
			Assert.Contains("game=double&choice=1&game_id=1", game.Last("games/bonus_choice"));
		}
	}

	[Fact]
	public void BoostsListTheirPricesBuyOnlyWithEnoughGemsAndAnActiveBoostLocksThePanel()
	{
		// The login gives 20 gems, fewer than boost 2's price of 25.
		using (TestGame game = Open(null, null, g => g.Answer("users/login", g.Read("users/login").Replace("\"money2\":50", "\"money2\":20"))))
		{
			TestGame.Shows(game.Do("call BoostPanelController.OnOpenButtonClick", "show"), "BoostPanelController/content/cost2: 25", "BoostPanelController/content/value2: x3");
			// Short of gems, the buy opens BuyDialog and sends no boost/buy.
			Assert.Contains("dialogs: BuyDialog", game.Do("call BoostPanelController.OnBuy2Click", "show"));
			Assert.DoesNotContain("boost/buy", game.Paths());
			game.Do("back", "call BoostControl.OnBoostClick");
			Assert.Contains("BoostControl/panelBoost/cost3: 50", game.Do("show"));
			game.Do("call BoostControl.OnBuy1Click");
			Assert.Contains("boost/buy boost=1", game.Last("boost/buy"));
			Assert.Equal(1, Player.current.active_boost);
			// Once boost 1 is active, the panel's open button turns off and its icon shows.
			Assert.False(BoostPanelController.current.openButton.isEnabled);
			Assert.True(BoostPanelController.current.iconBoost.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ExtraSymbolsShowTheirCountsOnlyWhereTheGameSupportsThemAndOpenTheShopWithTheirPrices()
	{
		// The spin answer leaves 0 wilds; the payments list prices wild_1 at 1.99.
		using (TestGame game = Open(TestGame.Items("games/spin")[0].Replace("\"wild\":1", "\"wild\":0"), null,
			g => g.Answer("payments/list", g.Read("payments/list").Replace("\"wild_1\",\"price\":0.99", "\"wild_1\",\"price\":1.99"))))
		{
			string screen = game.Do("show");
			TestGame.Shows(screen, "ExtraPanelController/wildContainer/label: 1", "ExtraPanelController/scatterContainer/label: 2");
			Assert.DoesNotContain("bonusContainer", screen);
			ExtraSymbolsControl symbols = UnityEngine.Object.FindObjectsOfType<ExtraSymbolsControl>().Single();
			// The sprites follow the counts: the present picture with wilds, the none picture for
			// the bonus.
			Assert.Same(symbols.imageWildPresent, symbols.imageWild.sprite2D);
			Assert.Same(symbols.imageBonusNone, symbols.imageBonus.sprite2D);
			game.Do(TestGame.Spin);
			Assert.Contains("ExtraPanelController/wildContainer/label: 0", game.Do("wait 3", "show"));
			Assert.Same(symbols.imageWildNone, symbols.imageWild.sprite2D);
			// The shop shows the edited 1.99 wild price and the current 0 wilds.
			TestGame.Shows(game.Do("call ExtraContainer.OnContainerClick", "show"), "dialogs: ExtraShopDialog", "wildCostText: $1.99", "scatterCostText: $0.99", "wildCountText: 0");
			Assert.Contains("dialogs: ExtraShopDialog", game.Do("back", "call ExtraSymbolsControl.OnAddButtonClick", "show"));
		}
	}
}
