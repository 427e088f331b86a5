/*
 * Drives the lobby's hourly and daily bonus controls through a TestGame whose Do runs text
 * commands (send, call, wait, show), with show returning the screen as searchable text. The hourly
 * test waits out the countdown, collects, and checks the balance and the next countdown. The daily
 * test scripts two bonus/info answers so the wheel becomes ready, spins to the fetched prize and
 * collects it. Enabled and WheelAngle read scene state the screen text does not show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests
{
	/// <summary>
	/// True only when every UIButton under the single component of type T is enabled; Single throws
	/// if the scene holds none or several, and All is true for a component with no buttons.
	/// </summary>
	static bool Enabled<T>() where T : Component
	{
		return Engine.AllObjects().OfType<T>().Single().GetComponentsInChildren<UIButton>().All(b => b.isEnabled);
	}

	static float WheelAngle()
	{
		// localEulerAngles reports z in the range 0 to 360, so callers compare through
		// Mathf.DeltaAngle, where 359 against 0 counts as a difference of -1.
		return DailyBonusController.current.wheel.transform.localEulerAngles.z;
	}

	[Fact]
	public void HourlyBonusCountsDownThenCollectsAndCountsAgain()
	{
		using (TestGame game = TestGame.Start())
		{
			Assert.False(Enabled<BonusController>());
			game.Do("send BonusController OnClick");   // nothing during the countdown
			// A full-screen dialog hides the lobby's root, not the countdown.
			game.Do("call LobbyScreen.OnMapClick", "call MapDialog.CloseDialog", "wait 10");
			// A prefix of 00:00:4 means 40 to 49 seconds are left after waiting 10, so 50 seconds
			// more take the countdown past zero to COLLECT.
			Assert.Contains("BonusController/bonusText: 00:00:4", game.Do("show"));
			game.Do("wait 50");
			Assert.Contains("BonusController/bonusText: COLLECT", game.Do("show"));
			Assert.True(Enabled<BonusController>());
			game.Do("send BonusController OnClick", "wait 2");   // the balance counts up
			string screen = game.Do("show");
			// Assert.Single with a value passes only when exactly one request went to
			// bonus/collect, so the click during the countdown sent none.
			Assert.Single(game.Paths(), "bonus/collect");
			Assert.Contains("GotBonusDialog(Clone)/textLabel: You win 1000!", screen);
			Assert.Contains("Money1Control/moneyText: 11000", screen);
			Assert.Contains("BonusController/bonusText: 00:59:5", screen);   // the next countdown
			Assert.False(Enabled<BonusController>());
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}

	[Fact]
	public void DailyWheelReadyAfterItsCountdownSpinsToTheFetchedPrizeAndCollects()
	{
		// The lobby's answer counts 5 s; the one fetched when they end holds the prize.
		using (TestGame game = TestGame.Start(g => g.Answer("bonus/info", "[" +
			"{\"bonus\":{\"time_left\":60},\"daily_bonus\":{\"time_left\":5,\"id\":3,\"type\":0,\"count\":500}}," +
			"{\"bonus\":{\"time_left\":60},\"daily_bonus\":{\"time_left\":0,\"id\":5,\"type\":1,\"count\":7}}]")))
		{
			Assert.Contains("DailyBonusController/bonusText: 00:00:0", game.Do("show"));
			Assert.False(Enabled<DailyBonusController>());
			game.Do("wait 5");
			Assert.Contains("DailyBonusController/bonusText: SPIN", game.Do("show"));
			Assert.True(Enabled<DailyBonusController>());
			game.Do("call DailyBonusController.OnClickSpin", "wait 5");
			// The wheel settles within 15 degrees either side of 240, the angle this test expects
			// for the prize of the second answer.
			Assert.InRange(Mathf.DeltaAngle(WheelAngle(), 240), -15, 15);
			string screen = game.Do("show");
			Assert.Contains("prizeTypeLabel: gem", screen);
			Assert.Contains("prizeCountLabel: 7", screen);
			Assert.Equal(Vector3.one, Engine.AllObjects().OfType<WheelResultDialog>().Single().scaleObject.transform.localScale);
			game.Do("call WheelResultDialog.OnCollectClick", "wait 3");
			screen = game.Do("show");
			Assert.Equal("bonus/daily_collect", game.Paths().Last());
			// An empty dialog list prints as "dialogs: " and a line end; removing \r lets the
			// check hold for either line ending.
			Assert.Contains("dialogs: \n", screen.Replace("\r", ""));
			Assert.Contains("Money1Control/moneyText: 10500", screen);
			Assert.Contains("DailyBonusController/bonusText: 23:59:5", screen);
			Assert.InRange(Mathf.DeltaAngle(WheelAngle(), 0), -1, 1);   // turned back
			Assert.True(DailyBonusController.current.buttonSpin.activeSelf);
			Assert.False(Enabled<DailyBonusController>());
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
