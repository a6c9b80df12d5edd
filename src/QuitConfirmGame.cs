/*
 * Confirmation popup for leaving the game. Close and keep playing both just pop this screen, while
 * quit asks GameUIController to quit and then pops it. Each handler ignores taps while input is
 * blocked, then blocks input for the 0.5 s until its delayed action runs.
 */
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;

public class QuitConfirmGame : MonoBehaviour 
{
    public void OnCloseButtonPressed(Transform clickedButton)
    {
		if(InputController.canInput)
		{
       		InputController.Instance.DisableInputForDelay(0.5f);
        	GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
        	Invoke("OnClose", 0.5f);
		}
    }

    private void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }

    public void OnKeepPlayingButtonPressed(Transform clickedButton)
    {
		if(InputController.canInput)
		{

        	InputController.Instance.DisableInputForDelay(0.5f);
        	GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
       		Invoke("OnClose", 0.5f);
		}

    }

    public void OnQuitButtonPressed(Transform clickedButton)
    {
		if(InputController.canInput)
		{

        	InputController.Instance.DisableInputForDelay(0.5f);
        	GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.orange_button, true);
        	Invoke("OnQuit", 0.5f);
		}
    }

    /// <summary>
    /// QuitGame is called before the stack pop and is given its own 0.5 s delay.
    /// </summary>
    private void OnQuit()
    {
        GameUIController.Instance.QuitGame(0.5f);
        StackManager.Instance.OnBackButtonPressed(true);
    }
}
