// Stand-in for UnityEngine's GameObject (Unity does not run here): components, active state with Awake/OnEnable/OnDisable in Unity's order, tags, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal string m_tag = "Untagged";
        internal bool inWorld;
        internal Scene m_scene;

        /// <summary>
        /// A plain field that accepts any int, unlike Unity's layer property, which rejects a value
        /// outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
            EnterWorld(null);
        }

        internal GameObject(string name, bool enterWorld)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            components.Add(m_transform);
            if (enterWorld)
            {
                EnterWorld(null);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is stored as the tag here, unlike Unity, which throws a UnityException
            // when the tag is not defined in the project's tag list.
            set { m_tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public Scene scene
        {
            get { return m_scene; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool IsLive
        {
            get { return inWorld && !destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || destroyed)
            {
                return;
            }
            bool wasLive = IsLive;
            m_activeSelf = value;
            if (wasLive && !value)
            {
                Sleep();
            }
            else if (!wasLive && IsLive)
            {
                Wake();
            }
        }

        // ---- world membership and lifecycle ----

        internal void EnterWorld(GameObject parent)
        {
            Scene s = parent != null ? parent.m_scene : SceneManager.newObjectScene;
            if (parent != null && !parent.inWorld)
            {
                SetScene(s);
                return;
            }
            SetWorld(true, s);
            Wake();
        }

        void SetWorld(bool value, Scene s)
        {
            if (inWorld != value)
            {
                inWorld = value;
                if (value)
                {
                    EngineHost.objects.Add(this);
                }
                else
                {
                    EngineHost.objectsDirty = true;
                }
            }
            m_scene = s;
            foreach (Transform child in m_transform.children)
            {
                child.m_gameObject.SetWorld(value, s);
            }
        }

        internal void LeaveWorld()
        {
            if (IsLive)
            {
                Sleep();
            }
            SetWorld(false, default(Scene));
        }

        internal void SetScene(Scene s)
        {
            m_scene = s;
            foreach (Transform child in m_transform.children)
            {
                child.m_gameObject.SetScene(s);
            }
        }

        internal void Wake()
        {
            if (EngineHost.deferActivation > 0 || !IsLive)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (!IsLive)
                {
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.m_gameObject == this)
                {
                    mb.EnsureAwake();
                    mb.TryEnable();
                }
            }
            foreach (Transform child in m_transform.children.ToArray())
            {
                if (!IsLive)
                {
                    return;
                }
                if (child.m_gameObject.m_activeSelf)
                {
                    child.m_gameObject.Wake();
                }
            }
        }

        internal void Sleep()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    mb.StopAllCoroutines();
                    mb.TryDisable();
                }
            }
            foreach (Transform child in m_transform.children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf)
                {
                    child.m_gameObject.Sleep();
                }
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            if (IsLive)
            {
                Sleep();
            }
            SendDestroy();
            MarkDestroyed();
            if (!ReferenceEquals(m_transform.m_parent, null))
            {
                m_transform.m_parent.children.Remove(m_transform);
                m_transform.m_parent = null;
            }
        }

        void SendDestroy()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.awakened)
                {
                    mb.CallMessage("OnDestroy");
                }
            }
            foreach (Transform child in m_transform.children.ToArray())
            {
                child.m_gameObject.SendDestroy();
            }
        }

        void MarkDestroyed()
        {
            foreach (Transform child in m_transform.children.ToArray())
            {
                child.m_gameObject.MarkDestroyed();
            }
            foreach (Component c in components)
            {
                c.MarkDestroyed();
            }
            destroyed = true;
            if (inWorld)
            {
                inWorld = false;
                EngineHost.objectsDirty = true;
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // Asking for a Transform returns the existing one, unlike Unity, which refuses a
            // second Transform, logs an error and returns null.
            if (componentType == typeof(Transform))
            {
                return m_transform;
            }
            if (componentType == typeof(RectTransform))
            {
                return UseRectTransform();
            }
            // Only RequireComponent is read here. DisallowMultipleComponent is never checked, so a
            // second copy of such a component is still added, where Unity refuses it and returns
            // null.
            foreach (object attribute in componentType.GetCustomAttributes(true))
            {
                if (attribute.GetType().Name != "RequireComponent")
                {
                    continue;
                }
                foreach (FieldInfo f in attribute.GetType().GetFields())
                {
                    Type required = f.GetValue(attribute) as Type;
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
                foreach (PropertyInfo p in attribute.GetType().GetProperties())
                {
                    Type required = p.PropertyType == typeof(Type) ? p.GetValue(attribute) as Type : null;
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component c = CreateComponent(componentType);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && IsLive && EngineHost.deferActivation == 0)
            {
                mb.EnsureAwake();
                mb.TryEnable();
            }
            return c;
        }

        internal Component CreateComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                EngineHost.behaviours.Add((MonoBehaviour)c);
            }
            return c;
        }

        internal RectTransform UseRectTransform()
        {
            RectTransform rect = m_transform as RectTransform;
            if (rect != null)
            {
                return rect;
            }
            rect = new RectTransform();
            m_transform.MoveTo(rect);
            m_transform = rect;
            components[0] = rect;
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (c.GetType().Name == type && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            Collect(list, false, true, false);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            Collect(results, false, true, false);
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, true, includeInactive, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Component c in GetComponentsInChildren<Component>(includeInactive))
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, true, includeInactive, false);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            Collect(results, true, includeInactive, false);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        bool Collect<T>(List<T> list, bool children, bool includeInactive, bool first)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    list.Add((T)(object)c);
                    if (first)
                    {
                        return true;
                    }
                }
            }
            if (children)
            {
                foreach (Transform child in m_transform.children)
                {
                    if (child.m_gameObject.Collect(list, true, includeInactive, first) && first)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            T[] found = GetComponentsInParent<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
            {
                if (t.m_gameObject.activeInHierarchy)
                {
                    Component c = t.m_gameObject.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
            {
                t.m_gameObject.Collect(list, false, includeInactive, false);
            }
            return list.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!IsLive)
            {
                return;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.ReceiveMessage(methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                EngineHost.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // The options argument is ignored and every object is sent DontRequireReceiver. So
            // nothing is logged when no object in the hierarchy receives the message, unlike
            // Unity, which logs an error under RequireReceiver.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in m_transform.children.ToArray())
            {
                child.m_gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            bool rootOnly = name.StartsWith("/");
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.destroyed || !go.inWorld || !go.activeInHierarchy || go.name != path[path.Length - 1])
                {
                    continue;
                }
                Transform t = go.m_transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0 && match; i--)
                {
                    if (path[i].Length == 0 && i == 0)
                    {
                        match = t.m_parent == null;
                        break;
                    }
                    t = t.m_parent;
                    match = t != null && t.m_gameObject.name == path[i];
                }
                if (match && (!rootOnly || path.Length > 1))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, and so null from
        /// FindGameObjectWithTag and FindWithTag, unlike Unity, which throws a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineHost.objects)
            {
                if (!go.destroyed && go.inWorld && go.activeInHierarchy && go.m_tag == tag)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
