/*
 * Destroys the object once it falls below y -5 and lowers Main's chest count, so a lost chest
 * still counts toward the no-chests-left end of the match.
 */
using UnityEngine;

public class coinmaker : MonoBehaviour
{
	Main gameData;

	void Start () {
		gameData =(Main)GameObject.Find("GameControll").GetComponent("Main");
	}
	
	void Update ()
	{
		if (transform.position.y < -5) {
			Destroy(gameObject);
			gameData.chests-=1;
		}
	}
}
