/*
 * Holds two layer numbers for left and right; its update does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class LayerSwitchScript : MonoBehaviour
{
	public int LayerOnLeft;

	public int LayerOnRight;

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
