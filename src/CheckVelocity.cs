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
		int index = 0;
		GameObject[] balls = allballs;
		
		// A ball faster than 0.1 sets AllBallStop false and ends the loop; an empty array leaves
		// the flag unchanged.
		for (int count = balls.Length; index < count; index++)
		{
			GameObject ball = balls[index];
			if (ball.rigidbody.velocity.magnitude > 0.1f)
			{
				ai.AllBallStop = false;
				break;
			}
			ai.AllBallStop = true;
		}
	}
}
