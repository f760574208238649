/*
 * Unit tests for the game scripts. Each test builds a few objects from scratch, sets Input axes or
 * touches, runs frames and checks positions, animation names or drawn GUI entries. Values are
 * compared to 3 or 4 decimals because movement builds up per frame in floats. Input state is reset
 * with the engine before each test.
 */
using UnityEngine;
using Xunit;

// The scripts one at a time, each on a small setup of objects.
public class ScriptTests : Frames
{
	[Fact]
	public void ControllerMovesOnlyWhileStartedAndControllable()
	{
		var hero = Add<Animation>("hero");
		var controller = hero.gameObject.AddComponent<ThirdPersonController>();
		controller.walkAnimation = new AnimationClip { name = "walk" };
		Input.axes["Horizontal"] = 1;
		Run(10);
		// With isStarted false there is no movement, even with the axis held, and the idle clip
		// plays.
		Assert.Equal(0, hero.transform.position.z);
		Assert.Equal("Idle", hero.crossFaded);

		controller.isStarted = true;
		Run(10);
		// Horizontal input moves along +z by 0.012 per frame, so 10 frames give 0.12.
		Assert.Equal(0.12f, hero.transform.position.z, 4);
		Assert.Equal("walk", hero.crossFaded);

		Input.axes["Horizontal"] = 0;
		Input.axes["Vertical"] = 1;
		Run(10);
		// Vertical input moves along -x at the same rate.
		Assert.Equal(-0.12f, hero.transform.position.x, 4);

		controller.isControllable = false;
		Run(10);
		// Clearing isControllable stops movement and goes back to Idle.
		Assert.Equal(-0.12f, hero.transform.position.x, 4);
		Assert.Equal("Idle", hero.crossFaded);
	}

