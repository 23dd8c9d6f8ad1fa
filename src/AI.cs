using System;
using UnityEngine;

/// <summary>
/// The computer player's shot: the direction and force that AIStick strikes with, and the flags
/// that it and CheckVelocity set for the next turn.
/// </summary>
[Serializable]
public class AI : MonoBehaviour
{
	public float diameter;

	public float force;

	public float speedToGo;

	public Vector3 stickdir;

	public bool AllBallStop;

	public bool cut;

	public bool GotMinAngle;

	public bool reflactionShot;

	public bool doublecut;
}
