/*
 * Draws friends' avatars, or the player's own marker, at level positions along per-episode Bezier
 * splines on the map, and fills in the star totals for each episode. Enabling subscribes to
 * friend-level fetches and redraws at once. Every redraw destroys the markers tracked from the
 * previous one. SetMapForLevel turns a level number into a spline parameter and places a copy of
 * maplevel there. Map buttons open only unlocked episodes, and closing is forwarded to
 * RightSide_Panel.
 */
using LannoLin.Controllers;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapProgress : MonoBehaviour
{
    public BezierSpline spline;
    /// <summary>
    /// Indexed by episode number minus one; OnEnable reads five entries.
    /// </summary>
    public List<BezierSpline> splineList = new List<BezierSpline>();
    public Transform MapContainer;
    public Transform maplevel;
    public GameObject MultipleFriendsFrame, SingleFriendFrame;

    /// <summary>
    /// Markers created by this component, destroyed and cleared at the start of each redraw.
    /// </summary>
    private List<GameObject> lstDisplayedObjects = new List<GameObject>();

    void OnEnable()
    {
        DataBaseManager.OnFriendsLastUnlockedLevelFetched += HandleOnFriendsLastUnlockedLevelFetched;
        HandleOnFriendsLastUnlockedLevelFetched();
        if (UserProfile.LevelDetails != null && UserProfile.LevelDetails.Count > 0)
        {
            // For each of episodes 1 to 5, the star text shows stars earned out of three per
            // level. For example, 12 stars in a 20-level episode shows "12/60".
            for (int i = 1; i <= 5; i++)
            {
                int totalStars = UserProfile.LevelDetails.FindAll(LevelDetails => LevelDetails.EpisodeNumber == i).ToList().Sum(o => o.LevelStar);
                {
                    var mapProgress = splineList[i - 1];
                    int levelCountForGameFinish = UserProfile.instance.AllEpisodeLastLevelDetails.Find(o => o._episodeNumber == i)._totalLevelsInEpisode;
                    mapProgress.transform.parent.Find("map/star/Text").GetComponent<Text>().text = totalStars + "/" + (levelCountForGameFinish * 3);
                }
            }

        }
    }

    public void onMapButtonPressed(int MapNumber)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(1.5f);

            // Maps up to the episode of the last unlocked level respond; a locked map is ignored,
            // but input still stays locked for 1.5 seconds.
            if (MapNumber <= UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel, false))
            {
                if (AudioManager.isSoundEnabled)
                    GameUIController.Instance.transform.audioSource().Play();

                transform.parent.GetComponent<RightSide_Panel>().onChangeMap(MapNumber);
            }

        }
    }

    void OnDisable()
    {
        DataBaseManager.OnFriendsLastUnlockedLevelFetched -= HandleOnFriendsLastUnlockedLevelFetched;
    }

    void HandleOnFriendsLastUnlockedLevelFetched()
    {
        foreach (var item in lstDisplayedObjects)
        {
            Destroy(item);
        }
        lstDisplayedObjects.Clear();

        if (FacebookManager.Instance.isUserLoggedIn() && FacebookManager.Instance.lstPlayingFriendsData.Count > 0)
        {
            List<PlayingFriendsData> lstPlayingFriendsLocal = new List<PlayingFriendsData>();
            // Friends beyond TotalLevels are dropped, and the rest are copied into a local list
            // for sorting.
            List<PlayingFriendsData> lstPlayingFriends = FacebookManager.Instance.lstPlayingFriendsData.FindAll(f => f.LastUnlockedLevel <= UserProfile.TotalLevels);
            lstPlayingFriendsLocal.Clear();
            foreach (var item in lstPlayingFriends)
            {
                lstPlayingFriendsLocal.Add(new PlayingFriendsData(item.id, item.name, item.LastUnlockedLevel));
            }

            if (lstPlayingFriendsLocal.Count > 0)
            {
                // Sorting by level puts friends on the same level next to each other, so the
                // lastShownLevel check gives one marker per level. For example, levels 3, 3 and 7
                // give markers at 3 (count 2) and 7.
                lstPlayingFriendsLocal = lstPlayingFriendsLocal.OrderBy(data => data.LastUnlockedLevel).ToList();

                GameObject goTempFBImg;

                // Starting at 0 means a friend whose level is 0 never gets a marker.
                int lastShownLevel = 0;

                foreach (var friendsData in lstPlayingFriendsLocal)
                {
                    if (lastShownLevel == friendsData.LastUnlockedLevel)
                        continue;
                    else
                    {
                        lastShownLevel = friendsData.LastUnlockedLevel;
                        int friendsOnSameLevelCount = lstPlayingFriendsLocal.FindAll(data => data.LastUnlockedLevel == friendsData.LastUnlockedLevel).Count;

                        goTempFBImg = SetMapForLevel(lastShownLevel);

                        if (goTempFBImg != null)
                        {
                            // Hidden while the image and name are set, then shown again.
                            goTempFBImg.gameObject.SetActive(false);

                            if (friendsData.isImageDownloaded)
                            {
                                goTempFBImg.transform.Find("image").GetComponent<Image>().sprite = friendsData.sprite;
                                goTempFBImg.transform.Find("frame/image").gameObject.SetActive(false);
                            }
                            else
                            {
                                // Without a downloaded sprite, a FacebookImageUpdator is attached
                                // with the friend's id to fill the image.
                                goTempFBImg.transform.Find("image").gameObject.AddComponent<FacebookImageUpdator>().Fb_Id = friendsData.id;
                                goTempFBImg.transform.Find("image").GetComponent<FacebookImageUpdator>().isMapProgress = true;
                            }

                            if (friendsOnSameLevelCount > 1)
                            {
                                // The name records the friend count and the level, for example
                                // "FBLevelFRImg_2_3"; frame_back marks a shared level.
                                goTempFBImg.name = "FBLevelFRImg_" + friendsOnSameLevelCount + "_" + lastShownLevel;
                                goTempFBImg.transform.Find("frame_back").gameObject.SetActive(true);
                            }
                            else
                            {
                                goTempFBImg.name = "FBLevelFRImg_" + 1 + "_" + lastShownLevel;
                            }
                            goTempFBImg.gameObject.SetActive(true);
                            lstDisplayedObjects.Add(goTempFBImg);
                            goTempFBImg = null;
                        }

                    }
                }
            }
        }
        else
        {
            // When not logged in, or with no playing friends, a single marker shows the player's
            // own last unlocked level.
            var temp = SetMapForLevel(UserProfile.LastUnlokedLevel);
            if (temp != null)
            {
                temp.gameObject.SetActive(true);
                lstDisplayedObjects.Add(temp);
                temp = null;
            }
        }
    }
    /// <summary>
    /// Returns null when splineList has fewer entries than the episode number. Levels above 40 are
    /// made relative to their episode by subtracting the levels of all earlier episodes. The result
    /// divided by 40 is the spline position. For example, level 55 after a 40-level first episode
    /// gives 15, so 0.375.
    /// </summary>
    private GameObject SetMapForLevel(int levelNumber)
    {
        int EpisodeNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber(levelNumber, false);
        BezierSpline spline = null;
        if (splineList.Count >= EpisodeNumber)
        {
            spline = splineList[EpisodeNumber - 1];
        }


        if (spline != null)
        {
            if (levelNumber > 40)
            {
                int TotalKeysInPrevEpisodes = UserProfile.instance.AllEpisodeLastLevelDetails
                .Where(details => details._episodeNumber < EpisodeNumber)
                .Sum(details => details._totalLevelsInEpisode);
                levelNumber -= TotalKeysInPrevEpisodes;
            }
            float duration = levelNumber * 100f / 40f / 100f;
            Vector3 position = spline.GetLocalPoint(duration);
            GameObject temp = Instantiate(maplevel.gameObject);
            temp.transform.SetParent(spline.transform);
            temp.transform.localScale = Vector3.one;

            temp.gameObject.SetActive(true);
            temp.transform.localPosition = position;
            // Past the middle of the spline the marker is mirrored horizontally. Its two image
            // children are mirrored again, so their pictures come out the right way round.
            if (duration > 0.5f)
            {
                temp.transform.localScale = new Vector3(-1, 1, 1);
                temp.transform.Find("frame/image").localScale = new Vector3(-1, 1, 1);
                temp.transform.Find("image").localScale = new Vector3(-1, 1, 1);
            }
            return temp;
        }
        return null;
    }

    /// <summary>
    /// Plays the close-button tap, then closes the panel 0.5 seconds later through OnClose.
    /// </summary>
    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        transform.parent.GetComponent<RightSide_Panel>().onClosePresses(false);
    }

}
