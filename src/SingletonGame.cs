using UnityEngine;

/// <summary>
/// A Singleton pattern implementation to be inherited by actual Singletons
/// </summary>
public class SingletonGame<T> : MonoBehaviour where T : MonoBehaviour {
    private static T _instance;
    public static T Instance {
        get {
            if (_instance == null) {
                _instance = (T)FindObjectOfType (typeof (T));
                // When several objects of T exist, the first one found is returned without any
                // check. A new object is created below only when none exist.
                if(FindObjectsOfType(typeof(T)).Length>1)
                {
                    return _instance;
                }
                if (_instance == null) {
                    GameObject tmpGO = new GameObject ();
                    _instance = tmpGO.AddComponent<T> ();
                    tmpGO.name = "(singleton)" + typeof (T).ToString ();
                }
            }
            return _instance;
        }
    }
}
