/*
 * Tests the web-page host by putting a fake page behind ActionScript.page. The fake answers the
 * Take5 getter expressions from test fields and records every other expression as a statement.
 * Changing status and then running a poll window drives ASuse through its overlays, level loads
 * and game start. After the constructor, the statements list already holds the three start-up
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Flash;
using Xunit;

// The web-page host: ASuse on the example's overlays and levels, with a page that answers its
// expressions and records its statements.
public class PageTests : Frames
{
	int status;
	bool available = true;
	string players = "anna|bela|350";
	readonly List<string> statements = new();
	readonly List<string> loaded = new();
	readonly ASuse asuse;
	readonly GUI_handle gui;

	public PageTests()
	{
		// Getters read the fields at call time, so a test can change status, players or available
		// between polls. Any other expression is recorded and gets null back.
		ActionScript.page = code => code switch
		{
			"Take5.getVars()" => "127.0.0.1|s1|site|vis|theme|shell|0|flash7",
			"Take5.getStatus()" => status,
			"Take5.getSeed()" => "200",
			"Take5.getPlayers()" => players,
			"ExternalInterface.available" => available,
			_ => Record(code),
		};
		// Installed before the first scene and ASuse are created, so every level load is recorded.
		Application.sceneBuilder = name => { loaded.Add(name); Scenes.Build(name); };
		Scenes.First();
		asuse = new GameObject("flash").AddComponent<ASuse>();
		// One frame runs ASuse's start-up, which produces the three statements checked in the
		// first test.
		Run();
		gui = (GUI_handle)GameObject.Find("Take5GUI").GetComponent("GUI_handle");
	}

	object Record(string code)
	{
		statements.Add(code);
		return null;
	}

	/// <summary>
	/// The 'flash7' target matches the last field of the getVars answer.
	/// </summary>
	static string Call(string message, string arg = "") => $"ExternalInterface.call('flash7', '{message}', '{arg}')";

	// The page answers status from the next poll on; polls come every 26 frames.
	void Poll(int next)
	{
		status = next;
		// 26 frames cover one full poll interval, so at least one poll reads the new status.
		Run(26);
	}

	static Main Game => (Main)GameObject.Find("GameControll").GetComponent("Main");

	[Fact]
	public void StartReadsTheVariablesAndThePageHearsLoadedInitedConnected()
	{
		Assert.Equal(new[] { Call("ON_LOADED"), Call("ON_INITED"), Call("ON_CONNECTED") }, statements);
	}

	[Fact]
	public void EachPolledStatusShowsItsOverlay()
	{
		Poll(3);
		Assert.True(gui.waiting.active);
		Poll(2);
		Assert.True(gui.ready.enabled && gui.counter.enabled);
		Assert.False(gui.waiting.active);
		Poll(7);
		Assert.True(gui.lost.active);
		Poll(6);
		Poll(6);
		Assert.True(gui.won.active);
		Assert.Equal(1, gui.won.audio.played);
	}

	[Fact]
	public void SeedLoadsItsLevelAndTheFirstPlayingStartsTheGame()
	{
		gui.showWaiting();
		Poll(8);
		// getSeed answers "200", the same seed that gives Level4 in MatchTests.
		Assert.Equal(new[] { "Level4" }, loaded);
		Poll(4);
		Poll(4);
		Assert.Single(statements, Call("ON_GAME_START"));
		Assert.False(gui.waiting.active);
		// oppScores is the third pipe field of the getPlayers answer, and a later poll picks up a
		// changed answer.
		Assert.Equal("350", Game.oppScores);
		players = "anna|bela|420";
		Poll(4);
		Assert.Equal("420", Game.oppScores);
	}

	[Fact]
	public void InstantLostEndsTheMatchAtOnce()
	{
		Poll(10);
		Assert.True(gui.lost.active);
		Assert.Equal(0, Time.timeScale);
		// timeScale is restored here so the second status 10, after the game starts, can be seen
		// to stop time again.
		Time.timeScale = 1;
		Poll(8);
		Poll(4);
		Poll(10);
		Assert.True(gui.lost.active);
		Assert.True(Game.finished);
		Assert.False(Game.running);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void ReadyPressAndGameOverReachThePage()
	{
		asuse.ReadyPress();
		asuse.gameOver(480, 60);
		// Indexes 0 to 2 hold the start-up calls, so these are the 4th and 5th statements.
		Assert.Equal(new[] { Call("ON_READY"), Call("ON_GAME_END") }, statements.GetRange(3, 2));
		Assert.True(gui.gameover.active);

		available = false;
		asuse.ReadyPress();
		// With available false, ReadyPress records nothing and the count stays at 5.
		Assert.Equal(5, statements.Count);
	}
}
