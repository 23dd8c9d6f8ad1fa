/*
 * Animates an AI cue stick through one shot, driven frame by frame in Update by flags that other
 * scripts set. Once stickMove is on, the stick glides to targetPosition and then swings back and
 * forth twice. After the swings it snaps onto the white ball's surface, applies the shot velocity
 * and notifies GameControl. Finally it resets its own state and sets forceapply, which stops all
 * further motion until that flag is cleared.
 */
using System;
using UnityEngine;

[Serializable]
public class AIStick : MonoBehaviour
{
	public bool stickMove = false;

	public Vector3 targetPosition;

	private Vector3 targetPosition2;

	private Vector3 targetPosition3;

	private Vector3 finaltargetPosition;

	private bool forward = false;

	private bool shake = false;

	private int movdist = 0;

	private int movingTime = 0;

	public GameObject wball;

	public AI AiScript;

	public bool forceapply;

	public GameControl gamecontrol;

	public AudioClip stickHit;

	private Transform userCamera;

	public AIStick()
	{
	}

	public virtual void Start()
	{
		userCamera = GameObject.Find("userCamera").transform;
	}

	public virtual void Update()
	{
		if (!forceapply)
		{
			if (stickMove)
			{
				if (!shake)
				{
					transform.position = Vector3.MoveTowards(transform.position, targetPosition, 0.1f);
					// Each vector component is checked separately because MoveTowards only lands
					// exactly on the target after enough steps; on arrival the swing begins, with
					// the first swing point 2 units along the stick's forward.
					if (Mathf.Approximately(this.transform.position.x, targetPosition.x)) if (Mathf.Approximately(this.transform.position.y, targetPosition.y)) if (Mathf.Approximately(this.transform.position.z, targetPosition.z))
							{
								shake = true;
								targetPosition2 = transform.position + transform.forward * 2;
							}
				}
				if (shake && movingTime <= 4)
				{
					// Counts frames since the swing began; nothing moves until more than 50 frames
					// have passed, which gives a pause before the stroke.
					movdist++;
					if (Mathf.Approximately(this.transform.position.x, targetPosition2.x)) if (Mathf.Approximately(this.transform.position.y, targetPosition2.y)) if (Mathf.Approximately(this.transform.position.z, targetPosition2.z) && !forward)
								{
									// targetPosition3 is 2 units back from targetPosition2, which
									// is the original resting point, so the swing runs between the
									// resting point and a point 2 units ahead.
									targetPosition3 = transform.position - transform.forward * 2;
									forward = true;
									movingTime++;
								}
					if (movdist > 50)
					{
						if (!forward)
						{
							transform.position = Vector3.MoveTowards(transform.position, targetPosition2, 0.2f);
						}
						else
						{
							transform.position = Vector3.MoveTowards(transform.position, targetPosition3, 0.2f);
						}
						// Each arrival at either end adds one to movingTime: out (1), back (2),
						// out (3), back (4). The stick therefore ends where it started, and the
						// guard above then stops the swinging.
						if (Mathf.Approximately(this.transform.position.x, targetPosition3.x)) if (Mathf.Approximately(this.transform.position.y, targetPosition3.y)) if (Mathf.Approximately(this.transform.position.z, targetPosition3.z) && forward)
									{
										targetPosition2 = transform.position + transform.forward * 2;
										forward = false;
										movingTime++;
									}
					}
				}
				if (movingTime == 4)
				{
					// Places the strike point half a ball diameter from the white ball's centre,
					// on the line toward the stick, so the stick stops at the ball's surface.
					finaltargetPosition = wball.transform.position + (transform.position - wball.transform.position).normalized * (AiScript.diameter / 2);
				}
			}
			// Sits outside the stickMove check, so the final approach continues even if stickMove
			// is cleared.
			if (movingTime == 4)
			{
				transform.position = Vector3.MoveTowards(transform.position, finaltargetPosition, 1);
				if (Mathf.Approximately(this.transform.position.x, finaltargetPosition.x)) if (Mathf.Approximately(this.transform.position.y, finaltargetPosition.y)) if (Mathf.Approximately(this.transform.position.z, finaltargetPosition.z))
						{
							// After these two checks, any force above 50 becomes 50, and speedToGo
							// is then set to 50 as well.
							if (AiScript.force >= 600)
							{
								AiScript.force = 1900;
							}
							if (AiScript.force > 50)
							{
								AiScript.force = 50;
								AiScript.speedToGo = 50;
							}
							wball.rigidbody.velocity = AiScript.stickdir * AiScript.force;
							gamecontrol.RemoveUnpausePanel();
							AudioSource.PlayClipAtPoint(stickHit, userCamera.position, PlayerPrefs.GetFloat("gameSound"));
							gamecontrol.counting = true;
							gamecontrol.time1 = (int)Time.time;
							Vector3 angles = transform.eulerAngles;
							angles.x = 0;
							transform.eulerAngles = angles;
							Vector3 position = transform.position;
							// Moves the stick out to z = -100 after the shot.
							position.z = -100;
							transform.position = position;
							movingTime = 0;
							movdist = 0;
							shake = false;
							targetPosition = Vector3.zero;
							targetPosition2 = Vector3.zero;
							targetPosition3 = Vector3.zero;
							finaltargetPosition = Vector3.zero;
							forceapply = true;
							stickMove = false;
							AiScript.AllBallStop = true;
							AiScript.cut = true;
							AiScript.GotMinAngle = false;
							AiScript.reflactionShot = true;
							AiScript.doublecut = false;
						}
			}
		}
	}
}
