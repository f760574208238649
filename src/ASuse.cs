/*
 * Connects the game to the surrounding web page through ActionScript expressions. Start reads a
 * pipe-separated variable string once. After that, Update polls the page's status code about every
 * 26 frames and switches the shared GUI_handle overlays to match. A SEED status fetches the seed
 * and loads one of four scenes from it. The first PLAYING status hides the overlays, Main is then
 * looked up, and from then on each poll copies the opponent's score into Main.
 */
using System;
using UnityEngine;
using UnityEngine.Flash;

public class ASuse : MonoBehaviour {

	/// <summary>
	/// Status codes returned by the page's getStatus expression; Update switches on the polled
	/// value.
	/// </summary>
	private const int DISCONNECTED = 0;
	private const int CONNECTED = 1;
	private const int SHOWING_READY = 2;
	private const int WAITING_FOR_OPPONENT = 3;
	private const int PLAYING = 4;
	private const int GAME_OVER = 5;
	private const int WON = 6;
	private const int LOST = 7;
	private const int SEED = 8;
	private const int ERROR = 9;
	private const int INSTANT_LOST = 10;
	private const int SIT_OUT = 11;

	/// <summary>
	/// Throttles the page poll: it grows by one each frame, and the poll runs once it passes 25, so
	/// roughly every 26th frame.
	/// </summary>
	private int round = 0;
	
	private int state = 0;

	private Main gameData;

	public GUI_handle gui_handle;

	private string flashId;
	/// <summary>
	/// Set on the first PLAYING status so that the start notification and the overlay hiding happen
	/// once; nothing shown clears it.
	/// </summary>
	private bool gamestarted=false;
	private string seedString;
	private string sit_out_message;
	private string playersStream;

	void Start() {
		// Keeps this object alive through Application.LoadLevel, so polling continues after a
		// level scene replaces the current one.
		DontDestroyOnLoad(transform.gameObject);
		gui_handle = (GUI_handle)GameObject.Find("Take5GUI").GetComponent("GUI_handle");
		
		//GET EXTERNAL VARS
		
		string stage = ActionScript.Expression<string>("Take5.getVars()");
		// Fields are read by position, so a variable string with fewer than eight '|'-separated
		// parts throws IndexOutOfRangeException here in Start.
		string[] stages = stage.Split('|');
		string server = stages[0];
		string session = stages[1];
		string site = stages[2];
		string visualizer_url = stages[3];
		string theme_url = stages[4];
		string shell_url = stages[5];
		string free_play = stages[6];

		flashId = stages[7];

		var username = "Valnodex";
		var balance = "16";
		
		gui_handle = (GUI_handle)GameObject.Find("Take5GUI").GetComponent("GUI_handle");
		
		ON_LOADED("");
		ON_INITED("");
		ON_CONNECTED("");
	}
	
	
	void Update() {
		if(round>25) {
			state = ActionScript.Expression<int>("Take5.getStatus()");
			switch(state) {
			
			case DISCONNECTED:
				break;
			case PLAYING:
				if(!gamestarted) {
					getLevel();
					ON_GAME_START("");
					gamestarted=true;
					gui_handle.hideAll();
				}
				// Main is looked up only while PLAYING; until then gameData stays null and the
				// opponent-score copy below is skipped.
				if(gameData == null) {
					gameData = (Main)GameObject.Find("GameControll").GetComponent("Main");
				}
				break;
			case SHOWING_READY:
				gui_handle.showReady();
				break;
			case WAITING_FOR_OPPONENT:
				gui_handle.showWaiting();
				break;
			case LOST:
				gui_handle.showLost();
				Debug.Log("LOST");
				break;
			case WON:
				gui_handle.showWon();
				Debug.Log("WON");
				break;
			// Ends the match at once: Main, once looked up, is flagged finished and not running, and
			// timeScale 0 freezes scaled game time.
			case INSTANT_LOST:
				gui_handle.showLost();
				if(gameData != null) {
					gameData.finished = true;
					gameData.running = false;
				}
				Time.timeScale = 0;
				break;
			// Each poll that still sees SEED fetches the seed again and reloads the level chosen
			// from it.
			case SEED:
				seedString = ActionScript.Expression<string>("Take5.getSeed()");
				Debug.Log(seedString);
				loadLevel(seedString); //GO ON PLAY!
				break;
			case SIT_OUT:
				break;
			}
			
			if(gameData!= null) {
				playersStream = ActionScript.Expression<string>("Take5.getPlayers()");
				string[] players = playersStream.Split('|');
				// The opponent score is field index 2 of the '|'-split players string, stored as
				// text, and only when at least three fields exist.
				if(players.Length>2) {
					gameData.oppScores = players[2];
				}
			}
			// Resetting to 0 makes the increment below bring round to 1, so the next poll waits
			// another 26 frames.
			round = 0;
		}
		round++;
	}
	
