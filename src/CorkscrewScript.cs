/*
 * Holds only a public twists value; no code here reads or acts on it.
 */
using System;
using UnityEngine;

[Serializable]
public class CorkscrewScript : MonoBehaviour
{
    public float twists;

    public virtual void Main()
    {
    }
}
