// Replacement of PathologicalGames' PoolManager (the package is not here): the registry of SpawnPools by pool name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        static PoolManager()
        {
            EngineHost.Resetting += () => Pools.Clear();
        }
    }
}
