// Stand-in for the engine's audio types: AudioClip (a named sound of some length) and AudioSource (plays one clip, timed in real time).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_Length;

        public float length { get { return m_Length; } }

        public static AudioClip Create(string name, float length)
        {
            if (length < 0f) throw new ArgumentOutOfRangeException(nameof(length));
            var clip = new AudioClip();
            clip.name = name;
            clip.m_Length = length;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        AudioClip m_Clip;
        float m_Volume = 1f;
        bool m_Playing;
        bool m_Paused;
        float m_StartTime;      // Time.unscaledTime at which the clip would have started had it never been paused
        float m_PausedElapsed;  // seconds already played when Pause was called

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (ReferenceEquals(m_Clip, value)) return;
                m_Clip = value;
                m_Playing = false;  // a new clip stops the old one; Play must be called again
                m_Paused = false;
            }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = float.IsNaN(value) ? 0f : Math.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                if (m_Clip == null) return false;
                if (loop) return true;
                return Time.unscaledTime - m_StartTime < m_Clip.length;
            }
        }

        public void Play()
        {
            m_Paused = false;
            m_Playing = m_Clip != null;
            m_StartTime = Time.unscaledTime;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            m_PausedElapsed = Time.unscaledTime - m_StartTime;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Playing || !m_Paused) return;
            m_StartTime = Time.unscaledTime - m_PausedElapsed;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }
    }
}
