/*
 * Animates water by cycling through 50 textures loaded from Resources as W1 to W50. It advances
 * one frame every second FixedUpdate and wraps back to the first.
 */
using UnityEngine;

public class WaterAnim : MonoBehaviour
{

	public Texture[] ts;
	private int aktFrame;
	// Aktuális képkocka.
	private int round;

	private void Start()
	{
		ts = new Texture[50];

		for (int i = 0; i < ts.Length; i++) {
			ts[i] = Resources.Load("W" + (i + 1)) as Texture;
		}
	}

	private void FixedUpdate()
	{
		if (round == 1)
		{
			gameObject.renderer.material.mainTexture = ts[aktFrame];
			aktFrame++;
			
			if (aktFrame > ts.Length-1)
			{
				aktFrame = 0;
			}
			round=0;
		}
		else {
			round++;
		}
	}
}
