using System;
using Boo.Lang.Runtime;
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
		// Gravity per 1/60-second step; multiplied by num it stays the same per second at other
		// frame rates.
		grv = 0.0029296875f;
		maxFall = 0.5f;
	}

	public virtual void FixedUpdate()
	{
		// Speeds are in units per 1/60 second; num is 1 at 60 fps, 2 at 30 fps.
		float num = Time.deltaTime * 60f;
		float num2 = transform.position.x + xSpeed * num;
		Vector3 position = transform.position;
		float num3;
		position.x = num3 = num2;
		Vector3 position2;
		transform.position = position2 = position;
		float num4 = transform.position.y + ySpeed * num;
		Vector3 position3 = transform.position;
		float num5;
		position3.y = num5 = num4;
		Vector3 position4;
		transform.position = position4 = position3;
		ySpeed -= grv * num;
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
			object untypedT = ((Component)other).GetComponent(typeof(TerrainBlockInit));
			if (RuntimeServices.ToBool(untypedT))
			{
				float num = other.bounds.min.x;
				float num2 = other.bounds.max.y;
				float num3 = other.bounds.max.x;
				float num4 = other.bounds.min.y;
				float x = other.bounds.size.x;
				float num5 = other.bounds.size.y;
				if (!(transform.position.x > num3) && transform.position.x >= num)
				{
					float num6 = default(float);
					object untypedDropAngle = UnityScript.Lang.UnityRuntimeServices.GetProperty(untypedT, "type");
					// Type 1 slopes up to the right: surface height goes from bottom at left to
					// top at right; type 4 the reverse.
					if (RuntimeServices.EqualityOperator(untypedDropAngle, 1))
					{
						// e.g. a block 4 wide and 2 high, ring 1 in from the left: num6 0.25,
						// surface 1.5 below the top.
						num6 = (transform.position.x - num) / x;
						num2 -= num5 * (1f - num6);
					}
					else if (RuntimeServices.EqualityOperator(untypedDropAngle, 4))
					{
						num6 = (transform.position.x - num) / x;
						num2 -= num5 * num6;
					}
					// The ring's radius is added so its edge, not its centre, sits on the surface.
					float num7 = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", num2, UnityScript.Lang.UnityRuntimeServices.GetProperty(((Component)this).collider, "radius")));
					if (!(num7 < transform.position.y))
					{
						float y = num7;
						Vector3 position = transform.position;
						float num8;
						position.y = num8 = y;
						Vector3 position2;
						transform.position = position2 = position;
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
