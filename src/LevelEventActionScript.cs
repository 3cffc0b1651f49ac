/*
 * When PerformAction is called, it logs a message and then plays this object's animation and
 * sound.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelEventActionScript : MonoBehaviour
{
	public virtual void PerformAction()
	{
		Debug.Log("level event!");
		animation.Play();
		audio.Play();
	}

	public virtual void Main()
	{
	}
}
