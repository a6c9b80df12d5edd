// Stand-in for Unity's audio: AudioSource and AudioListener. Nothing is heard: a source plays on the
// simulated clock, so isPlaying is true from Play until its clip's length has passed (a looping clip
// until Stop), and also while a PlayOneShot clip lasts; Pause holds it until UnPause.
namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        float startAt, endAt, oneShotEndAt;
        float? pausedLeft;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying => pausedLeft == null &&
            (Time.time >= startAt && (Time.time < endAt || loop && endAt > startAt) || Time.time < oneShotEndAt);

        // The position in the clip: held while paused, 0 when stopped.
        public float time => pausedLeft != null ? System.Math.Max((clip != null ? clip.length : 0f) - pausedLeft.Value, 0f)
            : isPlaying && clip != null && clip.length > 0 ? (Time.time - startAt) % clip.length : 0f;

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            pausedLeft = null;
            startAt = Time.time + delay;
            endAt = clip != null ? startAt + clip.length : startAt;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) oneShotEndAt = System.Math.Max(oneShotEndAt, Time.time + clip.length);
        }

        // Holds the clip where it is; UnPause goes on from there.
        public void Pause()
        {
            if (!isPlaying) return;
            float left = endAt - Time.time;
            if (loop && left <= 0 && endAt > startAt) left = (endAt - startAt) - (Time.time - startAt) % (endAt - startAt);
            pausedLeft = System.Math.Max(left, 0f);
        }

        public void UnPause()
        {
            if (pausedLeft == null) return;
            startAt = Time.time;
            endAt = startAt + pausedLeft.Value;
            pausedLeft = null;
        }

        public void Stop()
        {
            startAt = endAt = oneShotEndAt = 0;
            pausedLeft = null;
        }
    }

    public partial class AudioListener : Behaviour
    {
        static AudioListener() { EngineLoop.Resetting += () => volume = 1f; }

        public static float volume { get; set; } = 1f;
    }
}
