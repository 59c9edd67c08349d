// Stand-in for Unity's audio (AudioClip, AudioSource): no sound is made. A source holds its values
// and counts as playing from Play until Stop, or until its clip's length has passed when not looping
// (blank clips have length 0, so a one-shot sound is over at once).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool _playing;
        float _startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return _playing && (loop || Time.time - _startTime < (clip != null ? clip.length : 0)); }
        }

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
        }

        public void Stop() { _playing = false; }
    }
}
