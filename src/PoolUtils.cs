using PathologicalGames;
using UnityEngine;

/// <summary>
/// Spawns and despawns through the scene's SpawnPool, PoolManager.Pools[poolName]: names are the
/// pooled prefabs' names, prefabs not yet pooled get a pool of their own.
/// </summary>
public static class PoolUtils
{
    public static string poolName = "Pool";

    public static SpawnPool Pool
    {
        get { return PoolManager.Pools[poolName]; }
    }

    public static Transform Spawn(string name, Vector3 pos, Quaternion rot)
    {
        return Pool.Spawn(name, pos, rot);
    }

    public static T Spawn<T>(string name, Vector3 pos) where T : Component
    {
        return Spawn<T>(name, pos, Quaternion.identity);
    }

    public static T Spawn<T>(string name, Vector3 pos, Quaternion rot, Transform parent = null) where T : Component
    {
        Transform t = Pool.Spawn(name, pos, rot, parent);
        return t != null ? t.GetComponent<T>() : null;
    }

    public static Transform Spawn(Transform prefab, Vector3 pos)
    {
        return Spawn(prefab, pos, Quaternion.identity);
    }

    public static Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
    {
        return Pool.Spawn(prefab, pos, rot);
    }

    public static T Spawn<T>(Transform prefab, Vector3 pos, Quaternion rot) where T : Component
    {
        return Pool.Spawn(prefab, pos, rot).GetComponent<T>();
    }

    /// <summary>
    /// An object the pool did not spawn is switched off instead.
    /// </summary>
    public static void Despawn(Transform t)
    {
        if (IsPooled(t))
        {
            Pool.Despawn(t);
        }
        else
        {
            t.gameObject.SetActive(false);
        }
    }

    public static void Despawn(Transform t, float delay)
    {
        if (IsPooled(t))
        {
            Pool.Despawn(t, delay);
        }
        else
        {
            t.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With toPool false the despawned object stays under its current parent.
    /// </summary>
    public static void Despawn(Transform t, bool toPool)
    {
        if (!IsPooled(t))
        {
            t.gameObject.SetActive(false);
        }
        else if (toPool)
        {
            Pool.Despawn(t);
        }
        else
        {
            Pool.Despawn(t, t.parent);
        }
    }

    static bool IsPooled(Transform t)
    {
        SpawnPool pool;
        return PoolManager.Pools.TryGetValue(poolName, out pool) && pool != null && pool.IsSpawned(t);
    }
}
