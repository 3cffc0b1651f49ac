/*
 * When the player hits it, a checkpoint plays its sound and animation and logs its number.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckPointScript : MonoBehaviour
{
    public int number;

    public CheckPointScript()
    {
        // Defaults to 1 unless set in the inspector.
        number = 1;
    }
    public virtual void Update()
    {
    }

    public virtual void HitByPlayer()
    {
        audio.Play();

        animation.Play();

        Debug.Log("Hit Checkpoint: " + number + "!");
    }

    public virtual void Main()
    {
    }
}
