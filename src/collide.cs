/*
 * Moves this object onto the pirate's position every physics step.
 */
using UnityEngine;

public class collide : MonoBehaviour
{
	public GameObject kaloz;

	void Start () {
	
	}
	
	void FixedUpdate ()
	{
		transform.position = kaloz.transform.position;
	}
}
