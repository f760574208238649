/*
 * Moves the pirate along its local z axis by 0.012 per frame when the horizontal input passes
 * ±0.2. It cross-fades to Push or walk depending on the push flag, and to Idle when there is no
 * input.
 */
using UnityEngine;

public class Kalozka : MonoBehaviour
{

	private bool left;
	private bool right;
	private bool up;
	private bool down;
	private bool run;
	public bool push;
	private float speed = 0.012F;    
	private string movement = "walk";
	
	private void Start()
	{
	}

	private void Update()
	{		
		if(push) {
			movement = "Push";
		} else {
			movement = "walk";
		}

		Vector3 direction = new Vector3(Input.GetAxis("Horizontal"),0,Input.GetAxis("Vertical"));

		// Any frame that finds the character below 0.07 lifts it to 0.075.
		if(transform.position.y<0.07f) transform.position = new Vector3(transform.position.x,0.075F,transform.position.z);

		if (direction.x >0.2) {
			animation.CrossFade(movement);
			rigidbody.transform.Translate(new Vector3(0,0,speed));
		}
		if (direction.x < -0.2) {
			animation.CrossFade(movement); 
			rigidbody.transform.Translate(new Vector3(0,0,-speed));
		}

		if(down) {
		}

		if (direction.magnitude == 0) {
			animation.CrossFade("Idle"); 
		}
	}
}
