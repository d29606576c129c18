/*
 * Registers each configured PrefabPool with the shared PoolUtils pool. Entries with no prefab are
 * skipped, and the inited flag turns every later InitPool call into a no-op.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class MGPoolModifier : MonoBehaviour
{
    public List<PrefabPool> objsToPool = new List<PrefabPool>();
    public bool inited;

    public void InitPool()
    {
        if (inited)
        {
            return;
        }
        inited = true;
        for (int i = 0; i < objsToPool.Count; i++)
        {
            if (objsToPool[i].prefab == null)
            {
                continue;
            }
            objsToPool[i].inspectorInstanceConstructor();
            PoolUtils.Pool.CreatePrefabPool(objsToPool[i]);
        }
    }
}
