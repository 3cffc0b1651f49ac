/*
 * Caps the frame rate at 60 on Awake and holds a checkpoint number and position as statics. In the
 * editor it draws ZoneBoundaries as a red wire box at z 0.
 */
using System;
using UnityEngine;

[Serializable]
public class InitialiseGame : MonoBehaviour
{
	public static int checkPointNumber;

	public static Vector3 checkPointPosition;

	public Rect ZoneBoundaries;

	public InitialiseGame()
	{
	}

	static InitialiseGame()
	{
	}

	public virtual void Awake()
	{
		Application.targetFrameRate = 60;
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Vector3 max = new Vector3(ZoneBoundaries.xMax, ZoneBoundaries.yMax, 0f);
		Vector3 min = new Vector3(ZoneBoundaries.xMin, ZoneBoundaries.yMin, 0f);
		Vector3 size = min - max;
		Vector3 centre = max + size * 0.5f;
		Gizmos.DrawWireCube(centre, size);
	}

	public virtual void Main()
	{
	}
}
