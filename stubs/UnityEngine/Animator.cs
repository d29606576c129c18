// Stand-in for UnityEngine's Animator (Unity does not run here): keeps parameters (they exist once set) and the current state, whose normalized time advances with game time at speed over its clip (1 s); nothing is animated and animation events are the host's to call.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;

        public int nameHash { get { return Animator.StringToHash(name); } }
    }

    public class AnimationClip : Object
    {
        internal float m_Length = 1f;

        public float length { get { return m_Length; } }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        internal float m_Weight;

        public AnimationClip clip { get { return m_Clip; } }
        public float weight { get { return m_Weight; } }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal float m_Speed;

        /// <summary>
        /// fullPathHash equals the short name's hash, and IsName matches only the name passed to
        /// Play, whereas Unity also hashes and accepts the layer-qualified path.
        /// </summary>
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Name; }
        public int shortNameHash { get { return m_Name; } }
        public int fullPathHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, AnimatorControllerParameter> values = new Dictionary<int, AnimatorControllerParameter>();

        float m_Speed = 1f;
        AnimationClip m_Clip;
        int m_State;
        float m_StartNormalized;
        float m_StartTime;

        public float speed
        {
            get { return m_Speed; }
            set
            {
                Anchor();
                m_Speed = value;
            }
        }

        public AnimatorControllerParameter[] parameters { get { return new List<AnimatorControllerParameter>(values.Values).ToArray(); } }

        public int parameterCount { get { return values.Count; } }

        // FNV-1a: the same name always gives the same hash.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "")
                {
                    h = (h ^ c) * 16777619;
                }
                return (int)h;
            }
        }

        public void SetBool(string name, bool value) { Param(name, StringToHash(name), AnimatorControllerParameterType.Bool).defaultBool = value; }
        /// <summary>
        /// A parameter first set by hash keeps a null name here, so it appears in parameters
        /// without one.
        /// </summary>
        public void SetBool(int id, bool value) { Param(null, id, AnimatorControllerParameterType.Bool).defaultBool = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return values.TryGetValue(id, out AnimatorControllerParameter p) && p.defaultBool; }

        public void SetInteger(string name, int value) { Param(name, StringToHash(name), AnimatorControllerParameterType.Int).defaultInt = value; }
        public void SetInteger(int id, int value) { Param(null, id, AnimatorControllerParameterType.Int).defaultInt = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return values.TryGetValue(id, out AnimatorControllerParameter p) ? p.defaultInt : 0; }

        public void SetFloat(string name, float value) { Param(name, StringToHash(name), AnimatorControllerParameterType.Float).defaultFloat = value; }
        public void SetFloat(int id, float value) { Param(null, id, AnimatorControllerParameterType.Float).defaultFloat = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return values.TryGetValue(id, out AnimatorControllerParameter p) ? p.defaultFloat : 0f; }

        // A trigger stays set until reset; there is no state machine to consume it.
        public void SetTrigger(string name) { Param(name, StringToHash(name), AnimatorControllerParameterType.Trigger).defaultBool = true; }
        public void SetTrigger(int id) { Param(null, id, AnimatorControllerParameterType.Trigger).defaultBool = true; }
        public void ResetTrigger(string name) { Param(name, StringToHash(name), AnimatorControllerParameterType.Trigger).defaultBool = false; }
        public void ResetTrigger(int id) { Param(null, id, AnimatorControllerParameterType.Trigger).defaultBool = false; }

        /// <summary>
        /// Setting a parameter that does not exist creates it here; Unity's Animator only warns
        /// that the parameter does not exist and changes nothing.
        /// </summary>
        AnimatorControllerParameter Param(string name, int id, AnimatorControllerParameterType type)
        {
            if (!values.TryGetValue(id, out AnimatorControllerParameter p))
            {
                p = new AnimatorControllerParameter { name = name, type = type };
                values.Add(id, p);
            }
            return p;
        }

        /// <summary>
        /// The layer is ignored, and any name becomes the current state, where Unity warns that the
        /// state could not be found; the new state also shows at once, not after the next Animator
        /// update.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), stateName, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateNameHash, null, normalizedTime);
        }

        // Playing the current state again without a time keeps it going, as in Unity.
        void Play(int hash, string name, float normalizedTime)
        {
            if (m_Clip != null && hash == m_State && float.IsNegativeInfinity(normalizedTime))
            {
                return;
            }
            m_State = hash;
            m_Clip = new AnimationClip();
            m_Clip.name = name ?? hash.ToString();
            m_StartNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            m_StartTime = Time.time;
        }

        /// <summary>
        /// This is worked out from Time.time, so disabling the Animator does not freeze the state
        /// as it does in Unity.
        /// </summary>
        float NormalizedTime()
        {
            return m_StartNormalized + (Time.time - m_StartTime) * m_Speed / m_Clip.length;
        }

        void Anchor()
        {
            if (m_Clip != null)
            {
                m_StartNormalized = NormalizedTime();
                m_StartTime = Time.time;
            }
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (m_Clip == null)
            {
                return new AnimatorClipInfo[0];
            }
            return new[] { new AnimatorClipInfo { m_Clip = m_Clip, m_Weight = 1f } };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (m_Clip == null)
            {
                return new AnimatorStateInfo { m_Speed = 1f };
            }
            return new AnimatorStateInfo
            {
                m_Name = m_State,
                m_NormalizedTime = NormalizedTime(),
                m_Length = m_Clip.length / Mathf.Max(Mathf.Abs(m_Speed), 1e-6f),
                m_Speed = m_Speed
            };
        }
    }
}
