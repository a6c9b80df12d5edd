/*
 * Keeps the game's music and sound toggles in line with Android audio focus through a plugin.
 * Awake records the first instance and applies the plugin's answers once at startup. Later focus
 * gains can only switch channels off, while losing focus mutes the global listener volume and
 * gives up audio focus. Without the plugin or activity every check reports true, so nothing is
 * muted.
 */
using UnityEngine;
using LannoLin.Controllers;

public class AudioChecker : MonoBehaviour
{
    private AndroidJavaClass AudioPlugin;
    private AndroidJavaObject AudioActivity;

    public static AudioChecker instance;
    public AudioListener audioListener;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Runs for every instance, but the status update goes through the static instance set just
        // above.
        InitAudioChecker();
    }

    void OnEnable()
    {
        if (audioListener == null)
        {
            // Only fills in the listener when none was assigned and an object named Camera-Main
            // exists.
            if (GameObject.Find("Camera-Main") != null)
            {
                audioListener = GameObject.Find("Camera-Main").GetComponent<AudioListener>();
            }
        }
    }

    private void InitAudioChecker()
    {
        if (AudioPlugin == null)
        {
            AudioPlugin = new AndroidJavaClass("com.lannolin.androidunityplugin.PluginUtilityCollection");
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AudioActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        instance.SetStatus();
    }

    public bool checkForPermanentMusicStatus()
    {
        if (AudioPlugin != null && AudioActivity != null)
        {
            bool STATUS = AudioPlugin.CallStatic<bool>("requestForAudioAvailablePermenant", AudioActivity);
            return STATUS;
        }
        return true;
    }
    public bool CheckForAudioAvailableTrancient()
    {
        if (AudioPlugin != null && AudioActivity != null)
        {
            bool STATUS = AudioPlugin.CallStatic<bool>("requestForAudioAvailableTrancient", AudioActivity);
            return STATUS;
        }
        return true;
    }

    public void SetAbandonAudioFocus()
    {
        if (AudioPlugin != null && AudioActivity != null)
        {
            AudioPlugin.CallStatic("setabandonAudioFocus", AudioActivity);
        }
    }


    public void SetStatus()
    {
        // Each check runs only for a channel the player has enabled, and its result can turn that
        // channel on or off.
        if (AudioManager.isMusicEnabled)
        {
            AudioManager.SetMusicStatus(checkForPermanentMusicStatus());
        }
        if (AudioManager.isSoundEnabled)
        {
            AudioManager.SetSoundStatus(CheckForAudioAvailableTrancient());
        }
    }
    public void SetStatusFromFocus()
    {
        if (AudioManager.isMusicEnabled)
        {
            bool tempBool = checkForPermanentMusicStatus();
            // On refocus a true result is ignored, so a channel is only ever switched off here,
            // never back on.
            if (!tempBool)
            {
                AudioManager.SetMusicStatus(tempBool);
            }
        }
        if (AudioManager.isSoundEnabled)
        {
            bool tempBool1 = CheckForAudioAvailableTrancient();
            if (!tempBool1)
            {
                AudioManager.SetSoundStatus(tempBool1);
            }
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            AudioListener.volume = 0;
            SetAbandonAudioFocus();
        }
        else
        {
            AudioListener.volume = 1;
            SetStatusFromFocus();
        }
    }
    public void releaseSoundFocus()
    {
        SetAbandonAudioFocus();
    }
}
