using UnityEngine;
using LannoLin.Controllers;

/// <summary>
/// The "Facebook-Connection" screen: opened when the player asks to connect, it starts the
/// Facebook login itself and shows the connecting animation (Cat_FBAnimationController plays
/// SoundLoading on this screen's AudioSource). Screens that open it while offline clear
/// isConnectionCalled first, so it only shows the no-connection state and makes no login call.
/// LastScreen "Message_Box" opens the Facebook inbox once the login succeeds.
/// </summary>
public class LoginToFacebook : MonoBehaviour, INavigationController
{
    public static LoginToFacebook instance;
    public AudioClip SoundLoading;
    [HideInInspector] public bool isConnectionCalled = true;
    [HideInInspector] public string LastScreen = string.Empty;

    void OnEnable()
    {
        instance = this;
        FacebookManager.OnLoginCompleted += OnLoginCompleted;
    }

    void OnDisable()
    {
        FacebookManager.OnLoginCompleted -= OnLoginCompleted;
    }

    /// <summary>
    /// Runs after the spawner has set the fields.
    /// </summary>
    void Start()
    {
        if (isConnectionCalled && UserProfile.instance.isInternetAvailable())
            Singleton<FacebookManager>.Instance.Login();
    }

    void OnLoginCompleted(bool isSuccess)
    {
        if (!isConnectionCalled)
            return;
        isConnectionCalled = false;
        isLoginSuccess = isSuccess;
        Invoke("AfterLogin", 0.5f);
    }

    bool isLoginSuccess;

    void AfterLogin()
    {
        // A screen waiting for this login may already have closed it (LevelGiftEventWinner).
        if (gameObject.activeInHierarchy && Singleton<StackManager>.Instance.PeekScreen() == gameObject)
            OnClose();
        if (isLoginSuccess && LastScreen == "Message_Box")
            Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Inbox", false, true);
    }

    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }

    public bool OnBackButton()
    {
        return true;
    }
}
