/*
 * A behaviour holding a single public flag and no methods.
 */
using System;
using UnityEngine;

[Serializable]
public class gameplay : MonoBehaviour
{
	public bool ballhitflag;
}
