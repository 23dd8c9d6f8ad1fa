/*
 * Sets the frame rate target to 60 on Start; the static callChatBoost flag starts true and is not
 * read here.
 */
using System;
using UnityEngine;

[Serializable]
public class ChatBoostCall : MonoBehaviour
{
	[NonSerialized]
	public static bool callChatBoost = true;

	public ChatBoostCall()
	{
	}

	public virtual void Start()
	{
		Application.targetFrameRate = 60;
	}

	public virtual void Awake()
	{
	}

	public virtual void Update()
	{
	}
}
