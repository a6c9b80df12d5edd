/*
 * Plays a looping background clip on this object's audio source while music is enabled, pauses it
 * on disable, and follows AudioManager's music toggle event while the object is enabled.
 */
using UnityEngine;
using LannoLin.Controllers;
using LannoLin;

public class PlaySounds : MonoBehaviour
{
    public AudioClip SoundClip;
    public bool isBGSound = true;

    void OnEnable()
    {
        AudioManager.OnMusicStatusChangedEvent += OnMusicChangeEvent;
        if (isBGSound)
        {
            if (AudioManager.isMusicEnabled)
            {
                transform.audioSource().loop = true;
                // The source is resumed rather than restarted when it is already playing or holds
                // this clip part-way through, for example after being paused at 12 seconds by an
                // earlier disable.
                if (transform.audioSource().isPlaying || (transform.audioSource().clip == SoundClip && transform.audioSource().time > 0f))
                {
                    transform.audioSource().UnPause();
                }
                else
                {
                    transform.audioSource().clip = SoundClip;
                    transform.audioSource().Play();
                }
            }
        }
    }
    void OnMusicChangeEvent(bool obj)
    {
        // Stop rewinds the clip, so turning music back on starts it from the beginning. This
        // handler also runs when isBGSound is false.
        if(!obj)
             transform.audioSource().Stop();
        else
            transform.audioSource().Play();
    }
    void OnDisable()
    {
        // Unsubscribing here pairs with the subscription in OnEnable, so a disabled object no
        // longer receives music toggles.
        AudioManager.OnMusicStatusChangedEvent -= OnMusicChangeEvent;
        if (AudioManager.isMusicEnabled)
        {
            transform.audioSource().Pause();
        }
    }
}
