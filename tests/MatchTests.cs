/*
 * End-to-end match tests that start the server as a separate dotnet process on a free loopback
 * port, drive the host through Host commands and engine frames, and play the other side with a
 * Take5 client. Match() brings both players to a loaded level. The other tests either build on
 * that or start the host alone and assert on the overlays, on Time.timeScale, and on console
 * output, which is redirected into a buffer for every test. Tests must not run in parallel,
 * because they share the engine, Console.Out and static hooks such as Application.sceneBuilder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Comm;
using UnityEngine;
using Xunit;

// A match on the example's scenes against the server stand-in, the opponent a plain Comm.Take5 client.
public class MatchTests : Frames, IDisposable
{
	/// <summary>
	/// Collects everything the host and game print, so tests can search the text for lines such as
	/// "SEED:" or a relayed message.
	/// </summary>
	readonly StringWriter output = new();
	readonly TextWriter console = Console.Out;
	readonly int port = FreePort();
	/// <summary>
	/// Each opponent notification is stored as "type|data", so a wait can match an exact message
	/// such as "4|".
	/// </summary>
	readonly List<string> opponentHeard = new();
	Process server;
	Take5 opponent;

	public MatchTests() => Console.SetOut(output);

	public void Dispose()
	{
		Console.SetOut(console);
		opponent?.closeSocket();
		server?.Kill();
	}

	static int FreePort()
	{
		// Port 0 makes the OS pick a free port. The listener is stopped before returning so the
		// server process can bind that port.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	void StartServer(string store = "")
	{
		// The store argument goes to the server after the port. Standard input is redirected so
		// tests can type console lines such as "16|" into the server.
		server = Process.Start(new ProcessStartInfo("dotnet", $"\"{typeof(Server).Assembly.Location}\" {port} {store}") { RedirectStandardInput = true, RedirectStandardOutput = true });
		var listening = new ManualResetEventSlim();
		server.OutputDataReceived += (_, e) => { if (e.Data?.StartsWith("listening") == true) listening.Set(); };
		server.BeginOutputReadLine();
		// Waits up to 20 seconds for a stdout line starting with "listening", so no client
		// connects before the server accepts.
		Assert.True(listening.Wait(20000));
	}

	// Runs frames, giving the network time, until done holds.
	static void Until(Func<bool> done)
	{
		var clock = Stopwatch.StartNew();
		while (!done())
		{
			// Fails the test after 10 seconds of wall-clock time. The 2 ms sleep lets socket
			// traffic arrive between frames.
			Assert.True(clock.ElapsedMilliseconds < 10000, "timed out");
			Run();
			Thread.Sleep(2);
		}
	}

	static GUI_handle Gui => (GUI_handle)GameObject.Find("Take5GUI").GetComponent("GUI_handle");
	static Main Game => (Main)GameObject.Find("GameControll")?.GetComponent("Main");

	// Logs in a player and an opponent, both press ready, and the player's level loads.
	string Match()
	{
		StartServer();
		string loaded = null;
		Host.Start(new[] { "127.0.0.1", port.ToString(), "anna", "cup" });
		var build = Application.sceneBuilder;
		// Wraps the current builder so the scene still builds, while the name is kept for Match()
		// to return.
		Application.sceneBuilder = name => build(loaded = name);
		Until(() => Gui.waiting.active);

		opponent = new Take5("127.0.0.1", port, "bela", "0", "1", "pirates", "1", "0", "session-bela", "cup", 5000);
		opponent.Notification += (_, e) => opponentHeard.Add(e.type + "|" + e.data);
		// The opponent joins only after the waiting overlay is up. The ready button is pressed
		// only once the counter reads its first value, "30 sec".
		Until(() => Gui.ready.enabled && Gui.counter.text == "30 sec");
		Host.Command("touch 640 300");
		Host.Command("release");
		opponent.readyOk();
		// Waits for a type-4 notification with empty data before asking for the seed.
		Until(() => opponentHeard.Contains("4|"));
		opponent.GetRandomSeed(1);
		// Both sides must have the seed: the level's Main exists and the opponent's seed string is
		// set.
		Until(() => Game != null && opponent.seedstring != "");
		Assert.False(Gui.ready.enabled || Gui.waiting.active);
		return loaded;
	}

	[Fact]
	public void AMatchRunsFromWaitingToTheVerdictAndExits()
	{
		Assert.StartsWith("Level", Match());
		Assert.Contains("\nSHOWING READY!\n", output.ToString());
		Assert.Contains("SEED:" + opponent.seedstring + "\n", output.ToString());

		// In PlayTests this position lands the chest on its target, so the score rises. The test
		// then waits until the opponent receives that exact score as a type-15 message.
		GameObject.Find("kincseslada1").transform.position = new Vector3(0, 0, 2.6f);
		Until(() => Game.scores > 0 && opponentHeard.Contains("15|" + Game.scores));
		opponent.sendReport(300, 5);
		Until(() => Game.oppScores == "300");

		opponent.GameOver(100, 60);
		Game.chests = 0;
		Until(() => Gui.won.active);
		Assert.Equal(1, Gui.won.audio.played);
		Assert.False(Gui.lost.active);
		// Exit comes on exactly the 200th frame after the loop that showed the won overlay.
		Run(199);
		Assert.False(Host.activity.exited);
		Run();
		Assert.True(Host.activity.exited);
		Until(() => opponentHeard.Contains("7|"));
	}

	[Fact]
	public void TheSeedPicksTheLevelAndFallsBackToLevel1()
	{
		Host.Start(new[] { "pff" });
		var comm = (mobilecomm)GameObject.Find("Take5").GetComponent("mobilecomm");
		var loaded = new List<string>();
		Application.sceneBuilder = name => { loaded.Add(name); Scenes.Build(name); };
		// Seeds 0, 100, 200 and 255 give Level1, Level3, Level4 and Level1. The last one shows the
		// fallback.
		foreach (var seed in new[] { "0", "100", "200", "255" }) comm.loadLevel(seed);
		Assert.Equal(new[] { "Level1", "Level3", "Level4", "Level1" }, loaded);
	}

	[Fact]
	public void TheServerConsoleSends16AsALossAnd17ToTheLog()
	{
		Match();
		server.StandardInput.WriteLine("16|");
		Until(() => Gui.lost.active);
		Assert.True(Game.finished);
		Assert.False(Game.running);
		Assert.Equal(0, Time.timeScale);

		server.StandardInput.WriteLine("17|the tournament is closed");
		Until(() => output.ToString().Contains("\nthe tournament is closed\n"));
	}

	[Fact]
	public void A16BeforeTheLevelLoadsStillStopsTime()
	{
		// The "16|" is sent while the host is still waiting, before any level or Main exists.
		StartServer();
		Host.Start(new[] { "127.0.0.1", port.ToString(), "anna" });
		Until(() => output.ToString().Contains("WAITING FOR OPPONENT!"));
		server.StandardInput.WriteLine("16|");
		Until(() => Gui.lost.active);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void TheGamecenterButtonOpensTheAddressOnTheServersPage()
	{
		StartServer("market://details?id=pirates");
		Host.Start(new[] { "pff", "127.0.0.1", port.ToString() });
		Host.Command("touch 640 400");
		Host.Command("release");
		Until(() => Application.openedURL != null);
		Assert.Equal("market://details?id=pirates", Application.openedURL);
	}

	[Fact]
	public void AWrongServerPortEndsIn17WithTheError()
	{
		// No server is started, so nothing listens on this port. The take5 Log fills with the
		// connection error, which appears once after "17 " and then again on its own line.
		Host.Start(new[] { "127.0.0.1", port.ToString(), "anna" });
		var comm = (mobilecomm)GameObject.Find("Take5").GetComponent("mobilecomm");
		Until(() => comm.take5.Log != "");
		Assert.Contains("17 " + comm.take5.Log + "\n" + comm.take5.Log + "\n", output.ToString());
	}
}
