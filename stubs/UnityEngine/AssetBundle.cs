// Stand-in for UnityEngine's AssetBundle and AssetBundleManifest (Unity does not run here): a bundle file holds the assets that EngineHost.BuildAssetBundles put into it, as the editor's build would; a missing file, or one that build did not write, loads as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        // The assets of each bundle file the host built, by the file's text.
        static readonly Dictionary<string, Dictionary<string, Object>> built = new Dictionary<string, Dictionary<string, Object>>();

        static AssetBundle()
        {
            EngineHost.Resetting += () =>
            {
                loaded.Clear();
                built.Clear();
            };
        }

        string contents;
        Dictionary<string, Object> assets;

        // Writes each bundle's file into folder, then the manifest bundle named after the folder,
        // which lists them with their versions. Every build is a new version.
        internal static void Build(string folder, Dictionary<string, Object[]> bundles)
        {
            Directory.CreateDirectory(folder);
            AssetBundleManifest manifest = new AssetBundleManifest();
            manifest.name = "AssetBundleManifest";
            foreach (KeyValuePair<string, Object[]> bundle in bundles)
            {
                Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
                foreach (Object asset in bundle.Value)
                {
                    assets[asset.name] = asset;
                }
                manifest.hashes[bundle.Key] = Write(Path.Combine(folder, bundle.Key), assets);
            }
            Dictionary<string, Object> manifestAssets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
            manifestAssets[manifest.name] = manifest;
            Write(Path.Combine(folder, new DirectoryInfo(folder).Name), manifestAssets);
        }

        static Hash128 Write(string path, Dictionary<string, Object> assets)
        {
            string version = Guid.NewGuid().ToString("N");
            string text = "UnityFS " + Path.GetFileName(path) + " " + version;
            built[text] = assets;
            File.WriteAllText(path, text);
            return Hash128.Parse(version);
        }

        internal static AssetBundle Load(byte[] data, string source)
        {
            string text = Encoding.UTF8.GetString(data);
            if (!built.ContainsKey(text))
            {
                Debug.LogError("Failed to decompress data for the AssetBundle '" + source + "'.");
                return null;
            }
            foreach (AssetBundle other in loaded)
            {
                if (other.contents == text)
                {
                    Debug.LogError("The AssetBundle '" + source + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
            }
            AssetBundle bundle = new AssetBundle();
            bundle.contents = text;
            bundle.assets = built[text];
            bundle.name = text.Split(' ')[1];
            loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            // A missing file gives null here without the error Unity logs.
            if (!File.Exists(path)) return null;
            return Load(File.ReadAllBytes(path), path);
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() { return loaded.ToArray(); }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            Object asset;
            return assets.TryGetValue(name, out asset) && type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Gives the names the assets were built under, where Unity lists lower-case asset paths.
        /// </summary>
        public string[] GetAllAssetNames() { return new List<string>(assets.Keys).ToArray(); }

        /// <summary>
        /// Only drops the bundle from the loaded list: the argument is ignored and no loaded assets
        /// are destroyed, unlike Unity with true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); }

        /// <summary>
        /// Likewise only empties the loaded list, ignoring unloadAllObjects.
        /// </summary>
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { loaded.Clear(); }
    }

    public class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();

        public string[] GetAllAssetBundles() { return new List<string>(hashes.Keys).ToArray(); }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 hash;
            hashes.TryGetValue(assetBundleName, out hash);
            return hash;
        }
    }
}
