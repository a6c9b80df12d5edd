/*
 * Drives a slide-out side panel with three tabs (settings, map, inbox), each opened by spawning a
 * screen from the StackManager and parenting it under this object. SetPanelActive, also reached
 * through Escape in Update, starts the managePanel coroutine. That coroutine flips
 * GameUIController's isSidePanelOpen flag and then opens the requested tab, closes the open one,
 * or switches straight to another tab when a different button is pressed. The three content
 * references and currentPanel are the shared state. DeActivatePanel and SyncCompleted destroy any
 * spawned content, pop the stack and reset that state. Closing with DOTweenAnimation id "1" delays
 * teardown by 0.35 s, while id "2" goes with immediate teardown.
 */
using DG.Tweening;
using LannoLin.Controllers;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RightSide_Panel : MonoBehaviour
{
    #region Members
    /// <summary>
    /// Spawned settings screen; set when the settings tab opens and cleared to null by
    /// DeActivatePanel and SyncCompleted.
    /// </summary>
    [HideInInspector]
    public Transform SettingContent;
    /// <summary>
    /// Spawned map screen, with the same lifetime as SettingContent.
    /// </summary>
    [HideInInspector]
    public Transform MapContent;
    /// <summary>
    /// Spawned "Facebook-Inbox" screen, with the same lifetime as SettingContent.
    /// </summary>
    [HideInInspector]
    public Transform MessageContent;
    /// <summary>
    /// Tab button images; their sprites switch between sprite_enable and sprite_disable to show
    /// which tab is open.
    /// </summary>
    public Image SettingsButton;
    public Image MapButton;
    public Image InboxButton;
    /// <summary>
    /// Open tab code: 1 settings, 2 map, 3 inbox, 0 none; CurrentPanelName and CurrentPanel convert
    /// between these codes and the button strings.
    /// </summary>
    [HideInInspector]
    public int currentPanel;
    public Sprite sprite_enable;
    public Sprite sprite_disable;
    /// <summary>
    /// Backdrop shown while a tab is open; it is hidden on enable and on disable, so the panel
    /// never starts with it visible.
    /// </summary>
    public GameObject go_Background;
    /// <summary>
    /// Episode id stored by onChangeMap for MapChange to read once its delay has passed.
    /// </summary>
    private int MapNumber = 1;
    #endregion

    private void OnEnable()
    {
        go_Background.SetActive(false);
    }

    void OnDisable()
    {
        go_Background.SetActive(false);
    }

    /// <summary>
    /// Resets all three button sprites and hides the settings content, without destroying it or
    /// touching the screen stack.
    /// </summary>
    private void DisableSettingsContent()
    {
        SettingsButton.sprite = sprite_disable;
        MapButton.sprite = sprite_disable;
        InboxButton.sprite = sprite_disable;
        SettingContent.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Escape acts only when input is allowed, the panel flag is set and the top screen is one
        // of the three side-panel screens, so it does nothing while another screen sits above the
        // panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (InputController.canInput && Singleton<GameUIController>.Instance.isSidePanelOpen &&
                isSidePenalScreen(Singleton<StackManager>.Instance.PeekScreen().name))
            {
                // Passing the open tab's own name takes managePanel's same-tab path, which plays
                // the close animation; if currentPanel is 0, the empty name takes that path too.
                SetPanelActive(CurrentPanelName(currentPanel));
            }
        }
    }

    /// <summary>
    /// Matches the screen names that managePanel passes to SpawnUIScreen.
    /// </summary>
    private bool isSidePenalScreen(string name)
    {
        if (name.Equals("settings-screen-content") || name.Equals("Map-screen-content") || name.Equals("Facebook-Inbox"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Maps a button string to its panel code; any other string gives 0.
    /// </summary>
    private int CurrentPanel(string ClickedButton)
    {
        if (ClickedButton.Equals("map"))
        {
            return 2;
        }
        else if (ClickedButton.Equals("inbox"))
        {
            return 3;
        }
        else if (ClickedButton.Equals("settings"))
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Inverse of CurrentPanel; unknown codes give an empty string, which matches no case in
    /// managePanel.
    /// </summary>
    private string CurrentPanelName(int Clickid)
    {
        if (Clickid == 1)
        {
            return "settings";
        }
        else if (Clickid == 2)
        {
            return "map";
        }
        else if (Clickid == 3)
        {
            return "inbox";
        }

        return string.Empty;
    }

    /// <summary>
    /// Manages the panel.
    /// </summary>
    /// <returns>The panel.</returns>
    /// <param name="clickedButton">Clicked button.</param>
    private IEnumerator managePanel(string clickedButton)
    {
        // Toggling first sets the direction: a press while closed opens, and a press while open
        // always closes first, even for a different tab.
        Singleton<GameUIController>.Instance.isSidePanelOpen = !Singleton<GameUIController>.Instance.isSidePanelOpen;

        if (Singleton<GameUIController>.Instance.isSidePanelOpen)
        {
            switch (clickedButton)
            {
                // Each case spawns its screen, reparents it under this panel and overrides its
                // layout: anchored at (100,140), local z forced to 0, size 500x800 (500x300 for
                // settings) and unit scale.
                case "map" :                 
                    MapButton.sprite = sprite_enable;
                    currentPanel = 2;
                    MapContent = Singleton<StackManager>.Instance.SpawnUIScreen("Map-screen-content").transform;
                    MapContent.transform.SetParent(this.transform);
                    MapContent.gameObject.SetActive(true);
                    MapContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 140);
                    MapContent.localPosition = new Vector3(MapContent.localPosition.x, MapContent.localPosition.y, 0);
                    MapContent.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 800);
                    MapContent.localScale = Vector3.one;
                    Singleton<GameUIController>.Instance.OnButtonTap(MapButton.transform, GameUIController.ButtonTypes.None, true);
                    break;

                case "inbox" :                   
                    InboxButton.sprite = sprite_enable;
                    currentPanel = 3;
                    MessageContent = Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Inbox").transform;
                    MessageContent.transform.SetParent(this.transform);
                    MessageContent.gameObject.SetActive(true);
                    MessageContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 140);
                    MessageContent.localPosition = new Vector3(MessageContent.localPosition.x, MessageContent.localPosition.y, 0);
                    MessageContent.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 800);
                    MessageContent.localScale = Vector3.one;
                    Singleton<GameUIController>.Instance.OnButtonTap(InboxButton.transform, GameUIController.ButtonTypes.None, true);
                    break;

                case "settings" :                    
                    SettingsButton.sprite = sprite_enable;
                    currentPanel = 1;
                    SettingContent = Singleton<StackManager>.Instance.SpawnUIScreen("settings-screen-content").transform;
                    SettingContent.transform.SetParent(this.transform);
                    SettingContent.gameObject.SetActive(true);
                    SettingContent.GetComponent<RectTransform>().anchoredPosition = new Vector3(100, 140, 0);
                    SettingContent.localPosition = new Vector3(SettingContent.localPosition.x, SettingContent.localPosition.y, 0);
                    SettingContent.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 300);
                    SettingContent.localScale = Vector3.one;
                    Singleton<GameUIController>.Instance.OnButtonTap(SettingsButton.transform, GameUIController.ButtonTypes.None, true);
                    break;

                default :
                    break;                    
            }

            // Any running tween on this transform is killed before animation "0" restarts, so an
            // unfinished close animation cannot run against the opening one.
            go_Background.SetActive(true);

            if (DOTween.IsTweening(this.transform))
            {
                DOTween.Kill(this.transform);
            }

            GetComponent<DOTweenAnimation>().DORestartById("0");
        }
        else
        {
            // Panel code of the pressed button, compared below with currentPanel to tell a close
            // from a tab switch.
            int SelectPanel = 0;

            switch (clickedButton)
            {
                case "map":
                    SelectPanel = 2;
                    break;

                case "inbox":
                    SelectPanel = 3;
                    break;

                case "settings":
                    SelectPanel = 1;
                    break;

                default:
                    break;
            }

            //Button Activation
            MapButton.sprite = sprite_disable;
            InboxButton.sprite = sprite_disable;
            SettingsButton.sprite = sprite_disable;

            switch (clickedButton)
            {
                case "map":
                    Singleton<GameUIController>.Instance.OnButtonTap(MapButton.transform, GameUIController.ButtonTypes.None, true);
                    break;

                case "inbox":
                    Singleton<GameUIController>.Instance.OnButtonTap(InboxButton.transform, GameUIController.ButtonTypes.None, true);
                    break;

                case "settings":
                    Singleton<GameUIController>.Instance.OnButtonTap(SettingsButton.transform, GameUIController.ButtonTypes.None, true);
                    break;

                default:
                    break;
            }

            Singleton<GameUIController>.Instance.isSidePanelOpen = false;
            go_Background.SetActive(false);

            // The same tab, or an unknown button, closes with animation "1" and tears down after
            // 0.35 s. Example: settings is open (currentPanel 1) and settings is pressed, so
            // SelectPanel 1 equals 1 and the panel closes.
            if (currentPanel == SelectPanel || SelectPanel == 0)
            {
                GetComponent<DOTweenAnimation>().DORestartById("1");
                Invoke("DeActivatePanel", 0.35f);
            }
            else
            {
                // A different tab tears down now, waits 0.15 s, re-enables input and runs
                // managePanel again; the flag is false by then, so that run sets it true and opens
                // the new tab. Example: settings is open and map is pressed, so SelectPanel 2
                // differs from 1, settings is destroyed and map opens.
                GetComponent<DOTweenAnimation>().DORestartById("2");
                DeActivatePanel();
                yield return new WaitForSeconds(0.15f);
                Singleton<InputController>.Instance.EnableInput();                
                StartCoroutine("managePanel", clickedButton);
            }
        }
    }

    /// <summary>
    /// Sets the panel active.
    /// </summary>
    /// <param name="clickedButton">Clicked button.</param>
    public void SetPanelActive(string clickedButton)
    {
        // Requests are dropped while input is blocked; an accepted request blocks input for 0.6 s,
        // though the tab-switch path re-enables input itself after 0.15 s.
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.6f);

            StartCoroutine("managePanel", clickedButton);
        }

        // The tap sound plays on every call while sound is enabled, including calls whose request
        // was dropped.
        if (AudioManager.isSoundEnabled)
        {
            Singleton<GameUIController>.Instance.GetComponent<AudioSource>().PlayOneShot(Singleton<GameUIController>.Instance.Episode_Setting_Sound);
        }    
    }

    /// <summary>
    /// Deactivates the panel.
    /// </summary>
    public void DeActivatePanel()
    {
        // Each reference is checked on its own, so teardown works whichever tab was open, or with
        // none.
        if (SettingContent != null)
        {
            Destroy(SettingContent.gameObject);
        }

        if (MapContent != null)
        {
            Destroy(MapContent.gameObject);
        }

        if (MessageContent != null)
        {
            Destroy(MessageContent.gameObject);
        }

        // Pops exactly one screen from the stack, even when no content existed.
        Singleton<StackManager>.Instance.PopScreeen();

        SettingContent = null;
        MapContent = null;
        MessageContent = null;

        // Reset so the next managePanel call sees no tab open and Update's Escape check fails.
        currentPanel = 0;
        Singleton<GameUIController>.Instance.isSidePanelOpen = false;
    }

    #region Special Function After Database Sync Complete
    /// <summary>
    /// Syncs the completed.
    /// </summary>
    public void SyncCompleted()
    {        
        MapButton.sprite = sprite_disable;
        InboxButton.sprite = sprite_disable;
        SettingsButton.sprite = sprite_disable;

        go_Background.SetActive(false);

        // Remembers the top screen before any popping, so it can be restored below.
        GameObject go_CurrentScreen = null;
        if(Singleton<StackManager>.Instance.PeekScreen() != null)
        {
            go_CurrentScreen = Singleton<StackManager>.Instance.PeekScreen();
        }

        if(SettingContent != null)
        {
            // When another screen sits above the tab screen, both are popped and the top one is
            // pushed back, which removes only the tab screen beneath it. Otherwise the tab screen
            // is on top and one pop is enough. The test compares names only.
            if(go_CurrentScreen != null && go_CurrentScreen.name != SettingContent.name)
            {
                Singleton<StackManager>.Instance.PopScreeen();
                Singleton<StackManager>.Instance.PopScreeen();

                Singleton<StackManager>.Instance.PushScreen(go_CurrentScreen);
            }
            else
            {
                Singleton<StackManager>.Instance.PopScreeen();
            }

            Destroy(SettingContent.gameObject);
        }

        // Same stack repair as for the settings content.
        if (MapContent != null)
        {
            if (go_CurrentScreen != null && go_CurrentScreen.name != MapContent.name)
            {
                Singleton<StackManager>.Instance.PopScreeen();
                Singleton<StackManager>.Instance.PopScreeen();

                Singleton<StackManager>.Instance.PushScreen(go_CurrentScreen);
            }
            else
            {
                Singleton<StackManager>.Instance.PopScreeen();
            }

            Destroy(MapContent.gameObject);
        }

        if (MessageContent != null)
        {
            if (go_CurrentScreen != null && go_CurrentScreen.name != MessageContent.name)
            {
                Singleton<StackManager>.Instance.PopScreeen();
                Singleton<StackManager>.Instance.PopScreeen();

                Singleton<StackManager>.Instance.PushScreen(go_CurrentScreen);
            }
            else
            {
                Singleton<StackManager>.Instance.PopScreeen();
            }

            Destroy(MessageContent.gameObject);
        }

        // Same reset as at the end of DeActivatePanel.
        SettingContent = null;
        MapContent = null;
        MessageContent = null;

        currentPanel = 0;
        Singleton<GameUIController>.Instance.isSidePanelOpen = false;
    }

    #endregion
    /// <summary>
    /// Raises the close presses event.
    /// </summary>
    public void onClosePresses(bool isLoginCalled = false)
    {
        // Resets the tab sprites and hides the backdrop at once, then plays close animation "1".
        MapButton.sprite = sprite_disable;
        InboxButton.sprite = sprite_disable;
        SettingsButton.sprite = sprite_disable;

        go_Background.SetActive(false);
        GetComponent<DOTweenAnimation>().DORestartById("1"); // Close door

        // Teardown waits 0.35 s for the animation; passing true runs the stack-repairing
        // SyncCompleted instead of DeActivatePanel.
        if (!isLoginCalled)
        {
            Invoke("DeActivatePanel", 0.35f);
        }
        else
        {
            Invoke("SyncCompleted", 0.35f);
        }
    }

    /// <summary>
    /// Closes the panel at once.
    /// </summary>
    public void Close_Restart()
    {
        // Unlike onClosePresses, teardown runs right away together with animation "2", with no
        // delay.
        MapButton.sprite = sprite_disable;
        InboxButton.sprite = sprite_disable;
        SettingsButton.sprite = sprite_disable;

        go_Background.SetActive(false);

        GetComponent<DOTweenAnimation>().DORestartById("2");
        DeActivatePanel();
    }

    /// <summary>
    /// Closes the panel and exits the episode.
    /// </summary>
    public void onExitEpisode()
    {
        // The panel is torn down now, and leaving the episode waits 0.5 s.
        Close_Restart();
        Invoke("ExitEpisode", 0.5f);
    }

    /// <summary>
    /// Exits the episode.
    /// </summary>
    private void ExitEpisode()
    {
        // If input is blocked at that moment, the exit is skipped.
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);

            Singleton<StackManager>.Instance.OnBackButtonPressed(true);
        }
    }

    /// <summary>
    /// Raises the change map event.
    /// </summary>
    /// <param name="EpisodeId">Episode identifier.</param>
    public void onChangeMap(int EpisodeId)
    {
        // Kept in a field because Invoke passes no arguments to MapChange.
        MapNumber = EpisodeId;
        onExitEpisode();
        // At 0.2 s this runs before ExitEpisode, which onExitEpisode queued for 0.5 s.
        Invoke("MapChange", .2f);
    }

    /// <summary>
    /// Maps the change.
    /// </summary>
    private void MapChange()
    {
        EpisodeScreen.instance.onPagingButton(MapNumber);
    }
}
