/*
 * Episode reward claim popup. On Start it re-enables input and writes PlayerPrefs reward entries
 * for an episode. Its three buttons each block input for 0.5 seconds and close it through
 * StackManager. When it is disabled after unlocking an episode, and the last unlocked level is not
 * the final one, it blocks input for 3 seconds and starts EpisodeScreenManager's
 * AfterUnlockRewardsCollected coroutine.
 */
using UnityEngine;
using LannoLin.Controllers;
using UnityEngine.UI;
using DG.Tweening;

public class CommonPopup_episodeClaim : MonoBehaviour {

    [System.NonSerialized]
    public bool UnlockEpisode = true;

    void Start()
    {
        InputController.Instance.EnableInput();

        int _episodeNo = EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber;

        if (UnlockEpisode)
        {
            // When unlocking, the reward belongs to the previous episode: current 5 gives 4, while
            // 1 or 0 give 1.
            _episodeNo = (_episodeNo < 2) ? 1 : _episodeNo - 1;
        }

        // Resets the reward key to 0 every time. The reward type is written only when nothing is
        // stored yet (read default -1), so an existing type is kept.
        PlayerPrefs.SetInt("EpisdoeCompleteReward_" + _episodeNo, 0);
        if (PlayerPrefs.GetInt("EpisdoeCompleteReward_" + _episodeNo + "_RewardType", -1) == -1)
        {
            // The reward type comes from the TreasureBox child of the episode level container,
            // stored as an int.
            int _rw = (int)EpisodeScreenManager.instance._container_episodeLevel.transform.Find("TreasureBox").GetComponent<EpisodeTreasureDetails>().CurrentRewardType;
            PlayerPrefs.SetInt("EpisdoeCompleteReward_" + _episodeNo + "_RewardType", _rw);
        }
    }

    public void OnClosePressed(Transform clickedButton)
    {
        {
            // Deactivate input
            InputController.Instance.DisableInputForDelay(.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);

            Invoke("OnClose", 0.5f);
        }
    }
    public void OnPositionPressed(Button clickedButton)
    {
        {
            // Deactivate input
            InputController.Instance.DisableInputForDelay(.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.green_button_type_2, true);

            Invoke("OnClose", 0.5f);
        }
    }

    public void OnNegativePressed(Button clickedButton)
    {
        {
            // Deactivate input
            InputController.Instance.DisableInputForDelay(.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.purple_button, true);

            Invoke("OnClose", 0.5f);
        }
    }

    void OnDisable()
    {
        if (UnlockEpisode && UserProfile.LastUnlokedLevel != UserProfile.TotalLevels)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(3f);
            // Started on EpisodeScreenManager rather than on this object, so the coroutine keeps
            // running after this popup is disabled.
            EpisodeScreenManager.instance.StartCoroutine("AfterUnlockRewardsCollected");
        }
    }

    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
        
    }

}
