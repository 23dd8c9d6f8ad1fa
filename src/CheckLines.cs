/*
 * Each frame, casts three rays toward targetHole: one from the object's centre and one offset 0.5
 * units to each side. Debug.DrawLine draws a red line for each ray whose first hit within 100
 * units is tagged "Hole". These lines appear only in the editor.
 */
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
		Vector3 direction = (targetHole.position - transform.position).normalized;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, direction, out hit, 100))
		{
			if (hit.collider.tag == "Hole")
			{
				Debug.DrawLine(transform.position, hit.point, Color.red);
			}
		}
		// The cross product with world up gives a horizontal vector perpendicular to the aim,
		// which is used to offset the side rays.
		Vector3 rightVector = Vector3.Cross(direction, Vector3.up);
		Vector3 rayPosition = transform.position + rightVector * 0.5f;
		if (Physics.Raycast(rayPosition, direction, out hit, 100))
		{
			if (hit.collider.tag == "Hole")
			{
				Debug.DrawLine(rayPosition, hit.point, Color.red);
			}
		}
		rayPosition = transform.position - rightVector * 0.5f;
		if (Physics.Raycast(rayPosition, direction, out hit, 100))
		{
			if (hit.collider.tag == "Hole")
			{
				Debug.DrawLine(rayPosition, hit.point, Color.red);
			}
		}
	}
}
