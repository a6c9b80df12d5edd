using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// The frame ("MovingObject") that marks the player's level on the episode map, a sibling of the
/// "Level-N" slots. EpisodeScreenManager starts MoveToPath (a slot number within the episode) and
/// SetPositionForFrame (a level number over all episodes) by name and waits for them.
/// </summary>
public class EpisodeScreenFrameMove : MonoBehaviour
{
    public float moveTime = 1f;

    IEnumerator MoveToPath(int levelInEpisode)
    {
        Transform slot = transform.parent.Find("Level-" + levelInEpisode);
        if (slot == null)
            yield break;
        Vector3 start = transform.position;
        float elapsed = 0f;
        while (elapsed < moveTime)
        {
            elapsed += Time.deltaTime;
            transform.position = Vector3.Lerp(start, slot.position, Mathf.Clamp01(elapsed / moveTime));
            yield return null;
        }
        transform.position = slot.position;
    }

    IEnumerator SetPositionForFrame(int levelNumber)
    {
        int currentEpisode = EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber;
        int previousLevels = UserProfile.instance.AllEpisodeLastLevelDetails.Where(details => details._episodeNumber < currentEpisode).Sum(details => details._totalLevelsInEpisode);
        Transform slot = transform.parent.Find("Level-" + (levelNumber - previousLevels));
        if (slot != null)
            transform.position = slot.position;
        yield return null;
    }

    /// <summary>
    /// Friends on the player's own level are shown on this frame instead of with their own marker.
    /// </summary>
    public void EnableMultipleFriend()
    {
        Transform multipleFriend = transform.Find("MultipleFriend");
        if (multipleFriend != null)
            multipleFriend.gameObject.SetActive(true);
    }
}
