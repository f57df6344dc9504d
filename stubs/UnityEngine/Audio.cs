// A stand-in for the Unity engine: sources that play for their clip's length, the listener and
// the speaker mode.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        bool Playing;
        float Started;
        /// <summary>
        /// Starts the clip again from its beginning.
        /// </summary>
        public void Play()
        {
            Playing = true;
            Started = Time.time;
        }
        public void Stop() { Playing = false; }
        public bool isPlaying => Playing && clip != null && Time.time < Started + clip.length - 1e-4f;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public enum AudioSpeakerMode { Raw, Mono, Stereo, Quad, Surround, Mode5point1, Mode7point1, Prologic }

    public struct AudioConfiguration
    {
        public AudioSpeakerMode speakerMode;
    }

    public static class AudioSettings
    {
        internal static AudioConfiguration Config = new AudioConfiguration { speakerMode = AudioSpeakerMode.Stereo };
        public static AudioConfiguration GetConfiguration() => Config;
        /// <summary>
        /// Reset here only stores the configuration and always returns true. Unity restarts the
        /// audio system with it and can return false.
        /// </summary>
        public static bool Reset(AudioConfiguration config)
        {
            Config = config;
            return true;
        }
    }
}
