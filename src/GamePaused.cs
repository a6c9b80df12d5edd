/*
 * Runs the in-game pause overlay. Enabling it marks the game paused, locks orientation, and slides
 * in the current level's objective prefab. One second later, orientation is unlocked, and the
 * Escape key and background taps can close it. Closing plays the slide-out tweens once, guarded by
 * isCloseCalled. Disabling always calls ResumeGame and clears the pause flag unless Exit was
 * pressed. Resume and background taps also pop the UI stack, while Exit hands off to
 * GamePlayUI.OnQuitButtonPressed.
 */
using UnityEngine;
using LannoLin.Controllers;
using DG.Tweening;
using UnityEngine.UI;

public class GamePaused : MonoBehaviour
{
    public Transform SettingContent;
    [HideInInspector]
    public bool isPanelOpen;
    private bool isCloseCalled;
    private bool isOtherClickEnable;

    private bool isQuitPressed;

    void OnEnable()
    {
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);

        //Stop Game Play Mode
        GamePlayUI.instance.isGamePaused = true;
        Singleton<OrientationDetector>.Instance.LockOrientation(true);
        isCloseCalled = false;

        // The objective prefab and the 1 s enabling step both run only when this container asset
        // loads.
        LevelObjectivePausePrefabContainer _contanier = (LevelObjectivePausePrefabContainer)Resources.Load("Scriptables/LevelObjectivePausePrefabContainer");
        if (_contanier != null)
        {
            // The objective enum is written as two digits, e.g. objective 7 spawns
            // "Level-Objective-Pause-07".
            GameObject _thisMission = _contanier.SpawnPrefab("Level-Objective-Pause-" + ((int)GamePlayUI.instance.thisLevelObjective).ToString("00"));
            if (_thisMission != null)
            {
                _thisMission.transform.SetParent(transform);
                // After reparenting it starts at y 580, with zero size delta and unit scale, and
                // then eases to y -63 over 0.4 s.
                _thisMission.transform.GetComponent<RectTransform>().localPosition = new Vector3(0, 580, 0);
                _thisMission.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 0f);
                _thisMission.transform.localScale = Vector3.one;
                _thisMission.SetActive(true);
                _thisMission.transform.GetComponent<RectTransform>().DOLocalMoveY(-63f, 0.4f).SetEase(Ease.Flash); ;
            }

            // Escape and background taps are ignored for the first second, while the objective is
            // still sliding in.
            isOtherClickEnable = false;
            Invoke("EnableOtherClick", 1f);
        }
    }
    void EnableOtherClick()
    {
        Singleton<OrientationDetector>.Instance.UnlockOrientation(true);
        isOtherClickEnable = true;
    }

    void OnDisable()
    {
        // After Exit, isGamePaused stays true; ResumeGame is still called on every disable.
        if (!isQuitPressed)
        {
            GamePlayUI.instance.isGamePaused = false;
        }
        GamePlayUI.instance.ResumeGame();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && isOtherClickEnable)
        {
            OnCloseAnimation();
        }
    }
    void OnCloseAnimation()
    {
        // The guard means Escape, Resume, Exit and background taps together start the slide-out
        // only once per opening.
        if (!isCloseCalled)
        {
            isCloseCalled = true;
            foreach (Transform child in transform)
            {
                // Paused-Content slides to y -1500 and every other child to y -900 over 0.5 s, and
                // then tween id "1" on this object restarts.
                if(child.name.Equals("Paused-Content"))
                    child.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -1500), 0.5f);
                else
                    child.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -900), 0.5f);
            }
            GetComponent<DOTweenAnimation>().DORestartById("1");
        }
    }

    public void OnExitButtonPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button);
            Invoke("OnExit", 0.4f);
        }
    }
    /// <summary>
    /// A background tap closes without a tap effect or delay, unlike Resume, which waits 0.4 s.
    /// </summary>
    public void OnOtherPlaceClicked()
    {
        if (isOtherClickEnable && InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            onClose();
        }
    }
    void OnExit()
    {
        // Set before the close animation, so the later OnDisable leaves isGamePaused true.
        isQuitPressed = true;
        OnCloseAnimation();
        GamePlayUI.instance.OnQuitButtonPressed();
    }

    /// <summary>
    /// Sets the pause flag, spawns PausedScreen, enables this object's Image and BoxCollider2D, and
    /// moves it to z -481.
    /// </summary>
    public void ActivateSettingsPanel()
    {
        GamePlayUI.instance.isGamePaused = true;
        Singleton<StackManager>.Instance.SpawnUIScreen("PausedScreen");
        isPanelOpen = true;
        GetComponent<Image>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<RectTransform>().anchoredPosition3D = new Vector3(GetComponent<RectTransform>().anchoredPosition3D.x, GetComponent<RectTransform>().anchoredPosition3D.y, -481);
    }

    public void OnResumeButtonPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Circlebutton_green);
            // Invoke targets the lower-case onClose, which animates and then pops the stack.
            Invoke("onClose", 0.4f);
        }
    }

    void onClose()
    {
        OnCloseAnimation();
        // The stack is popped even when the guard has already skipped the animation.
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }
}
