// Stand-in for the engine's animation and audio: named clips with a length and an optional event
// (a function sent as a message at the clip's end, as animation events are), and blank audio clips
// whose sources are printed as they play, with their mute state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        /// <summary>The function the clip's event sends to its object at the clip's end, if any.</summary>
        public string endEvent;

        public AnimationClip(string name, float length, string endEvent = null) { m_Name = name; this.length = length; this.endEvent = endEvent; }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        List<AnimationClip> m_Clips = new List<AnimationClip>();
        [System.NonSerialized] Dictionary<string, float> m_Playing = new Dictionary<string, float>();

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips.Add(clip);
            if (this.clip == null) this.clip = clip;
        }

        public AnimationClip GetClip(string name)
        {
            foreach (AnimationClip c in m_Clips)
                if (c.name == name) return c;
            return null;
        }

        public bool isPlaying { get { return m_Playing.Count > 0; } }

        public bool Play() { return clip != null && Play(clip.name); }

        /// <summary>Stops the other clips and plays this one from its start.</summary>
        public bool Play(string animation)
        {
            if (!Known(animation)) return false;
            m_Playing.Clear();
            m_Playing[animation] = 0f;
            return true;
        }

        /// <summary>Plays the clip over the ones already playing; one already playing goes on.</summary>
        public void Blend(string animation)
        {
            if (Known(animation) && !m_Playing.ContainsKey(animation)) m_Playing[animation] = 0f;
        }

        public void Stop() { m_Playing.Clear(); }

        bool Known(string animation)
        {
            if (GetClip(animation) != null) return true;
            Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
            return false;
        }

        internal void Tick(float dt)
        {
            if (!enabled || dt <= 0f) return;
            foreach (string name in new List<string>(m_Playing.Keys))
            {
                float t = m_Playing[name] + dt;
                AnimationClip c = GetClip(name);
                if (t < c.length) { m_Playing[name] = t; continue; }
                m_Playing.Remove(name);
                if (!string.IsNullOrEmpty(c.endEvent)) Engine.SendMessage(gameObject, c.endEvent, null);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { m_Name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> s_Started = new List<AudioSource>();

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [System.NonSerialized] bool m_Mute;
        [System.NonSerialized] bool m_Playing;

        public float time { get; set; }
        public bool isPlaying { get { return m_Playing; } }

        public bool mute
        {
            get { return m_Mute; }
            set
            {
                bool changed = m_Mute != value;
                m_Mute = value;
                if (changed && m_Playing && !s_Started.Contains(this)) Engine.Log("[sound] " + Describe());
            }
        }

        public void Play()
        {
            m_Playing = clip != null;
            time = 0f;
            if (m_Playing && !s_Started.Contains(this)) s_Started.Add(this);
        }

        public void Stop() { m_Playing = false; }

        string Describe() { return (clip != null ? clip.name : "(no clip)") + (loop ? " (loop)" : "") + (m_Mute ? " muted" : ""); }

        internal static void TickAll(float dt)
        {
            foreach (Component c in Engine.FindComponents(typeof(AudioSource)))
            {
                AudioSource s = (AudioSource)c;
                if (!s.m_Playing || s.loop) continue;
                s.time += dt;
                if (s.time >= s.clip.length) s.m_Playing = false;
            }
        }

        /// <summary>Prints the sounds started this frame, with the mute state they ended the frame with.</summary>
        internal static void LogStarted()
        {
            foreach (AudioSource s in s_Started) Engine.Log("[sound] " + s.Describe());
            s_Started.Clear();
        }

        internal static void Reset() { s_Started.Clear(); }
    }
}
