/*
 * Fills a reward popup with the current day's rewards and handles its close and start buttons.
 * Each time the object is enabled, it destroys the entries it spawned before and asks the daily
 * reward manager for today's data. It then clones a template entry for every reward type with a
 * positive amount, alternating the clones between two panels. Closing waits half a second and then
 * goes back through the screen stack. Starting sets the level mode, pops this screen and, if a
 * screen remains beneath it, loads the selected level into a newly spawned gameplay screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;

public class DailyRewardIntro : MonoBehaviour
{
    List<RewardDetails> RewardDetails;
    public Transform RewardContent;
    public Transform RewardContainer;
    GameObject Panel1;
    GameObject Panel2;
    /// <summary>
    /// Rewards placed in this showing; it decides the column and the object name.
    /// </summary>
    int count;
    List<GameObject> SpawnedRewards = new List<GameObject>();

    public void OnEnable()
    {
        // Clearing the previous entries first keeps a re-enabled popup from showing duplicates;
        // the null check skips entries already destroyed elsewhere.
        foreach (GameObject spawned in SpawnedRewards)
        {
            if (spawned != null)
                Destroy(spawned);
        }
        SpawnedRewards.Clear();
        // Resetting count restarts the alternation, so the first reward again lands in panel-1 and
        // is named reward-1.
        count = 0;
        FairyModeRewardsData CurrentDayData = Singleton<DailyRewardManager>.Instance.GetRewardsForCurrentDay(true);
        // With no data for today the popup stays empty and the panels are not looked up.
        if (CurrentDayData != null)
        {
            Panel1 = RewardContainer.Find("panel-1").gameObject;
            Panel2 = RewardContainer.Find("panel-2").gameObject;
            // The calls run in a fixed type order, and that order decides placement: if only Coin,
            // Hammer and Swap are positive, they become reward-1 in panel-1, reward-2 in panel-2
            // and reward-3 in panel-1.
            SetData(GameRewardType.Bomb, CurrentDayData.Bomb);
            SetData(GameRewardType.Coin, CurrentDayData.Coin);
            SetData(GameRewardType.Gems, CurrentDayData.Gems);
            SetData(GameRewardType.Hammer, CurrentDayData.Hammer);
            SetData(GameRewardType.Horizontal_Stripe, CurrentDayData.Horizontal_Stripe);
            SetData(GameRewardType.InfiniteLife, CurrentDayData.InfiniteLife);
            SetData(GameRewardType.MovesPlus, CurrentDayData.MovesPlus);
            SetData(GameRewardType.OnFire, CurrentDayData.OnFire);
            SetData(GameRewardType.Rainbow, CurrentDayData.Rainbow);
            SetData(GameRewardType.Swap, CurrentDayData.Swap);
            SetData(GameRewardType.Vertical_Stripe, CurrentDayData.Vertical_Stripe);
        }
    }

    /// <summary>
    /// Zero or negative amounts add nothing and do not advance count. The amount is shown with the
    /// float's default string form, and the sprite is taken from the user profile's image list
    /// entry for this type; the template's sprite is kept when that entry has no image.
    /// </summary>
    public void SetData(GameRewardType id, float value)
    {
        if (value > 0)
        {
            count++;
            GameObject RewardObject = Instantiate(RewardContent.gameObject);
            if (count % 2 == 0)
                RewardObject.transform.SetParent(Panel2.transform);
            else
                RewardObject.transform.SetParent(Panel1.transform);
            RewardObject.name = "reward-" + count;
            // SetParent keeps the world transform by default, which can leave a non-unit local
            // scale, so the scale is reset after re-parenting.
            RewardObject.transform.localScale = Vector3.one;
            RewardObject.transform.Find("txt-reward").GetComponent<Text>().text = value + string.Empty;
            var result = UserProfile.instance.rewardimageslist.rewardImages.Find(o => o.rewardType == id);
            if (result.rewardImage != null)
            {
                RewardObject.transform.Find("img-reward").GetComponent<Image>().sprite = result.rewardImage;
            }
            RewardObject.SetActive(true);
            SpawnedRewards.Add(RewardObject);
        }
    }

    public void OnCloseButtonPressed(Transform clickedbutton)
    {
        // The static input flag drops taps while input is disabled, and the half-second disable
        // covers the delay before OnClose runs.
        if (!InputController.canInput)
            return;
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedbutton, GameUIController.ButtonTypes.close_button, true);
        // Invoke by name runs OnClose 0.5 s later, after the button tap has been handled.
        Invoke("OnClose", 0.5f);
    }

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }

    public void StartButtonPressed(Transform Clickedbutton)
    {
        // Uses the same input guard and half-second lock as the close button; the coroutine is
        // started by its name.
        if (!InputController.canInput)
            return;
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(Clickedbutton, GameUIController.ButtonTypes.Green_button_type_1, true);
        StartCoroutine("OnStartPressed");
    }

    /// <summary>
    /// The level mode is set before the wait, so it is already in place when gameplay is spawned.
    /// After 0.5 s this screen is popped and the one below is peeked. Only if one exists does the
    /// coroutine set the current level, call OnWindowDepawned on this object, wait 0.3 s, set the
    /// played flag and spawn the gameplay screen.
    /// </summary>
    IEnumerator OnStartPressed()
    {
        UserProfile.instance.levelmode = UserProfile.LevelMode.Cage;
        yield return new WaitForSeconds(0.5f);

        Singleton<StackManager>.Instance.PopScreeen();
        var result = Singleton<StackManager>.Instance.PeekScreen();
        if (result != null)
        {
            UserProfile.SetCurrentLevel(Singleton<DailyRewardManager>.Instance.getSelectedLevel());
            this.gameObject.OnWindowDepawned();
            yield return new WaitForSeconds(0.3f);
            PlayerPrefs.SetInt("cagemode_played", 1);
            Singleton<StackManager>.Instance.SpawnUIScreen("GamePlay", true, 0.7f, true);
            // The gameplay components are added to the root panel of the freshly spawned screen,
            // which is reached through GamePlayUI's static instance. The screen that was under
            // this popup is handled only after that.
            GameObject GamePlayScreen = GamePlayUI.instance.GamePlayRootPanel;
            GamePlayScreen.AddComponent<GameProcess>();
            GamePlayScreen.AddComponent<GamePlay>();
            GamePlayScreen.AddComponent<LevelReader>();
            GamePlayScreen.AddComponent<MatchIndicator>();
            result.OnWindowDepawned();
        }
    }

}
