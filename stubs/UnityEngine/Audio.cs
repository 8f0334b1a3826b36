// Stand-in for Unity's engine: AudioSource and AudioClip. Nothing is heard; the source keeps its clip, volume and playing state.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float pitch = 1f;
        private float currentVolume = 1f;

        public float volume
        {
            get { return currentVolume; }
            set { currentVolume = Mathf.Clamp01(value); }
        }

        // Playing from Play until Stop or Pause (a clip never runs out here).
        public bool isPlaying { get; private set; }

        // The last clip given to PlayOneShot, for tests.
        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            // volumeScale is ignored here, where Unity scales the one-shot's volume by it.
            lastOneShot = clip;
        }
    }
}
