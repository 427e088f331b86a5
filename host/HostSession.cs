// The start: does Unity's part — a running game and the typed commands that stand for the user's hand:
// wait, call, send, back, show, quit. Program reads them from stdin; tests call Execute.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

public class HostSession
{
	/// Simulated seconds run after each command, so its effects settle before the next one.
	public const float Settle = 1f;

	/// What the start printed (scene build, login, lobby).
	public string StartOutput { get; private set; }

	/// True after `quit` or Application.Quit.
	public bool Finished { get; private set; }

	/// The repository's folder (this file is in host/).
	public static string RepoFolder([CallerFilePath] string source = "")
	{
		return Path.GetDirectoryName(Path.GetDirectoryName(source));
	}

	/// Starts the game against the server at serverUrl; dataDir holds PlayerPrefs (prefs.json) and
	/// the cache (cache/), by default .hostdata/ in the repository.
	public static HostSession Start(string serverUrl, string dataDir)
	{
		string repo = RepoFolder();
		dataDir = dataDir ?? Path.Combine(repo, ".hostdata");
		Directory.CreateDirectory(dataDir);
		Engine.Reset();
		Engine.ResourcesFolder = Path.Combine(repo, "src", "Resources");
		Engine.StreamingAssetsFolder = Path.Combine(repo, "host", "StreamingAssets");
		Engine.PlayerPrefsPath = Path.Combine(dataDir, "prefs.json");
		Engine.TemporaryCachePath = Path.Combine(dataDir, "cache");
		Scenes.ServerUrl = serverUrl.TrimEnd('/');

		HostSession session = new HostSession();
		session.StartOutput = session.Capture(() =>
		{
			Scenes.Register();
			Engine.LoadSceneNow("start");
			Engine.Run(2 * Settle);
		});
		return session;
	}

	/// Runs one command line and returns what it printed, the echoed command first.
	public string Execute(string commandLine)
	{
		return Capture(() =>
		{
			Engine.Log.WriteLine("> " + commandLine);
			string[] w = commandLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return;
			switch (w[0])
			{
				case "wait": Engine.Run(w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : Settle); break;
				case "call": Call(w); Engine.Run(Settle); break;
				case "send": Send(w); if (!IsPressDown(w)) Engine.Run(Settle); break;
				case "back": Engine.PressBack(); Engine.Run(Settle); break;
				case "show": Show(); break;
				case "quit": Finished = true; break;
				default: Engine.Log.WriteLine("unknown command: " + w[0]); break;
			}
			if (Engine.QuitRequested) Finished = true;
		});
	}

	string Capture(Action action)
	{
		TextWriter old = Engine.Log;
		StringWriter log = new StringWriter();
		Engine.Log = log;
		try { action(); }
		finally { Engine.Log = old; }
		return log.ToString();
	}

