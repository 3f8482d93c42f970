// Stand-in for the Unity engine: audio. Sources keep their settings and whether they play; no
// sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip(string pName)
        {
            name = pName;
        }

        public bool isReadyToPlay { get { return true; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;

        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false when a clip that does not loop
        /// ends.
        /// </summary>
        public void Play()
        {
            isPlaying = (object)clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip pClip, float pVolumeScale)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
