// Stand-in for UnityEngine.SceneManagement (Unity does not run here): scenes are builders the host registered by name (build index = registration order); a load destroys what DontDestroyOnLoad didn't keep, runs the builder, then raises sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int m_handle;
        internal string m_name;
        internal int m_buildIndex;

        internal Scene(int handle, string name, int buildIndex)
        {
            m_handle = handle;
            m_name = name;
            m_buildIndex = buildIndex;
        }

        public string name
        {
            get { return m_name; }
        }

        public int buildIndex
        {
            get { return m_buildIndex; }
        }

        public int handle
        {
            get { return m_handle; }
        }

        public bool isLoaded
        {
            get { return m_handle != 0; }
        }

        public bool IsValid()
        {
            return m_handle != 0;
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.m_handle == rhs.m_handle;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.m_handle != rhs.m_handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).m_handle == m_handle;
        }

        public override int GetHashCode()
        {
            return m_handle;
        }
    }

    public static class SceneManager
    {
        internal static readonly Scene dontDestroyScene = new Scene(-1, "DontDestroyOnLoad", -1);
        internal static Scene activeScene = new Scene(1, "", -1);
        internal static Scene newObjectScene = activeScene;
        static int lastHandle = 1;
        internal static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        static readonly List<Pending> pending = new List<Pending>();

        class Pending
        {
            public AsyncOperation operation;
            public string name;
            public int index;
            public LoadSceneMode mode;
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings
        {
            get { return builders.Count; }
        }

        public static int sceneCount
        {
            // This is always 1 in this stub, even after additive loads, while Unity's sceneCount
            // counts every loaded scene.
            get { return 1; }
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= builders.Count)
            {
                EngineHost.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
                return;
            }
            LoadScene(builders[sceneBuildIndex].Key, mode);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Find(sceneName) < 0)
            {
                EngineHost.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (EngineHost.inStep)
            {
                pending.Add(new Pending { name = sceneName, index = Find(sceneName), mode = mode });
            }
            else
            {
                // Outside a step the scene is built at once, so LoadScene returns only after the
                // builder and sceneLoaded have run; Unity finishes a LoadScene load in the next
                // frame, not during the call.
                Load(sceneName, Find(sceneName), mode);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= builders.Count)
            {
                EngineHost.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
                return null;
            }
            return LoadSceneAsync(builders[sceneBuildIndex].Key, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = Find(sceneName);
            if (index < 0)
            {
                EngineHost.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add(new Pending { operation = op, name = sceneName, index = index, mode = mode });
            return op;
        }

        static int Find(string sceneName)
        {
            for (int i = 0; i < builders.Count; i++)
            {
                // Only an exact match against a registered name is found here, while Unity's
                // LoadScene also accepts a scene's path.
                if (builders[i].Key == sceneName)
                {
                    return i;
                }
            }
            return -1;
        }

        internal static void EndOfFrame()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (p.operation != null)
                {
                    if (p.operation.m_progress < 0.9f)
                    {
                        // Progress here climbs by a fixed 0.3 per end of frame and stops at 0.9,
                        // so an operation starting at 0 reads 0.3, 0.6 and then 0.9 before it can
                        // load; in Unity progress follows the actual loading.
                        p.operation.m_progress = Math.Min(0.9f, p.operation.m_progress + 0.3f);
                        continue;
                    }
                    if (!p.operation.allowSceneActivation)
                    {
                        continue;
                    }
                }
                pending.Remove(p);
                Load(p.name, p.index, p.mode);
                if (p.operation != null)
                {
                    p.operation.Complete();
                }
            }
        }

        static void Load(string sceneName, int index, LoadSceneMode mode)
        {
            Scene scene = new Scene(++lastHandle, sceneName, index);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineHost.objects.ToArray())
                {
                    if (!go.destroyed && go.inWorld && go.transform.parent == null && go.m_scene != dontDestroyScene)
                    {
                        go.DestroyNow();
                    }
                }
                activeScene = scene;
            }
            Scene previous = newObjectScene;
            newObjectScene = scene;
            EngineHost.deferActivation++;
            try
            {
                builders[index].Value();
            }
            catch (Exception e)
            {
                EngineHost.LogException(e);
            }
            finally
            {
                EngineHost.deferActivation--;
                newObjectScene = mode == LoadSceneMode.Single ? scene : previous;
            }
            if (EngineHost.deferActivation == 0)
            {
                foreach (GameObject go in EngineHost.objects.ToArray())
                {
                    if (go.transform.parent == null)
                    {
                        go.Wake();
                    }
                }
            }
            if (sceneLoaded != null)
            {
                try
                {
                    sceneLoaded(scene, mode);
                }
                catch (Exception e)
                {
                    EngineHost.LogException(e);
                }
            }
        }

        internal static void Clear()
        {
            builders.Clear();
            pending.Clear();
            sceneLoaded = null;
            activeScene = new Scene(1, "", -1);
            newObjectScene = activeScene;
            lastHandle = 1;
        }
    }
}
