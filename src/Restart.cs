/*
 * On start, asks the mobilecomm component to run its checkForPff step.
 */
using UnityEngine;

public class Restart : MonoBehaviour
{

	private void Start()
	{
		mobilecomm mobileComm = (mobilecomm)GameObject.Find("Take5").GetComponent("mobilecomm");
		mobileComm.checkForPff();

		
	}

	private void Update()
	{
	}
}
