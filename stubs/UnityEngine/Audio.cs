// Stand-in for the Unity engine's audio (not Unity's code): a source keeps its clip, volume, loop,
// pitch and playing or paused state and plays nothing, as there is no sound device. A clip is a
// silent placeholder, ten seconds long, as the sound is not in the repo.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length
        {
            get { return 10f; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        internal bool paused;

        public void Play()
        {
            isPlaying = clip != null;
            paused = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = paused = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Debug.Log("sound: " + clip.name);
        }
    }
}
