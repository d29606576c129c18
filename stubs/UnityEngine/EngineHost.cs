// The host-facing side of the engine stand-in (Unity does not run here): steps frames in Unity's order, holds the world, registers resources and scene builders, builds asset bundles, feeds input, resets everything between runs, or restarts on the saved data.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameTime = 1f / 60f;
        // How many bytes a web request reads from this machine each frame.
        public static int DownloadBytesPerFrame = 1 << 20;

        internal static event Action Updating;
        internal static event Action FixedStepped;
        internal static event Action Resetting;

        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool objectsDirty;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static int deferActivation;
        internal static bool inStep;
        internal static int phase;
        internal static int fixedStepCount;

        internal sealed class InvokeEntry
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public double due;
            public readonly float rate;

            public InvokeEntry(MonoBehaviour owner, string method, double due, float rate)
            {
                this.owner = owner;
                this.method = method;
                this.due = due;
                this.rate = rate;
            }
        }

        // ---- host API ----

        public static void Step()
        {
            if (inStep)
            {
                throw new InvalidOperationException("EngineHost.Step called from inside a frame");
            }
            inStep = true;
            try
            {
                Frame();
            }
            finally
            {
                inStep = false;
                phase = 0;
                Time.inFixedStep = false;
            }
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void StepSeconds(float seconds)
        {
            Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        public static void RegisterResource(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (!ReferenceEquals(go, null) && go.inWorld)
            {
                go.LeaveWorld();
            }
            Resources.registered[path.Replace('\\', '/')] = asset;
        }

        // What the editor's bundle build does: writes each bundle's file, holding the given assets,
        // into folder, and the manifest bundle named after the folder that lists them with their versions.
        public static void BuildAssetBundles(string folder, Dictionary<string, Object[]> bundles)
        {
            AssetBundle.Build(folder, bundles);
        }

        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, false);
        }

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void SetKey(KeyCode key, bool held)
        {
            Input.SetKey(key, held);
        }

        public static void SetMouse(Vector3 screenPos, bool leftHeld)
        {
            Input.SetMouse(screenPos, leftHeld);
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && !mb.destroyed)
                {
                    mb.CallMessage("OnApplicationQuit");
                }
            }
        }

        public static void Reset()
        {
            // OnDisable/OnDestroy may create objects (a lazy singleton); those go too.
            while (objects.Exists(go => !go.destroyed && go.inWorld && go.transform.parent == null))
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.destroyed && go.inWorld && go.transform.parent == null)
                    {
                        go.DestroyNow();
                    }
                }
            }
            Resources.Clear();
            SceneManager.Clear();
            objects.Clear();
            behaviours.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            objectsDirty = false;
            deferActivation = 0;
            phase = 0;
            fixedStepCount = 0;
            Time.Clear();
            PlayerPrefs.Reset();
            FrameTime = 1f / 60f;
            DownloadBytesPerFrame = 1 << 20;
            Raise(Resetting);
            Exceptions.Clear();
        }

        // A second start of the program on the same saved data: the world is reset, then PlayerPrefs are read again from their file.
        public static void Restart()
        {
            Reset();
            PlayerPrefs.Reload();
        }

        // ---- the frame ----

        static void Frame()
        {
            Time.BeginFrame(FrameTime);
            RunStarts();
            while (Time.fixedNow + Time.fixedDelta <= Time.now + 1e-6)
            {
                Time.fixedNow += Time.fixedDelta;
                fixedStepCount++;
                Time.inFixedStep = true;
                CallLoop(0);
                Raise(FixedStepped);
                RunCoroutines(0);
                Time.inFixedStep = false;
            }
            RunStarts();
            phase = 1;
            CallLoop(1);
            RunCoroutines(1);
            RunInvokes();
            Raise(Updating);
            CallLoop(2);
            phase = 2;
            RunCoroutines(2);
            // Due destructions are carried out only after the end-of-frame coroutines (phase 2)
            // have resumed. Unity carries out destruction pending from the frame before rendering,
            // and so before WaitForEndOfFrame resumes.
            RunDestroys();
            SceneManager.EndOfFrame();
            Compact();
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                MonoBehaviour[] batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.startQueued = false;
                    if (!mb.destroyed && mb.live && !mb.started)
                    {
                        mb.RunStart();
                    }
                }
            }
        }

        static void CallLoop(int which)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && mb.started && !mb.destroyed)
                {
                    mb.RunLoopMessage(which);
                }
            }
        }

        static void RunCoroutines(int which)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Ready(which))
                {
                    co.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.due > Time.now + 1e-5 || !invokes.Contains(e))
                {
                    continue;
                }
                if (e.owner.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.rate >= 0f)
                {
                    e.due = Math.Max(e.due + e.rate, e.rate > 0f ? e.due : Time.now + 1e-4);
                }
                else
                {
                    invokes.Remove(e);
                }
                var m = MonoBehaviour.FindMethod(e.owner.GetType(), e.method);
                if (m == null || m.GetParameters().Length != 0)
                {
                    LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                e.owner.CallMessage(e.method);
            }
        }

        static void RunDestroys()
        {
            while (true)
            {
                var due = pendingDestroys.FindAll(p => p.Value <= Time.now + 1e-5);
                if (due.Count == 0)
                {
                    return;
                }
                pendingDestroys.RemoveAll(p => p.Value <= Time.now + 1e-5);
                foreach (var p in due)
                {
                    if (!p.Key.destroyed)
                    {
                        p.Key.DestroyNow();
                    }
                }
            }
        }

        static void Compact()
        {
            if (objectsDirty)
            {
                objectsDirty = false;
                objects.RemoveAll(go => !go.inWorld);
            }
            behaviours.RemoveAll(mb => mb.destroyed);
            invokes.RemoveAll(e => e.owner.destroyed);
        }

        static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action a in handlers.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void LogError(string message)
        {
            Debug.LogError(message);
        }

        internal static void LogWarning(string message)
        {
            Debug.LogWarning(message);
        }
    }
}
