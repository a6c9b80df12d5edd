/*
 * Downloads level XML files for a numeric range from a remote folder chosen in a dropdown and
 * writes them into persistentDataPath, reporting progress in two text fields. For each level the
 * coroutine fetches eight variants in a fixed order: the plain file, then the _MP, _M, _H, _1,
 * _SPL, _EM and _FM suffixes, each request awaited before the next. The Replace button reads the
 * range fields and starts the coroutine by name, and the negative button stops it by the same
 * name. A sort-flow toggle is persisted in PlayerPrefs and mirrored into GamePlayUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public Button btnReplace;
    public Button btnCancel;
    public Text txtMessage;
    public Text txtReplacedLevel;
    public Toggle toggleEnableSortPath;
    public InputField inputFrom;
    public InputField inputTo;
    public Dropdown selectionList;
    /// <summary>
    /// Default range until the input fields override it; the values persist between presses because
    /// a field replaces its value only when non-empty.
    /// </summary>
    private int valueFrom = 1;
    private int valueTo = 3000;
    private string LevelLocation = "http://203.0.113.10/Test-Levels/DragMatch/";    
    
    void OnEnable()
    {
        // Stored as an int: 0 means off, any other value means on.
        GamePlayUI.enableSortFlow = PlayerPrefs.GetInt("enableSortFlow", 0) == 0 ? false : true;
        toggleEnableSortPath.isOn = GamePlayUI.enableSortFlow;
        if (GamePlayUI.withCreator)
        {
        }
        inputFrom.text = valueFrom.ToString();
        inputTo.text = valueTo.ToString();
    }

    IEnumerator ReplaceAllLevelsFromRemote()
    {
        txtReplacedLevel.text = "Replaced : ";
        txtMessage.text = "REPLACING...";
        // A zero-second wait defers the loop to a later frame, so the "REPLACING..." text can be
        // shown before the first request starts.
        yield return new WaitForSeconds(0f);
        // The range is inclusive; if From exceeds To the loop never runs and the status goes
        // straight to "REPLACE DONE".
        for (int level = valueFrom; level <= valueTo; level++)
        {
            // The path is the base location, then the selected dropdown option's text, then
            // "/Level-N.xml"; level 5 is saved locally as Level-5.xml, and File.WriteAllText
            // replaces any existing file.
            string filePath = LevelLocation + selectionList.options[selectionList.value].text+ "/Level-" + level + ".xml";
            WWW www = new WWW(filePath);
            yield return www;
            // A failed download only changes the status text; the loop moves on and the local file
            // is left untouched.
            if (www.error == null)
            {
                txtMessage.text = "REPLACING : " + level;
                File.WriteAllText(Application.persistentDataPath + "/Level-" + level + ".xml", www.text);                
                // Only the first level's plain file is appended without a leading comma; e.g. with
                // From = 5 and both files found, the text reads "Replaced : 5,5_MP".
                if (level == valueFrom)
                    txtReplacedLevel.text = txtReplacedLevel.text + level;
                else
                    txtReplacedLevel.text = txtReplacedLevel.text + "," + level;
            }
            else
            {
                txtMessage.text = "ERROR : " + level;
            }
            
            // Each variant repeats the same fetch, write and report steps with its own suffix in
            // both the remote and the local file name.
            filePath = LevelLocation + selectionList.options[selectionList.value].text + "/Level-" + level + "_MP.xml";
            www = new WWW(filePath);
            yield return www;
            if (www.error == null)
            {
                txtMessage.text = "REPLACING : " + level;
                File.WriteAllText(Application.persistentDataPath + "/Level-" + level + "_MP.xml", www.text);
                txtReplacedLevel.text = txtReplacedLevel.text + "," + level + "_MP";
            }
            else
            {
                txtMessage.text = "ERROR : " + level;
            }

            filePath = LevelLocation + selectionList.options[selectionList.value].text + "/Level-" + level + "_M.xml";
            www = new WWW(filePath);
            yield return www;
            if (www.error == null)
            {
                txtMessage.text = "REPLACING : " + level;
                File.WriteAllText(Application.persistentDataPath + "/Level-" + level + "_M.xml", www.text);
                txtReplacedLevel.text = txtReplacedLevel.text + "," + level + "_M";
            }
            else
            {
                txtMessage.text = "ERROR : " + level;
            }

            filePath = LevelLocation + selectionList.options[selectionList.value].text + "/Level-" + level + "_H.xml";
            www = new WWW( filePath);
            yield return www;
            if (www.error == null)
            {
                txtMessage.text = "REPLACING : " + level;
                File.WriteAllText(Application.persistentDataPath + "/Level-" + level + "_H.xml", www.text);
                txtReplacedLevel.text = txtReplacedLevel.text + "," + level + "_H";
            }
            else
            {
                txtMessage.text = "ERROR : " + level;
            }

            filePath = LevelLocation + selectionList.options[selectionList.value].text + "/Level-" + level + "_1.xml";
            www = new WWW(filePath);
            yield return www;
            if (www.error == null)
            {
                txtMessage.text = "REPLACING : " + level;
                File.WriteAllText(Application.persistentDataPath + "/Level-" + level + "_1.xml", www.text);
                txtReplacedLevel.text = txtReplacedLevel.text + "," + level + "_1";
            }
            else
            {
                txtMessage.text = "ERROR : " + level;
            }

            filePath = LevelLocation + selectionList.options[selectionList.value].text + "/Level-" + level + "_SPL.xml";
            www = new WWW(filePath);
            yield return www;
            if (www.error == null)
            {
                txtMessage.text = "REPLACING : " + level;
                File.WriteAllText(Application.persistentDataPath + "/Level-" + level + "_SPL.xml", www.text);
                txtReplacedLevel.text = txtReplacedLevel.text + "," + level + "_SPL";
            }
            else
            {
                txtMessage.text = "ERROR : " + level;
            }

            filePath = LevelLocation + selectionList.options[selectionList.value].text + "/Level-" + level + "_EM.xml";
            www = new WWW(filePath);
            yield return www;
            if (www.error == null)
            {
                txtMessage.text = "REPLACING : " + level;
                File.WriteAllText(Application.persistentDataPath + "/Level-" + level + "_EM.xml", www.text);
                txtReplacedLevel.text = txtReplacedLevel.text + "," + level + "_EM";
            }
            else
            {
                txtMessage.text = "ERROR : " + level;
            }

            filePath = LevelLocation + selectionList.options[selectionList.value].text + "/Level-" + level + "_FM.xml";
            www = new WWW(filePath);
            yield return www;
            if (www.error == null)
            {
                txtMessage.text = "REPLACING : " + level;
                File.WriteAllText(Application.persistentDataPath + "/Level-" + level + "_FM.xml", www.text);
                txtReplacedLevel.text = txtReplacedLevel.text + "," + level + "_FM";
            }
            else
            {
                txtMessage.text = "ERROR : " + level;
            }
        }
        // The final status is set once the whole range is done, whether or not any file failed.
        yield return new WaitForSeconds(0f);
        txtMessage.text = "REPLACE DONE";
        yield return new WaitForSeconds(0f);
    }

    public void OnReplaceButtonPressed(Button clickedButton)
    {
        // Input is locked for half a second around the button tap.
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
        if (inputFrom.text.Trim().Length > 0)
        {
            // int.Parse throws on non-numeric text, which ends this handler before the coroutine
            // starts.
            valueFrom = int.Parse(inputFrom.text.Trim());
        }
        if (inputTo.text.Trim().Length > 0)
        {
            valueTo = int.Parse(inputTo.text.Trim());
        }
        // Starting by string name is what lets OnNegativeButtonPressed stop it with StopCoroutine
        // on the same name.
        StartCoroutine("ReplaceAllLevelsFromRemote");
    }

    public void OnCloseButtonPressed(Transform clickedButton)
    {
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
        // Closing waits 0.5 s, matching the input lock, before going back through the stack
        // manager.
        Invoke("OnClose", 0.5f);
    }

    public void OnNegativeButtonPressed(Button clickedButton)
    {
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_1, true);
        // The loop is halted at its next resume point; files already written stay on disk.
        StopCoroutine("ReplaceAllLevelsFromRemote");
    }

    public void OnToggleValueChange(bool val)
    {
        GamePlayUI.enableSortFlow = val;
        // Persisted as 1 or 0 so OnEnable restores it the next time this screen opens.
        PlayerPrefs.SetInt("enableSortFlow", val ? 1 : 0);
    }

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }
}
