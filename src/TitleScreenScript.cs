/*
 * Fades the title in, then on the first Start/Pause press plays a sound, fades out and loads scene
 * 1 after two seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TitleScreenScript : MonoBehaviour
{
	public FadeScript fade;
	public AudioClip startSound;
	/// <summary>
	/// Set on the first press so later presses don't restart the sequence.
	/// </summary>
	bool pushed;
	public void Update()
	{
		if (Input.GetButtonDown("Start/Pause")	&& !pushed)
		{
			pushed = true;
			StartCoroutine(StartTheGame());
			audio.PlayOneShot(startSound);
		}
	}
	public void Start()
	{
		fade.FadeIn();
	}
	public IEnumerator StartTheGame()
	{
		fade.FadeOut();
		yield return new WaitForSeconds(2);
		Application.LoadLevel(1);
	}
}
