/*
 * Snaps a pushable object to a whole-unit grid. Each frame it eases 10% toward targetPos. While
 * the hero is within distance, moveThis sets the target one unit further in the direction the
 * object last moved, rounded, with y at 0.
 */
using UnityEngine;

public class Stabilize : MonoBehaviour
{

	private Vector3 targetPos;
	private Vector3 prePos;
	private Vector3 difference;
	public float distance;
	public GameObject hos;

	private void Start()
	{
		this.prePos = transform.position;
		this.targetPos = this.prePos;
	}

	private void Update()
	{
		transform.position = Vector3.Lerp(transform.position, this.targetPos, 0.1F);
		if (Vector3.Distance(transform.position, hos.transform.position) < distance)
		{
			moveThis();
		}
	}

	private void moveThis()
	{
		// Later checks overwrite earlier ones, so a diagonal move such as (0.7, 0, 0.7) steps only
		// along z.
		this.difference = (transform.position - this.prePos).normalized;
		Debug.Log(this.difference);
		if (this.difference.x > 0)
		{
			this.targetPos = new Vector3(Mathf.Round(transform.position.x) + 1, 0, Mathf.Round(transform.position.z));
		}
		
		if (this.difference.x < 0)
		{
			this.targetPos = new Vector3(Mathf.Round(transform.position.x) - 1, 0, Mathf.Round(transform.position.z));
		}
		
		if (this.difference.z > 0)
		{
			this.targetPos = new Vector3(Mathf.Round(transform.position.x), 0, Mathf.Round(transform.position.z) + 1);
		}
		
		if (this.difference.z < 0)
		{
			this.targetPos = new Vector3(Mathf.Round(transform.position.x), 0, Mathf.Round(transform.position.z) - 1);
		}
		// Updating prePos here means the next call only sees movement made since this step.
		this.prePos = transform.position;
	}

	private void OnCollisionEnter(Collision coll)
	{
		this.moveThis();
	}
}
