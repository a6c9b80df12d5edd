/*
 * Positions the pause button for each screen orientation, slides it in and out with DOTween, and
 * opens the pause screen on tap. OnEnable parks the button at its hidden spot, subscribes to
 * orientation changes, and schedules ActivatePauseButton after 0.5 s on help levels or 2 s
 * otherwise. OnOrientationChanged stores the resting position in CurrentPos, which MovePosition
 * tweens to and ResetPosition tweens away from. OnDisable unsubscribes and clears both flags.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;

public class PauseButton : MonoBehaviour
{
    public Button btnPause;

    /// <summary>
    /// Set by ActivatePauseButton; until it is true, orientation changes do not move the button.
    /// </summary>
    [HideInInspector]
    public bool isPauseButtonActivated;

    private Vector3 CurrentPos;
    /// <summary>
    /// While false, OnOrientationChanged records CurrentPos but places the button at an offset
    /// hidden spot instead.
    /// </summary>
    private bool isAnimationDone;
    void OnEnable()
    {
        btnPause.onClick.AddListener(() =>
        {
            // Taps count only when input is allowed and the level has loaded. Input is then locked
            // for 0.6 s, and the particle child shows before PauseGame runs.
            if (InputController.canInput && GamePlayUI.instance.isGameLoadedSuccessfully)
            {
                InputController.Instance.DisableInputForDelay(.6f);
                btnPause.transform.Find("particle").gameObject.SetActive(true);
                PauseGame();
            }
        });
        isAnimationDone = false;

        // Hidden start spot is (-140, 100) in landscape and (100, -140) otherwise, the same spots
        // SetPosition uses.
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(-140, 100);
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(100, -140);
        }
        OrientationDetector.OnOrientationChanged += OnOrientationChanged;
        // Help levels bring the button in sooner: after 0.5 s instead of 2 s.
        if (GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
        {
            Invoke("ActivatePauseButton", 0.5f);
        }
        else
        {
            Invoke("ActivatePauseButton", 2f);
        }

    }

    void OnDisable()
    {
        OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
        isAnimationDone = false;
        isPauseButtonActivated = false;
    }

    void OnOrientationChanged(ScreenOrientation orientation)
    {
        if (isPauseButtonActivated)
        {
            // limitQest is true in every case, so the first branch in each orientation depends
            // only on the boss colour count: at least 1 in landscape, more than 2 in portrait.
            var limitQest = true;
            if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss1 ||
                GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss2 || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss3)
            {
                limitQest = true;
            }
            // In landscape, boss and plain levels rest at (-140, -10) and quest mode at (-16,
            // -12); before the slide-in, y is 100 instead. For example, a plain level activated in
            // landscape stores (-140, -10) but stays at (-140, 100) until MovePosition tweens it.
            if (orientation == ScreenOrientation.LandscapeLeft)
            {          
                if (limitQest && GamePlay.instance.ColorToDisplayForBoss.Count >= 1)
                {
                    if (isAnimationDone)
                    {
                        CurrentPos =new Vector3(-140,-10);
                        GetComponent<RectTransform>().anchoredPosition =new Vector3(-140,-10);
                    }
                    else
                    {
                        CurrentPos = new Vector3(-140, -10);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(-140, 100);
                    }
                }
                else if(LevelReader.instance.CheckQuestMode)
                {
                    if (isAnimationDone)
                    {
                        CurrentPos = new Vector3(-16,-12);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(-16,-12);
                    }
                    else
                    {
                        CurrentPos = new Vector3(-16,-12);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(-16, 100);
                    }
                }
                else
                {
                    if (isAnimationDone)
                    {
                        CurrentPos = new Vector3(-140,-10);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(-140,-10);
                    }
                    else
                    {
                        CurrentPos = new Vector3(-140,-10);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(-140, 100);
                    }
                }
            }

            else if (orientation == ScreenOrientation.Portrait)
            {
                if (limitQest && GamePlay.instance.ColorToDisplayForBoss.Count > 2)
                {
                    if (isAnimationDone)
                    {
                        CurrentPos = new Vector3(-10, -140);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(-10, -140);
                    }
                    else
                    {
                        CurrentPos = new Vector3(-10, -140);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(100, -140);
                    }
                }
                else if (LevelReader.instance.CheckQuestMode)
                {
                    if (isAnimationDone)
                    {
                        CurrentPos = new Vector3(-16, -12);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(-16, -12);
                    }
                    else
                    {
                        CurrentPos = new Vector3(-16, -12);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(100, -12);
                    }
                }
                else
                {
                    if (isAnimationDone)
                    {
                        CurrentPos = new Vector3(-10, -140);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(-10, -140);
                    }
                    else
                    {
                        CurrentPos = new Vector3(-10, -140);
                        GetComponent<RectTransform>().anchoredPosition = new Vector3(100, -140);
                    }

                }
            }
        }
    }

    public void PauseGame()
    {
        // Ignored while help is on screen or a power is in use. Otherwise it locks input for 1 s,
        // spawns the pause screen and pauses gameplay.
        if (!GamePlayUI.instance.isHelpOnScreen && !GamePlayUI.instance.isPowerInUse)
        {
            InputController.Instance.DisableInputForDelay(1);
            StackManager.Instance.SpawnUIScreen("GamePauseScreen", false, 0.5f, true);
            GamePlayUI.instance.PauseGame();
        }
    }

    public void UnPauseGame()
    {
        Debug.Log("Game Resuming..");
    }

    /// <summary>
    /// Order matters: the orientation call runs while isAnimationDone is still false, so CurrentPos
    /// is set but the button stays hidden. Only later orientation changes snap it straight to
    /// CurrentPos.
    /// </summary>
    void ActivatePauseButton()
    {
        isPauseButtonActivated = true;
        transform.localScale = Vector3.one;
        OnOrientationChanged(OrientationDetector.Instance.currentOrientation);
        isAnimationDone = true;
    }

    /// <summary>
    /// Tweens to CurrentPos in 0.3 s after Delay, so OnOrientationChanged must have set CurrentPos
    /// first.
    /// </summary>
    public void MovePosition(float Delay)
    {
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(CurrentPos.x, CurrentPos.y), 0.3f, false).SetDelay(Delay);
    }

    /// <summary>
    /// Slides 110 units back out, along y in landscape or x in portrait, for example from (-140,
    /// -10) to (-140, 100). SetPosition then snaps to the hidden spot just after the 0.3 s tween.
    /// On level completion, the button moves to (100, -140) at 0.5 s in either orientation.
    /// </summary>
    public void ResetPosition(bool isLevelCompleted = false)
    {
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            GetComponent<RectTransform>().DOAnchorPos(new Vector2(CurrentPos.x,CurrentPos.y + 110), 0.3f, false);
        }
        else
        {
            GetComponent<RectTransform>().DOAnchorPos(new Vector2(CurrentPos.x + 110, CurrentPos.y), 0.3f, false);
        }
        Invoke("SetPosition", 0.31f);

        if (isLevelCompleted)
        {
            Invoke("LevelCompletedPosition", 0.5f);
        }
    }

    void SetPosition()
    {
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(-140, 100);
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(100, -140);
        }
    }

    void LevelCompletedPosition()
    {
        GetComponent<RectTransform>().anchoredPosition = new Vector3(100, -140);
    }

    /// <summary>
    /// Places the button at the plain-level resting spot for the current orientation, without a
    /// tween and without changing CurrentPos.
    /// </summary>
    public void SetForCreator()
    {
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(-140, -10);
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(-10, -140);

        }
    }
}
