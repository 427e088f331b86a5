// Stand-in for the game's server: answers POST /<path> with data/<path>.json (a JSON array answers its items in turn) and serves other paths as files from data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServerStub
{
	public int Port { get; private set; }
	public string Url { get { return "http://127.0.0.1:" + Port; } }
	// Each request as "path key=value&..."; lock it while reading during a run.
	public List<string> Requests = new List<string>();

	string dataFolder;
	HttpListener listener;
	Dictionary<string, int> counters = new Dictionary<string, int>();

	public static GameServerStub Start(string dataFolder, int port = 0)
	{
		GameServerStub server = new GameServerStub();
		server.dataFolder = Path.GetFullPath(dataFolder);
		if (port == 0)
		{
			// HttpListener takes no port 0: ask the system for a free one.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		server.Port = port;
		server.listener = new HttpListener();
		server.listener.Prefixes.Add(server.Url + "/");
		server.listener.Start();
		new Thread(server.Serve) { IsBackground = true }.Start();
		return server;
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}

	void Answer(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
		string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
		string fields = string.Empty;
		if ((request.ContentType ?? string.Empty).StartsWith("application/x-www-form-urlencoded"))
		{
			fields = string.Join("&", body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(pair =>
				string.Join("=", pair.Split('=').Select(part => WebUtility.UrlDecode(part)))));
		}
		lock (Requests) Requests.Add(path + " " + fields);
		Console.WriteLine(request.HttpMethod + " /" + path + " " + fields);

		int status = 200;
		byte[] answer;
		string contentType = "application/octet-stream";
		if (request.HttpMethod == "POST" && Path.GetExtension(path) == string.Empty)
		{
			contentType = "application/json; charset=utf-8";
			string file = Path.Combine(dataFolder, path + ".json");
			answer = Encoding.UTF8.GetBytes(File.Exists(file) ? NextAnswer(path, File.ReadAllText(file)) : ErrorText(path));
			if (!File.Exists(file)) status = 404;
		}
		else
		{
			string file = Path.Combine(dataFolder, path);
			answer = File.Exists(file) ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes(ErrorText(path));
			if (!File.Exists(file)) status = 404;
		}
		context.Response.StatusCode = status;
		context.Response.ContentType = contentType;
		context.Response.ContentLength64 = answer.Length;
		context.Response.OutputStream.Write(answer, 0, answer.Length);
		context.Response.Close();
	}

	// An array file answers its items in turn, one per request, starting again at the end.
	string NextAnswer(string path, string text)
	{
		using (JsonDocument doc = JsonDocument.Parse(text))
		{
			if (doc.RootElement.ValueKind != JsonValueKind.Array) return text;
			int count = doc.RootElement.GetArrayLength();
			counters.TryGetValue(path, out int index);
			counters[path] = index + 1;
			return doc.RootElement[index % count].GetRawText();
		}
	}

	static string ErrorText(string path)
	{
		return JsonSerializer.Serialize(new Dictionary<string, string> { { "error", "unknown path " + path } });
	}
}

static class Program
{
	// args: <port> <dataFolder>; port 0 picks a free port.
	public static void Main(string[] args)
	{
		GameServerStub server = GameServerStub.Start(args[1], int.Parse(args[0]));
		Console.WriteLine("listening " + server.Url);
		Console.Out.Flush();
		Thread.Sleep(Timeout.Infinite);
	}
}
