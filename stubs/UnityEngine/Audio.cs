// Stand-in for UnityEngine's audio types: clips are data, sources track play state against unscaled time, no sound.
using System;

namespace UnityEngine
{
    // JSON: { "name", "length" } (seconds).
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startedAt, playedBefore, oneShotUntil = -1f;

        static float Now => Time.realtimeSinceStartup;

        public bool isPlaying
        {
            get
            {
                if (Now < oneShotUntil) return true;
                if (!playing || paused || clip == null) return false;
                // Playback is timed in real seconds whatever the pitch, while in Unity a pitch of
                // 2 plays a clip through in half the time.
                return loop || playedBefore + Now - startedAt < clip.length;
            }
        }

        // Resumes when paused, otherwise starts the clip from the beginning.
        public void Play()
        {
            if (clip == null) return;
            if (!paused || !playing) playedBefore = 0f;
            playing = true;
            paused = false;
            startedAt = Now;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            playedBefore += Now - startedAt;
            paused = true;
        }

        public void Stop()
        {
            playing = paused = false;
            oneShotUntil = -1f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) oneShotUntil = Mathf.Max(oneShotUntil, Now + clip.length);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip;
            s.volume = volume;
            s.Play();
            Object.Destroy(go, clip.length * Mathf.Max(Time.timeScale, 0.01f));
        }

        internal override void EngineOnEnable() { if (playOnAwake) Play(); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
