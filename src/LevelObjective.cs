/*
 * Builds the level-objective panel by cloning ObjectiveTemplate once for each active child of
 * GamePlayUI.instance.ObjectiveRoot. Each clone copies that child's count text and, for some
 * objective modes, its image. The object's name picks the behaviour. Names containing
 * "Level-Objective-Pause-" give a static list with a tick on finished objectives. Other
 * "Level-Objective-" names animate the entries in and close after 1.5 seconds or on the close
 * button. Closing restarts the "Exits" tween and calls GamePlayUI.OnObjectiveRemoved, guarded by
 * isClosed so that happens once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelObjective : MonoBehaviour {

    public static LevelObjective instance;

    public Transform ObjectiveTemplate;
    public GameObject MsgText;
    bool isGamePauseCalled;
    bool isClosed;
    private void Awake()
    {
        // Puts the first child back at its anchor before any entry is shown.
        transform.GetChild(0).transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnEnable() {

        // The pause check must come first, because a pause name also contains "Level-Objective-".
        if (transform.name.Contains("Level-Objective-Pause-"))
        {
            isGamePauseCalled = true;
        }
        else if (transform.name.Contains("Level-Objective-"))
        {
            Invoke("InitExitAnimation", 1.5f);
        }
        ShowLevelObjective();
    }

    void InitExitAnimation()
    {
        // Cancelling here means a close-button call also drops the pending 1.5 s timer, so the
        // exit does not run a second time.
        if (IsInvoking("InitExitAnimation"))
        {
            CancelInvoke("InitExitAnimation");
        }

        if (!isClosed)
        {
            transform.GetChild(0).GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("Exits");
            GamePlayUI.instance.OnObjectiveRemoved();
        }
        isClosed = true;
    }

    public void OnExitAnimationCompleted()
    {
        Debug.Log("Exit Animation completed..");
    }

    void ShowLevelObjective() {
        int index = 1;

        // Stagger for animated entries, 0.11 s apart: the first entry starts at 0.7 s, the second
        // at 0.81 s, the third at 0.92 s.
        List<float> delay = new List<float>();
        delay.Add(0.7f);
        delay.Add(0.81f);
        delay.Add(0.92f);
        delay.Add(1.03f);

        foreach (Transform child in GamePlayUI.instance.ObjectiveRoot) {
            if (child.gameObject.activeSelf && ObjectiveTemplate != null) {
                ObjectiveTemplate.parent.gameObject.SetActive(true);
                MsgText.GetComponent<Text>().setTextWithID("txt_levelObj");
                // Each clone becomes a sibling of the template, and entries are named
                // Objective_Template1, Objective_Template2 and so on from index.
                Transform temp = Instantiate(ObjectiveTemplate);
                temp.SetParent(ObjectiveTemplate.parent);
                temp.name = "Objective_Template" + index;
                temp.Find("Text").GetComponent<Text>().text = child.Find("txt-Count").GetComponent<Text>().text;
                temp.gameObject.SetActive(true);

                // Bird, Jelly, Stone, RokCandy and GummyRabbit levels keep the template's own
                // image; every other mode copies the sprite from the objective's img-objective
                // child.
                if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Bird
                    || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Jelly) {
                    //Do nothing
                }
                else if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Stone || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.RokCandy)
                {
                }
                else if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.GummyRabbit)
                {
                }
                else
                {
                        temp.Find("Image").GetComponent<Image>().sprite = child.Find("img-objective").GetComponent<Image>().sprite;
                }

                if (!isGamePauseCalled) {
                    if (temp.GetComponent<ButtonUIState>() != null)
                    {
                        // Each animated entry takes the next stagger value off the front of the
                        // list.
                        temp.GetComponent<ButtonUIState>().initDelay = delay[0];
                        delay.RemoveAt(0);
                        temp.GetComponent<ButtonUIState>().StartAnimationAfterDelay();
                    }
                }else{
                    // The pause list skips the intro animation, so scale and position are set to
                    // their resting values directly.
                    temp.GetComponent<RectTransform>().localScale = Vector3.one;
                    temp.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                    temp.Find("yes").gameObject.SetActive(false);
                    // A count of 0 means that objective is done: its number is hidden and the yes
                    // tick is shown instead.
                    if (int.Parse(child.Find("txt-Count").GetComponent<Text>().text) == 0) {
                        temp.Find("Text").gameObject.SetActive(false);
                        temp.Find("yes").gameObject.SetActive(true);
                    }
                }
                index++;
            }
        }

        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
        }

        Transform _board = GamePlayUI.instance.GamePlayRootPanel.transform.Find("Board");
        if (_board != null)
        {
            // Runs only for a panel with no parent or one parented straight to the UI canvas.
            // DisplayHiddenContentsForGoalPath then starts unless ReachGoalEnabled and
            // MultiGoalEnable are both true.
            if (transform.parent == null || transform.parent.name == LannoLin.Controllers.GameUIController.Instance.UICanvas.name)
            {
                if (GamePlay.instance.ReachGoalEnabled == false || (GamePlay.instance.ReachGoalEnabled == true && GamePlay.instance.MultiGoalEnable == false))
                {
                    GamePlayUI.instance.StartCoroutine("DisplayHiddenContentsForGoalPath");
                }
            }
        }
       
    }


    public void OnCloseButtonPress() {
        if (!isClosed)
        {
            if (!isGamePauseCalled && transform.name.Contains("Level-Objective-")) {
                InitExitAnimation();
            }
        }
    }
}
