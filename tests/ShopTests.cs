/*
 * Checks the coin and gem shops' listings, that an unpaid purchase grants nothing, and that paid
 * purchases found at start reach the server one at a time. Server answers are scripted before
 * start; where an answer is a JSON array, successive requests to that path get its entries in
 * turn. OpenIAB test purchases are added before a start, and OldPurchases during a game, so that
 * the startup check or the following start finds them.
 */
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

public class ShopTests
{
	static BuyLineDialog[] Rows()
	{
		// Only rows active in the hierarchy count, so the length matches the packs on screen.
		return Engine.AllObjects().OfType<BuyLineDialog>().Where(r => r.gameObject.activeInHierarchy).ToArray();
	}

	[Fact]
	public void EachShopListsItsPacksAndRefreshesThemWhenOpened()
	{
		// The second payments/list (the one the open shop asks for) changes the most popular pack's price.
		using (TestGame game = TestGame.Start(g => g.Answer("payments/list", "[" + g.Read("payments/list") + "," + g.Read("payments/list").Replace("4.99", "3.99") + "]")))
		{
			game.Do("call Money1Control.OnAddCoinsClick");
			string screen = game.Do("show");
			Assert.Contains("dialogs: BuyDialog", screen);
			Assert.Contains("headerText: BUY COINS", screen);
			Assert.Equal(3, Rows().Length);
			Assert.Equal(new[] { "10000", "50000", "200000" }, Rows().Select(r => r.countText.text));
			Assert.Contains("bonusPercentText: +50% = ", screen);
			Assert.Contains("totalText: 300000", screen);
			// The middle price reads 3.99, so the rows show the second payments/list answer,
			// fetched when the shop opened.
			Assert.Equal(new[] { "$0.99", "$3.99", "$19.99" }, Rows().Select(r => r.costText.text));
			Assert.Equal(new[] { false, true, true }, Rows().Select(r => (bool)r.star));
			// The dialog background is 390 high with three rows and 310 with the gem shop's two.
			Assert.Equal(390, Engine.AllObjects().OfType<BuyDialog>().Single().dialogBG.height);
			game.Do("back");
			Assert.DoesNotContain("BuyDialog", game.Do("show"));

			game.Do("call Money2Control.OnAddGemsClick");
			screen = game.Do("show");
			Assert.Contains("headerText: BUY GEMS", screen);
			Assert.Equal(new[] { "100", "500" }, Rows().Select(r => r.countText.text));
			Assert.Equal(310, Engine.AllObjects().OfType<BuyDialog>().Single().dialogBG.height);
			game.Do("call BuyDialog.OnCloseClick");
			Assert.DoesNotContain("BuyDialog", game.Do("show"));
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void AnUnpaidPurchaseUnlocksInputAndGrantsNothing()
	{
		using (TestGame game = TestGame.Start())
		{
			game.Do("call Money1Control.OnAddCoinsClick");
			// Buying starts a transition that locks input; with no payment it ends within a second
			// and the shop stays open.
			Rows()[1].OnBuyClick();
			Assert.True(Transition.isActive());
			game.Do("wait 1");
			Assert.False(Transition.isActive());
			Assert.Contains("dialogs: BuyDialog", game.Do("show"));

			game.Do("back");
			DialogManager.ShowDialog(EDialogType.ExtraShopDialog);
			string screen = game.Do("wait 1", "show");
			Assert.Contains("scatterCostText: $0.99", screen);
			game.Do("call ExtraShopDialog.OnWildBuyClick");
			Assert.False(Transition.isActive());
			Assert.Contains("dialogs: ExtraShopDialog", game.Do("show"));

			// No purchase reached the server, so the balance and the extra wilds keep their start
			// values.
			Assert.DoesNotContain("payments/google_process", game.Paths());
			Assert.Equal(10000, Player.current.money1);
			Assert.Equal(1, Player.current.extraWild);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void PaidPurchasesGoToTheServerOneByOneAndAreConsumed()
	{
		// These purchases exist before start, so the startup check sends both, one request each.
		OpenIAB.AddTestPurchase(Purchase.CreateForIOS("coins_2", "sig2"));
		OpenIAB.AddTestPurchase(Purchase.CreateForIOS("coins_3", "sig3"));
		string folder;
		using (TestGame game = TestGame.Start(g => g.Answer("payments/google_process",
			"[" + g.Read("payments/google_process").Replace("10000", "60000") + ","
			+ g.Read("payments/google_process").Replace("10000", "360000") + "]")))
		{
			folder = game.Folder;
			// The requests keep their bodies, so each signature is matched to its request in
			// order.
			string[] sent = game.Server.Requests.Where(r => r.StartsWith("payments/google_process")).ToArray();
			Assert.Equal(2, sent.Length);
			Assert.Contains("sig2", sent[0]);
			Assert.Contains("sig3", sent[1]);
			Assert.Contains("Money1Control/moneyText: 360000", game.Do("wait 1", "show"));
			Assert.Equal(0, Engine.ExceptionCount);
			// A purchase the server has not seen waits in PlayerPrefs for the next start.
			OldPurchases.AddPurchase(Purchase.CreateForIOS("coins_1", "sig1"));
		}
		using (TestGame again = TestGame.Start(null, folder))
		{
			// Both were consumed: the inventory is empty.
			Assert.DoesNotContain("payments/google_process", again.Paths());
			// The stored purchase is sent only when CheckOldPurchase runs, and its request carries
			// sig1.
			again.Do("call Money1Control.OnAddCoinsClick", "call OpenIABManager.CheckOldPurchase");
			Assert.Contains("sig1", again.Last("payments/google_process"));
			Assert.DoesNotContain("BuyDialog", again.Do("show"));
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
