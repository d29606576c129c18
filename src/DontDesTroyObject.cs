using UnityEngine;

public class DontDesTroyObject : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Done in Start, so a scene load before Start still destroys it.
        DontDestroyOnLoad(gameObject);
    }
}
