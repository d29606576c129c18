// Replacement of PathologicalGames' PrefabPool: one prefab's spawned and despawned (inactive, kept for reuse) instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Unlike PoolManager's PrefabPool, this one has no preloading, instance limit or culling, and
    /// sends no OnSpawned or OnDespawned message: scripts on an instance see only the OnEnable and
    /// OnDisable that SetActive causes.
    /// </summary>
    [System.Serializable]
    public class PrefabPool
    {
        public Transform prefab;

        internal SpawnPool spawnPool;
        internal List<Transform> _spawned;
        internal List<Transform> _despawned;

        public PrefabPool()
        {
        }

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
            inspectorInstanceConstructor();
        }

        /// <summary>
        /// Readies a pool set up in the inspector (prefab assigned, lists not yet made).
        /// </summary>
        public void inspectorInstanceConstructor()
        {
            if (_spawned == null)
            {
                _spawned = new List<Transform>();
            }
            if (_despawned == null)
            {
                _despawned = new List<Transform>();
            }
        }

        internal Transform SpawnInstance(Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform inst = null;
            while (_despawned.Count > 0 && inst == null)
            {
                inst = _despawned[0];
                _despawned.RemoveAt(0);
            }
            if (inst == null)
            {
                inst = Object.Instantiate(prefab, pos, rot, parent);
            }
            else
            {
                inst.SetParent(parent, true);
                inst.position = pos;
                inst.rotation = rot;
            }
            _spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        internal void DespawnInstance(Transform inst, Transform parent)
        {
            _spawned.Remove(inst);
            _despawned.Add(inst);
            inst.gameObject.SetActive(false);
            inst.SetParent(parent, true);
        }
    }
}
