using UnityEngine;
using LannoLin.Controllers;

/// <summary>
/// Sound and sigil of one treasure box on the episode map ("Gold/Silver/Wood/Treasure_Box").
/// EpisodeScreenManager invokes PlayIntroSound by name as the box appears and turns the sigil off
/// when the box is replaced by a lesser one.
/// </summary>
public class treasureBoxAnim : MonoBehaviour
{
    public AudioClip introSound;
    public GameObject sigil;

    void PlayIntroSound()
    {
        if (AudioManager.isSoundEnabled && introSound != null)
            GetComponent<AudioSource>().PlayOneShot(introSound);
    }

    public void DeActivateSigil()
    {
        if (sigil != null)
            sigil.SetActive(false);
    }
}
