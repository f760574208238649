/*
 * Switches the walk animation of the ThirdPersonController on hos to the push clip whenever this
 * object is closer than distance, and back to walk otherwise.
 */
using UnityEngine;

public class near : MonoBehaviour {
	public GameObject hos;
	public float distance;
	public AnimationClip walk;
	public AnimationClip push;
	
	
	private ThirdPersonController cont;
	
	
	// Use this for initialization
	void Start () {
		cont = (ThirdPersonController) hos.GetComponent("ThirdPersonController");
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Vector3.Distance(  transform.position,hos.transform.position) < distance){ 
			cont.walkAnimation = push;
			Debug.Log("COLL");
		}else{
			cont.walkAnimation = walk;
		}
		
	}
}
