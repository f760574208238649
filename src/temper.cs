using UnityEngine;

public class temper : MonoBehaviour {

public int tempMessage;

void Awake(){
	DontDestroyOnLoad(gameObject);
}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
