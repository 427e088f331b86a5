using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ZzScratchMenu
{
	ITestOutputHelper o; public ZzScratchMenu(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Spin()
	{
		using (TestGame game = TestGame.Start())
		{
			game.Do("send LobbyGameItem1 OnClick", "call LoadGameDialog.OnLoadClick", "wait 3", "send LobbyGameItem1 OnClick", "wait 3");
			var names = new System.Collections.Generic.List<string>();
			EventAggregator.AddListener(ESlotEvent.SlotEventSpin, m => {});
			game.Host.Execute("send SpinButton OnPress true");
			for (int i = 0; i < 200; i++) { Engine.Step(); foreach (var s in Object.FindObjectsOfType<GameSound>()) if (!names.Contains(s.name)) names.Add(s.name); }
			game.Host.Execute("send SpinButton OnPress false");
			for (int i = 0; i < 200; i++) { Engine.Step(); foreach (var s in Object.FindObjectsOfType<GameSound>()) if (!names.Contains(s.name)) names.Add(s.name); }
			o.WriteLine(string.Join(",", names));
			o.WriteLine(game.Do("show"));
			o.WriteLine("exc " + Engine.ExceptionCount);
		}
	}
}
