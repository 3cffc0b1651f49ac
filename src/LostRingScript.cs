using System;
using UnityEngine;

[Serializable]
public class LostRingScript : MonoBehaviour
{
	public float xSpeed;

	public float ySpeed;

	private float grv;

	private float maxFall;

	public LostRingScript()
	{
		// Gravity per 1/60-second step; multiplied by deltaStep it stays the same per second at other
		// frame rates.
		grv = 0.0029296875f;
		maxFall = 0.5f;
	}

	public virtual void FixedUpdate()
	{
		// Speeds are in units per 1/60 second; deltaStep is 1 at 60 fps, 2 at 30 fps.
		float deltaStep = Time.deltaTime * 60f;
		Vector3 position = transform.position;
		position.x += xSpeed * deltaStep;
		position.y += ySpeed * deltaStep;
		transform.position = position;
		ySpeed -= grv * deltaStep;
		// Fall speed is capped at 0.5 units per step.
		if (ySpeed < 0f - maxFall)
		{
			ySpeed = 0f - maxFall;
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		// Only a falling or resting ring bounces, so a rising ring passes up through blocks.
		if (!(ySpeed > 0f))
		{
			TerrainBlockInit block = (TerrainBlockInit)other.GetComponent(typeof(TerrainBlockInit));
			if (block)
			{
				float left = other.bounds.min.x;
				float surfaceY = other.bounds.max.y;
				float right = other.bounds.max.x;
				float width = other.bounds.size.x;
				float height = other.bounds.size.y;
				if (!(transform.position.x > right) && transform.position.x >= left)
				{
					float along;
					// Type 1 slopes up to the right: surface height goes from bottom at left to
					// top at right; type 4 the reverse.
					if (block.type == 1)
					{
						// e.g. a block 4 wide and 2 high, ring 1 in from the left: along 0.25,
						// surface 1.5 below the top.
						along = (transform.position.x - left) / width;
						surfaceY -= height * (1f - along);
					}
					else if (block.type == 4)
					{
						along = (transform.position.x - left) / width;
						surfaceY -= height * along;
					}
					// The ring's radius is added so its edge, not its centre, sits on the surface.
					float restY = surfaceY + ((SphereCollider)collider).radius;
					if (!(restY < transform.position.y))
					{
						Vector3 position = transform.position;
						position.y = restY;
						transform.position = position;
						// The bounce reverses speed and keeps three quarters of it.
						ySpeed *= -0.75f;
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
