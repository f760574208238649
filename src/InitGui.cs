/*
 * Draws the banner with a margin of one fifteenth of the screen height on every side.
 */
using UnityEngine;

public class InitGui : MonoBehaviour
{

	public Texture banner;
	// Belépő banner a játék elején.
	private float egyseg = Screen.height / 15;

	private void OnGUI()
	{
		GUI.DrawTexture(new Rect(egyseg, egyseg, Screen.width - (egyseg * 2), Screen.height - (egyseg * 2)), banner);
	}
}
