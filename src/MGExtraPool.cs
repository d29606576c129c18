/*
 * Registers extra PrefabPool entries with PoolUtils.Pool when this component wakes, either at once
 * or after delay seconds. It also offers a static way to instantiate a pool prefab from Resources
 * by id. Instances that share a non-empty extraPoolId register their pools only once for the whole
 * run, because the static loadedExtraPools list outlives any single object.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class MGExtraPool : MonoBehaviour {
    [Tooltip("Extra pools with the same id will only load once.")]
    public string extraPoolId;
    public List<PrefabPool> objsToPool = new List<PrefabPool>();

    public float delay;

    private bool inited;
    public static List<string> loadedExtraPools = new List<string>();
    private static Dictionary<string, GameObject> createdExtraPools = new Dictionary<string, GameObject>();

    private void _InitPool() {
        if (inited) {
            return;
        }
        // This is set before the id check, so an instance whose id was already loaded never
        // retries either.
        inited = true;
        // A null or empty id skips the shared check, so such instances always create their pools.
        if (!string.IsNullOrEmpty(extraPoolId)) {
            if (loadedExtraPools.Contains(extraPoolId)) {
                return;
            }
            loadedExtraPools.Add(extraPoolId);
        }

        for (int i = 0; i < objsToPool.Count; i++) {
            if (objsToPool[i].prefab == null) {
                continue;
            }
            objsToPool[i].inspectorInstanceConstructor();
            PoolUtils.Pool.CreatePrefabPool(objsToPool[i]);
        }
    }

    void Awake() {
        if (delay > 0) {
            StartCoroutine(DelayInit());
        }
        else {
            _InitPool();
        }
    }

    private System.Collections.IEnumerator DelayInit() {
        yield return new WaitForSeconds(delay);
        _InitPool();
    }

    public static void CreatePool(string id) {
        if (!createdExtraPools.ContainsKey(id) || createdExtraPools[id] == null) {
            // This loads and instantiates Resources/ExtraPool/<id> when no entry exists or the
            // stored instance has since been destroyed, which Unity's == null reports. Otherwise
            // the call does nothing.
            GameObject extraPoolPrefab = Resources.Load<GameObject>("ExtraPool/" + id);
            if (extraPoolPrefab != null) {
                createdExtraPools[id] = Instantiate(extraPoolPrefab);
                createdExtraPools[id].name = id;
            }
            else {
                Debug.LogError("Error: Failed to load extra pool " + id);
            }
        }
    }
}
