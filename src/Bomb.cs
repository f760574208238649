/*
 * When a chest touches this bomb, it shows the explosion object, hides the spark and destroys the
 * chest. It also hides the bomb, turns off its collider and lowers Main's remaining chest count by
 * one.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

	public GameObject bumm;
	public GameObject szikra;
	private Main gameData;
	void Start () {
		gameData =(Main)GameObject.Find("GameControll").GetComponent("Main");
	}
	
	void Update () {

	}
	
	void OnCollisionEnter(Collision coll)
	{
		// Chests are recognised only by these exact object names.
		if (coll.collider.name =="kincseslada1" || coll.collider.name == "kincseslada2" || coll.collider.name =="kincseslada3") {
			bumm.active = true;
			szikra.active = false;
			
			Destroy(coll.collider.gameObject);
			renderer.enabled = false;
			collider.enabled = false;
			
			audio.Play();
			gameData.chests-=1;

		}
	}
}
