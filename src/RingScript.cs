/*
 * When a ring is gathered, it plays its sound, removes its collider, hides its renderer, drops any
 * trail and emits a sparkle burst; the ring and sparkle are destroyed one second later.
 */
using UnityEngine;
using System;

[Serializable]
public class RingScript : MonoBehaviour
{
    public GameObject sparkle;
    public virtual void Gathered()
    {
        ((AudioSource)GetComponent(typeof(AudioSource))).Play();
        Destroy(GetComponent(typeof(Collider)));
        // The delayed destroy keeps the object and its playing AudioSource alive for one second.
        Destroy(gameObject, 1);
        ((Renderer)GetComponent(typeof(Renderer))).enabled = false;
        Component trail = GetComponent(typeof(TrailRenderer));
        if (trail != null) Destroy(trail);
        GameObject instance = (GameObject)Instantiate(sparkle, transform.position, transform.rotation);
        instance.particleEmitter.Emit();
        Destroy(instance, 1);
    }
    
    public virtual void Main()
    {
        
    }
}
