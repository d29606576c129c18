/*
 * A lazily created singleton that hosts coroutines on a GameObject kept across scene loads, so the
 * routines are not tied to the caller's lifetime. Awake destroys any later copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGSafeCoroutine : MonoBehaviour
{
    static MGSafeCoroutine _instance;

    public static MGSafeCoroutine instance
    {
        get
        {
            // AddComponent runs Awake right away on the new active object, which sets _instance
            // before this getter returns.
            if (_instance == null)
            {
                GameObject container = new GameObject();
                container.AddComponent<MGSafeCoroutine>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null)
        {
            Destroy (gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad (gameObject);
        gameObject.name = "MGSafeCoroutine";
    }

    public static Coroutine StartSafeCoroutine(IEnumerator routine)
    {
        return instance.StartCoroutine (routine);
    }
}
