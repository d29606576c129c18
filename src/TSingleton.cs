/*
 * Instance returns the cached T, or else finds one in the scene. If there is none, it creates a
 * GameObject named after the type in brackets, keeps it across scene loads and adds T to it. An
 * instance found in the scene is not marked to survive scene loads.
 */
using UnityEngine;

public class TSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed instance as null, which
            // triggers a fresh lookup.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject singletonObject = new GameObject();
                    singletonObject.name = "[" + typeof(T).Name + "]";
                    DontDestroyOnLoad(singletonObject);
                    _instance = singletonObject.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
