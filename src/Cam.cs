/*
 * Makes the camera follow the pirate object, easing 5% of the way toward a target each frame. When
 * zoomed, it sits just off the pirate; otherwise it stays at height 5.5 and moves further along x
 * as the pirate's x grows.
 */
using UnityEngine;

public class Cam : MonoBehaviour
{

	public GameObject kaloz;
	public bool zoomed=false;

	private void Start()
	{
	}

	private void Update()
	{

		if(zoomed) {
			transform.LookAt(kaloz.transform.position);
			transform.position=Vector3.Slerp(transform.position,kaloz.transform.position+new Vector3(1,2,0),0.05F);
		}
		else {
			transform.LookAt(new Vector3(kaloz.transform.position.x/2,0,kaloz.transform.position.z));
			float xCam=1;
			// Example: a pirate at x 3 puts the camera target at x 4; at x 0 or below it stays at
			// 1.
			if(kaloz.transform.position.x>0) xCam=1+kaloz.transform.position.x;
			transform.position=Vector3.Slerp(transform.position,new Vector3(xCam,5.5F,kaloz.transform.position.z),0.05F);

		}

	}
}
