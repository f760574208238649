/*
 * Keeps the attached object alive across scene loads.
 */
using UnityEngine;

public class Keep : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
