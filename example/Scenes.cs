/*
 * The game's scenes, built in code as Unity would load them: the first scene, Level1..Level4 (one
 * layout serves all four) and reset. Textures are blank placeholders named after their field.
 */
using UnityEngine;

/// <summary>
/// Creates the game objects by hand and links their fields as a scene's inspector would. First runs
/// once at start and makes the Take5 object with mobilecomm and the Take5GUI overlays. Build is
/// handed to Application.LoadLevel, which first clears every object that is not kept, and then
/// makes either the lone reset object or, through Level, the controller, hero, chests, drop spots,
/// bomb, camera and water of a match.
/// </summary>
public static class Scenes
{
	// The builder that Application.LoadLevel calls.
	public static void Build(string name)
	{
		// Any name other than "reset" builds the level, so an unknown scene name also gives the
		// match layout instead of failing.
		if (name == "reset") new GameObject("reset").AddComponent<Restart>();
		else Level();
	}

	static Texture Tex(string name) => new Texture { name = name };

	static GameObject Child(string name, GameObject parent, Vector3 position, bool active = true)
	{
		var child = new GameObject(name) { active = active };
		// A null parent leaves the object at the root. The position is set after parenting and
		// stands as given, because transforms here keep world positions.
		child.transform.parent = parent?.transform;
		child.transform.position = position;
		return child;
	}

	// A centred overlay of the Take5GUI object.
	static GUITexture Overlay(string name, GameObject gui)
	{
		var overlay = Child(name, gui, new Vector3(0.5f, 0.5f, 0)).AddComponent<GUITexture>();
		overlay.texture = Tex(name);
		// A 400 by 200 inset centred on the anchor. At the default 1280x720 screen, the anchor
		// (0.5, 0.5) gives screenRect (440, 260, 400, 200), the area HitTest checks for a press.
		overlay.pixelInset = new Rect(-200, -100, 400, 200);
		return overlay;
	}

	public static void First()
	{
		var take5 = new GameObject("Take5");
		var comm = take5.AddComponent<mobilecomm>();
		take5.AddComponent<Keep>();

		var gui = new GameObject("Take5GUI");
		var handle = gui.AddComponent<GUI_handle>();
		var resize = gui.AddComponent<resize2>();
		// Every overlay gets the same centred rect, so which overlay receives a press at the
		// centre depends only on which of them are enabled at the time.
		handle.waiting = Overlay("waiting", gui);
		handle.ready = Overlay("readyButton", gui);
		handle.counter = Child("counter", gui, new Vector3(0.5f, 0.4f, 0)).AddComponent<GUIText>();
		handle.gameover = Overlay("gameover", gui);
		handle.won = Overlay("won", gui);
		handle.won.gameObject.AddComponent<AudioSource>();
		handle.lost = Overlay("lost", gui);
		// mobilecomm and resize2 get the same GUITexture instances, so a change one of them makes
		// is seen by the other.
		comm.gc = resize.gc = Overlay("gc", gui);
		comm.demo = resize.demo = Overlay("demo", gui);
		var press = handle.ready.gameObject.AddComponent<Press>();
		press.counter = handle.counter;
		press.gameOver = handle.gameover;
		press.timeIsUp = Tex("timeIsUp");

		new GameObject("temper").AddComponent<temper>();
		new GameObject("banner").AddComponent<InitGui>().banner = Tex("banner");
	}

	public static void Level()
	{
		var control = new GameObject("GameControll");
		var main = control.AddComponent<Main>();
		main.GameLength = 60;
		main.isMobile = true;
		var hud = control.AddComponent<TheGui>();
		hud.Style = new GUIStyle();
		hud.gameData = main;
		(hud.zoom, hud.clock, hud.point, hud.oppscores) = (Tex("zoom"), Tex("clock"), Tex("point"), Tex("oppscores"));
		var joystick = control.AddComponent<Joystick>();
		(joystick.inner, joystick.outer) = (Tex("inner"), Tex("outer"));

		var hero = new GameObject("kaloz");
		hero.AddComponent<Animation>();
		// The same two clip objects go to the controller and to every chest script, so their names
		// match across all of them.
		var walk = new AnimationClip { name = "walk" };
		var push = new AnimationClip { name = "Push" };
		main.controller = hero.AddComponent<ThirdPersonController>();
		main.controller.joystick = joystick;
		main.controller.walkAnimation = walk;

		Child("ship", null, new Vector3(0, 0, 3)).AddComponent<swing>();
		// Each chest is a straight push right (+z) from its drop spot.
		for (int i = 1; i <= 3; i++)
		{
			// For i = 1, 2, 3 the chests sit at x = 0, -2, -4 with z = 1, and each spot at the
			// same x with z = 3, two units further in +z.
			var chest = Child("kincseslada" + i, null, new Vector3(2 - 2 * i, 0, 1));
			chest.AddComponent<Rigidbody>();
			chest.AddComponent<Collider>();
			var move = chest.AddComponent<kmoveable>();
			(move.hos, move.distance, move.walk, move.push) = (hero, 0.6f, walk, push);
			chest.AddComponent<coinmaker>();
			var close = chest.AddComponent<near>();
			(close.hos, close.distance, close.walk, close.push) = (hero, 0.6f, walk, push);
			// Starts inactive, so GameObject.Find skips it until a script activates it.
			Child("stars", chest, chest.transform.position, false);

			var spot = Child("spot" + i, null, new Vector3(2 - 2 * i, 0, 3));
			spot.AddComponent<TargetScript>().ok = Tex("ok");
			spot.AddComponent<Renderer>();
			spot.AddComponent<AudioSource>();
		}

		var bomb = Child("bomb", null, new Vector3(2, 0, 2));
		var fuse = bomb.AddComponent<Bomb>();
		// The explosion child starts inactive while the spark child starts active.
		fuse.bumm = Child("bumm", bomb, bomb.transform.position, false);
		fuse.szikra = Child("szikra", bomb, bomb.transform.position);
		bomb.AddComponent<Renderer>();
		bomb.AddComponent<Collider>();
		bomb.AddComponent<AudioSource>();

		var cam = Child("camera", null, new Vector3(1, 5.5f, 0)).AddComponent<Cam>();
		cam.kaloz = hero;
		hud.cam = cam;
		new GameObject("water").AddComponent<Renderer>().gameObject.AddComponent<WaterAnim>();
	}
}
