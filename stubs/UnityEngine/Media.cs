// Stand-in for UnityEngine's audio, animation and particle types (Unity is not available here):
// nothing is heard or shown; they keep plain state (isPlaying, mute, clip length), and
// AnimationCurve interpolates linearly between its keys.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    // Plays in real time for its clip's length, until stopped or its object is deactivated.
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] double started;
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool isPlaying => playing && clip && Engine.realTime < started + clip.length - Engine.Eps
            && enabled && gameObject.activeInHierarchy;
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            playing = true;
            started = Engine.realTime;
        }
        public void Stop() => playing = false;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Animation : Behaviour
    {
        [NonSerialized] internal bool playing;
        public AnimationClip clip { get; set; }
        /// <summary>
        /// Returns true and only sets a flag, whether or not a clip is set, unlike Unity, which
        /// returns false when there is no clip to play.
        /// </summary>
        public bool Play() { playing = true; return true; }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Pause() => playing = false;
        public float emissionRate { get; set; } = 10;
        public bool loop { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public float startDelay { get; set; }
        public float startSize { get; set; } = 1;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    // Each segment is a straight line, and a key has no tangents, unlike Unity,
                    // which shapes the curve between keys with their tangents.
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }
}
