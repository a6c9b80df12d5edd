/*
 * Review prompt with yes, no and close buttons. Each button, if input is allowed, blocks input
 * briefly, plays its tap effect and acts 0.4 seconds later: yes opens the app review page, no
 * swaps this screen for the feedback screen, and close just pops it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LannoLin.Controllers;

public class ReviewScreen : MonoBehaviour
{

    public void OnYesClick(Button clickedButton)
    {
        if (InputController.canInput)
        {
            // The 0.5 second block outlasts the 0.4 second delay, so one tap schedules one action.
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
            Invoke("onyes", 0.4f);
        }
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        this.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -700);
        // Input is enabled again one second after the screen appears, once it has been placed at z
        // = -700.
        InputController.Instance.EnableInput();
    }

    void onyes()
    {
        UserProfile.instance.OpenApplicationReviewPage();
        StackManager.Instance.OnBackButtonPressed(true);
    }

    public void OnNoClick(Button clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.orange_button, true);
            Invoke("onNo", 0.4f);
        }
    }

    public void OnCloseClick(Button clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
            Invoke("OnClose", 0.4f);
        }
    }

    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }

    void onNo()
    {
        // This screen is popped before the feedback screen is spawned, so feedback replaces the
        // review prompt on the stack.
        StackManager.Instance.OnBackButtonPressed(true);
        StackManager.Instance.SpawnUIScreen("ReviewFeedback", false, true);
    }
}
