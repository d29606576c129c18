// Replacement of UniBulletHell's object pool: bullets are its children, reused once inactive (released off screen or switched off by game code).
using System.Collections.Generic;
using UnityEngine;

public class UbhObjectPool : MonoBehaviour
{
    static UbhObjectPool _instance;

    static UbhObjectPool()
    {
        EngineHost.Resetting += () => _instance = null;
    }

    public static UbhObjectPool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UbhObjectPool>();
                if (_instance == null)
                {
                    _instance = new GameObject("UbhObjectPool").AddComponent<UbhObjectPool>();
                }
            }
            return _instance;
        }
    }

    readonly Dictionary<int, List<GameObject>> _PooledObjects = new Dictionary<int, List<GameObject>>();

    public GameObject GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int key = prefab.GetInstanceID();
        List<GameObject> pooled;
        if (!_PooledObjects.TryGetValue(key, out pooled))
        {
            pooled = new List<GameObject>();
            _PooledObjects.Add(key, pooled);
        }
        pooled.RemoveAll(go => go == null);
        foreach (GameObject go in pooled)
        {
            if (!go.activeSelf)
            {
                go.transform.SetParent(transform, false);
                go.transform.position = position;
                go.transform.rotation = rotation;
                go.SetActive(true);
                return go;
            }
        }
        GameObject newGo = Instantiate(prefab, position, rotation, transform);
        newGo.SetActive(true);
        pooled.Add(newGo);
        return newGo;
    }

    public void ReleaseGameObject(GameObject go)
    {
        go.SetActive(false);
    }
}
