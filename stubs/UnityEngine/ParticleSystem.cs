// Stand-in for UnityEngine's ParticleSystem and its modules (Unity does not run here): settings persist through the module structs and a system plays in game time (at its simulation speed) until stopped or, when not looping, until its delay, duration and particle lifetime have passed; while it emits, particles leave its position at its rate along its forward axis (no shape, no forces) and move for their lifetime in world space; those that touch a collider of the trigger module raise OnParticleTrigger on the system's object and are read back with GetTriggerParticles (Inside, Enter). Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy = 0,
        Local = 1,
        Shape = 2
    }

    public enum ParticleSystemTriggerEventType
    {
        Inside = 0,
        Outside = 1,
        Enter = 2,
        Exit = 3
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
        RandomColor = 4
    }

    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode;
        public float constantMin;
        public float constantMax;

        public MinMaxCurve(float constant)
        {
            mode = ParticleSystemCurveMode.Constant;
            constantMin = 0f;
            constantMax = constant;
        }

        public MinMaxCurve(float min, float max)
        {
            mode = ParticleSystemCurveMode.TwoConstants;
            constantMin = min;
            constantMax = max;
        }

        public float constant
        {
            get { return constantMax; }
            set { constantMax = value; }
        }

        public static implicit operator MinMaxCurve(float constant)
        {
            return new MinMaxCurve(constant);
        }
    }

    public struct MinMaxGradient
    {
        public ParticleSystemGradientMode mode;
        public Color colorMin;
        public Color colorMax;

        public MinMaxGradient(Color color)
        {
            mode = ParticleSystemGradientMode.Color;
            colorMin = Color.black;
            colorMax = color;
        }

        public MinMaxGradient(Color min, Color max)
        {
            mode = ParticleSystemGradientMode.TwoColors;
            colorMin = min;
            colorMax = max;
        }

        public Color color
        {
            get { return colorMax; }
            set { colorMax = value; }
        }

        public static implicit operator MinMaxGradient(Color color)
        {
            return new MinMaxGradient(color);
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public sealed class ParticleSystem : Component
    {
        // Settings (what the inspector sets); the modules read and write these.
        internal float m_Duration = 5f;
        internal bool m_Loop = true;
        internal MinMaxCurve m_StartDelay = 0f;
        internal MinMaxCurve m_StartLifetime = 5f;
        internal MinMaxCurve m_StartSpeed = 5f;
        internal MinMaxCurve m_StartSize = 1f;
        internal MinMaxGradient m_StartColor = Color.white;
        /// <summary>
        /// Simulation space and scaling mode are stored but change nothing in this stub; in Unity,
        /// Local-space particles move with the system's transform and are scaled by the chosen
        /// mode.
        /// </summary>
        internal ParticleSystemSimulationSpace m_SimulationSpace = ParticleSystemSimulationSpace.Local;
        internal ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;
        internal bool m_PlayOnAwake = true;
        internal int m_MaxParticles = 1000;
        internal float m_SimulationSpeed = 1f;
        internal bool m_EmissionEnabled = true;
        internal MinMaxCurve m_RateOverTime = 10f;
        internal MinMaxCurve m_RateOverDistance = 0f;
        internal Component[] m_TriggerColliders = new Component[0];

        // Playback: m_Time is the system time at m_Anchor (game time).
        bool m_Playing;
        bool m_Paused;
        float m_Time;
        float m_Anchor;
        float m_StopTime = float.NegativeInfinity;

        // Live particles, and those inside or newly inside a trigger collider in the last frame.
        readonly List<Particle> m_Particles = new List<Particle>();
        readonly List<Particle> m_Inside = new List<Particle>();
        readonly List<Particle> m_Enter = new List<Particle>();
        float m_EmitDebt;
        static readonly List<ParticleSystem> simulated = new List<ParticleSystem>();

        static ParticleSystem()
        {
            EngineHost.Updating += SimulateAll;
            EngineHost.Resetting += simulated.Clear;
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public TriggerModule trigger { get { return new TriggerModule(this); } }

        public bool enableEmission
        {
            get { return m_EmissionEnabled; }
            set { m_EmissionEnabled = value; }
        }

        public int maxParticles
        {
            get { return m_MaxParticles; }
            set { m_MaxParticles = value; }
        }

        public float duration { get { return m_Duration; } }

        public float time
        {
            get
            {
                float t = SystemTime() - m_StartDelay.constant;
                if (t <= 0f)
                {
                    return 0f;
                }
                return m_Loop && m_Duration > 0f ? t % m_Duration : Mathf.Min(t, m_Duration);
            }
        }

        public bool isPlaying { get { return m_Playing && !m_Paused && (m_Loop || SystemTime() < LastDeath()); } }

        public bool isPaused { get { return m_Paused; } }

        public bool isEmitting
        {
            get { return isPlaying && m_EmissionEnabled && (m_Loop || SystemTime() < m_StartDelay.constant + m_Duration); }
        }

        // Stopped and its last particle has died (or was cleared).
        public bool isStopped
        {
            get
            {
                if (m_Playing)
                {
                    return !m_Paused && !m_Loop && SystemTime() >= LastDeath();
                }
                return !m_Paused && Time.time >= m_StopTime + m_StartLifetime.constantMax / Mathf.Max(m_SimulationSpeed, 1e-6f);
            }
        }

        float LastDeath()
        {
            return m_StartDelay.constant + m_Duration + m_StartLifetime.constantMax;
        }

        float SystemTime()
        {
            if (!m_Playing || m_Paused)
            {
                return m_Time;
            }
            return m_Time + (Time.time - m_Anchor) * m_SimulationSpeed;
        }

        List<ParticleSystem> Systems(bool withChildren)
        {
            List<ParticleSystem> list = new List<ParticleSystem>();
            if (withChildren)
            {
                list.AddRange(GetComponentsInChildren<ParticleSystem>());
            }
            if (!list.Contains(this))
            {
                list.Insert(0, this);
            }
            return list;
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.PlaySelf();
            }
        }

        void PlaySelf()
        {
            if (!simulated.Contains(this))
            {
                simulated.Add(this);
            }
            if (m_Paused)
            {
                m_Paused = false;
                m_Anchor = Time.time;
                return;
            }
            if (isPlaying)
            {
                return;
            }
            m_Playing = true;
            m_Time = 0f;
            m_Anchor = Time.time;
            m_EmitDebt = 0f;
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_Playing && !ps.m_Paused)
                {
                    ps.m_Time = ps.SystemTime();
                    ps.m_Paused = true;
                }
            }
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren)
        {
            Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.isPlaying || ps.m_Paused)
                {
                    ps.m_StopTime = Time.time;
                }
                ps.m_Playing = false;
                ps.m_Paused = false;
                ps.m_Time = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                {
                    ps.m_StopTime = float.NegativeInfinity;
                    ps.m_Particles.Clear();
                }
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_StopTime = float.NegativeInfinity;
                ps.m_Particles.Clear();
            }
        }

        public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
        {
            particles.Clear();
            // In this stub Outside and Exit always give zero particles, whereas Unity reports
            // those particles too.
            if (type == ParticleSystemTriggerEventType.Inside || type == ParticleSystemTriggerEventType.Enter)
            {
                particles.AddRange(type == ParticleSystemTriggerEventType.Inside ? m_Inside : m_Enter);
            }
            return particles.Count;
        }

        static void SimulateAll()
        {
            foreach (ParticleSystem ps in simulated.ToArray())
            {
                if (ps == null || !ps.Simulate())
                {
                    simulated.Remove(ps);
                }
            }
        }

        // One frame: particles age and move, new ones are emitted, and the trigger colliders are tested. False once nothing is left to simulate.
        bool Simulate()
        {
            if (m_Paused || !gameObject.activeInHierarchy)
            {
                return m_Playing;
            }
            float dt = Time.deltaTime * m_SimulationSpeed;
            for (int i = m_Particles.Count - 1; i >= 0; i--)
            {
                Particle p = m_Particles[i];
                p.remainingLifetime -= dt;
                p.position += p.velocity * dt;
                if (p.remainingLifetime > 0f)
                {
                    m_Particles[i] = p;
                }
                else
                {
                    m_Particles.RemoveAt(i);
                }
            }
            if (isEmitting)
            {
                // Only rateOverTime emits here: rateOverDistance is stored but unused and bursts
                // do not exist, whereas Unity also emits per distance moved and supports bursts.
                for (m_EmitDebt += m_RateOverTime.constant * dt; m_EmitDebt >= 1f; m_EmitDebt -= 1f)
                {
                    if (m_Particles.Count < m_MaxParticles)
                    {
                        // Each curve is read through constant, which is its max, so a TwoConstants
                        // start speed or lifetime always takes the max here; Unity picks a random
                        // value between min and max for each particle. Start size and start color
                        // are not stored on the particle.
                        m_Particles.Add(new Particle { position = transform.position, velocity = transform.forward * m_StartSpeed.constant, startLifetime = m_StartLifetime.constant, remainingLifetime = m_StartLifetime.constant });
                    }
                }
            }
            m_Inside.Clear();
            m_Enter.Clear();
            // Setting any collider turns triggering on here; in Unity the trigger module must also
            // be enabled, and its inside, outside, enter and exit actions decide which events call
            // OnParticleTrigger.
            if (m_TriggerColliders.Length > 0)
            {
                for (int i = 0; i < m_Particles.Count; i++)
                {
                    Particle p = m_Particles[i];
                    bool wasInside = p.inside;
                    p.inside = InTrigger(p.position);
                    m_Particles[i] = p;
                    if (p.inside)
                    {
                        m_Inside.Add(p);
                        if (!wasInside)
                        {
                            m_Enter.Add(p);
                        }
                    }
                }
                if (m_Inside.Count > 0)
                {
                    gameObject.SendMessage("OnParticleTrigger", SendMessageOptions.DontRequireReceiver);
                }
            }
            return m_Particles.Count > 0 || isEmitting;
        }

        bool InTrigger(Vector3 position)
        {
            Shape2D particle = Shape2D.Circle(position, m_StartSize.constant * 0.5f);
            foreach (Component c in m_TriggerColliders)
            {
                // Only Collider2D components are tested, so a 3D Collider never matches here,
                // whereas Unity accepts both kinds.
                Collider2D col = c as Collider2D;
                if (col != null && col.isActiveAndEnabled && Shape2D.Overlap(particle, col.GetShape(), out _, out _))
                {
                    return true;
                }
            }
            return false;
        }

        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float startLifetime;
            public float remainingLifetime;
            public Color32 startColor;
            internal bool inside;
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public float duration { get { return ps.m_Duration; } set { ps.m_Duration = value; } }
            public bool loop { get { return ps.m_Loop; } set { ps.m_Loop = value; } }
            public MinMaxCurve startDelay { get { return ps.m_StartDelay; } set { ps.m_StartDelay = value; } }
            public MinMaxCurve startLifetime { get { return ps.m_StartLifetime; } set { ps.m_StartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return ps.m_StartSpeed; } set { ps.m_StartSpeed = value; } }
            public MinMaxCurve startSize { get { return ps.m_StartSize; } set { ps.m_StartSize = value; } }
            public MinMaxGradient startColor { get { return ps.m_StartColor; } set { ps.m_StartColor = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return ps.m_SimulationSpace; } set { ps.m_SimulationSpace = value; } }
            public ParticleSystemScalingMode scalingMode { get { return ps.m_ScalingMode; } set { ps.m_ScalingMode = value; } }
            public bool playOnAwake { get { return ps.m_PlayOnAwake; } set { ps.m_PlayOnAwake = value; } }
            public int maxParticles { get { return ps.m_MaxParticles; } set { ps.m_MaxParticles = value; } }

            public float simulationSpeed
            {
                get { return ps.m_SimulationSpeed; }
                set
                {
                    ps.m_Time = ps.SystemTime();
                    ps.m_Anchor = Time.time;
                    ps.m_SimulationSpeed = value;
                }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;

            internal EmissionModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public bool enabled { get { return ps.m_EmissionEnabled; } set { ps.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.m_RateOverTime; } set { ps.m_RateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return ps.m_RateOverDistance; } set { ps.m_RateOverDistance = value; } }

            public float rateOverDistanceMultiplier
            {
                get { return ps.m_RateOverDistance.constant; }
                set { ps.m_RateOverDistance.constant = value; }
            }
        }

        public struct TriggerModule
        {
            readonly ParticleSystem ps;

            internal TriggerModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public void SetCollider(int index, Component collider)
            {
                if (index >= ps.m_TriggerColliders.Length)
                {
                    System.Array.Resize(ref ps.m_TriggerColliders, index + 1);
                }
                ps.m_TriggerColliders[index] = collider;
            }

            public Component GetCollider(int index)
            {
                return index < ps.m_TriggerColliders.Length ? ps.m_TriggerColliders[index] : null;
            }
        }
    }
}
