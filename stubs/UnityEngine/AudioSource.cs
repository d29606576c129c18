// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener (Unity does not run here): nothing is heard, but a source plays its clip in unscaled time (at its pitch) until the clip ends, it is stopped or, when looping, forever.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int m_Samples;
        int m_Channels = 1;
        int m_Frequency = 44100;

        AudioClip()
        {
        }

        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

        /// <summary>
        /// stream is ignored and no sample data is kept, so unlike Unity the clip has only a
        /// length, channel count and frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            return clip;
        }
    }

    public static class AudioListener
    {
        static AudioListener()
        {
            EngineHost.Resetting += () =>
            {
                volume = 1f;
                pause = false;
            };
        }

        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// volume and mute change nothing here, since nothing is heard, where in Unity they set the
        /// loudness.
        /// </summary>
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        float m_Pitch = 1f;
        bool m_Playing;
        bool m_Paused;
        float m_Seek;
        float m_Position;
        float m_Anchor;
        float m_OneShotEnd = float.NegativeInfinity;

        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                Anchor();
                m_Pitch = value;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (Time.unscaledTime < m_OneShotEnd)
                {
                    return true;
                }
                return m_Playing && !m_Paused && clip != null && (loop || InClip(Position()));
            }
        }

        // The time last set is also where the next Play starts (a negative pitch plays backwards from it).
        public float time
        {
            get
            {
                if (!m_Playing)
                {
                    return m_Seek;
                }
                if (clip == null || clip.length <= 0f)
                {
                    return 0f;
                }
                float p = Position();
                if (loop)
                {
                    p %= clip.length;
                    return p < 0f ? p + clip.length : p;
                }
                return InClip(p) ? p : 0f;
            }
            set
            {
                m_Seek = value;
                if (m_Playing)
                {
                    m_Position = value;
                    m_Anchor = Math.Max(m_Anchor, Time.unscaledTime);
                }
            }
        }

        public int timeSamples
        {
            get { return clip != null ? (int)(time * clip.frequency) : 0; }
            set { time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f; }
        }

        bool InClip(float p)
        {
            return m_Pitch >= 0f ? p < clip.length : p > 0f;
        }

        // m_Anchor is when the position last changed; it is in the future while a delayed play waits.
        float Position()
        {
            if (!m_Playing || m_Paused)
            {
                return m_Position;
            }
            return m_Position + Math.Max(0f, Time.unscaledTime - m_Anchor) * m_Pitch;
        }

        void Anchor()
        {
            m_Position = Position();
            m_Anchor = Math.Max(m_Anchor, Time.unscaledTime);
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        // delay is in samples at 44.1 kHz.
        public void Play(ulong delay)
        {
            PlayDelayed(delay / 44100f);
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_Paused = false;
            m_Position = m_Seek;
            m_Seek = 0f;
            m_Anchor = Time.unscaledTime + Math.Max(0f, delay);
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                Anchor();
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_Anchor = Time.unscaledTime;
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Position = 0f;
            m_OneShotEnd = float.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// volumeScale is ignored and nothing is mixed, unlike Unity; the shot only moves the end
        /// time that isPlaying checks first.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                float end = Time.unscaledTime + clip.length / Math.Max(Math.Abs(m_Pitch), 1e-6f);
                m_OneShotEnd = Math.Max(m_OneShotEnd, end);
            }
        }
    }
}
