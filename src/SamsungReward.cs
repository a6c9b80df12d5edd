/*
 * Reward popup that adds 1200 currency as soon as it is enabled, before any button is pressed.
 * Claim plays a gold particle and sound, makes its button inert and closes after 1.5 seconds. On
 * disable it calls the age dialog method of the MainMenuDataLoadAsync found on the object named
 * "Cameras".
 */
using UnityEngine;
using LannoLin.Controllers;
using UnityEngine.UI;
public class SamsungReward : MonoBehaviour, INavigationController
{
    bool isClaimed;
    public GameObject goldParticle;
    void OnEnable()
    {
        // Set on enable, so OnBackButton returns true for the whole time the popup is shown.
        isClaimed=true;
        UserProfile.AddCurrency(1200,false, "Free");
    }
    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button);
            Singleton<InputController>.Instance.DisableInputForDelay();
            OnClose();
        }
    }

    public void OnClaimButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button);
            Singleton<InputController>.Instance.DisableInputForDelay();
            OnClaim(clickedButton);
        }
    }


    void OnClaim(Transform clickedButton)
    {
        goldParticle.SetActive(true);
        if (AudioManager.isSoundEnabled)
        {
            GetComponent<AudioSource>().Play();
        }
        Singleton<InputController>.Instance.DisableInputForDelay(2);
        // Removing Button and ButtonUIState and dimming the image to half alpha keeps the button
        // visible but unclickable.
        Destroy(clickedButton.GetComponent<Button>());
        Destroy(clickedButton.GetComponent<ButtonUIState>());
        clickedButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        Invoke("OnClose", 1.5f);
    }

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed();

    }

    void OnDisable()
    {
        GameObject.Find("Cameras").GetComponent<MainMenuDataLoadAsync>().SamsungAgeDialog();
    }

    public bool OnBackButton()
    {
        return isClaimed;
    }
}
