/*
 * Turns the first touch into an on-screen joystick. Drag deltas add up to an offset, each axis is
 * clamped to two units, the offset resets when the touch ends, and it is published as xaxis and
 * yaxis. OnGUI draws the knob shifted by the offset, with y inverted for GUI coordinates.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{

	public Texture inner;
	public Texture outer;
	public float xaxis;
	public float yaxis;
	private Vector2 move;
	/// <summary>
	/// Integer division: on a 720-pixel-tall screen the unit is 48, so each axis is clamped to ±96.
	/// </summary>
	private float egyseg = Screen.height / 15;

	private void Start()
	{
	}

	private void Update()
	{
		
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				move += Input.GetTouch(0).deltaPosition;
			}
		
		}

		// érintése vége
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				move = new Vector2(0, 0);
			}
		}
		if (move.x > egyseg * 2)
		{
			move.x = egyseg * 2;
		}
		
		if (move.x < egyseg * -2)
		{
			move.x = egyseg * -2;
		}
		
		if (move.y > egyseg * 2)
		{
			move.y = egyseg * 2;
		}
		
		if (move.y < egyseg * -2)
		{
			move.y = egyseg * -2;
		}
		this.xaxis = this.move.x;
		this.yaxis = this.move.y;
	}

	private void OnGUI()
	{
		GUI.DrawTexture(new Rect((Screen.width - (egyseg * 5)), (Screen.height - (egyseg * 5)), egyseg * 4, egyseg * 4), this.outer);
		GUI.depth = 0;
		GUI.DrawTexture(new Rect((Screen.width - (egyseg * 5)) + this.move.x, (Screen.height - (egyseg * 5)) - this.move.y, egyseg * 4, egyseg * 4), this.inner);
	}
}
