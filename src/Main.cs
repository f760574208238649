/*
 * Runs one match's timer and score, starting the clock right away in Start. Update counts gameTime
 * down from GameLength in whole real-time seconds and reports the score to mobilecomm at least
 * every 5 seconds and on every score change. The match ends when time runs out or no chests
 * remain.
 */
using UnityEngine;

public class Main : MonoBehaviour
{

	public int gameTime;
	public int GameLength;
	public string oppScores="0";
	public float lastsent;
	public bool isStarted;
	private float startTime;
	public int scores;
	public int chests=3;
	public bool finished;
	public bool ispff;
	public bool running;
	public bool isMobile;
	public ThirdPersonController controller;
	mobilecomm mobileComm;

	private void Start()
	{
		mobileComm = (mobilecomm)GameObject.Find("Take5").GetComponent("mobilecomm");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		lastsent=GameLength;
		this.gameTime = this.GameLength;
		StartGame();
	}

	private void Update()
	{

		controller.isStarted = this.isStarted;
		if (isStarted)
		{
			// Uses real time, so setting timeScale to 0 does not stop this countdown.
			this.gameTime = this.GameLength - (int)(Time.realtimeSinceStartup - this.startTime);	
			
			// Example: with lastsent at 60, a report goes out when gameTime drops to 54, and
			// lastsent becomes 54.
			if (this.gameTime < lastsent-5) {
				mobileComm.sendReport(scores,GameLength - this.gameTime);
				lastsent=gameTime;
			}

			if (this.gameTime <= 0)
			{
				GameOver();
				// Clearing isStarted makes GameOver run only once.
				isStarted = false;
			}
			else if (chests<=0)
			{
				GameOver();
				isStarted = false;
			}
		}
	}

	public void StartGame()
	{
		StartTimer();
		isStarted = true;
	}

	public void StartTimer()
	{
		startTime = Time.realtimeSinceStartup;
	}
	
	public void addScore(int score) {
		this.scores+=score;
		// Negative scores may be added, but the total is floored at zero.
		if(scores<0) scores=0;
		mobileComm.sendReport(scores,GameLength - this.gameTime);
	}
	public void GameOver()
	{
		controller.isControllable = false;
		mobileComm.gameOver(this.scores,this.GameLength - this.gameTime);
	}
}
