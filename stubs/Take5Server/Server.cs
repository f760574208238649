/*
 * Stand-in for the Take5 tournament server, listening on 127.0.0.1 only:
 *   dotnet run --project stubs/Take5Server -- PORT [STORE_ADDRESS]
 * It pairs the first two logins of a tournament and speaks the line protocol of Comm.Take5. Each
 * line typed on its console goes to every connected player, and an HTTP GET of
 * /gamecenter_android.php on the same port answers with the store address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

class Player
{
	public StreamWriter writer;
	public Player opponent;
	public string tournament;
	public bool ready, over;
	public int seed, score, time;
	public void Send(string line) { try { writer.WriteLine(line); } catch (Exception) { } }
}

public static class Server
{
	static readonly object gate = new();
	static readonly List<Player> players = new();
	static readonly Dictionary<string, Player> alone = new();
	static string store;

	public static void Main(string[] args)
	{
		store = args.Length > 1 ? args[1] : "market://search?q=take5";
		var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("listening on 127.0.0.1:" + args[0]);
		new Thread(() => { while (true) { var client = listener.AcceptTcpClient(); new Thread(() => Serve(client)).Start(); } }) { IsBackground = true }.Start();
		for (string line; (line = Console.ReadLine()) != null;)
			lock (gate) foreach (var p in players) p.Send(line);
		Thread.Sleep(Timeout.Infinite);
	}

	static void Serve(TcpClient client)
	{
		using var stream = client.GetStream();
		var reader = new StreamReader(stream);
		var player = new Player { writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" } };
		string line = reader.ReadLine();
		if (line != null && line.StartsWith("GET "))
		{
			while (reader.ReadLine() is { Length: > 0 }) { }
			bool found = line.Split(' ')[1] == "/gamecenter_android.php";
			player.writer.Write($"HTTP/1.0 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Type: text/plain\r\nContent-Length: {(found ? store.Length : 0)}\r\n\r\n{(found ? store : "")}");
			return;
		}
		lock (gate) players.Add(player);
		try
		{
			for (; line != null; line = reader.ReadLine())
			{
				Console.WriteLine("< " + line);
				lock (gate) Handle(player, line.Split('|'));
			}
		}
		catch (IOException) { }
		lock (gate)
		{
			players.Remove(player);
			if (player.tournament != null && alone.GetValueOrDefault(player.tournament) == player) alone.Remove(player.tournament);
		}
	}

	static void Handle(Player p, string[] f)
	{
		var o = p.opponent;
		switch (f[0])
		{
			case "LOGIN":
				p.tournament = f[8];
				if (alone.Remove(p.tournament, out var other))
				{
					(p.opponent, other.opponent, p.seed) = (other, p, other.seed);
					p.Send("2|");
					other.Send("2|");
				}
				else
				{
					alone[p.tournament] = p;
					p.seed = Random.Shared.Next(256);
					p.Send("3|");
				}
				break;
			case "READY":
				p.ready = true;
				if (o is { ready: true }) { p.Send("4|"); o.Send("4|"); }
				break;
			case "SEED":
				p.Send("8|" + p.seed);
				break;
			case "REPORT":
				o?.Send("15|" + f[1]);
				break;
			case "GAMEOVER":
				(p.over, p.score, p.time) = (true, int.Parse(f[1]), int.Parse(f[2]));
				if (o is { over: true })
				{
					// The higher score wins, then the shorter time; a full tie loses for both.
					int order = p.score != o.score ? p.score.CompareTo(o.score) : o.time.CompareTo(p.time);
					p.Send(order > 0 ? "6|" : "7|");
					o.Send(order < 0 ? "6|" : "7|");
				}
				break;
		}
	}
}
