/*
 * Free-play tests that start the host with "pff" and tap the screen through Host commands. A touch
 * at 640,300 hits the demo button and loads a level. The tests then check the level's Main,
 * chests, bomb, HUD and camera through the objects found by name. Level() is the shared start: it
 * taps the demo button and runs two frames, so the level's GameControll exists before any
 * assertion.
 */
using UnityEngine;
using Xunit;

// Free play on the example's scenes, as the host runs it.
public class PlayTests : Frames
{
	/// <summary>
	/// Fetches the component by its type's name, so T must match the registered component name.
	/// </summary>
	static T Get<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T).Name);

	// Starts free play and taps the demo button, which loads a level.
	static Main Level()
	{
		Host.Start(new[] { "pff" });
		Host.Command("touch 640 300");
		Host.Command("release");
		// Two frames let the tap take effect and the level build.
		Run(2);
		return Get<Main>("GameControll");
	}

	[Fact]
	public void FreePlayLoadsALevelFromTheDemoButtonAndComesBackAfterGameOver()
	{
		Host.Start(new[] { "pff" });
		var gui = Get<GUI_handle>("Take5GUI");
		Assert.False(gui.waiting.active || gui.ready.enabled || gui.gameover.active || gui.won.active || gui.lost.active);
		Assert.True(GameObject.Find("demo").active && GameObject.Find("banner") != null);

		Host.Command("touch 640 300");
		Host.Command("release");
		Run(2);
		var main = Get<Main>("GameControll");
		Assert.Null(GameObject.Find("demo"));
		Assert.Null(GameObject.Find("banner"));

		main.chests = 0;
		Run();
		Assert.True(gui.gameover.active);
		Assert.False(main.controller.isControllable);
		// After game over, GameControll survives 200 frames and is gone 2 frames later, when the
		// start screen returns with reset and demo.
		Run(200);
		Assert.NotNull(GameObject.Find("GameControll"));
		Run(2);
		Assert.Null(GameObject.Find("GameControll"));
		Assert.NotNull(GameObject.Find("reset"));
		Assert.True(GameObject.Find("demo").active);

		Host.Command("touch 640 300");
		Host.Command("release");
		Run(2);
		Get<Main>("GameControll").chests = 0;
		Run(200);
		Assert.NotNull(GameObject.Find("GameControll"));
	}

	[Fact]
	public void EscapeCallsTheActivitysExit()
	{
		Host.Start(new[] { "pff" });
		Host.Command("key Escape");
		Run();
		Assert.True(Host.activity.exited);
	}

	[Fact]
	public void MainCountsDownEndsAtZeroAndFloorsTheScore()
	{
		var main = Level();
		// Sixty frames take the clock from 60, the value the HUD shows, down to 59.
		Run(60);
		Assert.Equal(59, main.gameTime);
		// addScore floors at zero: -5 from 0 leaves 0, while +100 then -30 gives 70.
		main.addScore(-5);
		Assert.Equal(0, main.scores);
		main.addScore(100);
		main.addScore(-30);
		Assert.Equal(70, main.scores);

		// Control is still on after 2990 frames in total and off by 3010, when gameTime reads 0.
		Run(2930);
		Assert.True(main.controller.isControllable);
		Run(20);
		Assert.Equal(0, main.gameTime);
		Assert.False(main.controller.isControllable);
		Assert.True(Get<GUI_handle>("Take5GUI").gameover.active);
	}

	[Fact]
	public void TargetPlacesTheFirstChestWithinHalfAUnitAndNoSecond()
	{
		var main = Level();
		Run(100);
		var spot = GameObject.Find("spot1");
		var chest = GameObject.Find("kincseslada1");
		// A chest at z 2.6 is within half a unit of the spot at z 3, so it snaps to (0,0,3) and is
		// parented to the ship.
		chest.transform.position = new Vector3(0, 0, 2.6f);
		Run();
		Assert.Equal("(0.0, 0.0, 3.0)", chest.transform.position.ToString());
		Assert.Same(GameObject.Find("ship").transform, chest.transform.parent);
		Assert.Null(chest.rigidbody);
		Assert.True(chest.transform.FindChild("stars").gameObject.active);
		// One placement makes the score 498 and the chest count 2.
		Assert.Equal(498, main.scores);
		Assert.Equal(2, main.chests);
		Assert.Equal(1, ((AudioSource)spot.GetComponent("AudioSource")).played);
		Assert.Equal("ok", spot.renderer.material.mainTexture.name);

		// A second chest near the same spot changes neither the score nor the count.
		GameObject.Find("kincseslada2").transform.position = new Vector3(0, 0, 2.8f);
		Run();
		Assert.Equal(498, main.scores);
		Assert.Equal(2, main.chests);
	}

	[Fact]
	public void BombDestroysAChestThatTouchesIt()
	{
		var main = Level();
		var bomb = GameObject.Find("bomb");
		var chest = GameObject.Find("kincseslada2");
		bomb.SendMessage("OnCollisionEnter", new Collision { collider = (Collider)chest.GetComponent("Collider") });
		Assert.True(chest == null);
		Assert.False(bomb.renderer.enabled || ((Collider)bomb.GetComponent("Collider")).enabled);
		Assert.True(bomb.transform.FindChild("bumm").gameObject.active);
		Assert.False(bomb.transform.FindChild("szikra").gameObject.active);
		Assert.Equal(1, ((AudioSource)bomb.GetComponent("AudioSource")).played);
		Assert.Equal(2, main.chests);
	}

	[Fact]
	public void ChestBelowTheSeaGoes()
	{
		var main = Level();
		var chest = GameObject.Find("kincseslada3");
		chest.transform.position = new Vector3(-4, -5.1f, 1);
		Run();
		Assert.True(chest == null);
		Assert.Equal(2, main.chests);
	}

	[Fact]
	public void HudDrawsTimeAndScoresAndTheZoomIconTogglesTheCamera()
	{
		var main = Level();
		main.oppScores = "120";
		main.addScore(40);
		Run();
		// Each HUD entry is the label text followed by its rectangle. The float noise in
		// 105.600006 comes from the layout arithmetic.
		Assert.Contains(" 60 (1160, 48, 96, 48)", GUI.list);
		Assert.Contains("40 (105.600006, 648, 144, 48)", GUI.list);
		Assert.Contains("120 (838.4, 648, 144, 48)", GUI.list);

		var cam = Get<Cam>("camera");
		Host.Command("touch 70 650");
		Host.Command("release");
		Run();
		Assert.True(cam.zoomed);
		// Only a touch on the icon at 70,650 toggles the zoom. The touch at 70,500 leaves it as it
		// was.
		Host.Command("touch 70 500");
		Host.Command("release");
		Run();
		Assert.True(cam.zoomed);
		Host.Command("touch 70 650");
		Host.Command("release");
		Run();
		Assert.False(cam.zoomed);
	}

	[Fact]
	public void ReadyCountdownShowsTheSecondsThenTimeIsUp()
	{
		Host.Start(new[] { "pff" });
		var gui = Get<GUI_handle>("Take5GUI");
		gui.showReady();
		Run();
		Assert.Equal("30 sec", gui.counter.text);
		// After 1541 frames the counter reads "0 sec". Twenty more frames switch the overlay to
		// the timeIsUp texture.
		Run(1540);
		Assert.Equal("0 sec", gui.counter.text);
		Run(20);
		Assert.Equal("timeIsUp", gui.gameover.texture.name);
		Assert.False(gui.ready.active || gui.counter.enabled);
		Assert.True(gui.gameover.active);
	}
}
