/*
 * Owns the match overlays and has one method per screen that turns the others off. It survives
 * scene loads and starts with everything hidden. The status poll calls these methods again on
 * every poll, so each one must be harmless to repeat.
 */
using UnityEngine;

public class GUI_handle : MonoBehaviour
{

	public GUITexture waiting;
	public GUITexture ready;
	public GUIText counter;
	public GUITexture gameover;
	// Szöveg, ha vége a játéknak.
	public GUITexture won;
	// Szöveg, ha nyertél a versenyben.
	public GUITexture lost;
	// Szöveg, ha vesztettél.
	public Press press;

	private void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		hideAll();
	}

	private void Start()
	{
	}

	public void showReady()
	{
		ready.active = true;
		gameover.active = false;
		counter.active = true;
		waiting.active = false;
		ready.enabled = true;
		counter.enabled = true;
		// The ready button is looked up on every call, but Press.StartTimer records its start time
		// only the first time, so repeated polls do not restart the countdown.
		press = (Press)GameObject.Find("readyButton").GetComponent("Press");
		press.StartTimer();

		won.active = false;
		lost.active = false;
	}

	public void showWaiting()
	{
		waiting.enabled = true;
		waiting.active = true;
		ready.active = false;
		counter.active = false;
		ready.enabled = false;
		counter.enabled = false;
		gameover.active = false;

		won.active = false;
		lost.active = false;
	}

	/// <summary>
	/// Only the enabled flags of ready and counter are cleared here; the other overlays have their
	/// active flags cleared.
	/// </summary>
	public void hideAll()
	{
		waiting.active = false;
		ready.enabled = false;
		counter.enabled = false;
		gameover.active = false;

		won.active = false;
		lost.active = false;
	}

	public void showGameOver()
	{
		waiting.active = false;
		ready.enabled = false;
		counter.enabled = false;
		gameover.enabled = true;
		gameover.active = true;
	}

	public void showWon()
	{
		// The guard keeps the win sound from restarting on each poll while the WON status lasts.
		if (!won.active)
		{
			waiting.active = false;
			ready.enabled = false;
			counter.enabled = false;
			won.enabled = true;
			gameover.active = false;
			won.active = true;
			won.audio.Play();
		}
	}

	public void showLost()
	{
		waiting.active = false;
		ready.enabled = false;
		counter.enabled = false;
		gameover.active = false;
		lost.enabled = true;
		lost.active = true;
	}
}
