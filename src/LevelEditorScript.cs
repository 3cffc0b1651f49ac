using System;
using Boo.Lang.Runtime;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

[Serializable]
public class LevelEditorScript : MonoBehaviour
{
	public CameraFollow cameraScript;

	public Camera cameraObject;

	public Transform blockObject;

	public float minUnitX;

	public float minUnitY;

	public Transform zoneController;

	public PlayerScript playerScript;

	public string zoneFilePath = "Zone Files/Zone 1.txt";

	public LayerMask terrainLayer;

	private Transform mouseObject;

	private Vector3 mouseScreenPoint;

	private Vector3 mouseWorldPoint;

	private Vector3 mouseLocation;

	private Vector3 mouseLocationStored;

	private Vector3 makeLocationStart;

	private Vector3 makeLocationEnd;

	private bool makingBlock;

	private int blockType;

	private bool menuOn;

	public virtual void Start()
	{
		LoadZone();
	}

	public virtual void OnGUI()
	{
		if (menuOn)
		{
			GUI.Box(new Rect(10f, 10f, 100f, 120f), "Zone Layout");
			if (GUI.Button(new Rect(20f, 40f, 80f, 20f), "Load"))
			{
				LoadZone();
			}
			if (GUI.Button(new Rect(20f, 70f, 80f, 20f), "Save"))
			{
				SaveZone();
			}
			if (GUI.Button(new Rect(20f, 100f, 80f, 20f), "Clear"))
			{
				ClearZone();
			}
		}
		else if (playerScript.debugModeOn)
		{
			GUI.Label(new Rect(10f, Screen.height - 40, 200f, 20f), RuntimeServices.op_Addition("cursor: ", mouseLocation));
			GUI.Label(new Rect(10f, Screen.height - 20, 200f, 20f), RuntimeServices.op_Addition("player: ", playerScript.transform.position));
		}
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space) && playerScript.debugModeOn)
		{
			menuOn = !menuOn;
		}
		if (!menuOn && playerScript.debugModeOn)
		{
			float cameraDistance = cameraScript.cameraDistance;
			// The z term sets how far in front of the camera the screen point is projected,
			// matching the follow camera distance.
			mouseScreenPoint = Input.mousePosition + Vector3.forward * cameraDistance;
			mouseWorldPoint = cameraObject.ScreenToWorldPoint(mouseScreenPoint);
			// A line from z -100 to 100 through the cursor finds a terrain block at any depth.
			Vector3 start = new Vector3(mouseWorldPoint.x, mouseWorldPoint.y, (float)(-100));
			Vector3 end = new Vector3(mouseWorldPoint.x, mouseWorldPoint.y, (float)100);
			RaycastHit hitInfo = default(RaycastHit);
			mouseObject = null;
			if (Physics.Linecast(start, end, out hitInfo, terrainLayer) && RuntimeServices.ToBool(hitInfo.transform.GetComponent(typeof(TerrainBlockInit))))
			{
				mouseObject = hitInfo.transform;
			}
			mouseLocation = mouseWorldPoint;
			// Snaps down to the grid, e.g. x 7.3 with minUnitX 2 gives 6 and x -7.3 gives -8.
			mouseLocation.x -= Mathf.Repeat(mouseLocation.x, minUnitX);
			mouseLocation.y -= Mathf.Repeat(mouseLocation.y, minUnitY);
			if (!makingBlock)
			{
				makeLocationStart = mouseLocation;
				// When not dragging, the preview is one grid cell at the cursor.
				makeLocationEnd = mouseLocation + new Vector3(minUnitX, minUnitY, (float)0);
			}
			else
			{
				// Min and max let the drag go in any direction; the end adds one cell so the
				// cursor's own cell is included.
				makeLocationStart.x = Mathf.Min(mouseLocationStored.x, mouseLocation.x);
				makeLocationStart.y = Mathf.Min(mouseLocationStored.y, mouseLocation.y);
				makeLocationEnd.x = Mathf.Max(mouseLocationStored.x, mouseLocation.x) + minUnitX;
				makeLocationEnd.y = Mathf.Max(mouseLocationStored.y, mouseLocation.y) + minUnitY;
			}
			if (Input.GetMouseButtonDown(0))
			{
				StartMakeBlock();
			}
			else if (Input.GetMouseButtonUp(0))
			{
				if (makingBlock)
				{
					StopMakeBlock();
				}
			}
			else if (Input.GetMouseButtonDown(1))
			{
				DeleteBlock();
			}
			else if (Input.GetKeyDown(KeyCode.Insert))
			{
				SelectBlock();
			}
			else if (Input.GetKeyDown(KeyCode.PageUp))
			{
				// blockType cycles 0 to 4, matching the five gizmo colours.
				blockType++;
				if (blockType == 5)
				{
					blockType = 0;
				}
			}
		}
	}

	public virtual void OnDrawGizmos()
	{
		if (!menuOn && playerScript.debugModeOn)
		{
			// Vector3.forward gives the box a depth of 1 so it is still drawn.
			Vector3 vector = makeLocationEnd - makeLocationStart + Vector3.forward;
			Vector3 vector2 = makeLocationStart + vector * 0.5f;
			switch (blockType)
			{
			case 0:
			{
				Gizmos.color = Color.white;
				break;
			}
			case 1:
			{
				Gizmos.color = Color.blue;
				break;
			}
			case 2:
			{
				Gizmos.color = Color.cyan;
				break;
			}
			case 3:
			{
				Gizmos.color = Color.yellow;
				break;
			}
			case 4:
			{
				Gizmos.color = Color.magenta;
				break;
			}
			}
			Gizmos.DrawWireCube(vector2, vector);
			if (!makingBlock && (bool)mouseObject)
			{
				Gizmos.color = new Color((float)1, (float)1, (float)1, 0.25f);
				Gizmos.DrawCube((Vector3)((Collider)mouseObject.collider).bounds.center, (Vector3)((Collider)mouseObject.collider).bounds.size);
			}
		}
	}

	public virtual void StartMakeBlock()
	{
		// A drag only starts when the press is inside the game window.
		if (Input.mousePosition.x >= (float)0 && Input.mousePosition.x <= (float)Screen.width && Input.mousePosition.y >= (float)0 && Input.mousePosition.y <= (float)Screen.height)
		{
			makingBlock = true;
			mouseLocationStored = mouseLocation;
		}
	}

	public virtual void StopMakeBlock()
	{
		makingBlock = false;
		// Centre and size are found the same way as the preview, so the block placed matches what
		// was drawn.
		Vector3 vector = makeLocationEnd - makeLocationStart + Vector3.forward;
		Vector3 vector2 = makeLocationStart + vector * 0.5f;
		UnityEngine.Object untypedObject = UnityEngine.Object.Instantiate(blockObject, vector2, Quaternion.identity);
		RuntimeServices.SetProperty(untypedObject, "parent", zoneController);
		Vector3 untypedPropertyValue = vector;
		// The collider size is a value type; after the change it has to be written back, which the
		// propagate call in finally does.
		object untypedCollider = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedObject, "collider");
		try
		{
			RuntimeServices.SetProperty(untypedCollider, "size", untypedPropertyValue);
		}
		finally
		{
			System.Collections.ArrayList changes = new System.Collections.ArrayList(2);
			changes.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedObject, "collider", untypedCollider));
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges((UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[])changes.ToArray(typeof(UnityScript.Lang.UnityRuntimeServices.ValueTypeChange)));
		}
		// Collider depth is set to 64 no matter the drawn depth, so blocks reach through all
		// layers.
		int untypedPropertyValue2 = 64;
		object untypedCollider2 = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedObject, "collider");
		object untypedSize = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedCollider2, "size");
		try
		{
			RuntimeServices.SetProperty(untypedSize, "z", untypedPropertyValue2);
		}
		finally
		{
			System.Collections.ArrayList changes2 = new System.Collections.ArrayList(2);
			changes2.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedCollider2, "size", untypedSize));
			changes2.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedObject, "collider", untypedCollider2));
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges((UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[])changes2.ToArray(typeof(UnityScript.Lang.UnityRuntimeServices.ValueTypeChange)));
		}
		// The block is moved back to z 0 after the centre put it at 0.5.
		int untypedPropertyValue3 = 0;
		object untypedTransform = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedObject, "transform");
		object untypedPosition = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedTransform, "position");
		try
		{
			RuntimeServices.SetProperty(untypedPosition, "z", untypedPropertyValue3);
		}
		finally
		{
			System.Collections.ArrayList changes3 = new System.Collections.ArrayList(2);
			changes3.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedTransform, "position", untypedPosition));
			changes3.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedObject, "transform", untypedTransform));
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges((UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[])changes3.ToArray(typeof(UnityScript.Lang.UnityRuntimeServices.ValueTypeChange)));
		}
		object untypedControllerInit = UnityScript.Lang.UnityRuntimeServices.Invoke(untypedObject, "GetComponent", new object[1]
		{
			typeof(TerrainBlockInit)
		}, typeof(MonoBehaviour));
		RuntimeServices.SetProperty(untypedControllerInit, "type", blockType);
	}

	public virtual void SelectBlock()
	{
		if (!mouseObject)
		{
		}
	}

	public virtual void DeleteBlock()
	{
		if ((bool)mouseObject)
		{
			Destroy(((Component)mouseObject).gameObject);
		}
	}

	public virtual void SaveZone()
	{
		// The file is written from the start each time, so blocks deleted since the last save are
		// gone from it.
		StreamWriter streamWriter = new StreamWriter(zoneFilePath);
		IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(zoneController);
		while (enumerator.MoveNext())
		{
			// Every child of zoneController is taken to be a block; a child without
			// TerrainBlockInit would fail here.
			Transform transform = (Transform)RuntimeServices.Coerce(enumerator.Current, typeof(Transform));
			TerrainBlockInit terrainBlockInit = (TerrainBlockInit)((Component)transform).GetComponent(typeof(TerrainBlockInit));
			Vector3 position = transform.position;
			// Each block is 18 lines in this exact order; LoadZone reads them in the same order,
			// so both must change together.
			streamWriter.WriteLine(position.x);
			Vector3 position2 = transform.position;
			streamWriter.WriteLine(position2.y);
			Vector3 position3 = transform.position;
			streamWriter.WriteLine(position3.z);
			streamWriter.WriteLine((float)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((Component)transform).collider, "size"), "x"));
			streamWriter.WriteLine((float)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((Component)transform).collider, "size"), "y"));
			streamWriter.WriteLine((float)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((Component)transform).collider, "size"), "z"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "type"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "stop"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "drop"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "angle"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "showAngle"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "blockLayer"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "blockLevel"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "terminal"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "isSpring"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "springXForce"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "springYForce"));
			streamWriter.WriteLine(UnityScript.Lang.UnityRuntimeServices.GetProperty(terrainBlockInit, "thru"));
		}
		streamWriter.Flush();
		streamWriter.Close();
	}

	public virtual void LoadZone()
	{
		// Blocks are added to what is already there; Load twice without Clear gives duplicates.
		StreamReader streamReader = File.OpenText(zoneFilePath);
		try
		{
			string text = string.Empty;
			int num = 0;
			while (true)
			{
				text = streamReader.ReadLine();
				// Only the first line of a block is checked for end of file; a short last block makes
				// Parse fail.
				if (text == null)
				{
					break;
				}
				Vector3 zero = Vector3.zero;
				zero.x = (float)float.Parse(text);
				zero.y = (float)float.Parse(streamReader.ReadLine());
				zero.z = (float)float.Parse(streamReader.ReadLine());
				// Saved z is read to keep the line order, then forced to 0.
				zero.z = 0f;
				UnityEngine.Object untypedObject = UnityEngine.Object.Instantiate(blockObject, zero, Quaternion.identity);
				RuntimeServices.SetProperty(untypedObject, "parent", zoneController);
				float num2 = (float)float.Parse(streamReader.ReadLine());
				object untypedCollider = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedObject, "collider");
				object untypedSize = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedCollider, "size");
				try
				{
					RuntimeServices.SetProperty(untypedSize, "x", num2);
				}
				finally
				{
					System.Collections.ArrayList changes = new System.Collections.ArrayList(2);
					changes.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedCollider, "size", untypedSize));
					changes.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedObject, "collider", untypedCollider));
					UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges((UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[])changes.ToArray(typeof(UnityScript.Lang.UnityRuntimeServices.ValueTypeChange)));
				}
				float num3 = (float)float.Parse(streamReader.ReadLine());
				object untypedCollider2 = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedObject, "collider");
				object untypedSize2 = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedCollider2, "size");
				try
				{
					RuntimeServices.SetProperty(untypedSize2, "y", num3);
				}
				finally
				{
					System.Collections.ArrayList changes2 = new System.Collections.ArrayList(2);
					changes2.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedCollider2, "size", untypedSize2));
					changes2.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedObject, "collider", untypedCollider2));
					UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges((UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[])changes2.ToArray(typeof(UnityScript.Lang.UnityRuntimeServices.ValueTypeChange)));
				}
				float num4 = (float)float.Parse(streamReader.ReadLine());
				object untypedCollider3 = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedObject, "collider");
				object untypedSize3 = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedCollider3, "size");
				try
				{
					RuntimeServices.SetProperty(untypedSize3, "z", num4);
				}
				finally
				{
					System.Collections.ArrayList changes3 = new System.Collections.ArrayList(2);
					changes3.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedCollider3, "size", untypedSize3));
					changes3.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedObject, "collider", untypedCollider3));
					UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges((UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[])changes3.ToArray(typeof(UnityScript.Lang.UnityRuntimeServices.ValueTypeChange)));
				}
				// The saved depth is overwritten with 64, as in StopMakeBlock.
				int untypedPropertyValue = 64;
				object untypedCollider4 = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedObject, "collider");
				object untypedSize4 = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedCollider4, "size");
				try
				{
					RuntimeServices.SetProperty(untypedSize4, "z", untypedPropertyValue);
				}
				finally
				{
					System.Collections.ArrayList changes4 = new System.Collections.ArrayList(2);
					changes4.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedCollider4, "size", untypedSize4));
					changes4.Add(new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(untypedObject, "collider", untypedCollider4));
					UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges((UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[])changes4.ToArray(typeof(UnityScript.Lang.UnityRuntimeServices.ValueTypeChange)));
				}
				object untypedControllerInit = UnityScript.Lang.UnityRuntimeServices.Invoke(untypedObject, "GetComponent", new object[1]
				{
					typeof(TerrainBlockInit)
				}, typeof(MonoBehaviour));
				RuntimeServices.SetProperty(untypedControllerInit, "type", int.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "stop", int.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "drop", int.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "angle", (float)float.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "showAngle", (float)float.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "blockLayer", int.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "blockLevel", int.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "terminal", bool.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "isSpring", bool.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "springXForce", (float)float.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "springYForce", (float)float.Parse(streamReader.ReadLine()));
				RuntimeServices.SetProperty(untypedControllerInit, "thru", bool.Parse(streamReader.ReadLine()));
				num++;
			}
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Made ", num), " Blocks."));
		}
		finally
		{
			streamReader.Close();
		}
	}

	public virtual void ClearZone()
	{
		// Destroy happens at frame end, so the children are still there while the loop runs.
		IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(zoneController);
		while (enumerator.MoveNext())
		{
			Transform transform = (Transform)RuntimeServices.Coerce(enumerator.Current, typeof(Transform));
			Destroy(((Component)transform).gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
