/*
 * Sizes the game center and demo buttons from screen width and reacts to the first touch on them:
 * gc opens the game center page, and demo loads a random level from seeds 0 to 254 and hides both
 * buttons.
 */
using UnityEngine;

public class resize2 : MonoBehaviour {
	public GUITexture gc;
	public GUITexture demo;
	mobilecomm mobileComm;
	
	void Start(){
	gc.pixelInset = new Rect(0-(Screen.width*0.20f), 0, Screen.width*0.4f, Screen.width*0.1f);
	demo.pixelInset = new Rect(0-(Screen.width*0.20f), 0-(Screen.width*0.1f), Screen.width*0.4f, Screen.width*0.1f);
	mobileComm = (mobilecomm) GameObject.Find("Take5").GetComponent("mobilecomm");
	}
	
	void Update(){
		if(Input.touches.Length>0){
			if(gc.HitTest(Input.touches[0].position)&&gc.active){
				mobileComm.openURL();
				gc.active = false;
			}
			if(demo.HitTest(Input.touches[0].position)&&demo.active){
				mobileComm.loadLevel(Random.Range(0,255).ToString());
				gc.active = false;
				demo.active = false;
			}
		}
	}
	
}
