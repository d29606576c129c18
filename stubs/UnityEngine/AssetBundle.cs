// Stand-in for UnityEngine's AssetBundle and AssetBundleManifest (Unity does not run here): a missing file loads as null; an existing file opens as a bundle whose assets cannot be read here (LoadAsset gives null).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();

        string path;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            foreach (AssetBundle other in loaded)
            {
                if (other.path == path)
                {
                    Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
            }
            AssetBundle bundle = new AssetBundle();
            bundle.path = path;
            bundle.name = Path.GetFileName(path);
            loaded.Add(bundle);
            return bundle;
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() { return loaded.ToArray(); }

        public T LoadAsset<T>(string name) where T : Object { return null; }

        public Object LoadAsset(string name, Type type) { return null; }

        public string[] GetAllAssetNames() { return new string[0]; }

        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); }

        public static void UnloadAllAssetBundles(bool unloadAllObjects) { loaded.Clear(); }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
    }
}
