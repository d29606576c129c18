// Stand-in for UnityEngine's Resources (Unity does not run here): assets the host registered under a path, and text assets read from the Resources folder beside the build.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, TextAsset> files = new Dictionary<string, TextAsset>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Replace('\\', '/');
            Object asset;
            if (registered.TryGetValue(path, out asset) && asset && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            TextAsset text;
            if (!files.TryGetValue(path, out text))
            {
                text = ReadFile(path);
                if (text == null)
                {
                    return null;
                }
                files[path] = text;
            }
            return text;
        }

        static TextAsset ReadFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full) && !file.EndsWith(".meta"))
                {
                    var asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = Path.GetFileName(full);
                    return asset;
                }
            }
            return null;
        }

        internal static void Clear()
        {
            foreach (Object asset in registered.Values)
            {
                GameObject go = asset as GameObject;
                if (!ReferenceEquals(go, null) && !go.inWorld)
                {
                    go.DestroyNow();
                }
            }
            registered.Clear();
            files.Clear();
        }
    }
}
