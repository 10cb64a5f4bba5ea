// Stand-in for the engine's audio: clips and sources hold their state and keep time; nothing is heard.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        // For a host making clips: a clip of lengthSamples at frequency samples a second.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioSource : Behaviour
    {
        float vol = 1f;
        [NonSerialized] bool playing, paused;
        [NonSerialized] double resumedAt;   // unscaled time of the last Play or UnPause
        [NonSerialized] double playedBefore; // clip seconds played before that

        public AudioClip clip { get; set; }
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;

        // Playing until the clip's length has passed (at this pitch), unless paused.
        public bool isPlaying => playing && !paused && (object)clip != null && Played() < clip.length;

        double Played() => playedBefore + (Time.unscaledNow - resumedAt) * Math.Abs(pitch);

        public void Play()
        {
            playing = clip;
            paused = false;
            playedBefore = 0;
            resumedAt = Time.unscaledNow;
        }

        public void Stop() => playing = paused = false;

        public void Pause()
        {
            if (!playing || paused) return;
            playedBefore = Played();
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            resumedAt = Time.unscaledNow;
        }
    }
}
