/*
 * Turns a block's type code into the slope angle of its surface, measured across its collider's
 * bounding box, and draws that surface as editor gizmos. Start sets the angle and depth once;
 * OnDrawGizmos reads the same type, showAngle and blockLayer fields.
 */
using UnityEngine;

[System.Serializable]
public class TerrainBlockInit : MonoBehaviour
{
	// Box type
	// Box type determines whether this is a block, spike, or option.
	// 0- block
	// 1- down right spike
	// 2- down left spike
	// 3- up left spike
	// 4- up right spike
	public int type = 0;
	// Names for the type values, as the player's ground routines compare them.
	public static class potentialBlockTypes
	{
		public const int SOLID = 0;
		public const int L = 1;
		public const int TL = 2;
		public const int R = 3;
		public const int TR = 4;
	}
	// 0- no
	// 1- yes
	public int stop = 0;
	// 0- no
	// 1- yes
	public int drop = 0;
	/// <summary>
	/// Radians, set by Start from type; for a type outside 0 to 4 it keeps its Inspector value.
	/// </summary>
	public float angle = 0;
	// 0- no
	// 1- yes
	public float showAngle = 0;
	// -1 = everywhere
	// 0 = default
	public int blockLayer = -1;
	// 0 = default
	public int blockLevel = 0;
	public bool terminal = false;
	public bool isSpring = false;
	public float springXForce = 0;
	public float springYForce = 0;
	public bool thru = false;
	public void Start()
	{
		// For a box 2 wide and 1 tall: type 1 gives atan2(1,2) ≈ 0.464, type 2 gives -0.464 + π ≈
		// 2.678, type 3 gives 0.464 + π ≈ 3.605, and type 4 gives -0.464.
		switch (type)
		{
		case 0:
			angle = 0;
			break;
		case 1:
			angle = Mathf.Atan2(collider.bounds.size.y,collider.bounds.size.x);
			break;
		case 2:
			angle = Mathf.Atan2(-collider.bounds.size.y,collider.bounds.size.x) + Mathf.PI;
			break;
		case 3:
			angle = Mathf.Atan2(collider.bounds.size.y,collider.bounds.size.x) + Mathf.PI;
			break;
		case 4:
			angle = Mathf.Atan2(-collider.bounds.size.y,collider.bounds.size.x);
			break;
		}
		Vector3 position = transform.position;
		// Every block is moved to z = -8, whatever depth it was placed at.
		position.z = -8;
		transform.position = position;
	}
	
	public void OnDrawGizmos ()
	{
		var minX = collider.bounds.min.x;
		var maxY = collider.bounds.max.y;
		var maxX = collider.bounds.max.x;
		var minY = collider.bounds.min.y;
		Vector3 start = new Vector3(0,0);
		Vector3 end = new Vector3(0,0);
		// get color and corners
		float a = 0.5f;
		// The line runs along the top edge for type 0 or along a diagonal of the bounds for types
		// 1 to 4; any other type draws a zero-length line at the origin.
		switch (type)
		{
		case 0:
			Gizmos.color = new Color(1, 1, 1, a);
			start = new Vector3(minX, maxY, transform.position.z);
			end = new Vector3(maxX, maxY, transform.position.z);
			break;
		case 1:
			Gizmos.color = new Color(0, 0, 1, a);
			start = new Vector3(minX, minY, transform.position.z);
			end = new Vector3(maxX, maxY, transform.position.z);
			break;
		case 2:
			Gizmos.color = new Color(0, 1, 1, a);
			start = new Vector3(minX, maxY, transform.position.z);
			end = new Vector3(maxX, minY, transform.position.z);
			break;
		case 3:
			Gizmos.color = new Color(1, 1, 0, a);
			start = new Vector3(minX, minY, transform.position.z);
			end = new Vector3(maxX, maxY, transform.position.z);
			break;
		case 4:
			Gizmos.color = new Color(1, 0, 1, a);
			start = new Vector3(minX, maxY, transform.position.z);
			end = new Vector3(maxX, minY, transform.position.z);
			break;
		}
		Gizmos.DrawLine(start, end);
		// The colours for layers 1 and 2 win over showAngle's white; otherwise the box keeps the
		// line colour.
		if (showAngle != 0)
		{
			Gizmos.color = Color.white;
		}
		if (blockLayer == 1)
		{
			Gizmos.color = Color.black;
		}
		if (blockLayer == 2)
		{
			Gizmos.color = Color.gray;
		}
		Gizmos.DrawWireCube(transform.position, new Vector3(collider.bounds.size.x, collider.bounds.size.y, 0));
	}
}
