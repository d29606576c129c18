// Stand-in for UnityEngine's Caching (Unity does not run here): nothing is downloaded, so the bundle cache is always empty.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Caching
    {
        public static void GetCachedVersions(string assetBundleName, List<Hash128> outCachedVersions)
        {
            outCachedVersions.Clear();
        }

        public static bool ClearCache() { return true; }
    }
}
