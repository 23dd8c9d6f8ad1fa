using System;
using UnityEngine;

/// <summary>
/// The online game's state that a shot sets, and the shot sent to the other player.
/// </summary>
[Serializable]
public class SenderReceiver : MonoBehaviour
{
	public int collisionTimes;

	public bool trueballCollision;

	public bool anyBallCollision;

	public MultiPlayerControl multiPlayerControl;

	/// <summary>
	/// Sends the seven floats in their order: aim x, y, z, spin x, y, z, force.
	/// </summary>
	public virtual void SendVelocityAngularVelocity(float[] force)
	{
		networkView.RPC("ReceiveVelocityAngularVelocity", RPCMode.Others, force[0], force[1], force[2], force[3], force[4], force[5], force[6]);
	}
}
