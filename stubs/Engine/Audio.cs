// Stand-in for UnityEngine audio (AudioSource, AudioClip, AudioListener): values are kept, nothing is played.
namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public float panStereo { get; set; }
        public bool loop { get; set; }
        /// <summary>
        /// Does nothing here; Unity starts playing the clip.
        /// </summary>
        public void Play() { }
    }

    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }
}
