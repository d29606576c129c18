// Stand-in for UnityEngine's Object (Unity does not run here): names, ids, Instantiate (hierarchy clone with references remapped), Destroy at end of frame, Find, and the destroyed-equals-null rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceId;

        internal int instanceId;
        internal bool destroyed;
        string objectName = "";

        public Object()
        {
            instanceId = ++lastInstanceId;
        }

        /// <summary>
        /// In this stub the name of a destroyed object can still be read and set, whereas Unity
        /// throws MissingReferenceException.
        /// </summary>
        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override string ToString()
        {
            return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                // An object that is neither a GameObject nor a Component is copied field by field
                // here, and the copy shares whatever those fields refer to; Unity's Instantiate
                // copies the serialized data of such an object instead.
                Object copy = (Object)original.MemberwiseClone();
                copy.instanceId = ++lastInstanceId;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, map, pairs);
            var seen = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (var pair in pairs)
            {
                // This copies every instance field declared below the engine base types, including
                // private fields without [SerializeField] and [NonSerialized] fields; Unity copies
                // only serialized fields and leaves the others as the new component's constructor
                // set them.
                foreach (FieldInfo field in CopyFields(pair.Key.GetType()))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    object value = field.GetValue(pair.Key);
                    if (value is IEnumerable && !(value is string) && !(value is Object) && !(value is Array) && !IsList(value.GetType()))
                    {
                        continue;
                    }
                    field.SetValue(pair.Value, CopyValue(value, map, seen));
                }
            }
            clone.name = source.name + "(Clone)";

            Transform t = clone.transform;
            Transform s = source.transform;
            if (parent != null)
            {
                t.AttachTo(parent);
                if (worldStays && !setPose)
                {
                    t.position = s.position;
                    t.rotation = s.rotation;
                }
            }
            else if (!setPose)
            {
                t.localPosition = s.position;
                t.localRotation = s.rotation;
            }
            if (setPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            clone.EnterWorld(parent != null ? parent.gameObject : null);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, false);
            go.m_activeSelf = source.m_activeSelf;
            go.m_tag = source.m_tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    if (c is RectTransform)
                    {
                        go.UseRectTransform();
                    }
                    Transform st = (Transform)c;
                    Transform nt = go.transform;
                    nt.localPosition = st.localPosition;
                    nt.localRotation = st.localRotation;
                    nt.localScale = st.localScale;
                    map[c] = nt;
                    pairs.Add(new KeyValuePair<Component, Component>(c, nt));
                    continue;
                }
                Component n = go.CreateComponent(c.GetType());
                if (c is Behaviour)
                {
                    ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
                }
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.AttachTo(go.transform);
            }
            return go;
        }

        static readonly HashSet<Type> coreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject)
        };
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> CopyFields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && !coreTypes.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CopyValue(object value, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                return value;
            }
            object done;
            if (seen.TryGetValue(value, out done))
            {
                return done;
            }
            if (value is Array)
            {
                var array = (Array)value;
                var copy = (Array)array.Clone();
                seen[value] = copy;
                if (!type.GetElementType().IsValueType)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(CopyValue(array.GetValue(i), map, seen), i);
                    }
                }
                return copy;
            }
            if (IsList(type))
            {
                var list = (IList)value;
                var copy = (IList)Activator.CreateInstance(type, list.Count);
                seen[value] = copy;
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, seen));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System")))
            {
                object copy = memberwiseClone.Invoke(value, null);
                seen[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized)
                        {
                            // not serialized: the copy starts empty (an event's runtime listeners)
                            f.SetValue(copy, IsList(f.FieldType) ? Activator.CreateInstance(f.FieldType) : null);
                            continue;
                        }
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, seen));
                    }
                }
                return copy;
            }
            // Here the clone shares a reference to a class that is not [Serializable] with the
            // original; Unity does not serialize such a field, so the clone keeps its own initial
            // value.
            return value;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                EngineHost.LogError("Destroying the transform component is not allowed. Destroy the GameObject instead.");
                return;
            }
            EngineHost.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + Math.Max(0f, t)));
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>
        /// This stub ignores allowDestroyingAssets, whereas Unity refuses to destroy an asset
        /// unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj))
            {
                return;
            }
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                EngineHost.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.SetScene(SceneManagement.SceneManager.dontDestroyScene);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return (T)FindObjectOfType(typeof(T), includeInactive);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Find(typeof(T), includeInactive, false))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectOfType(type, false);
        }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            List<Object> found = Find(type, includeInactive, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Find(type, false, false).ToArray();
        }

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            return Find(type, includeInactive, false).ToArray();
        }

        static List<Object> Find(Type type, bool includeInactive, bool first)
        {
            var found = new List<Object>();
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.destroyed || !go.inWorld || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                        if (first)
                        {
                            return found;
                        }
                    }
                }
                if (first && found.Count > 0)
                {
                    return found;
                }
            }
            return found;
        }
    }
}