	/// call Type.Method [args]: as a button wired in the scene, a public instance method (not a property's
	/// accessor, not one of MonoBehaviour's own) on the newest active component of that type; an argument
	/// that does not convert prints a line.
	void Call(string[] w)
	{
		int dot = w.Length > 1 ? w[1].LastIndexOf('.') : -1;
		if (dot < 0) { Engine.Log.WriteLine("usage: call Type.Method [args]"); return; }
		string typeName = w[1].Substring(0, dot), methodName = w[1].Substring(dot + 1);
		Type type = typeof(Game).Assembly.GetType(typeName) ?? typeof(Engine).Assembly.GetType("UnityEngine." + typeName);
		if (type == null) { Engine.Log.WriteLine("no type " + typeName); return; }
		string[] args = w.Skip(2).ToArray();
		MethodInfo method = null;
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && method == null; t = t.BaseType)
			method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
				.FirstOrDefault(m => m.Name == methodName && !m.IsSpecialName && m.GetParameters().Length == args.Length);
		if (method == null) { Engine.Log.WriteLine("no public method " + typeName + "." + methodName + " with " + args.Length + " arguments"); return; }
		Component target = Engine.AllObjects().OfType<Component>().LastOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
		if (target == null) { Engine.Log.WriteLine("no active " + typeName); return; }
		ParameterInfo[] ps = method.GetParameters();
		object[] values = new object[args.Length];
		try
		{
			for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
			object result = method.Invoke(target, values);
			if (method.ReturnType != typeof(void)) Engine.Log.WriteLine("= " + result);
		}
		catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
		catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException || e is ArgumentException)
		{
			Engine.Log.WriteLine("cannot convert " + string.Join(" ", args) + " to " + string.Join(", ", ps.Select(p => p.ParameterType.Name)));
		}
	}

	static object Convert(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
		if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
		if (t == typeof(bool)) return bool.Parse(s);
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(GameObject)) return Find(s);
		if (typeof(Component).IsAssignableFrom(t)) return Find(s)?.GetComponent(t);
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	/// As the engine prints a script's exception: the frame goes on.
	static void Report(Exception e)
	{
		Engine.ExceptionCount++;
		Engine.Log.WriteLine(e.GetType().Name + ": " + e.Message);
		Engine.Log.WriteLine(e.StackTrace);
	}

	/// send Object Message [true|false|x,y|Other]: as NGUI's camera or the physics engine sends it (x,y: a drag's delta).
	void Send(string[] w)
	{
		if (w.Length < 3) { Engine.Log.WriteLine("usage: send Object Message [true|false|x,y|Other]"); return; }
		GameObject go = Find(w[1]);
		if (go == null) { Engine.Log.WriteLine("no active object " + w[1]); return; }
		if (w.Length == 3) { go.SendMessage(w[2]); return; }
		if (w[3] == "true" || w[3] == "false") { go.SendMessage(w[2], w[3] == "true"); return; }
		string[] xy = w[3].Split(',');
		if (xy.Length == 2) { go.SendMessage(w[2], new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture))); return; }
		GameObject other = Find(w[3]);
		Collider2D collider = other == null ? null : other.GetComponent<Collider2D>();
		if (collider == null) { Engine.Log.WriteLine("no active object with a Collider2D named " + w[3]); return; }
		go.SendMessage(w[2], collider);
	}

	/// A finger put down stays down, no time passing, until the next command (wait S holds it).
	static bool IsPressDown(string[] w)
	{
		return w.Length == 4 && w[2] == "OnPress" && w[3] == "true";
	}

	/// The newest active object of that name; match3[x,y] is the item in that cell of the match-3 board.
	static GameObject Find(string name)
	{
		if (name.StartsWith("match3[") && name.EndsWith("]") && UIMatchDesk.current != null)
		{
			int[] xy = name.Substring(7, name.Length - 8).Split(',').Select(int.Parse).ToArray();
			MatchItem item = UIMatchDesk.current.matrix[xy[0], xy[1]];
			return item == null ? null : item.uiitem.gameObject;
		}
		return Engine.AllObjects().OfType<GameObject>().LastOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	/// The screen: the loaded scene, the open dialogs, the text of every active label.
	void Show()
	{
		TextWriter o = Engine.Log;
		o.WriteLine("scene: " + Application.loadedLevelName);
		List<DialogBase> dialogs = DialogManager.current == null ? new List<DialogBase>() : DialogManager.current.dialogsList.Where(d => d != null).ToList();
		o.WriteLine("dialogs: " + string.Join(", ", dialogs.Select(d => d.GetType().Name)));
		foreach (UILabel label in Engine.AllObjects().OfType<UILabel>())
			if (label.enabled && label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
				o.WriteLine(PathOf(label.transform) + ": " + label.text.Replace("\n", "\\n"));
		// A reel's symbols carry no label: the ids of its visible rows, top row first.
		foreach (UIReel reel in Engine.AllObjects().OfType<UIReel>().Where(r => r.gameObject.activeInHierarchy).OrderBy(r => r.id))
			o.WriteLine("reel " + reel.id + ": " + string.Join(" ", reel.symbols
				.Select(s => new { s, row = reel.count - 1 - Mathf.RoundToInt(s.transform.localPosition.y / reel.delta.y) })
				.Where(x => x.row >= 0 && x.row < reel.count).OrderBy(x => x.row).Select(x => x.s.symbol.id)));
		ShowMatch3(o);
	}

	/// The match-3 board carries no label: each row's item ids (w wild, s scatter), row 0 at the top.
	static void ShowMatch3(TextWriter o)
	{
		UIMatchDesk desk = UIMatchDesk.current;
		if (desk == null || !desk.gameObject.activeInHierarchy) return;
		for (int y = 0; y < 7; y++)
			o.WriteLine("match3 row " + y + ": " + string.Join(" ", Enumerable.Range(0, 7).Select(x => desk.matrix[x, y] == null ? "-"
				: desk.matrix[x, y].id + (desk.matrix[x, y].itemType == EMatch3ItemType.wild ? "w" : desk.matrix[x, y].itemType == EMatch3ItemType.scatter ? "s" : ""))));
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
