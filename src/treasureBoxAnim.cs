using UnityEngine;
using LannoLin.Controllers;

/// <summary>
/// Sound, sigil and opening of one treasure box on the episode map ("Gold/Silver/Wood/Treasure_Box").
/// EpisodeScreenManager invokes PlayIntroSound by name as the box appears and turns the sigil off
/// when the box is replaced by a lesser one; the box's opening clip (its Animator's "CallReward"
/// trigger) ends in ShowReward.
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

    /// <summary>
    /// The opening clip's event: the reward of the tier shown opens over the chest, and the episode
    /// unlocks after it unless the chest was claimed for an earlier episode.
    /// </summary>
    public void ShowReward()
    {
        EpisodeTreasureDetails chest = GetComponentInParent<EpisodeTreasureDetails>();
        EpisodeScreenManager map = EpisodeScreenManager.instance;
        map.SpawnRewardsPopup(chest.GetRewardsForEpisode(map.EpisodeData._currentEpisodeNumber).Find(o => o.rewardType == chest.CurrentRewardType), chest.unlockEpisode);
        map.StartCoroutine(map.OpenRewardsPopup());
    }
}
