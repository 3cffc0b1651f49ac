/*
 * The space key switches a particle renderer's material between a shader set in the inspector and
 * one looked up by name at start.
 */
using System;
using UnityEngine;

[Serializable]
public class SortParticlesToggle : MonoBehaviour
{
    public Shader shader1;
    private Shader shader2;

    public ParticleRenderer particles;
    private Shader currentShader;

    public virtual void Start()
    {
        currentShader = shader1;

        shader2 = Shader.Find("Particles/~Additive-Multiply");

        particles.material.shader = currentShader;
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            // Any shader other than shader1 switches back to shader1, so the two alternate.
            currentShader = ((currentShader != shader1) ? shader1 : shader2);

            particles.material.shader = currentShader;
        }
    }

    public virtual void Main()
    {
    }
}
