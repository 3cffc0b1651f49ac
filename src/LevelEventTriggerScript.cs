/*
 * Calls its linked action only on the first HitByPlayer; later hits do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelEventTriggerScript : MonoBehaviour
{
	public LevelEventActionScript action;

	private bool hitAlready;

	public virtual void HitByPlayer()
	{
		if (!hitAlready)
		{
			hitAlready = true;
			action.PerformAction();
		}
	}

	public virtual void Main()
	{
	}
}
