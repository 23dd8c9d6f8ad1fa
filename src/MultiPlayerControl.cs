/*
 * A behaviour holding a single public integer score and no methods.
 */
using System;
using UnityEngine;

[Serializable]
public class MultiPlayerControl : MonoBehaviour
{
	public int myScore;
}
