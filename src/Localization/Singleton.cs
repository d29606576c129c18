/*
 * Gives each MonoBehaviour type T one shared instance. Instance returns the cached one, otherwise
 * finds one in the scene, otherwise creates a GameObject kept across scene loads and adds T to it.
 * Awake overwrites the cache, so the most recently awakened instance wins.
 */
using DG.Tweening;
using UnityEngine;

namespace Localization
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();

                    if (_instance == null)
                    {
                        GameObject singletonObject = new GameObject();
                        DontDestroyOnLoad(singletonObject);
                        _instance = singletonObject.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        virtual protected void Awake()
        {
            _instance = this as T;
        }
    }
}
