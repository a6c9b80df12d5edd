/*
 * Handles the full-lives popup's buttons. Each button locks input for 0.5 s, plays a tap effect,
 * and runs its action after 0.5 s through Invoke. Asking for lives and sending lives follow the
 * same pattern. When offline, they open Facebook-Connection with isConnectionCalled cleared. When
 * logged in, they close this popup and open the Facebook-Lives or Facebook-SendLives screen.
 * Otherwise, they open Facebook-Connection with the same arguments used for the lives screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;

public class FullLifeScreen : MonoBehaviour
{
    void OnEnable() //Call When Open Screen
    {
    }

    void OnDisable() //Call When Close Screen
    {
    }

    void OnLoginCompleted(bool isLoggedIn)
    {

    }

    /// <summary>
    /// Invoke targets OnClose by name, so renaming that method breaks the close without a compile
    /// error.
    /// </summary>
    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button);
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }

    public void OnAskLivesButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_1);
            Invoke("OnAskLives", 0.5f);
        }
    }

    void OnAskLives()
    {
        // The popup spawned here is reached through its LoginToFacebook component, so the
        // Facebook-Connection screen must carry one.
        if (!UserProfile.instance.isInternetAvailable())
        {
            GameObject popUp = StackManager.Instance.SpawnUIScreen("Facebook-Connection");
            popUp.GetComponent<LoginToFacebook>().isConnectionCalled = false;
            return;
        }

        if (Singleton<FacebookManager>.Instance.isUserLoggedIn())
        {
            // Closes this popup before spawning Facebook-Lives. The spawn passes false and 0.7,
            // the same as the branch that is not logged in.
            OnClose();
            StackManager.Instance.SpawnUIScreen("Facebook-Lives", false, 0.7f);
        }
        else
        {
            StackManager.Instance.SpawnUIScreen("Facebook-Connection", false, 0.7f);
        }
    }

    public void OnSendLivesButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_1);
            Invoke("OnSendLives", 0.5f);
        }
    }

    void OnSendLives()
    {
        // Same flow as OnAskLives; only the screen opened when logged in differs.
        if (!UserProfile.instance.isInternetAvailable())
        {
            GameObject popUp = StackManager.Instance.SpawnUIScreen("Facebook-Connection");
            popUp.GetComponent<LoginToFacebook>().isConnectionCalled = false;
            return;
        }

        if (Singleton<FacebookManager>.Instance.isUserLoggedIn())
        {
            OnClose();
            StackManager.Instance.SpawnUIScreen("Facebook-SendLives", false, 0.7f);
        }
        else
        {
            StackManager.Instance.SpawnUIScreen("Facebook-Connection", false, 0.7f);
        }
    }
}
