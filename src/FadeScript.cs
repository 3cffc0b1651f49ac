/*
 * Draws fadeOutTexture over the whole screen. Each GUI pass moves its alpha by fadeDir times
 * fadeSpeed per second, clamped to 0..1. FadeIn starts opaque and clears, and FadeOut starts clear
 * and darkens while lowering the AudioSource volume.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeScript : MonoBehaviour
{
	public Texture2D fadeOutTexture;

	public float fadeSpeed;

	public float drawDepth;

	private float alpha;

	private float fadeDir;

	private float volStep;

	public FadeScript()
	{
		fadeSpeed = 0.3f;
		drawDepth = -1000f;
		fadeDir = -1f;
	}

	public virtual void OnGUI()
	{
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		if (fadeDir == 1f)
		{
			audio.volume -= volStep * fadeSpeed * Time.deltaTime;
			audio.volume = Mathf.Clamp01(audio.volume);
		}
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
		GUI.depth = (int)drawDepth;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeOutTexture);
	}

	public virtual void FadeIn()
	{
		alpha = 1f;
		fadeDir = -1f;
	}

	public virtual void FadeOut()
	{
		alpha = 0f;
		fadeDir = 1f;
		// The volume falls by its starting level for each unit of alpha, so it reaches 0 as alpha
		// reaches 1. At fadeSpeed 0.3 this takes about 3.3 seconds.
		volStep = audio.volume;
	}

	public virtual void Main()
	{
	}
}
