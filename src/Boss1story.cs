/*
 * Callbacks for a story sequence that play clips and voice sources and close the StoryBoard popup
 * two levels up the hierarchy.
 */
using UnityEngine;
using LannoLin.Controllers;

public class Boss1story : MonoBehaviour {

    public AudioSource Audio2;
    public AudioSource Audio1;
    public AudioSource currentAudio;


    void Awake()
    {
        if(GetComponent<AudioSource>() != null)
        { currentAudio = GetComponent<AudioSource>(); }
    }

    public void PrintEvent(AudioClip Clip)
    {
         if(Clip != null)
        currentAudio.PlayOneShot(Clip);
    }

    public void CallParentmethod()
    {
       // Needs a StoryBoard on the grandparent; otherwise this call throws.
       this.transform.parent.parent.GetComponent<StoryBoard>().ClosePopup();
    }

	public void ShipFanVoice_Play()
    {
        if(Audio1 != null)
        {
            Audio1.Play();
        }
        if(Audio2 != null)
        {
            Audio2.Play();
        }
        
    }
     /// <summary>
     /// Stops both voice sources; the null checks allow either one to be unassigned.
     /// </summary>
     public void ShipVoice_Play()
    {
        if(Audio1 != null)
        {
            Audio1.Stop();
        }
        if(Audio2 != null)
        {
            Audio2.Stop();
        }
        
    }

    public void PlayBackGroundSound(AudioClip Clip)
    {
        // Clip is unused; the component's own AudioSource plays its assigned clip, and only when
        // music is on.
        if (AudioManager.isMusicEnabled)
        {
            currentAudio.Play();
        }
    }
}
