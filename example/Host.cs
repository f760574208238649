/*
 * The host: does the part of Unity's Android player and of the game's Android activity. It builds
 * the scenes in code, answers the activity's calls, sends setdatas, runs frames at about 50 a
 * second and turns each line typed on its input into input for the next frames.
 *   dotnet run --project example -- pff [HOST PORT]              free play
 *   dotnet run --project example -- HOST PORT USER [TOURNAMENT]  a match on a Take5 server
 * HOST PORT is the Take5 server, whose page the gamecenter button fetches.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

// The Android activity, as the scripts reach it through AndroidJavaClass.
public class Activity
{
	public bool gameCenter, exited;
	public bool gameCenterInstalled() => gameCenter;
	public void exit() => exited = true;
}

public static class Host
{
	public static Activity activity;

	static void Main(string[] args)
	{
		Start(args);
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		for (int wait = 0; !activity.exited && !(wait == 0 && lines.IsCompleted); Thread.Sleep(20))
		{
			if (wait > 0) wait--;
			else if (lines.TryTake(out var line))
				try { wait = Command(line); }
				catch (Exception e) { Console.WriteLine(line + ": " + e.Message); }
			Engine.Frame();
			Input.keys.Clear();
		}
	}

	// Builds the first scene, runs one frame and sends setdatas as the activity does.
	public static void Start(string[] args)
	{
		bool free = args[0] == "pff";
		string[] server = free ? args[1..] : args;
		activity = new Activity { gameCenter = !free };
		AndroidJavaClass.Register("com.unity3d.player.UnityPlayer", "currentActivity", activity);
		Application.sceneBuilder = Scenes.Build;
		Scenes.First();
		var comm = (mobilecomm)GameObject.Find("Take5").GetComponent("mobilecomm");
		if (server.Length > 1) comm.gamecenterUrl = $"http://{server[0]}:{server[1]}/gamecenter_android.php";
		Engine.Frame();
		string tournament = args.Length > 3 ? args[3] : "1";
		comm.gameObject.SendMessage("setdatas", free ? "pff|||||||||" : $"session-{args[2]}|1|{args[0]}|{args[1]}|{args[2]}|0|1|pirates|0|{tournament}");
	}

	// Applies one typed line; returns the frames to wait before the next one.
	public static int Command(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float Number(int i) => float.Parse(word[i], System.Globalization.CultureInfo.InvariantCulture);
		switch (word.FirstOrDefault())
		{
			case "touch":
				Input.touches = new[] { new Touch { position = new Vector2(Number(1), Number(2)), phase = TouchPhase.Began } };
				Input.mousePosition = Input.touches[0].position;
				Input.mouseDown = true;
				break;
			case "drag":
				Input.touches[0].deltaPosition = new Vector2(Number(1), Number(2));
				Input.touches[0].position += Input.touches[0].deltaPosition;
				Input.touches[0].phase = TouchPhase.Moved;
				Input.mousePosition = Input.touches[0].position;
				break;
			case "release":
				Input.touches[0].phase = TouchPhase.Ended;
				Input.mouseUp = true;
				break;
			case "axis":
				Input.axes["Horizontal"] = Number(1);
				Input.axes["Vertical"] = Number(2);
				break;
			case "key":
				Input.keys.Add(Enum.Parse<KeyCode>(word[1]));
				break;
			case "wait":
				return int.Parse(word[1]);
			case "show":
				foreach (var t in UnityEngine.Object.FindObjectsOfType<GUITexture>().Where(t => t.enabled))
					Console.WriteLine($"texture {t.name}: {t.texture?.name} {t.screenRect}");
				foreach (var t in UnityEngine.Object.FindObjectsOfType<GUIText>().Where(t => t.enabled))
					Console.WriteLine($"text {t.name}: \"{t.text}\" at {t.transform.position}");
				foreach (var drawn in GUI.list) Console.WriteLine("gui " + drawn);
				break;
			case "exit":
				activity.exit();
				break;
		}
		return 0;
	}
}
