/*
 * On the first read of instance, creates a GameObject named MGCoroutineHost with this component
 * and then keeps returning it. If that object is destroyed, Unity's null check makes the next read
 * build a new one.
 */
using UnityEngine;

public class MGCoroutineHost : MonoBehaviour
{
    private static MGCoroutineHost _instance;
    public static MGCoroutineHost instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GetInstance();
                _instance.name = "MGCoroutineHost";
            }

            return _instance;
        }
    }

    public static MGCoroutineHost GetInstance()
    {
        return new GameObject().AddComponent<MGCoroutineHost>();
    }
}