	/// <summary>
	/// Each ON_ handler checks whether ExternalInterface is available; if it is, the handler hands its
	/// message and arg to the page, else it logs a message.
	/// </summary>
	public void ON_LOADED(string arg) {
		bool available = ActionScript.Expression<bool>("ExternalInterface.available");
		
		if(available) {
			Notify("ON_LOADED", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}
	
	public void ON_INITED(string arg) {

		bool available = ActionScript.Expression<bool>("ExternalInterface.available");
		
		if(available) {
			Notify("ON_INITED", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}

	public void ON_CONNECTED(string arg) {

		bool available = ActionScript.Expression<bool>("ExternalInterface.available");

		if(available) {
			Notify("ON_CONNECTED", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}


	public void ON_DISCONNECTED(string arg) {
		bool available = ActionScript.Expression<bool>("ExternalInterface.available");

		if(available) {
			Notify("ON_DISCONNECTED", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}

	public void ON_RECONNECTED(string arg) {
		bool available = ActionScript.Expression<bool>("ExternalInterface.available");

		if(available) {
			Notify("ON_RECONNECTED", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}
	public void ON_BOUNTY(string arg) {
		// Wraps the argument as JSON, e.g. 42 becomes {"opponentBounty":"42"}.
		arg = "{\"opponentBounty\":\"" + arg + "\"}";

		bool available = ActionScript.Expression<bool>("ExternalInterface.available");

		if(available) {
			Notify("ON_BOUNTY", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}
	public void ON_READY(string arg) {

		bool available = ActionScript.Expression<bool>("ExternalInterface.available");

		if(available) {
			Notify("ON_READY", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}
	public void ON_GAME_START(string arg) {

		bool available = ActionScript.Expression<bool>("ExternalInterface.available");

		if(available) {
			Notify("ON_GAME_START", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}
	public void ON_GAME_END(string arg) {

		bool available = ActionScript.Expression<bool>("ExternalInterface.available");

		if(available) {
			Notify("ON_GAME_END", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}
	public void ON_RESULT(string arg) {

		bool available = ActionScript.Expression<bool>("ExternalInterface.available");

		if(available) {
			Notify("ON_RESULT", arg);
		} else {
			Debug.Log("ExternalInterface not available");
		}
	}
	
	// One ActionScript statement that calls the page's flashId function with the message and arg.
	private void Notify(string message, string arg) {
		ActionScript.Statement("ExternalInterface.call('" + flashId + "', '" + message + "', '" + arg + "')");
	}

	public void ReadyPress() {
		ON_READY("");
	}

	public void getLevel() {
		Debug.Log("GET SEED");

	}
	
	public void sendReport(int score, int time) {

	}
	
	/// <summary>
	/// Called at match end: shows the game-over overlay, then raises the game-end notification.
	/// </summary>
	public void gameOver(int score, int time) {
		gui_handle.showGameOver();
		ON_GAME_END("");
	}
	/// <summary>
	/// Picks the scene by dividing the seed by 64 and rounding, e.g. seed 100 gives 1.5625, which
	/// rounds to 2 and loads Level3; rounded values outside 0 to 3 fall back to Level1, and
	/// float.Parse throws on non-numeric text.
	/// </summary>
	public void loadLevel(string level) {
		int index = (int)Mathf.Round(float.Parse(level)/64);
		string lvl;
		switch(index) {
		case 0:
			lvl = "Level1";
			break;
		case 1:
			lvl = "Level2";
			break;
		case 2:
			lvl = "Level3";
			break;
		case 3:
			lvl = "Level4";
			break;
		default:
			lvl = "Level1";
			break;
		}
		Application.LoadLevel(lvl);
	}
	
}
