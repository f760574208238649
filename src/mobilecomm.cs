/*
 * Bridges the Android host activity and a Take5 match connection to the game's scenes. Start asks
 * the host whether a game center is installed and shows the matching buttons. setdatas then
 * receives a pipe-separated session string and either enters the local "pff" mode or opens a Take5
 * connection whose notifications drive ShowNotification. That handler requests a seed once play
 * starts, loads a level chosen from the seed, passes opponent scores into the Main component and
 * shows win or loss screens. Ending paths set quiting, which Update turns into a scene reset or an
 * activity exit after a frame delay.
 */
using UnityEngine;
using System.Collections;
using Comm;

public class mobilecomm : MonoBehaviour {
	/// <summary>
	/// Notification type codes compared against NotificationEventArgs.type in ShowNotification;
	/// CONNECTED, GAME_OVER, ERROR and INSTANT_LOST have no case there.
	/// </summary>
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
	
	public const int DATA = 15;
	
	public Take5 take5;
	
	
	private string prevLog = string.Empty;
	private int round;
	private int state;
	private Main gameData;
	public GUI_handle gui_handle;
	
	public string playersStream;
	
	string flashId;
	string loginsession_id;
	string processId;
	string baseConnectionIp;
	string baseConnectionPort;
	string userId;
	string preRegId;
	string gameEngineId;
	string gameEngineCommonName;
	string affiliate_id;
	string tournamentId;
	public bool ispff;
	
	
	/// <summary>
	/// Set by WaitThenExit or by a successful game center request; Update counts frames while it is
	/// true.
	/// </summary>
	bool quiting;
	int quitcounter;
	
	temper temp;
	
	bool gamestarted;
	
	/// <summary>
	/// Stays empty until the first SEED notification, so later seeds never reload a level.
	/// </summary>
	string seedString = string.Empty;
	
	
	public GUITexture gc;
	public GUITexture demo;
	public string gamecenterUrl = "http://take5.example/gamecenter_android.php";
	
	void Start(){
		gui_handle = (GUI_handle) GameObject.Find("Take5GUI").GetComponent("GUI_handle");
		temp = (temper) GameObject.Find("temper").GetComponent("temper");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        	AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		bool gamecenter = jo.Call<bool>("gameCenterInstalled");
			if(gamecenter){
				gc.active = false;
			}else{
				gc.active = true;
				demo.active = true;
			}
	}
	
	public void checkForPff(){
		// tempMessage lives on a temper object that survives scene loads, and setdatas sets it to
		// 1, so after a reload this replays pff mode with empty fields after pff.
		if(temp.tempMessage==1){
			Debug.Log(temp.tempMessage);
			setdatas("pff||||||||||||||||||||||||||||||");
			gamestarted = false;
			gui_handle.hideAll();
			demo.active = true;
					
		}
	}
	
	void Update(){
		
		if(quiting){
			quitcounter++;
				// Waits 201 frames so the win, loss or game over screen stays visible; pff mode
				// reloads the reset scene, otherwise the host activity is closed.
				if(quitcounter>200){
					if (ispff){
						Application.LoadLevel("reset");
						quiting = false;
						quitcounter = 0;
					}else{
						exit();
					}
				}
		
		}
		
				if (Input.GetKey(KeyCode.Escape)) {
            exit();
        }
	}
	
	public void setdatas(string message){
	
		
		// Needs at least ten pipe-separated fields, or the indexing below throws.
		string[] pieces = message.Split('|');
		
		loginsession_id=pieces[0];
		processId=pieces[1];
		baseConnectionIp=pieces[2];
		baseConnectionPort=pieces[3];
		userId=pieces[4];
		preRegId=pieces[5];
		gameEngineId=pieces[6];
		gameEngineCommonName=pieces[7];
		affiliate_id=pieces[8];
		tournamentId=pieces[9];
		
		temp.tempMessage=1;
		
		if(loginsession_id.Equals("pff")){
			if(!gamestarted){
				gamestarted = true;
				gui_handle.hideAll();
				demo.active = true;
				ispff = true;
			}
		}else{
			gui_handle.showWaiting();
			
		// baseConnectionPort must be numeric, or int.Parse throws.
		take5 = new Take5(baseConnectionIp, int.Parse(baseConnectionPort), userId, preRegId, gameEngineId, gameEngineCommonName, processId, affiliate_id, loginsession_id, tournamentId, 5000);
		take5.Notification += new Take5.NotificationEventHandler(ShowNotification);
		demo.active = false;
		}
	}
	
