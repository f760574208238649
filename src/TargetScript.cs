/*
 * Marks one drop spot on the ship. Until the spot is filled, it checks each frame the three chests
 * found by name in Start. A chest within 0.5 loses its rigidbody, is moved onto the spot, parented
 * to the ship, rotated and has its stars shown. The spot's texture changes to ok, and Main gets
 * points and one fewer chest.
 */
using UnityEngine;

public class TargetScript : MonoBehaviour {

	/// <summary>
	/// Set after a placement; from the next frame on, this spot ignores every chest.
	/// </summary>
	bool inPlace = false;
	Main gameData;
	public Texture ok;
	/// <summary>
	/// Found once in Start; Unity's overloaded null check makes a destroyed chest compare equal to
	/// null, so it is skipped.
	/// </summary>
	GameObject kincseslada1;
	GameObject kincseslada2;
	GameObject kincseslada3;
	
	void Start()
	{
		gameData = (Main)GameObject.Find("GameControll").GetComponent("Main");

		kincseslada1 = GameObject.Find("kincseslada1");
		kincseslada2 = GameObject.Find("kincseslada2");
		kincseslada3 = GameObject.Find("kincseslada3");

	}
	
	void Update () 
	{
		if (inPlace==false)
		{
			if (kincseslada1!=null){
					if (Vector3.Distance(kincseslada1.transform.position,transform.position)<0.5)
					{
					Destroy(kincseslada1.rigidbody);
					kincseslada1.transform.position = transform.position;
					kincseslada1.transform.Translate(transform.position - kincseslada1.transform.position);
					kincseslada1.transform.parent = GameObject.Find("ship").transform;
					kincseslada1.transform.localRotation = new Quaternion(-90,0,0,90);
					inPlace=true;
						GameObject st = kincseslada1.transform.FindChild("stars").gameObject;
						st.active=true;
						// Points are 500 minus the seconds elapsed, e.g. GameLength 120 and
						// gameTime 90 give 500 - 30 = 470.
						gameData.addScore(500 - (gameData.GameLength - gameData.gameTime));
						gameData.chests-=1;
						this.audio.Play();
						this.renderer.material.mainTexture = ok;
	
					}
				}
			if (kincseslada2!=null){
				if (Vector3.Distance(kincseslada2.transform.position,transform.position)<0.5)
				{
					Destroy(kincseslada2.rigidbody);
					kincseslada2.transform.position = transform.position;
					kincseslada2.transform.Translate(transform.position - kincseslada2.transform.position);
					kincseslada2.transform.parent = GameObject.Find("ship").transform;
					kincseslada2.transform.localRotation = new Quaternion(-90,0,0,90);
					inPlace=true;
					GameObject st = kincseslada2.transform.FindChild("stars").gameObject;
					st.active=true;
					gameData.addScore(500 - (gameData.GameLength - gameData.gameTime));
					gameData.chests-=1;
					this.audio.Play();
					this.renderer.material.mainTexture = ok;
					
				}
			}
			if (kincseslada3!=null){
				if (Vector3.Distance(kincseslada3.transform.position,transform.position)<0.5)
				{
					Destroy(kincseslada3.rigidbody);
					kincseslada3.transform.position = transform.position;
					kincseslada3.transform.Translate(transform.position - kincseslada3.transform.position);
					kincseslada3.transform.parent = GameObject.Find("ship").transform;
					kincseslada3.transform.localRotation = new Quaternion(-90,0,0,90);
					inPlace=true;
					GameObject st = kincseslada3.transform.FindChild("stars").gameObject;
					st.active=true;
					gameData.addScore(500 - (gameData.GameLength - gameData.gameTime));
					gameData.chests-=1;
					this.audio.Play();
					this.renderer.material.mainTexture = ok;
					
				}
			}

		}
   }
}
