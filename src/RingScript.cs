using UnityEngine;
using Boo.Lang.Runtime;
using System;
using System.Reflection;
using UnityScript.Lang;

[Serializable]
public class RingScript : MonoBehaviour
{
    public GameObject sparkle;
    public virtual new void Gathered()
    {
        ((AudioSource)GetComponent(typeof(AudioSource))).Play();
        UnityEngine.Object.Destroy((UnityEngine.Collider)RuntimeServices.Coerce(GetComponent(typeof(Collider)), typeof(UnityEngine.Collider)));
        // The object lives one more second so the sound just started can keep playing; the
        // collider is already gone, so nothing collides with it again.
        UnityEngine.Object.Destroy(((RingScript)this).gameObject, (float)1);
        ((Renderer)GetComponent(typeof(Renderer))).enabled = false;
        object trail = null;
        trail = GetComponent(typeof(TrailRenderer));
        // The trail is optional and is removed only if one is attached.
        if (!RuntimeServices.EqualityOperator(trail, null)) UnityEngine.Object.Destroy((UnityEngine.TrailRenderer)RuntimeServices.Coerce(trail, typeof(UnityEngine.TrailRenderer)));
        object instance = UnityEngine.Object.Instantiate(sparkle, ((RingScript)this).transform.position, ((RingScript)this).transform.rotation);
        // The property is looked up by name at run time, so a sparkle without it fails here rather
        // than at build time.
        UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(instance, "particleEmitter"), "Emit", new object[] {}, typeof(MonoBehaviour));
        // The sparkle is removed one second after its burst.
        UnityEngine.Object.Destroy((UnityEngine.GameObject)RuntimeServices.Coerce(instance, typeof(UnityEngine.GameObject)), (float)1);
    }
    
    public virtual void Main()
    {
        
    }
}
