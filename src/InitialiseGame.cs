using System;
using Boo.Lang.Runtime;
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
		Vector3 vector = new Vector3(ZoneBoundaries.xMax, ZoneBoundaries.yMax, 0f);
		Vector3 vector2 = new Vector3(ZoneBoundaries.xMin, ZoneBoundaries.yMin, 0f);
		// The size comes out negative on both axes; DrawWireCube still draws the same box from the
		// centre.
		Vector3 vector3 = vector2 - vector;
		Vector3 vector4 = vector + vector3 * 0.5f;
		Gizmos.DrawWireCube(vector4, vector3);
	}

	public virtual void Main()
	{
	}
}
