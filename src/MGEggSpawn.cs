/*
 * Keeps a static registry of active spawn points grouped by id. Each MGEggSpawn with an id
 * registers on enable and unregisters on disable. The manager also offers a lazily created
 * instance and a pooled spawn at a position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MGEggSpawnManager : MonoBehaviour {
    public static Dictionary<string,List<MGEggSpawn>> spawned = new Dictionary<string, List<MGEggSpawn>>();

    static MGEggSpawnManager _instance;
    /// <summary>
    /// Creates a new GameObject carrying the manager when no manager has set itself as instance in
    /// Awake.
    /// </summary>
    public static MGEggSpawnManager instance {
        get {
            if (_instance == null) {
                _instance = new GameObject().AddComponent<MGEggSpawnManager>();
                _instance.name = "Egg Spawn Manager";
            }

            return _instance;
        }
    }

    void Awake () {
        _instance = this;
    }

    public static Transform SpawnAt (Transform prefab, Vector3 pos) {
        return PoolUtils.Spawn (prefab, pos, Quaternion.identity);
    }
    public static void AddSpawn (MGEggSpawn spawn) {
        // Creates the id's list on first use and skips duplicates, so repeated enables add a spawn
        // only once.
        if (!spawned.ContainsKey (spawn.id))
            spawned[spawn.id] = new List<MGEggSpawn> ();
        if (!spawned[spawn.id].Contains (spawn))
            spawned[spawn.id].Add (spawn);
    }
    public static void RemoveSpawn (MGEggSpawn spawn) {
        if (spawned.ContainsKey (spawn.id) && spawned[spawn.id].Contains (spawn)) {
            spawned[spawn.id].Remove (spawn);
        }
    }
}
public class MGEggSpawn : MonoBehaviour {
    public string id;

    void OnEnable () {
        if (!string.IsNullOrEmpty (id))
            MGEggSpawnManager.AddSpawn (this);
    }
    void OnDisable () {
        MGEggSpawnManager.RemoveSpawn (this);
    }
}
