using System;

namespace LannoLin.Controllers
{
    /// <summary>
    /// Sound and music switches for the session. GameUIController turns both on with initAudioStatus
    /// as it starts; AudioChecker turns them off while another app holds the audio focus. Screens
    /// check isSoundEnabled before each clip, and music players follow OnMusicStatusChangedEvent.
    /// </summary>
    public static class AudioManager
    {
        public static bool isSoundEnabled { get; private set; }
        public static bool isMusicEnabled { get; private set; }

        /// <summary>Raised with the new music status.</summary>
        public static event Action<bool> OnMusicStatusChangedEvent;

        public static void initAudioStatus()
        {
            isSoundEnabled = true;
            isMusicEnabled = true;
        }

        public static void SetSoundStatus(bool status)
        {
            isSoundEnabled = status;
        }

        public static void SetMusicStatus(bool status)
        {
            isMusicEnabled = status;
            if (OnMusicStatusChangedEvent != null)
            {
                OnMusicStatusChangedEvent(status);
            }
        }
    }
}
