/*
 * Pushes the object along one grid axis when the hero comes within 0.6. The larger horizontal
 * component of the hero-to-object direction picks the axis. The target is the hero's coordinate
 * plus that component, rounded to a whole unit, and the object eases 10% toward it each frame.
 */
using UnityEngine;

public class kmoveable : MonoBehaviour
{
	public GameObject hos;
	public float distance;
	Vector3 fwd;
	public AnimationClip walk;
	public AnimationClip push;
	ThirdPersonController cont;
	
	void Start()
	{
		cont = (ThirdPersonController)hos.GetComponent("ThirdPersonController");
	}
	
	void Update ()
	{
		if(Vector3.Distance(transform.position, hos.transform.position) < 0.6f)
		{
			Vector3 direction = (transform.position - hos.transform.position);
			direction.Normalize();
			direction.y = 0;
			
			//handling
			if (Mathf.Abs(direction.x) > Mathf.Abs(direction.z))
			{
				direction.z = 0;
				
				fwd = new Vector3 ( Mathf.Round(hos.transform.position.x + direction.x * 1) ,  0, transform.position.z);
			}
			// When both components are equal, neither branch runs and the previous target is
			// reused.
			if (Mathf.Abs(direction.z) > Mathf.Abs(direction.x))
			{
				direction.x = 0;
				
				fwd = new Vector3 (transform.position.x,  0,  Mathf.Round(hos.transform.position.z + direction.z*1));
			}

			transform.position = Vector3.Lerp(transform.position, fwd, 0.1F);
		}
	}
	
	
}
