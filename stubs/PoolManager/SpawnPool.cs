// Replacement of PathologicalGames' SpawnPool: spawns prefabs by reference or name as children of its transform, and keeps despawned instances inactive for reuse.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        [Tooltip("Defaults to the GameObject's name.")]
        public string poolName = "";

        readonly List<PrefabPool> _prefabPools = new List<PrefabPool>();
        readonly Dictionary<string, PrefabPool> _prefabsByName = new Dictionary<string, PrefabPool>();

        public Transform group
        {
            get { return transform; }
        }

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                // PoolManager's own SpawnPool also strips "Pool" from the GameObject's name; here
                // only "(Clone)" is removed, so an object named EnemiesPool registers as
                // EnemiesPool, not Enemies.
                poolName = gameObject.name.Replace("(Clone)", "");
            }
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
            {
                PoolManager.Pools.Remove(poolName);
            }
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool.prefab == null || GetPrefabPool(prefabPool.prefab) != null)
            {
                return;
            }
            prefabPool.inspectorInstanceConstructor();
            prefabPool.spawnPool = this;
            _prefabPools.Add(prefabPool);
            if (!_prefabsByName.ContainsKey(prefabPool.prefab.name))
            {
                _prefabsByName.Add(prefabPool.prefab.name, prefabPool);
            }
        }

        public PrefabPool GetPrefabPool(Transform prefab)
        {
            foreach (PrefabPool prefabPool in _prefabPools)
            {
                if (prefabPool.prefab == prefab)
                {
                    return prefabPool;
                }
            }
            return null;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab, pos, rot, null);
        }

        /// <summary>
        /// A prefab not yet in the pool gets a PrefabPool of its own.
        /// </summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            PrefabPool prefabPool = GetPrefabPool(prefab);
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab);
                CreatePrefabPool(prefabPool);
            }
            return prefabPool.SpawnInstance(pos, rot, parent != null ? parent : group);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefabName, pos, rot, null);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
        {
            PrefabPool prefabPool;
            if (!_prefabsByName.TryGetValue(prefabName, out prefabPool))
            {
                Debug.LogError(string.Format("SpawnPool {0}: no prefab named \"{1}\" in this pool", poolName, prefabName));
                return null;
            }
            return prefabPool.SpawnInstance(pos, rot, parent != null ? parent : group);
        }

        public bool IsSpawned(Transform instance)
        {
            return FindSpawner(instance) != null;
        }

        public void Despawn(Transform instance)
        {
            Despawn(instance, group);
        }

        /// <summary>
        /// The despawned instance is kept under parent instead of the pool's transform.
        /// </summary>
        public void Despawn(Transform instance, Transform parent)
        {
            PrefabPool prefabPool = FindSpawner(instance);
            if (prefabPool == null)
            {
                Debug.LogError(string.Format("SpawnPool {0}: {1} was not spawned by this pool", poolName, instance.name));
                return;
            }
            prefabPool.DespawnInstance(instance, parent);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnAfterSeconds(instance, seconds));
        }

        IEnumerator DespawnAfterSeconds(Transform instance, float seconds)
        {
            if (seconds > 0f)
            {
                yield return new WaitForSeconds(seconds);
            }
            if (IsSpawned(instance))
            {
                Despawn(instance);
            }
        }

        PrefabPool FindSpawner(Transform instance)
        {
            foreach (PrefabPool prefabPool in _prefabPools)
            {
                if (prefabPool._spawned.Contains(instance))
                {
                    return prefabPool;
                }
            }
            return null;
        }
    }
}
