using System;
using UnityEngine;

/// <summary>
/// The offline game's state that a shot sets: the turn's clock, the player's score and whether the
/// first contact was legal.
/// </summary>
[Serializable]
public class GameControl : MonoBehaviour
{
	public bool counting;

	public int time1;

	public int playerpoints;

	public bool playertrueCollision;

	public bool anyBallTouched;

	public bool breakshot;

	public GameObject unpausePanel;

	/// <summary>
	/// A shot begins: the unpause panel, when the scene has one, is taken out.
	/// </summary>
	public virtual void RemoveUnpausePanel()
	{
		if (unpausePanel != null)
		{
			Destroy(unpausePanel);
		}
	}
}
