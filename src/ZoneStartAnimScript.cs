/*
 * Removes its own object three seconds after it starts.
 */
using UnityEngine;

[System.Serializable]
public class ZoneStartAnimScript : MonoBehaviour
{
	public void Start()
	{
		Destroy(gameObject,3);
	}
}
