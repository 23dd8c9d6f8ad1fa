/*
 * Updates ai.AllBallStop every frame from the speeds of the listed balls.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckVelocity : MonoBehaviour
{
	public AI ai;

	public GameObject[] allballs;

	public CheckVelocity()
	{
	}

	public virtual void Update()
	{
		foreach (GameObject ball in allballs)
		{
			if (ball.rigidbody.velocity.magnitude > 0.1f)
			{
				ai.AllBallStop = false;
				break;
			}
			// Runs after each ball slower than 0.1; the first fast ball sets the flag to false and
			// breaks out of the loop, and an empty array leaves the flag unchanged.
			ai.AllBallStop = true;
		}
	}
}
