/*
 * Finds one MonoBehaviour of type T in the scene on the first Instance read, or creates a new
 * GameObject with T added when none exists. The result is cached in _instance for later reads.
 */
using System;
using UnityEngine;

/// <summary>
/// A Singleton pattern implementation to be inherited by actual Singletons
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

	protected static T _instance;

	public static bool instanceExists { get { return _instance != null; } }

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}

			if (_instance == null)
			{
				// If not found even in scene, create one
				Debug.LogError(">> Instantiating Singleton: " + typeof(T).Name + "\n" +
							   Environment.StackTrace);

				var go = new GameObject();
				_instance = go.AddComponent<T>();

				go.name = "(singleton)" + typeof(T).ToString();
			}
			else
			{
				// When the cached object is inactive in the hierarchy and more than one T exists,
				// the first active one found replaces it. Otherwise the inactive one is returned.
				if (!_instance.gameObject.activeInHierarchy)
				{
					var objs = FindObjectsOfType(typeof(T));
					if (objs.Length > 1)
					{
						foreach (var obj in objs)
						{
							var component = obj as T;
							if (component != null && component.gameObject.activeInHierarchy)
							{
								_instance = component;
								break;
							}
						}
					}
				}
			}

			return _instance;
		}
	}
}
