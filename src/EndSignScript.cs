/*
 * Ends a level when the sign is hit: it plays the sign's sound and animation, waits levelEndDelay
 * seconds, fades out through fade, then loads level levelNext.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EndSignScript : MonoBehaviour
{
	public float levelEndDelay = 5f;

	public int levelNext;

	public Animation signAnim;

	public FadeScript fade;

	public virtual IEnumerator HitByPlayer()
	{
		// Removing the collider stops the player from hitting the sign again.
		Destroy(collider);
		audio.Play();
		signAnim.Play();
		yield return new WaitForSeconds(levelEndDelay);
		fade.FadeOut();
		yield return new WaitForSeconds(2f);
		Application.LoadLevel(levelNext);
	}

	public virtual void Main()
	{
	}
}
