// Stand-in for UnityEngine's MonoBehaviour (Unity does not run here): messages called by name (any access level) in Unity's order, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool live;
        internal bool started;
        internal bool startQueued;
        Action updateCall, fixedUpdateCall, lateUpdateCall;
        bool callsMade;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!messageCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                messageCache[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        if (found == null || m.GetParameters().Length < found.GetParameters().Length)
                        {
                            found = m;
                        }
                    }
                }
            }
            byName[name] = found;
            return found;
        }

        internal object CallMessage(string name)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null || m.GetParameters().Length != 0)
            {
                return null;
            }
            try
            {
                return m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                EngineHost.LogException(e.InnerException);
            }
            return null;
        }

        internal bool ReceiveMessage(string name, object value)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                EngineHost.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                EngineHost.LogException(e);
            }
            return true;
        }

        internal void EnsureAwake()
        {
            if (!awakened)
            {
                awakened = true;
                CallMessage("Awake");
            }
        }

        internal void TryEnable()
        {
            if (live || !m_enabled || destroyed || !awakened || !m_gameObject.IsLive || EngineHost.deferActivation > 0)
            {
                return;
            }
            live = true;
            CallMessage("OnEnable");
            if (!started && !startQueued)
            {
                startQueued = true;
                EngineHost.pendingStarts.Add(this);
            }
        }

        internal void TryDisable()
        {
            if (!live)
            {
                return;
            }
            live = false;
            CallMessage("OnDisable");
        }

        internal void RunStart()
        {
            started = true;
            IEnumerator routine = CallMessage("Start") as IEnumerator;
            if (routine != null)
            {
                StartCoroutine(routine);
            }
        }

        Action MakeCall(string name)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null || m.GetParameters().Length != 0)
            {
                return null;
            }
            if (m.ReturnType == typeof(void))
            {
                return (Action)m.CreateDelegate(typeof(Action), this);
            }
            return () => m.Invoke(this, null);
        }

        internal void RunLoopMessage(int which)
        {
            if (!callsMade)
            {
                callsMade = true;
                updateCall = MakeCall("Update");
                fixedUpdateCall = MakeCall("FixedUpdate");
                lateUpdateCall = MakeCall("LateUpdate");
            }
            Action call = which == 0 ? fixedUpdateCall : which == 1 ? updateCall : lateUpdateCall;
            if (call == null)
            {
                return;
            }
            try
            {
                call();
            }
            catch (TargetInvocationException e)
            {
                EngineHost.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                EngineHost.LogException(e);
            }
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                EngineHost.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                EngineHost.LogException(e.InnerException);
                return null;
            }
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (destroyed || !m_gameObject.IsLive)
            {
                EngineHost.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            EngineHost.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in EngineHost.coroutines.ToArray())
            {
                if (co.owner == this && co.root == routine)
                {
                    co.Stop();
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in EngineHost.coroutines.ToArray())
            {
                if (co.owner == this && co.methodName == methodName)
                {
                    co.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineHost.coroutines.ToArray())
            {
                if (co.owner == this)
                {
                    co.Stop();
                }
            }
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add(new EngineHost.InvokeEntry(this, methodName, Time.now + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // repeatRate is not checked here, while Unity throws when it is not greater than
            // 0.00001.
            EngineHost.invokes.Add(new EngineHost.InvokeEntry(this, methodName, Time.now + time, repeatRate));
        }

        public void CancelInvoke()
        {
            EngineHost.invokes.RemoveAll(e => e.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.invokes.RemoveAll(e => e.owner == this && e.method == methodName);
        }

        public bool IsInvoking()
        {
            return EngineHost.invokes.Exists(e => e.owner == this);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineHost.invokes.Exists(e => e.owner == this && e.method == methodName);
        }
    }
}
