// Stand-in for UnityEngine's ScriptableObject (Unity does not run here): a data asset; CreateInstance calls its Awake and OnEnable like Unity.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Message("Awake");
            so.Message("OnEnable");
            return so;
        }

        void Message(string name)
        {
            for (Type t = GetType(); t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try
                    {
                        m.Invoke(this, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        EngineHost.LogException(e.InnerException);
                    }
                    return;
                }
            }
        }
    }
}