	[Fact]
	public void ControllerFollowsTheJoystickWhenOneIsSet()
	{
		var controller = Add<ThirdPersonController>("hero");
		controller.gameObject.AddComponent<Animation>();
		controller.walkAnimation = new AnimationClip { name = "walk" };
		controller.isStarted = true;
		controller.joystick = Add<Joystick>("joystick");
		Input.axes["Vertical"] = 1;
		// The Vertical axis is held at 1, yet x stays 0. With a joystick set, its drag of 30 along
		// x drives z instead of the input axes.
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(30, 0) } };
		Run(11);
		Assert.Equal(0.12f, controller.transform.position.z, 4);
		Assert.Equal(0, controller.transform.position.x, 4);
	}

	[Fact]
	public void KalozkaWalksAlongItsZBeyondAFifthOfTheAxis()
	{
		var pirate = Add<Kalozka>("pirate");
		var animation = pirate.gameObject.AddComponent<Animation>();
		pirate.gameObject.AddComponent<Rigidbody>();
		Input.axes["Horizontal"] = 0.5f;
		Run(10);
		// At axis 0.5, ten frames move z by 0.12 and y by 0.075.
		Assert.Equal(0.075f, pirate.transform.position.y, 4);
		Assert.Equal(0.12f, pirate.transform.position.z, 4);
		Assert.Equal("walk", animation.crossFaded);

		pirate.push = true;
		Input.axes["Horizontal"] = -0.5f;
		Run(5);
		// With push set, five frames at -0.5 pull z back from 0.12 to 0.06 and play the Push clip.
		Assert.Equal(0.06f, pirate.transform.position.z, 4);
		Assert.Equal("Push", animation.crossFaded);

		Input.axes["Horizontal"] = 0.1f;
		Run(5);
		// At 0.1 the axis is within a fifth of its range, so z stays at 0.06.
		Assert.Equal(0.06f, pirate.transform.position.z, 4);

		Input.axes["Horizontal"] = 0;
		Run();
		Assert.Equal("Idle", animation.crossFaded);
	}

	[Fact]
	public void KmoveableTakesTheLargerAxisAndARoundedTarget()
	{
		var chest = Add<kmoveable>("chest");
		var hero = new GameObject("hero");
		chest.hos = hero;
		hero.transform.position = new Vector3(-0.4f, 0, 0);
		Run();
		// The hero at x -0.4 moves the chest along x to 0.1, and z stays 0.
		Assert.Equal(0.1f, chest.transform.position.x, 4);
		Assert.Equal(0, chest.transform.position.z);

		hero.transform.position = new Vector3(0.2f, 0, -0.4f);
		Run();
		Assert.Equal(0.1f, chest.transform.position.x, 4);
		// Now the hero's z offset of -0.4 is larger than its x offset of 0.2, so only z moves.
		Assert.Equal(0.1f, chest.transform.position.z, 4);

		hero.transform.position = new Vector3(5, 0, 5);
		Run();
		// With the hero at (5,0,5) the chest stays where it is.
		Assert.Equal(0.1f, chest.transform.position.z, 4);
	}

	[Fact]
	public void StabilizeEasesOntoTheNextWholeUnitItMovedToward()
	{
		var block = Add<Stabilize>("block");
		var hero = new GameObject("hero");
		block.hos = hero;
		block.distance = 1;
		hero.transform.position = new Vector3(5, 0, 5);
		Run();
		block.transform.position = new Vector3(0.3f, 0, 0);
		hero.transform.position = new Vector3(0.3f, 0, 0.5f);
		// The hero comes within distance 1 for one frame while the block sits at x 0.3.
		Run();
		hero.transform.position = new Vector3(5, 0, 5);
		Run(100);
		// After the hero leaves, the block eases to the whole unit x 1 within 100 frames.
		Assert.Equal(1, block.transform.position.x, 3);
		Assert.Equal(0, block.transform.position.z, 3);
	}

	[Fact]
	public void NearSwapsTheWalkClipForPushWhenClose()
	{
		var controller = Add<ThirdPersonController>("hero");
		controller.gameObject.AddComponent<Animation>();
		var chest = Add<near>("chest");
		chest.hos = controller.gameObject;
		chest.distance = 1;
		chest.walk = new AnimationClip { name = "walk" };
		chest.push = new AnimationClip { name = "Push" };
		chest.transform.position = new Vector3(0, 0, 0.5f);
		Run();
		// The chest at 0.5 is within distance 1, so the controller's walk clip becomes the push
		// clip. At 2 it changes back.
		Assert.Same(chest.push, controller.walkAnimation);
		chest.transform.position = new Vector3(0, 0, 2);
		Run();
		Assert.Same(chest.walk, controller.walkAnimation);
	}

	[Fact]
	public void CamFollowsThePirateZoomedOrNot()
	{
		var cam = Add<Cam>("camera");
		cam.kaloz = new GameObject("pirate");
		cam.kaloz.transform.position = new Vector3(3, 0, 2);
		cam.transform.position = new Vector3(1, 5.5f, 0);
		Run(300);
		// After 300 frames the camera sits one unit past the pirate in x at its own height:
		// (4,5.5,2).
		Assert.Equal("(4.0, 5.5, 2.0)", cam.transform.position.ToString());

		cam.zoomed = true;
		Run(300);
		// Zoomed, the height drops to 2 while x and z still follow.
		Assert.Equal("(4.0, 2.0, 2.0)", cam.transform.position.ToString());
	}

	[Fact]
	public void JoystickAddsDragsClampsEachAxisAndResetsOnRelease()
	{
		var joystick = Add<Joystick>("joystick");
		joystick.inner = new Texture { name = "inner" };
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(50, -30) } };
		Run();
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(60, -10) } };
		Run();
		// Drags add up: x 50+60 is 110, clamped to 96. y -30-10 is -40, within range.
		Assert.Equal((96f, -40f), (joystick.xaxis, joystick.yaxis));
		// The inner knob is drawn at 1136,520 with size 192.
		Assert.Contains("inner (1136, 520, 192, 192)", GUI.list);

		Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
		Run();
		Assert.Equal((0f, 0f), (joystick.xaxis, joystick.yaxis));
	}

	[Fact]
	public void InitGuiDrawsTheBannerWithItsMargin()
	{
		Add<InitGui>("banner").banner = new Texture { name = "banner" };
		Run();
		// The 48 margin on each side fills 1280 by 720: 48+1184+48 and 48+624+48.
		Assert.Equal(new[] { "banner (48, 48, 1184, 624)" }, GUI.list);
	}

	[Fact]
	public void WaterTakesTheNextTextureEverySecondStepAndWraps()
	{
		var water = Add<Renderer>("water");
		water.gameObject.AddComponent<WaterAnim>();
		Run(2);
		// Every second frame moves to the next texture: W1 after 2 frames, W2 after 4, W50 after
		// 100, and back to W1 after 102.
		Assert.Equal("W1", water.material.mainTexture.name);
		Run(2);
		Assert.Equal("W2", water.material.mainTexture.name);
		Run(96);
		Assert.Equal("W50", water.material.mainTexture.name);
		Run(2);
		Assert.Equal("W1", water.material.mainTexture.name);
	}

	[Fact]
	public void SwingRocksTheShipWithPhysicsTime()
	{
		var ship = Add<swing>("ship");
		Run(151);
		// After 151 frames the z rotation equals sin(1)/25. With timeScale 0 it stays the same
		// over 50 more frames.
		Assert.Equal(Mathf.Sin(3f / 3) / 25, ship.transform.rotation.z, 5);
		Time.timeScale = 0;
		Run(50);
		Assert.Equal(Mathf.Sin(3f / 3) / 25, ship.transform.rotation.z, 5);
	}

	[Fact]
	public void CollideStaysOnThePirate()
	{
		var shadow = Add<collide>("shadow");
		shadow.kaloz = new GameObject("pirate");
		shadow.kaloz.transform.position = new Vector3(1, 2, 3);
		Run();
		Assert.Equal("(1.0, 2.0, 3.0)", shadow.transform.position.ToString());
	}

	[Fact]
	public void KeepAndTemperSurviveALoadWhileOtherObjectsGo()
	{
		var kept = Add<Keep>("Take5");
		var child = new GameObject("child");
		child.transform.parent = kept.transform;
		var temp = Add<temper>("temper");
		var other = new GameObject("other");
		Run();
		Application.LoadLevel("Level1");
		// Keep and its child, and temper, survive the level load. The plain object is destroyed
		// and can no longer be found by name.
		Assert.True(kept.gameObject != null && child != null && temp.gameObject != null);
		Assert.True(other == null);
		Assert.Null(GameObject.Find("other"));
	}
}
