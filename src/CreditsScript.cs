/*
 * The credits screen fades in on start. On the first Start/Pause press it fades out and, after two
 * seconds, loads scene 0.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CreditsScript : MonoBehaviour
{
    public FadeScript fade;
    private bool pushed;

    public virtual void Update()
    {
        if (Input.GetButtonDown("Start/Pause") && !(pushed))
        {
            // Latches, so later presses cannot start a second coroutine.
            pushed = true;

            StartCoroutine_Auto(StartTheGame());
        };
    }

    public virtual void Start()
    {
        fade.FadeIn();
    }

    public virtual IEnumerator StartTheGame()
    {
        fade.FadeOut();

        yield return new WaitForSeconds(2);

        Application.LoadLevel(0);
    }

    public virtual void Main()
    {
    }
}
