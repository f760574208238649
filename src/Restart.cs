/*
 * On start, asks the mobilecomm component to run its checkForPff step.
 */
using UnityEngine;

public class Restart : MonoBehaviour
{

	private void Start()
	{
		mobilecomm asuse = (mobilecomm)GameObject.Find("Take5").GetComponent("mobilecomm");
		asuse.checkForPff();

		
	}

	private void Update()
	{
	}
}
