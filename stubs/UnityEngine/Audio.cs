// Stand-in for the Unity engine: audio sources and clips keep time; no sound is made.
using System;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// No sound is made; isPlaying is worked out from elapsed Time.time against clip length over
    /// pitch.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public float volume = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] float started;

        public bool isPlaying =>
            playing && clip != null && isActiveAndEnabled && (loop || Time.time - started < clip.length / Math.Max(Math.Abs(pitch), 0.01f));

        public void Play() { playing = true; started = Time.time; }
        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
