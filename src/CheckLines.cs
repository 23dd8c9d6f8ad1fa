using System;
using UnityEngine;

[Serializable]
public class CheckLines : MonoBehaviour
{
	public Transform targetHole;

	public CheckLines()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// Draws debug rays towards targetHole from the ball centre and from 0.5 units to either
		// side, roughly the width of a ball.
		Vector3 direction = (Vector3)(((Vector3)targetHole.position - (Vector3)transform.position).normalized);
		RaycastHit hit = default(RaycastHit);
		if ((bool)Physics.Raycast((Vector3)transform.position, (Vector3)direction, out hit, (float)100))
		{
			// A line is drawn only when the first collider hit within 100 units is tagged Hole.
			if (hit.collider.tag == "Hole")
			{
				Debug.DrawLine((Vector3)transform.position, (Vector3)hit.point, (Color)Color.red);
			}
		}
		// Horizontal side vector; it is zero if direction points straight up or down.
		Vector3 rightVector = Vector3.Cross((Vector3)direction, (Vector3)Vector3.up);
		Vector3 rayPosition = transform.position + (Vector3)(Vector3)rightVector * 0.5f;
		if ((bool)Physics.Raycast((Vector3)rayPosition, (Vector3)direction, out hit, (float)100))
		{
			if (hit.collider.tag == "Hole")
			{
				Debug.DrawLine((Vector3)rayPosition, (Vector3)hit.point, (Color)Color.red);
			}
		}
		rayPosition = transform.position + (Vector3)(-(Vector3)rightVector) * 0.5f;
		if ((bool)Physics.Raycast((Vector3)rayPosition, (Vector3)direction, out hit, (float)100))
		{
			if (hit.collider.tag == "Hole")
			{
				Debug.DrawLine((Vector3)rayPosition, (Vector3)hit.point, (Color)Color.red);
			}
		}
	}
}
