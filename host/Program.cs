// The start: does Unity's part — the console program: `Host --server URL [--data DIR]`, then one
// command a line on stdin (wait S, call Type.Method [args], send Object Message [arg], back, show, quit).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = null, data = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--server") server = args[i + 1];
			else if (args[i] == "--data") data = args[i + 1];
		}
		if (server == null)
		{
			Console.Error.WriteLine("usage: Host --server URL [--data DIR]");
			return 2;
		}
		HostSession session = HostSession.Start(server, data);
		Console.Write(session.StartOutput);
		string line;
		while (!session.Finished && (line = Console.ReadLine()) != null)
			Console.Write(session.Execute(line));
		return 0;
	}
}
