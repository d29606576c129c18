// Stand-in for UnityEngine's Caching (Unity does not run here): keeps in memory, by bundle name and version, the bundle files that a versioned UnityWebRequestAssetBundle download brought; the host's reset empties it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Caching
    {
        static readonly Dictionary<string, Dictionary<Hash128, byte[]>> bundles = new Dictionary<string, Dictionary<Hash128, byte[]>>();

        static Caching()
        {
            EngineHost.Resetting += () => bundles.Clear();
        }

        public static void GetCachedVersions(string assetBundleName, List<Hash128> outCachedVersions)
        {
            outCachedVersions.Clear();
            if (bundles.ContainsKey(assetBundleName))
            {
                outCachedVersions.AddRange(bundles[assetBundleName].Keys);
            }
        }

        public static bool ClearCache()
        {
            bundles.Clear();
            return true;
        }

        internal static byte[] Get(string assetBundleName, Hash128 hash)
        {
            byte[] data = null;
            if (bundles.ContainsKey(assetBundleName))
            {
                bundles[assetBundleName].TryGetValue(hash, out data);
            }
            return data;
        }

        internal static void Put(string assetBundleName, Hash128 hash, byte[] data)
        {
            if (!bundles.ContainsKey(assetBundleName))
            {
                bundles[assetBundleName] = new Dictionary<Hash128, byte[]>();
            }
            bundles[assetBundleName][hash] = data;
        }
    }
}