	private void ShowNotification(object sender, NotificationEventArgs e)
    {
		Debug.Log(e.type + " " + e.data);
		switch(e.type){
	
			case PLAYING:
			// Only the first PLAYING notification requests a seed through getLevel.
			if(!gamestarted){
				getLevel();
				gamestarted = true;
				}
				gui_handle.hideAll();
			Debug.Log("PLAYING");
			break;
	
			case SHOWING_READY:
			gui_handle.showReady();
			if(gameData == null || !gameData.finished){
			Debug.Log("SHOWING READY!");
			}
			break;
	
			case WAITING_FOR_OPPONENT:
			gui_handle.showWaiting();
			Debug.Log("WAITING FOR OPPONENT!");
			break;
			
			case LOST:
			gui_handle.showLost();
			// Closes the connection before the delayed exit started by WaitThenExit.
			take5.closeSocket();
			Debug.Log("LOST");
			WaitThenExit();
			break;
			
			case WON:
			gui_handle.showWon();
			take5.closeSocket();
			Debug.Log("WON");
			WaitThenExit();
			break;
			
			case DATA:
			gameData = (Main) GameObject.Find("GameControll").GetComponent("Main");
			gameData.oppScores = take5.opponentscore;
			
			Debug.Log("OPPONENT SCORE:"+take5.opponentscore);
			break;
	
			case 16:
			gui_handle.showLost();
			if(gameData != null){
				gameData.finished = true;
				gameData.running = false;
			}
			// Freezes all time-scaled updates in the current scene.
			Time.timeScale = 0;
			break;
	
			case 17:
			Debug.Log(take5.Log);
			break;
			
			case SEED:
			
			if(seedString.Equals(string.Empty)){
				seedString = take5.seedstring;
				loadLevel(seedString);
				Debug.Log("SEED:"+seedString);
			}
			
			break;
		}
	}
	
	
	void WaitThenExit(){
		quiting = true;
	}
	
	
	/////BUTTONS///////
	public void ReadyPress(){
		take5.readyOk();
	}
	public void sendReport(int score, int time){
		if(!ispff){
		take5.sendReport(score, time);
			Debug.Log(take5.Log);
		}
	}
	public void gameOver(int score, int time){
		if(!ispff){
		take5.GameOver(score, time);
		}else{
			WaitThenExit();
		}
		gui_handle.showGameOver();
	}
	
	public void getLevel(){
		take5.GetRandomSeed(1);
	}
	
	public void exit(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("exit");
	}
	
	public void openURL(){
		getUrl();
		
		
		}
	
	void getUrl(){
		WWW www = new WWW(gamecenterUrl);
        StartCoroutine(WaitForRequest(www));
	}
	
	IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
        if(!quiting){
            Application.OpenURL(www.text);
			quiting = true;
			}
        }
        else
        {
            Debug.Log("WWW Error: "+ www.error);
        }    
    }
	
	public void loadLevel(string level){
		// Maps the seed to a level in steps of 64: seed 130 gives 130/64 = 2.03, rounded to 2, so
		// Level3; seed 254 gives 3.97, rounded to 4, which falls to the default Level1.
		int i = Mathf.RoundToInt(float.Parse(level)/64);
		string lvl;
		switch(i){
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
		gameData = (Main) GameObject.Find("GameControll").GetComponent("Main");
		
	}
	
}
