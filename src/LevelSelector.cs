/*
 * Drives a level picker: the input field holds a level name whose number before '_' is the level,
 * and Previous and Next step it within 1 to 3000 and sync it to UserProfile. Edit opens the editor
 * scene, and Play either spawns the gameplay screen with its components or restarts the running
 * game. UserProfile.LevelName and CurrentLevel are kept in step so other screens read the same
 * choice.
 */
using LannoLin.Controllers;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour
{
    public InputField inputLevelNo;

    private int currentlevel;

    /// <summary>
    /// A non-empty LevelName takes precedence over CurrentLevel, so a suffixed name such as "12_M"
    /// reappears as it was typed.
    /// </summary>
    private void OnEnable()
    {
        if (UserProfile.LevelName != string.Empty)
        {
            this.inputLevelNo.text = UserProfile.LevelName; 
        }
        else
        {
            this.inputLevelNo.text = UserProfile.CurrentLevel.ToString();
        }
    }

    private void OnDisable()
    {
    }

    public void OnPreviousButtonPressed()
    {
        // The field's number is used only when LevelName is empty; non-numeric text parses as 0,
        // decrements to −1 and clamps to 1.
        int.TryParse(this.inputLevelNo.text, out this.currentlevel);

        currentlevel--;
        this.currentlevel = Mathf.Clamp(this.currentlevel, 1, 3000);

        if (UserProfile.LevelName != string.Empty)
        {
            // Stepping drops any suffix: "12_M" becomes "11", and "1" stays "1" after the clamp.
            int _level = int.Parse(UserProfile.LevelName.Split('_')[0]) - 1;
            _level = Mathf.Clamp(_level, 1, 3000);
            UserProfile.LevelName = _level.ToString();
        }
        else
        {
            UserProfile.LevelName = currentlevel.ToString();
        }
        inputLevelNo.text = UserProfile.LevelName;
        // The stored current level is the numeric part, so it matches the field's leading number.
        UserProfile.SetCurrentLevel(int.Parse(UserProfile.LevelName.Split('_')[0]));
    }

    public void OnNextButtonPressed()
    {
        // Mirrors OnPreviousButtonPressed with +1; "3000" stays 3000 at the upper clamp.
        int.TryParse(this.inputLevelNo.text, out this.currentlevel);
        this.currentlevel++;
        this.currentlevel = Mathf.Clamp(this.currentlevel, 1, 3000);

        if (UserProfile.LevelName != string.Empty)
        {
            int _level = int.Parse(UserProfile.LevelName.Split('_')[0]) + 1;
            _level = Mathf.Clamp(_level, 1, 3000);
            UserProfile.LevelName = _level.ToString();
        }
        else
        {
            UserProfile.LevelName = currentlevel.ToString();
        }
        inputLevelNo.text = UserProfile.LevelName;
        UserProfile.SetCurrentLevel(int.Parse(UserProfile.LevelName.Split('_')[0]));
    }

    public void OnEditButtonPressed()
    {
        // The raw field text, suffix included, is handed to the editor through LevelName before
        // the scene switch.
        UserProfile.LevelName = inputLevelNo.text;
        SceneManager.LoadScene("GameEditor");
    }

    public void OnPlayButtonPressed()
    {
        List<string> allScreens = new List<string>();
        // Null slots are skipped, so allScreens[1] is the second live screen in the stack's
        // enumeration order; its name picks the branch below.
        foreach (GameObject g in Singleton<StackManager>.Instance.GameWindowStack)
        {
            if (g != null)
            {
                allScreens.Add(g.name);
            }
        }
        UserProfile.LevelName = inputLevelNo.text;        
        string lastScreenName = allScreens[1];
        if (lastScreenName == "MainMenu" || lastScreenName == "LevelSelector")
        {
            // Pops the selector, spawns GamePlay, attaches the gameplay components to its root
            // panel, and then this selector destroys itself.
            Singleton<StackManager>.Instance.PopScreeen();
            Singleton<StackManager>.Instance.SpawnUIScreen("GamePlay", true, 0.7f, true);
            GameObject GamePlayRootPanel = GamePlayUI.instance.GamePlayRootPanel;
            GamePlayRootPanel.AddComponent<GameProcess>();
            GamePlayRootPanel.AddComponent<GamePlay>();
            GamePlayRootPanel.AddComponent<LevelReader>();
            GamePlayRootPanel.AddComponent<MatchIndicator>();
            Destroy(gameObject);
        }
        else if (lastScreenName == "GamePlay")
        {
            // While help is on screen, Play does nothing; otherwise the level resets and the
            // components are re-added a tenth of a second later.
            if (!GamePlayUI.instance.isHelpOnScreen)
            {
                GamePlayUI.instance.HidePowerPanel(false);
                GamePlayUI.instance.ResetLevel();
                Invoke("StartGamePlay", 0.1f);
            }
        }
    }

    void StartGamePlay()
    {
        // Same component set as the fresh-spawn path, followed by the game objective one second
        // later.
        GameObject GamePlayRootPanel = GamePlayUI.instance.GamePlayRootPanel;
        GamePlayRootPanel.AddComponent<GameProcess>();
        GamePlayRootPanel.AddComponent<GamePlay>();
        GamePlayRootPanel.AddComponent<LevelReader>();
        GamePlayRootPanel.AddComponent<MatchIndicator>();
        GamePlayUI.instance.Invoke("ShowGameObjective",1f);
    }

    public void OnCloseButtonPressed()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(false);
    }

    public void OnInputValueChanged(string text)
    {
        int.TryParse(this.inputLevelNo.text, out this.currentlevel);
        // The stored level is the number before the first '_'. Text that doesn't start with a
        // number (an emptied field) reads as 0, which the clamp makes 1.
        this.currentlevel = inputLevelNo.text.Trim().Split('_')[0].TryParseInt(0);
        this.currentlevel = Mathf.Clamp(this.currentlevel, 1, 3000);
        UserProfile.SetCurrentLevel(this.currentlevel);
        UserProfile.LevelName = inputLevelNo.text;
    }
}
