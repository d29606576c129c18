// Stand-in for UnityEngine's Behaviour (Unity does not run here): a component that can be enabled and disabled; MonoBehaviours get OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || destroyed)
                {
                    return;
                }
                if (value)
                {
                    mb.TryEnable();
                }
                else
                {
                    mb.TryDisable();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && !destroyed && m_gameObject.IsLive; }
        }
    }
}
