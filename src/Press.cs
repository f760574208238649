/*
 * Drives the ready button's 30-second countdown, which StartTimer starts only once. When the
 * countdown runs out, it swaps in the time-is-up image and ends the match with score 0. Clicking
 * the button hides it, stops the countdown and reports readiness.
 */
using UnityEngine;

public class Press : MonoBehaviour
{

	public mobilecomm mobileComm;
	public GUIText counter;
	private float tempTime;
	private bool isStarted = false;
	public GUITexture gameOver;
	public Texture timeIsUp;
	
	private void Start()
	{
		mobileComm = (mobilecomm)GameObject.Find("Take5").GetComponent("mobilecomm");
	}

	public void StartTimer()
	{
		if (!isStarted)
		{
			isStarted = true;
			tempTime = Time.realtimeSinceStartup;
		}
	}

	private void Update()
	{
		if (this.isStarted)
		{
			// Casting truncates toward zero, so "0 sec" shows until 31 seconds have passed; at
			// elapsed 30.5 the value is still 0.
			int gameTime = (int)(30 - (Time.realtimeSinceStartup - this.tempTime));

			if (gameTime > -1)
			{	
				counter.text = gameTime.ToString() + " sec";
			}
			else {
				gameOver.texture = timeIsUp;
				active = false;
				counter.enabled = false;
				mobileComm.gui_handle.showGameOver();
				mobileComm.gameOver(0,0);
			}
		}
	}

	private void OnMouseDown()
	{
		active = false;
		counter.enabled = false;
		isStarted = false;
		mobileComm.ReadyPress();
	}
}
