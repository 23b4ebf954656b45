// Stand-in for the Unity engine (UnityEngine) sound: an audio source plays for its clip's length
// (measured with Time.time, for ever when looping) and nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        private float _playingUntil = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return Time.time < _playingUntil; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            // The end time is fixed here, so clearing loop afterwards keeps isPlaying true for
            // ever; Unity's source stops when the current pass ends.
            _playingUntil = loop ? float.PositiveInfinity : Time.time + clip.length;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
            {
                return;
            }
            _playingUntil = System.Math.Max(_playingUntil, Time.time + clip.length);
        }

        public void Stop()
        {
            _playingUntil = float.NegativeInfinity;
        }

        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
