/*
 * Holds the player's sound clips and plays them through the attached AudioSource. Each Play call
 * stops the source first, then sets the pitch and plays a clip once. The one-argument form plays
 * at pitch 1 and full volume.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAudioScript : MonoBehaviour
{
	public AudioClip spinDashRelease;

	public AudioClip spinDashRev;

	public AudioClip jump;

	public AudioClip roll;

	public AudioClip brake;

	public AudioClip hurt;

	public AudioClip springBoard;

	public AudioClip ringLoss;

	public virtual void Update()
	{
	}

	public virtual void Play(AudioClip argEffect)
	{
		audio.pitch = 1f;
		audio.Stop();
		audio.PlayOneShot(argEffect, 1f);
	}

	public virtual void Play(AudioClip argEffect, float argVol, float argPitch)
	{
		// Pitch belongs to the source, so it is set before the clip starts and lasts until the
		// next call.
		audio.pitch = argPitch;
		audio.Stop();
		audio.PlayOneShot(argEffect, argVol);
	}

	public virtual void Main()
	{
	}
}
