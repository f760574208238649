/*
 * Draws the in-match HUD, sized in units of one fifteenth of the screen height. It shows the time
 * at top right, the zoom icon at top left, the player's score at bottom left and the opponent's
 * score at bottom right. The opponent's score shifts left when Main reports a mobile device. A
 * mouse release on the zoom icon toggles the camera's zoom.
 */
using UnityEngine;

public class TheGui : MonoBehaviour
{
	public GUIStyle Style;
	public Main gameData;
	public Texture zoom;
	public Texture clock;
	public Texture point;
	public Texture oppscores;
	public Cam cam;

	private float egyseg = Screen.height / 15;

	private void Start()
	{
		// The font size equals the unit, so text is one icon height tall.
		this.Style.fontSize = (int)egyseg;
	}

	private void OnGUI()
	{
		this.points();
	}
	
	public void points()
	{
		// Alignment lives on the shared style and is left at MiddleRight after each pass, so it is
		// reset here first.
		Style.alignment = TextAnchor.MiddleLeft;	
		
		// idő
		GUI.Label(new Rect((Screen.width - egyseg * 3 + egyseg  / 2), egyseg, egyseg * 2, egyseg),  " " + gameData.gameTime, Style);
		GUI.DrawTexture(new Rect(Screen.width - egyseg*4 + egyseg / 2, egyseg , egyseg , egyseg ),clock);		

		// rákattintani a zoom in zoom outhoz
		GUI.DrawTexture(new Rect(egyseg, egyseg , egyseg , egyseg ),zoom);		
		
		// saját pontok
		GUI.Label(new Rect((egyseg * 2.2F), Screen.height - egyseg * 1.5F, egyseg * 3, egyseg),  "" + gameData.scores, Style);
		GUI.DrawTexture(new Rect(egyseg, Screen.height - (egyseg * 1.5F), egyseg , egyseg ),point);
		
		Style.alignment = TextAnchor.MiddleRight;

		if (this.gameData.isMobile)
		{
			// ellenfél bounty
			GUI.Label(new Rect((Screen.width - egyseg * 9.2F), Screen.height - egyseg * 1.5F, egyseg * 3, egyseg),  "" + gameData.oppScores, Style);
			GUI.DrawTexture(new Rect(Screen.width - egyseg * 6, Screen.height - (egyseg * 1.5F), egyseg , egyseg ),oppscores);
		} else {
			// ellenfél bounty
			GUI.Label(new Rect((Screen.width - egyseg * 5.2F), Screen.height - egyseg * 1.5F, egyseg * 3, egyseg),  "" + gameData.oppScores, Style);
			GUI.DrawTexture(new Rect(Screen.width - egyseg * 2, Screen.height - (egyseg * 1.5F), egyseg , egyseg ),oppscores);
		}
	}
	
	private void Update()
	{
		if (Input.GetMouseButtonUp (0)) {
			// Input.mousePosition counts y from the bottom, so the icon drawn at (egyseg, egyseg)
			// spans y from height minus two units to height minus one unit.
			if (Input.mousePosition.x>egyseg)
			if (Input.mousePosition.y<Screen.height-egyseg)
			if (Input.mousePosition.x<egyseg*2)
			if (Input.mousePosition.y>Screen.height-egyseg*2)
			{
		
					if (cam.zoomed==true)
				{
					cam.zoomed=false;
				}
				else
				{
					cam.zoomed=true;
				}
				}
			}
		}

}
