/*
 * Util holds static helpers: array and list copies, delayed callback coroutines, random numbers
 * drawn under one lock from a shared generator, and dictionary lookups that fall back to "", 0 or
 * null. WaitScene is a singleton that persists across scenes and loads a named scene
 * asynchronously, replacing the scenes that are loaded.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class Util
{
    /// <summary>
    /// All random helpers lock this object before using rand, since System.Random is not
    /// thread-safe.
    /// </summary>
    public static readonly object syncLock = new object();
    public static readonly System.Random rand = new System.Random();

    public static void ShowIndicator()
    {
        Handheld.StartActivityIndicator();
    }

    /// <summary>
    /// Copies element by element; a null argument throws.
    /// </summary>
    public static List<T> ArrayToList<T>(T[] _arrays)
    {
        List<T> _returnList = new List<T>();
        for (int j = 0; j < _arrays.Length; j++)
        {
            _returnList.Add(_arrays[j]);
        }
        return _returnList;
    }

    public static T[] ListToArrays<T>(List<T> _list)
    {
        T[] _returnarray = new T[_list.Count];
        for (int j = 0; j < _list.Count; j++)
        {
            _returnarray[j] = _list[j];
        }
        return _returnarray;
    }

    /// <summary>
    /// Runs as a coroutine; a null callback is skipped, and the final yield ends the coroutine one
    /// frame after the wait.
    /// </summary>
    public static IEnumerator IDelayForSecond(float second, Action callback)
    {
        yield return new WaitForSeconds(second);
        if (callback != null)
        {
            callback();
        }
        yield return null;
    }

    public static IEnumerator IDelayForSecond(float second, Action<GameObject[], int> callback)
    {
        yield return new WaitForSeconds(second);
        yield return null;
    }

    public static int RandomSyncLockInt(int min, int max)
    {
        lock (syncLock)
        {
            // Next excludes its upper bound, so max + 1 makes the range inclusive: (1, 3) yields
            // 1, 2 or 3.
            return rand.Next(min, max + 1);
        }
    }

    public static int RandomSyncLockData(int[] datas)
    {
        lock (syncLock)
        {
            // An empty array makes Next return 0, and indexing element 0 then throws.
            return datas[rand.Next(0, datas.Length)];
        }
    }

    public static float RandomSyncLockFloat(float min, float max)
    {
        lock (syncLock)
        {
            // Both bounds round up before adding hundredths: min 1.2 and max 2.5 give an integer 2
            // or 3 plus 0.00 to 0.99, so 2.00 to 3.99.
            int newmin = Mathf.CeilToInt(min);
            int newmax = Mathf.CeilToInt(max + 1);

            return rand.Next(newmin, newmax) + rand.Next(0, 100) * 0.01f;
        }
    }

    public static string TryGetDictString(Dictionary<string, object> dict, string key)
    {
        object value = null;
        // A missing key leaves value null, so missing and null entries both return "".
        dict.TryGetValue(key, out value);
        if (value != null)
        {
            return value.ToString();
        }
        return "";
    }

    public static float TryGetDictFloat(Dictionary<string, object> dict, string key)
    {
        object value = null;
        dict.TryGetValue(key, out value);

        float _valueFloat = 0;
        if (value != null)
        {
            // Text that does not parse leaves 0; parsing follows the current culture.
            float.TryParse(value.ToString(), out _valueFloat);
        }
        return _valueFloat;
    }

    public static float[] TryGetDictFloats(Dictionary<string, object> dict, string key)
    {
        object value = null;
        dict.TryGetValue(key, out value);

        float[] arrayFloats = null;
        if (value != null)
        {
            var enumerable = value as System.Collections.IEnumerable;
            if (enumerable != null)
            {
                // The value is enumerated twice, once to count and once to fill; unlike the scalar
                // helpers, float.Parse throws on a bad item.
                int maxLength = 0;
                foreach (var item in enumerable)
                {
                    maxLength += 1;
                }

                arrayFloats = new float[maxLength];
                int index = 0;
                foreach (var item in enumerable)
                {
                    arrayFloats[index] = float.Parse(item.ToString());
                    index++;
                }
            }
        }
        // Null when the key is missing or the value is not enumerable.
        return arrayFloats;
    }

    public static int TryGetDictInt(Dictionary<string, object> dict, string key)
    {
        object value = null;
        dict.TryGetValue(key, out value);

        int result = 0;
        if (value != null)
        {
            int.TryParse(value.ToString(), out result);
        }
        return result;
    }

    public static Dictionary<string, object> TryGetDictByDict(Dictionary<string, object> topUser, string key)
    {
        // The indexer throws on a missing key; a value that is not this dictionary type gives
        // null.
        return topUser[key] as Dictionary<string, object>;
    }
}

public class WaitScene : Singleton<WaitScene>
{
    bool close;
    private Vector3 savePosition;

    AsyncOperation checkLoad;

    string nameSceneNext;

    public Text loading;
    public GameObject contentLoading;
    private float sec;
    private float ms;

    [Header("Load Inapp")]
    public GameObject objLoadInapp;

    private WaitForSeconds waitHideProgress;
    private bool isForceShowLoading;

    private string ld = "Loading.";

    public void Awake()
    {
        // Keeps this object alive through the scene loads it starts.
        DontDestroyOnLoad(this.gameObject);
        waitHideProgress = new WaitForSeconds(30);
    }

    public void LoadScene(string nameScene)
    {
        // The name is kept so Load can read it.
        nameSceneNext = nameScene;
        Load();

    }

    public void Load()
    {
        // Single mode unloads the current scenes once the new one is ready.
        checkLoad = SceneManager.LoadSceneAsync(nameSceneNext, LoadSceneMode.Single);
    }
}
