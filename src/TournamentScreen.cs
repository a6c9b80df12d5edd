/*
 * Shows the tournament leaderboard and animates the player's row from the rank saved on the last
 * visit to the current one. OnEnable requests the player list, shows a loading bar and subscribes
 * to the controller events. The list-fetched handler starts FillData, which builds one row per
 * player and styles the player's own row. When the saved rank differs, FillData places the
 * player's row at the old rank, scrolls to it and calls Function, which runs Waitting. Waitting
 * swaps the row step by step with its neighbours, then saves the new rank in PlayerPrefs under
 * "TournamentUserRank", which OnDisable also writes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class TournamentScreen : MonoBehaviour
{
    public Transform PlayerContainer;
    public Transform PlayerDetails;
    public Transform UserContainer;

    public List<Sprite> BadgeImages;
    public List<Sprite> GiftBoxImages;
    public GameObject loadingBar;
    public GameObject txtLoading;
    /// <summary>
    /// Rows instantiated for other players; they are destroyed and the list is cleared each time
    /// FillData rebuilds the board.
    /// </summary>
    private List<GameObject> lstObjects = new List<GameObject>();
    /// <summary>
    /// The player's own row, which is the scene's PlayerContainer rather than an instantiated copy;
    /// the rank animation moves it.
    /// </summary>
    private Transform playerMainContiner;

    /// <summary>
    /// Duration in seconds of one swap step and of each scroll tween; the scale pulses use half of
    /// it.
    /// </summary>
    public float effectTime = 0.2f;
    /// <summary>
    /// Half the viewport height, set in FillData and used to centre the row being followed.
    /// </summary>
    public float height;
    public float spacing;
    /// <summary>
    /// Largest scroll offset for mainContainer, computed in FillData; the scroll targets fall back
    /// to it at the bottom end.
    /// </summary>
    public float totalHeight;
    /// <summary>
    /// Seconds Waitting pauses before the first swap.
    /// </summary>
    public float delay = 2f;
    public ScrollRect scrollRect;
    public RectTransform mainContainer;

    public int tempDownRank = 4;
    public int tempUpRank = 4;

    /// <summary>
    /// Child indices in mainContainer: numberOfChild is the row count, selectedChildNumber is the
    /// player's old index and finalChildNumber is the new one.
    /// </summary>
    public int numberOfChild;
    public int selectedChildNumber;
    public int finalChildNumber;

    /// <summary>
    /// oldRank comes from PlayerPrefs and ownRank from the fetched list; they are 1-based, while
    /// the child indices are 0-based.
    /// </summary>
    private int oldRank;
    private int ownRank;
    /// <summary>
    /// Makes FillData run only once; ShowInternetMessage also clears it, so a list that arrives
    /// after the timeout is not shown. Nothing shown here sets it back to true.
    /// </summary>
    private bool doShowResult = true;

    /// <summary>
    /// Builds the leaderboard rows from the fetched player list and finds the player's rank. When
    /// that rank differs from the saved one, it sets up the scroll bounds and starts the climb
    /// animation.
    /// </summary>
    private IEnumerator FillData()
    {
        if (doShowResult == true)
        {
            doShowResult = false;
            ownRank = 1;

            txtLoading.SetActive(false);
            // The list-fetched handler has already hidden the loading bar, so the pending timed
            // DisableLoading call is cancelled.
            CancelInvoke("DisableLoading");
            foreach (var item in lstObjects)
            {
                Destroy(item);
            }
            lstObjects.Clear();

            if (Singleton<TournamentController>.Instance.lstTournamentPlayersDetails != null &&
                Singleton<TournamentController>.Instance.lstTournamentPlayersDetails.Count > 0)
            {
                // Ranks follow shared-place ranking: a row keeps the previous rank while its score
                // matches the current distinct score, and otherwise takes its 1-based position.
                // For scores 90, 90, 80 the ranks are 1, 1, 3. This relies on equal scores sitting
                // next to each other in the list.
                int tempUserRank = 1;
                int scoreCheckCounter = 0;
                if (Singleton<TournamentController>.Instance.lstTournamentPlayersDetails.Count > 0)
                {
                    // Distinct keeps the order of first occurrence, so scoreCheckCounter walks
                    // these values in step with the list.
                    var lstTempScore = Singleton<TournamentController>.Instance.lstTournamentPlayersDetails
                        .Select(f => f.Score).Distinct().ToList();
                    for (int i = 0;
                        i < Singleton<TournamentController>.Instance.lstTournamentPlayersDetails.Count;
                        i++)
                    {
                        Transform container;
                        var tempdetail = Singleton<TournamentController>.Instance.lstTournamentPlayersDetails[i];
                        if (lstTempScore[scoreCheckCounter] !=
                            Singleton<TournamentController>.Instance.lstTournamentPlayersDetails[i].Score)
                        {
                            scoreCheckCounter++;
                            tempUserRank = i + 1;
                        }

                        if (tempdetail.Unique_Id != UserProfile.uniqueId)
                        {
                            // Rows for other players are copies of the UserContainer template,
                            // appended to mainContainer in list order.
                            container = Instantiate(UserContainer.gameObject).transform;
                            lstObjects.Add(container.gameObject);
                            container.SetParent(mainContainer);
                            container.localScale = Vector3.one;
                            container.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                        }
                        else
                        {
                            // The player's row is the existing PlayerContainer. Its rank is
                            // recorded and its details panel is filled in.
                            ownRank = tempUserRank;
                            container = PlayerContainer;
                            playerMainContiner = container;
                            if (Singleton<FacebookManager>.Instance.isUserLoggedIn())
                            {
                                // The player's photo is used only if the player is found among the
                                // Facebook friends data. An already downloaded sprite is set
                                // directly; otherwise a FacebookImageUpdator is added to the image
                                // object with the player's id.
                                int index = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.FindIndex(
                                    f => f.id == Singleton<FacebookManager>.Instance.MeId);
                                if (index > -1)
                                {
                                    if (Singleton<FacebookManager>.Instance.lstPlayingFriendsData[index]
                                        .isImageDownloaded)
                                    {
                                        PlayerDetails.Find("img-frame/user-img").GetComponent<Image>().sprite =
                                            Singleton<FacebookManager>.Instance.lstPlayingFriendsData[index].sprite;
                                    }
                                    else
                                    {
                                        PlayerDetails.Find("img-frame/user-img").gameObject
                                            .AddComponent<FacebookImageUpdator>().Fb_Id =
                                            Singleton<FacebookManager>.Instance.MeId;
                                    }

                                    PlayerDetails.Find("img-frame").GetComponent<Image>().enabled = true;
                                    PlayerDetails.Find("img-frame/user-img").gameObject.SetActive(true);
                                    PlayerDetails.Find("img-frame/default-img").gameObject.SetActive(false);
                                }
                            }

                            PlayerDetails.Find("txt-userNumber").GetComponent<Text>().text = tempUserRank + ".";
                            PlayerDetails.Find("reward-panel/txt-reward").GetComponent<Text>().text =
                                Singleton<TournamentController>.Instance.TournamentTotalScore.ToString();
                            // Moving the row to the end puts it after the rows created so far,
                            // which matches its position in the list.
                            container.SetAsLastSibling();
                        }

                        container.gameObject.SetActive(true);
                        // Ranks 1-4 get their own badge and gift box sprites, so both sprite lists
                        // need at least four entries. Ranks 5-10 get the last badge and the last
                        // gift box at 0.9 scale. Rank 11 and below gets the last badge with the
                        // gift box hidden.
                        if (tempUserRank < 5)
                        {
                            container.Find("badge").GetComponent<Image>().sprite = BadgeImages[tempUserRank - 1];
                            container.Find("img-frame").GetComponent<Image>().sprite = GiftBoxImages[tempUserRank - 1];
                        }
                        else
                        {
                            container.Find("badge").GetComponent<Image>().sprite =
                                BadgeImages[BadgeImages.Count - 1];
                            if (tempUserRank < 11)
                            {
                                container.Find("img-frame").GetComponent<Image>().sprite =
                                    GiftBoxImages[GiftBoxImages.Count - 1];
                                container.Find("img-frame").transform.localScale = new Vector3(.9f, .9f, .9f);
                            }
                            else
                            {
                                container.Find("img-frame").gameObject.SetActive(false);
                            }
                        }

                        container.Find("badge/txt-badge").GetComponent<Text>().text = tempUserRank.ToString();

                        // Ranks from 4 down get a different badge number colour.
                        if (tempUserRank > 3)
                        {
                            container.Find("badge/txt-badge").GetComponent<Text>().color =
                                new Color(0, 0.30588236f, 0.40392157f);
                        }

                        container.Find("txt-name").GetComponent<Text>().text = tempdetail.Name;
                        container.Find("reward-panel/txt-reward").GetComponent<Text>().text =
                            tempdetail.Score.ToString();
                    }
                }
                else
                {
                    Transform container = PlayerContainer;
                    if (Singleton<FacebookManager>.Instance.isUserLoggedIn())
                    {
                        int index = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.FindIndex(f =>
                            f.id == Singleton<FacebookManager>.Instance.MeId);
                        if (index > -1)
                        {
                            if (Singleton<FacebookManager>.Instance.lstPlayingFriendsData[index].isImageDownloaded)
                            {
                                PlayerDetails.Find("img-frame/user-img").GetComponent<Image>().sprite =
                                    Singleton<FacebookManager>.Instance.lstPlayingFriendsData[index].sprite;
                            }
                            else
                            {
                                PlayerDetails.Find("img-frame/user-img").gameObject
                                    .AddComponent<FacebookImageUpdator>().Fb_Id =
                                    Singleton<FacebookManager>.Instance.MeId;
                            }

                            PlayerDetails.Find("img-frame").GetComponent<Image>().enabled = true;
                            PlayerDetails.Find("img-frame/user-img").gameObject.SetActive(true);
                            PlayerDetails.Find("img-frame/default-img").gameObject.SetActive(false);
                        }
                    }

                    PlayerDetails.Find("txt-userNumber").GetComponent<Text>().text = tempUserRank + ".";
                    PlayerDetails.Find("reward-panel/txt-reward").GetComponent<Text>().text =
                        Singleton<TournamentController>.Instance.TournamentTotalScore.ToString();
                    container.SetAsLastSibling();
                    container.gameObject.SetActive(true);

                    if (tempUserRank < 11)
                    {
                        if (tempUserRank < 4)
                        {
                            container.Find("badge").GetComponent<Image>().sprite = BadgeImages[tempUserRank - 1];
                            container.Find("img-frame").GetComponent<Image>().sprite = GiftBoxImages[tempUserRank - 1];
                        }
                        else
                        {
                            container.Find("badge").GetComponent<Image>().sprite =
                                BadgeImages[BadgeImages.Count - 1];
                            container.Find("img-frame").GetComponent<Image>().sprite =
                                GiftBoxImages[GiftBoxImages.Count - 1];
                            container.Find("img-frame").GetComponent<RectTransform>().sizeDelta =
                                new Vector2(47, 49);
                        }
                    }
                    else
                    {
                        container.Find("badge").GetComponent<Image>().sprite =
                            BadgeImages[BadgeImages.Count - 1];
                        container.Find("img-frame").gameObject.SetActive(false);
                    }

                    container.Find("badge/txt-badge").GetComponent<Text>().text = tempUserRank.ToString();
                    ownRank = tempUserRank;
                    container.Find("txt-name").GetComponent<Text>().text = UserProfile.UserName;
                    container.Find("reward-panel/txt-reward").GetComponent<Text>().text =
                        Singleton<TournamentController>.Instance.lstTournamentPlayersDetails[0].Score.ToString();
                }
            }

            // The saved rank defaults to the current rank, so on a first visit both are equal and
            // no animation runs.
            oldRank = PlayerPrefs.GetInt("TournamentUserRank", ownRank);
            if (ownRank != oldRank)
            {
                // The row is shown at its old place and with its old badge first, so the animation
                // can move it from there.
                playerMainContiner.SetSiblingIndex(oldRank - 1);
                UpdateUserData(playerMainContiner, oldRank);
                // Waiting resumes no earlier than the next frame, by which time the layout group
                // has positioned the reordered rows and the anchored positions read below are
                // current.
                yield return new WaitForSeconds(0.0f);

                height = mainContainer.parent.GetComponent<RectTransform>().sizeDelta.y / 2;
                spacing = mainContainer.GetComponent<VerticalLayoutGroup>().spacing;
                numberOfChild = mainContainer.childCount;
                // The old rank is clamped to the row count, because a saved rank can exceed the
                // size of the current list.
                selectedChildNumber = Mathf.Clamp(oldRank, 1, numberOfChild) - 1;
                finalChildNumber = ownRank - 1;

                // The maximum scroll is the rows' height plus the gaps minus the viewport height;
                // odd counts leave one row and one gap out. Example: 10 rows of height 100,
                // spacing 10 and a 500 viewport give 10*100 + 9*10 - 500 = 590.
                if (numberOfChild % 2 != 0)
                {
                    totalHeight = (numberOfChild - 1) * PlayerContainer.GetComponent<RectTransform>().sizeDelta.y +
                                  (numberOfChild - 2) * spacing -
                                  scrollRect.GetComponent<RectTransform>().sizeDelta.y;
                }
                else
                {
                    totalHeight = numberOfChild * PlayerContainer.GetComponent<RectTransform>().sizeDelta.y +
                                  (numberOfChild - 1) * spacing -
                                  scrollRect.GetComponent<RectTransform>().sizeDelta.y;
                }

                Vector2 tempPos = playerMainContiner.GetComponent<RectTransform>().anchoredPosition;

                // Row anchored y values are negative going down, so -y - height is the offset that
                // puts the row at mid-viewport. Within [0, totalHeight] it is used as is;
                // otherwise the scroll goes to the top (0) or to totalHeight.
                if (-tempPos.y - height > 0 && -tempPos.y - height < totalHeight)
                {
                    mainContainer.DOAnchorPosY(-tempPos.y - height, effectTime).SetEase(Ease.Linear);
                }
                else if (-tempPos.y - height < 0)
                {
                    mainContainer.DOAnchorPosY(0, effectTime).SetEase(Ease.Linear);
                }
                else if (-tempPos.y + height > totalHeight)
                {
                    mainContainer.DOAnchorPosY(totalHeight, effectTime).SetEase(Ease.Linear);
                }

                Function();
            }
        }
    }

    /// <summary>
    /// Restyles a row's badge and gift box for a 1-based rank; ranks of 0 or less are treated as 1
    /// so the sprite index stays valid. Ranks 1-3 use their own sprites, 4-10 use the last badge
    /// and gift box, and 11 and below use the last badge with the gift box hidden.
    /// </summary>
    private void UpdateUserData(Transform container, int currentRank)
    {
        if (currentRank <= 0)
        {
            currentRank = 1;
        }

        container.Find("badge").gameObject.SetActive(false);
        // The gift box is re-enabled first, because an earlier call for rank 11 or below may have
        // hidden it.
        container.Find("img-frame").gameObject.SetActive(true);

        if (currentRank < 4)
        {
            container.Find("badge").GetComponent<Image>().sprite = BadgeImages[currentRank - 1];
        }
        else
        {
            container.Find("badge").GetComponent<Image>().sprite = BadgeImages[BadgeImages.Count - 1];
        }

        container.Find("badge").gameObject.SetActive(true);

        if (currentRank < 4)
        {
            container.Find("img-frame").GetComponent<Image>().sprite = GiftBoxImages[currentRank - 1];
        }
        else if (currentRank < 11)
        {
            container.Find("img-frame").GetComponent<Image>().sprite = GiftBoxImages[GiftBoxImages.Count - 1];
        }
        else
        {
            container.Find("img-frame").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The scroll rect is disabled so the user can't drag during the animation; Waitting enables it
    /// again when it finishes.
    /// </summary>
    public void Function()
    {
        scrollRect.enabled = false;
        StartCoroutine(Waitting());
    }

    [SerializeField] private AudioClip a_stepup;
    [SerializeField] private AudioClip a_win;
    [SerializeField] private GameObject confetti;

    private AudioSource thisAudio;

    /// <summary>
    /// Moves the player's row one place at a time from selectedChildNumber to finalChildNumber.
    /// Each step tweens the row and its neighbour into each other's positions, swaps their sibling
    /// indices when the tweens complete, scrolls to follow, and plays a step sound. The new rank is
    /// then applied, saved and celebrated.
    /// </summary>
    private IEnumerator Waitting()
    {
        // Jumps of four places or fewer animate more slowly, using effectTime + 0.1 per step
        // instead of effectTime and a scale pulse on every step. With the default effectTime of
        // 0.2, a three-place climb takes about 0.9 seconds.
        int rankDiff = Mathf.Abs(oldRank - ownRank);

        yield return new WaitForSeconds(delay);
        // A temporary Canvas with override sorting draws the player's row above the rows it
        // passes. It is removed after the loop.
        PlayerContainer.gameObject.AddComponent<Canvas>();
        PlayerContainer.GetComponent<Canvas>().overrideSorting = true;
        PlayerContainer.GetComponent<Canvas>().sortingLayerName = "UI layer";
        PlayerContainer.GetComponent<Canvas>().sortingOrder = 1;

        // Moving up. Example: old rank 8 and new rank 5 give i = 7, 6, 5, and the row is restyled
        // as ranks 7, 6 and 5 as it goes.
        if (selectedChildNumber > finalChildNumber)
        {
            for (int i = selectedChildNumber; i > finalChildNumber; i--)
            {
                var trans_1 = mainContainer.GetChild(i).GetComponent<RectTransform>();
                var trans_2 = mainContainer.GetChild(i - 1).GetComponent<RectTransform>();
                var pos_1 = trans_1.anchoredPosition;
                var pos_2 = trans_2.anchoredPosition;

                UpdateUserData(trans_1, i);

                // The row stretches on the first step. For small jumps it springs back after every
                // step; for larger jumps it stays stretched until the step where i ==
                // finalChildNumber + 1 resets it.
                if (i == selectedChildNumber || rankDiff <= 4)
                {
                    trans_1.DOScale(new Vector3(1.05f, 1.15f, 1.0f), effectTime / 2).OnComplete(() =>
                    {
                        if (rankDiff <= 4)
                        {
                            trans_1.DOScale(Vector3.one, effectTime / 2)
                                .SetDelay(effectTime / 2);
                        }
                    });
                }
                else if (i == finalChildNumber + 1)
                {
                    trans_1.DOScale(Vector3.one, effectTime / 2)
                        .SetDelay(effectTime / 2);
                }

                // The scroll follows the neighbour's position, which is where the player's row is
                // heading, using the same centring rule as FillData.
                if (-trans_2.anchoredPosition.y - height > 0 &&
                    -trans_2.anchoredPosition.y - height < totalHeight)
                {
                    mainContainer.DOAnchorPosY(-trans_2.anchoredPosition.y - height, effectTime)
                        .SetEase(Ease.Linear);
                }
                else if (-trans_2.anchoredPosition.y - height < 0)
                {
                    mainContainer.DOAnchorPosY(0, effectTime).SetEase(Ease.Linear);
                }
                else if (-trans_2.anchoredPosition.y + height > totalHeight)
                {
                    mainContainer.DOAnchorPosY(totalHeight, effectTime).SetEase(Ease.Linear);
                }

                // The layout group is switched off while the position tweens start, so the tweens
                // and the layout group don't both set positions.
                mainContainer.GetComponent<VerticalLayoutGroup>().enabled = false;
                PlaySound(a_stepup);

                int swapIndex = i;
                trans_1.GetComponent<RectTransform>().DOAnchorPos(pos_2, effectTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // This uses a per-step copy of the loop variable i, so the tween completing
                    // after the loop has moved on still sees this step's index.
                    trans_1.SetSiblingIndex(swapIndex - 1);
                });

                trans_2.GetComponent<RectTransform>().DOAnchorPos(pos_1, effectTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // Once both tweens finish, the two rows hold each other's sibling indices.
                    // This makes mainContainer.GetChild on the next step return the player's row
                    // at its new index.
                    trans_2.SetSiblingIndex(swapIndex);
                });

                mainContainer.GetComponent<VerticalLayoutGroup>().enabled = true;

                if (rankDiff <= 4)
                {
                    yield return new WaitForSeconds(effectTime + 0.1f);
                }
                else
                {
                    yield return new WaitForSeconds(effectTime);
                }
            }
        }
        else if (selectedChildNumber < finalChildNumber)
        {
            // Moving down mirrors the upward loop, swapping with the child at i + 1; the row is
            // restyled for rank i + 1, its rank before the step.
            for (int i = selectedChildNumber; i < finalChildNumber; i++)
            {
                var trans_1 = mainContainer.GetChild(i).GetComponent<RectTransform>();
                var trans_2 = mainContainer.GetChild(i + 1).GetComponent<RectTransform>();
                var pos_1 = trans_1.anchoredPosition;
                var pos_2 = trans_2.anchoredPosition;

                UpdateUserData(trans_1, i + 1);

                if (i == selectedChildNumber || rankDiff <= 4)
                {
                    trans_1.DOScale(new Vector3(1.05f, 1.15f, 1.0f), effectTime / 2).OnComplete(() =>
                    {
                        if (rankDiff <= 4)
                        {
                            trans_1.DOScale(Vector3.one, effectTime / 2)
                                .SetDelay(effectTime / 2);
                        }
                    });
                }
                else if (i == finalChildNumber - 1)
                {
                    trans_1.DOScale(Vector3.one, effectTime / 2)
                        .SetDelay(effectTime / 2);
                }

                if (-(trans_2.anchoredPosition.y + 95) - height > 0 &&
                    -(trans_2.anchoredPosition.y + 95) - height < totalHeight)
                {
                    mainContainer.DOAnchorPosY(-trans_2.anchoredPosition.y - height, effectTime)
                        .SetEase(Ease.Linear);
                }
                else if (-(trans_2.anchoredPosition.y + 125) - height < 0)
                {
                    mainContainer.DOAnchorPosY(0, effectTime).SetEase(Ease.Linear);
                }
                else if (-(trans_2.anchoredPosition.y + 125) + height > totalHeight)
                {
                    mainContainer.DOAnchorPosY(totalHeight, effectTime).SetEase(Ease.Linear);
                }

                mainContainer.GetComponent<VerticalLayoutGroup>().enabled = false;
                PlaySound(a_stepup);

                int swapIndex = i;
                trans_1.GetComponent<RectTransform>().DOAnchorPos(pos_2, effectTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    trans_1.SetSiblingIndex(swapIndex + 1);
                });

                trans_2.GetComponent<RectTransform>().DOAnchorPos(pos_1, effectTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    trans_2.SetSiblingIndex(swapIndex);
                });

                mainContainer.GetComponent<VerticalLayoutGroup>().enabled = true;
                if (rankDiff <= 4)
                {
                    yield return new WaitForSeconds(effectTime + 0.1f);
                }
                else
                {
                    yield return new WaitForSeconds(effectTime);
                }
            }
        }

        // The sorting overrides are reset before the Canvas is destroyed at the end of the frame.
        PlayerContainer.GetComponent<Canvas>().overrideSorting = false;
        PlayerContainer.GetComponent<Canvas>().sortingLayerName = "Default";
        PlayerContainer.GetComponent<Canvas>().sortingOrder = 0;

        yield return new WaitForEndOfFrame();
        Destroy(PlayerContainer.GetComponent<Canvas>());

        // The final rank sets the badge, gift box and rank text; the row's Shine child is then
        // shown.
        UpdateUserData(PlayerContainer, ownRank);

        PlayerDetails.Find("txt-userNumber").GetComponent<Text>().text = ownRank + ".";

        PlayerContainer.Find("Shine").gameObject.SetActive(true);

        // The win sound and confetti play only after a climb that ends in the top three.
        if (selectedChildNumber > finalChildNumber)
        {
            if (ownRank < 4)
            {
                yield return new WaitForSeconds(.5f);
                PlaySound(a_win);
                confetti.SetActive(true);
            }
        }

        // The new rank becomes the baseline for the next visit's animation.
        PlayerPrefs.SetInt("TournamentUserRank", ownRank);

        scrollRect.enabled = true;
    }

    /// <summary>
    /// Plays a clip on the AudioSource fetched in OnEnable, and only while sound is enabled.
    /// </summary>
    private void PlaySound(AudioClip clip)
    {
        if (AudioManager.isSoundEnabled == true)
        {
            thisAudio.PlayOneShot(clip);
        }
    }

    #region EVENTS

    /// <summary>
    /// Handles the close button only while input is allowed, then blocks input for half a second so
    /// repeated taps are ignored.
    /// </summary>
    public void OnCloseButtonClick(Transform clickedButton)
    {
        if (InputController.canInput == true)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button, true);
            OnClose();
        }
    }

    #endregion

    #region METHODS

    private void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }

    #endregion

    #region UNITY

    /// <summary>
    /// Fetches the AudioSource, logs the screen view, blocks input for a second, requests the
    /// player list and shows the loading bar. It then subscribes to both controller events and
    /// schedules the internet message for 15 seconds later, unless the list arrives first.
    /// </summary>
    private void OnEnable()
    {
        thisAudio = GetComponent<AudioSource>();
        Singleton<TournamentController>.Instance.doShowLeaderboardInEpisode = false;
        FirebaseController.analytics.LogScreenName(ScreenName.blast_tournament_leaderboard.ToString());
        Singleton<InputController>.Instance.DisableInputForDelay(1f);
        Singleton<TournamentController>.Instance.GetUsersList();
        EnableLoading();
        TournamentController.OnTournamentUserListFetched += TournamentController_OnTournamentUserListFetched;
        TournamentController.OnTournamentDataFetched += TournamentController_OnTournamentDataFetched;
        Singleton<DataBaseManager>.Instance.UpdateTournamentButtonClick();
        Invoke("ShowInternetMessage", 15);
    }

    /// <summary>
    /// Runs if the list has not arrived within 15 seconds. It shows the localized internet message
    /// and stops FillData from drawing a late result.
    /// </summary>
    private void ShowInternetMessage()
    {
        txtLoading.GetComponent<Text>().text = Singleton<LocaleManager>.Instance.GetTextFromID("msg_internet");
        doShowResult = false;
    }

    /// <summary>
    /// A false result from the data fetch closes the screen through the stack manager.
    /// </summary>
    private void TournamentController_OnTournamentDataFetched(bool obj)
    {
        if (obj == false)
        {
            Singleton<StackManager>.Instance.OnBackButtonPressed(true);
        }
    }

    /// <summary>
    /// Cancels the timeout message, hides the loading bar and builds the board.
    /// </summary>
    private void TournamentController_OnTournamentUserListFetched()
    {
        CancelInvoke("ShowInternetMessage");
        DisableLoading();
        StartCoroutine(FillData());
    }

    /// <summary>
    /// The handlers are removed so events can't reach a disabled screen. ownRank is still 0 until
    /// FillData sets it, so a rank is saved only after the list was processed.
    /// </summary>
    private void OnDisable()
    {
        TournamentController.OnTournamentUserListFetched -= TournamentController_OnTournamentUserListFetched;
        TournamentController.OnTournamentDataFetched -= TournamentController_OnTournamentDataFetched;
        if (ownRank > 0)
        {
            PlayerPrefs.SetInt("TournamentUserRank", ownRank);
        }
        if (Singleton<TournamentController>.Instance.doShowRewardScreen == true)
        {
            Singleton<StackManager>.Instance.SpawnUIScreen("Tournament_Winner", false, true);
        }
    }

    /// <summary>
    /// The loading bar hides itself after UserProfile.DefaultThresoldTime even if the list never
    /// arrives.
    /// </summary>
    private void EnableLoading()
    {
        if (loadingBar != null)
        {
            loadingBar.SetActive(true);
        }

        Invoke("DisableLoading", UserProfile.DefaultThresoldTime);
    }

    private void DisableLoading()
    {
        if (loadingBar != null)
        {
            loadingBar.SetActive(false);
        }
    }

    #endregion
}
