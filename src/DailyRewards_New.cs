using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily bonus offer ("DailyRewards_New"), opened over the map when the bonus is due
/// (EpisodeScreenManager): it shows the due day and the first of its rewards
/// (DayManager_DailyBonus). Collect opens the reward popup ("DailyRewardSuccess", DailyBonusSuccess),
/// which credits the day and closes this screen when it closes.
/// </summary>
public class DailyRewards_New : MonoBehaviour
{
    public Text txtDay, txtReward;

    void OnEnable()
    {
        int day = DayManager_DailyBonus.Instance.GetRewardDay();
        txtDay.text = day.ToString();
        txtReward.text = DayManager_DailyBonus.Instance.GetRewardDetails().Find(o => o.day == day).rewards[0].Value.ToString();
    }

    public void OnCollectButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1);
            Invoke("OnCollect", 0.5f);
        }
    }

    void OnCollect()
    {
        StackManager.Instance.SpawnUIScreen("DailyRewardSuccess", false, true);
    }
}
