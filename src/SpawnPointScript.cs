/*
 * Keeps the spawn point's object alive across scene loads.
 */
using UnityEngine;

[System.Serializable]
public class SpawnPointScript : MonoBehaviour
{
    public virtual void Awake()
    {
        DontDestroyOnLoad(this);
    }
    
    public virtual void Main()
    {
        
    }
}
