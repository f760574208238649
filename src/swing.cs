using UnityEngine;

public class swing : MonoBehaviour {
	private float rot;
	
	
	// Use this for initialization
	void Start () {
	
		
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		transform.rotation = new Quaternion(0,0,Mathf.Sin(Time.fixedTime/3)/25,1);
	}
}
