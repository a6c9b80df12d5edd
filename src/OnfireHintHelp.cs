/*
 * Hint popup for gameplay: while it is enabled the game is paused and the pause button hidden, and
 * both are restored on disable. Either button closes it by popping the screen stack.
 */
using UnityEngine;
using LannoLin.Controllers;
public class OnfireHintHelp : MonoBehaviour
{
    void OnEnable()
    {
        GamePlayUI.instance.isGamePaused = true;
        GamePlayUI.instance.HidePauseButton();
        // Input is turned back on one second after the popup opens.
        Invoke("EnableInput", 1);
    }

    void EnableInput()
    {
        Singleton<InputController>.Instance.EnableInput();
    }

    void OnDisable()
    {
        GamePlayUI.instance.ShowPauseButton();
        GamePlayUI.instance.isGamePaused = false;
    }

    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay();
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button);
            OnClose();
        }
    }

    public void OnOkButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay();
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1);
            // OK plays its tap and closes after 0.5 seconds, while Close pops at once.
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }
}
