using UnityEngine;

[System.Serializable]
public class SpawnPointScript : MonoBehaviour
{
    public virtual new void Awake()
    {
        // Passing the component keeps its whole GameObject alive across scene loads.
        UnityEngine.Object.DontDestroyOnLoad(((SpawnPointScript)this));
    }
    
    public virtual void Main()
    {
        
    }
}
