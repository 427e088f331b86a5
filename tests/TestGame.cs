using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// A game run for a test: the server stand-in on its own copy of the data folder and the host
/// driven by the typed commands a user would type.
public sealed class TestGame : IDisposable
{
	public GameServerStub Server;
	public HostSession Host;
	public string Folder;
	public string DataFolder { get { return Path.Combine(Folder, "data"); } }
	public string Output = "";

	/// editData may change the copied server answers before the start; folder reuses a run's
	/// PlayerPrefs and cache (a second start).
	public static TestGame Start(Action<TestGame> editData = null, string folder = null)
	{
		TestGame game = new TestGame();
		game.Folder = folder ?? Directory.CreateTempSubdirectory("slots-test").FullName;
		if (folder == null) Copy(Path.Combine(HostSession.RepoFolder(), "stubs", "GameServer", "data"), game.DataFolder);
		if (editData != null) editData(game);
		game.Server = GameServerStub.Start(game.DataFolder);
		game.Host = HostSession.Start(game.Server.Url, Path.Combine(game.Folder, "host"));
		game.Output = game.Host.StartOutput;
		return game;
	}

	public static readonly string[] Spin = { "send SpinButton OnPress true", "send SpinButton OnPress false" };

	/// The slot of game 1, its bundle already downloaded: spins (JSON items) answer games/spin in
	/// turn, edit may change the other answers, events records every slot event from the start.
	public static TestGame OpenSlot(string spins = null, List<ESlotEvent> events = null, Action<TestGame> edit = null)
	{
		TestGame game = Start(g =>
		{
			g.Downloaded(1);
			if (spins != null) g.Answer("games/spin", "[" + spins + "]");
			if (edit != null) edit(g);
		});
		if (events != null) Record(events);
		game.Do("send LobbyGameItem1 OnClick", "wait 2");
		return game;
	}

	/// The items of the repository's data/<path>.json array.
	public static List<string> Items(string path)
	{
		string file = Path.Combine(HostSession.RepoFolder(), "stubs", "GameServer", "data", path + ".json");
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) return doc.RootElement.EnumerateArray().Select(e => e.GetRawText()).ToList();
	}

	/// Writes a server answer: data/<path>.json.
	public void Answer(string path, string json)
	{
		string file = Path.Combine(DataFolder, path + ".json");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, json);
	}

	/// A server answer as the test's data holds it: data/<path>.json.
	public string Read(string path)
	{
		return File.ReadAllText(Path.Combine(DataFolder, path + ".json"));
	}

	/// Puts game id's bundle where the game caches it, as if it had been downloaded.
	public void Downloaded(int id)
	{
		string cache = Path.Combine(Folder, "host", "cache");
		Directory.CreateDirectory(cache);
		File.Copy(Path.Combine(DataFolder, "bundles", "game" + id + ".unity3d"), Path.Combine(cache, "game" + id + ".unity3d"));
	}

	/// Adds every slot event raised from now on to events, in order.
	public static void Record(List<ESlotEvent> events)
	{
		foreach (ESlotEvent e in Enum.GetValues(typeof(ESlotEvent)))
		{
			ESlotEvent raised = e;
			EventAggregator.AddListener(raised, m => events.Add(raised));
		}
	}

	/// Each line is on the screen.
	public static void Shows(string screen, params string[] lines)
	{
		foreach (string line in lines) Assert.Contains(line, screen);
	}

	/// Runs the commands and returns what they printed.
	public string Do(params string[] commands)
	{
		string printed = string.Concat(commands.Select(c => Host.Execute(c)));
		Output += printed;
		return printed;
	}

	/// The paths the server was asked for, in order.
	public List<string> Paths()
	{
		lock (Server.Requests) return Server.Requests.Select(r => r.Split(' ')[0]).ToList();
	}

	/// The last request to path, with its form fields.
	public string Last(string path)
	{
		lock (Server.Requests) return Server.Requests.Last(r => r.StartsWith(path + " "));
	}

	public void Dispose()
	{
		Server.Stop();
	}

	static void Copy(string from, string to)
	{
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}
}
