/*
 * The hero's controller. While the match is started and the hero is controllable, it moves the
 * hero a fixed step each frame in the direction of the input: the on-screen joystick when one is
 * set, else the Horizontal and Vertical axes. Input right is +z and input up is -x, as the camera
 * looks at the scene. It cross-fades to walkAnimation while moving and to Idle when not.
 */
using UnityEngine;

public class ThirdPersonController : MonoBehaviour
{
	public AnimationClip walkAnimation;
	public bool isControllable = true;
	public bool isStarted;
	public Joystick joystick;
	private float speed = 0.012F;

	private void Update()
	{
		Vector3 direction = joystick != null ? new Vector3(-joystick.yaxis, 0, joystick.xaxis) : new Vector3(-Input.GetAxis("Vertical"), 0, Input.GetAxis("Horizontal"));

		if (isStarted && isControllable && direction.magnitude > 0)
		{
			transform.position += direction.normalized * speed;
			animation.CrossFade(walkAnimation.name);
		}
		else
		{
			animation.CrossFade("Idle");
		}
	}
}
