using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;

/// <summary>
/// Popup telling the player the reward for the first login (GameServices.GoogleLoginSuccessful);
/// DataBaseManager sets RewardValue before showing it.
/// </summary>
public class GoogleLoginSuccessful : MonoBehaviour
{
    public Text txtReward;
    [HideInInspector] public string RewardValue = string.Empty;

    void Start()
    {
        if (txtReward != null)
            txtReward.text = RewardValue;
    }

    public void OnOkPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            gameObject.SetActive(false);
        }
    }
}
