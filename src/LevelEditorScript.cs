/*
 * An in-game block editor, active only while playerScript.debugModeOn is set. Space toggles a
 * Load, Save and Clear menu. With the menu off, the cursor is mapped onto a grid. Dragging the
 * left mouse button outlines a rectangle, and releasing it creates a block under zoneController.
 * Right-click deletes the block under the cursor, and PageUp cycles the type of the next block.
 * Blocks are saved as plain text, one value per line, and are loaded back in the same order.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class LevelEditorScript : MonoBehaviour
{
	public CameraFollow cameraScript;

	public Camera cameraObject;

	public Transform blockObject;

	/// <summary>
	/// Grid cell size; every created block spans whole cells.
	/// </summary>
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

	/// <summary>
	/// Grid cell where the current drag began.
	/// </summary>
	private Vector3 mouseLocationStored;

	/// <summary>
	/// Lower-left and upper-right corners of the outlined rectangle.
	/// </summary>
	private Vector3 makeLocationStart;

	private Vector3 makeLocationEnd;

	private bool makingBlock;

	private int blockType;

	private bool menuOn;

	public virtual void Start()
	{
		// Blocks in the file are added to whatever is already under zoneController; the zone is
		// not cleared first.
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
			GUI.Label(new Rect(10f, Screen.height - 40, 200f, 20f), "cursor: " + mouseLocation);
			GUI.Label(new Rect(10f, Screen.height - 20, 200f, 20f), "player: " + playerScript.transform.position);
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
			// The z component is the depth that ScreenToWorldPoint uses, so the cursor lands on a
			// plane cameraDistance in front of the camera.
			mouseScreenPoint = Input.mousePosition + Vector3.forward * cameraDistance;
			mouseWorldPoint = cameraObject.ScreenToWorldPoint(mouseScreenPoint);
			Vector3 start = new Vector3(mouseWorldPoint.x, mouseWorldPoint.y, -100f);
			Vector3 end = new Vector3(mouseWorldPoint.x, mouseWorldPoint.y, 100f);
			RaycastHit hitInfo = default(RaycastHit);
			mouseObject = null;
			// The line runs through the cursor along z from -100 to 100, so it finds a terrain
			// block at any depth within that range. Only hits that carry TerrainBlockInit count.
			if (Physics.Linecast(start, end, out hitInfo, terrainLayer) && hitInfo.transform.GetComponent(typeof(TerrainBlockInit)))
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
				makeLocationEnd = mouseLocation + new Vector3(minUnitX, minUnitY, 0f);
			}
			else
			{
				// Min and max let a drag go in any direction. For example, with a stored point
				// (2,4), a cursor at (0,6) and a cell size of 2, the corners become (0,4) and
				// (4,8).
				makeLocationStart.x = Mathf.Min(mouseLocationStored.x, mouseLocation.x);
				makeLocationStart.y = Mathf.Min(mouseLocationStored.y, mouseLocation.y);
				makeLocationEnd.x = Mathf.Max(mouseLocationStored.x, mouseLocation.x) + minUnitX;
				makeLocationEnd.y = Mathf.Max(mouseLocationStored.y, mouseLocation.y) + minUnitY;
			}
			// This is an else-if chain, so only one action runs per frame and a mouse press wins
			// over the keys.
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
				blockType++;
				// Types 0 to 4 cycle, matching the five gizmo colours.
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
			Vector3 size = makeLocationEnd - makeLocationStart + Vector3.forward;
			Vector3 centre = makeLocationStart + size * 0.5f;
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
			Gizmos.DrawWireCube(centre, size);
			// The block under the cursor is shaded only while no drag is in progress.
			if (!makingBlock && mouseObject)
			{
				Gizmos.color = new Color(1f, 1f, 1f, 0.25f);
				Gizmos.DrawCube(mouseObject.collider.bounds.center, mouseObject.collider.bounds.size);
			}
		}
	}

	public virtual void StartMakeBlock()
	{
		// A press outside the screen starts no drag, so the release that follows does nothing.
		if (Input.mousePosition.x >= 0 && Input.mousePosition.x <= Screen.width && Input.mousePosition.y >= 0 && Input.mousePosition.y <= Screen.height)
		{
			makingBlock = true;
			mouseLocationStored = mouseLocation;
		}
	}

	public virtual void StopMakeBlock()
	{
		makingBlock = false;
		// Adding Vector3.forward gives the box a depth of 1. In the example above the size is
		// (4,4,1) and the centre is (2,6,0.5). The block's z is then reset to 0.
		Vector3 size = makeLocationEnd - makeLocationStart + Vector3.forward;
		Vector3 centre = makeLocationStart + size * 0.5f;
		Transform block = (Transform)Instantiate(blockObject, centre, Quaternion.identity);
		block.parent = zoneController;
		// The collider size is a value type; a changed copy has to be assigned back to the
		// collider.
		BoxCollider box = (BoxCollider)block.collider;
		box.size = size;
		// Whatever the drawn depth, the collider is made 64 deep.
		size.z = 64;
		box.size = size;
		Vector3 position = block.position;
		position.z = 0;
		block.position = position;
		TerrainBlockInit terrainBlockInit = (TerrainBlockInit)block.GetComponent(typeof(TerrainBlockInit));
		terrainBlockInit.type = blockType;
	}

	public virtual void SelectBlock()
	{
		if (!mouseObject)
		{
		}
	}

	public virtual void DeleteBlock()
	{
		if (mouseObject)
		{
			Destroy(mouseObject.gameObject);
		}
	}

	public virtual void SaveZone()
	{
		// Each block is written as 18 lines: position x, y, z; collider size x, y, z; then its
		// TerrainBlockInit fields. LoadZone reads them back in exactly this order.
		StreamWriter streamWriter = new StreamWriter(zoneFilePath);
		foreach (Transform child in zoneController)
		{
			TerrainBlockInit terrainBlockInit = (TerrainBlockInit)child.GetComponent(typeof(TerrainBlockInit));
			Vector3 position = child.position;
			streamWriter.WriteLine(position.x);
			streamWriter.WriteLine(position.y);
			streamWriter.WriteLine(position.z);
			Vector3 size = ((BoxCollider)child.collider).size;
			streamWriter.WriteLine(size.x);
			streamWriter.WriteLine(size.y);
			streamWriter.WriteLine(size.z);
			streamWriter.WriteLine(terrainBlockInit.type);
			streamWriter.WriteLine(terrainBlockInit.stop);
			streamWriter.WriteLine(terrainBlockInit.drop);
			streamWriter.WriteLine(terrainBlockInit.angle);
			streamWriter.WriteLine(terrainBlockInit.showAngle);
			streamWriter.WriteLine(terrainBlockInit.blockLayer);
			streamWriter.WriteLine(terrainBlockInit.blockLevel);
			streamWriter.WriteLine(terrainBlockInit.terminal);
			streamWriter.WriteLine(terrainBlockInit.isSpring);
			streamWriter.WriteLine(terrainBlockInit.springXForce);
			streamWriter.WriteLine(terrainBlockInit.springYForce);
			streamWriter.WriteLine(terrainBlockInit.thru);
		}
		streamWriter.Flush();
		streamWriter.Close();
	}

	public virtual void LoadZone()
	{
		// A missing file throws here. A file that ends partway through a block makes ReadLine
		// return null, and the following Parse throws. The finally block still closes the reader.
		StreamReader streamReader = File.OpenText(zoneFilePath);
		try
		{
			string line = string.Empty;
			int count = 0;
			while (true)
			{
				line = streamReader.ReadLine();
				if (line == null)
				{
					break;
				}
				Vector3 position = Vector3.zero;
				position.x = float.Parse(line);
				position.y = float.Parse(streamReader.ReadLine());
				position.z = float.Parse(streamReader.ReadLine());
				// The stored z and depth values are read only to keep the file in step. Position z
				// is always 0 and the depth is always 64.
				position.z = 0f;
				Transform block = (Transform)Instantiate(blockObject, position, Quaternion.identity);
				block.parent = zoneController;
				BoxCollider box = (BoxCollider)block.collider;
				Vector3 size = box.size;
				size.x = float.Parse(streamReader.ReadLine());
				box.size = size;
				size.y = float.Parse(streamReader.ReadLine());
				box.size = size;
				size.z = float.Parse(streamReader.ReadLine());
				size.z = 64;
				box.size = size;
				TerrainBlockInit terrainBlockInit = (TerrainBlockInit)block.GetComponent(typeof(TerrainBlockInit));
				terrainBlockInit.type = int.Parse(streamReader.ReadLine());
				terrainBlockInit.stop = int.Parse(streamReader.ReadLine());
				terrainBlockInit.drop = int.Parse(streamReader.ReadLine());
				terrainBlockInit.angle = float.Parse(streamReader.ReadLine());
				terrainBlockInit.showAngle = float.Parse(streamReader.ReadLine());
				terrainBlockInit.blockLayer = int.Parse(streamReader.ReadLine());
				terrainBlockInit.blockLevel = int.Parse(streamReader.ReadLine());
				terrainBlockInit.terminal = bool.Parse(streamReader.ReadLine());
				terrainBlockInit.isSpring = bool.Parse(streamReader.ReadLine());
				terrainBlockInit.springXForce = float.Parse(streamReader.ReadLine());
				terrainBlockInit.springYForce = float.Parse(streamReader.ReadLine());
				terrainBlockInit.thru = bool.Parse(streamReader.ReadLine());
				count++;
			}
			Debug.Log("Made " + count + " Blocks.");
		}
		finally
		{
			streamReader.Close();
		}
	}

	public virtual void ClearZone()
	{
		foreach (Transform child in zoneController)
		{
			// Destroy takes effect after the current frame, so the loop over the children is not
			// disturbed while it runs.
			Destroy(child.gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
