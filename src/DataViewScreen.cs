/*
 * Fills a statistics screen from the user profile's per-level details. On enable it writes four
 * totals twice: once over levels outside a fixed list of level numbers and once over levels in
 * that list. It also writes the total session time and adds one row per unlocked level by cloning
 * a template row. The close button deactivates the screen, found by name under the UI canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class DataViewScreen : MonoBehaviour
{
    public Text GeneratePower;
    public Text PowerComb;
    public Text TwoRainbow;
    public Text RainbowTapCounts;

    public Text HelpGeneratePower;
    public Text HelpPowerComb;
    public Text HelpTwoRainbow;
    public Text HelpRainbowTapCounts;

    public Text PlayingTime;

    public Transform LevelContainer;

    /// <summary>
    /// These level numbers decide the split: a level's stats count toward the Help texts if its
    /// number is listed here and toward the other texts otherwise, so each level counts in exactly
    /// one group.
    /// </summary>
    List<int> HelpLevelNo = new List<int>() { 1, 2, 4, 5, 7, 9, 13, 17, 20, 23 , 28, 36};

    public void OnCloseButtonPressed(Transform clickedButton)
    {
        Singleton<GameUIController>.Instance.UICanvas.transform.Find("DataViewScreen").gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        PowerComb.text = "0";
        HelpPowerComb.text = "0";
        GeneratePower.text = UserProfile.LevelDetails.Where(e => !HelpLevelNo.Contains(e.LevelNo)).Sum(o => o.PowersCreated) + string.Empty;
        PowerComb.text = (UserProfile.LevelDetails.Where (e => !HelpLevelNo.Contains (e.LevelNo)).Sum (o => o.PowerCombinationsWithRainbow)
        + UserProfile.LevelDetails.Where (e => !HelpLevelNo.Contains (e.LevelNo)).Sum (o => o.PowerCombinationsWithoutRainbow))+ string.Empty;
        TwoRainbow.text = UserProfile.LevelDetails.Where(e => !HelpLevelNo.Contains (e.LevelNo)).Sum(o => o.TwoRainbowCombined) + string.Empty;
        RainbowTapCounts.text = UserProfile.LevelDetails.Where(e => !HelpLevelNo.Contains (e.LevelNo)).Sum(o => o.RainbowTapCounts) + string.Empty;
        HelpGeneratePower.text = UserProfile.LevelDetails.Where(e => HelpLevelNo.Contains(e.LevelNo)).Sum(o => o.PowersCreated) + string.Empty;
        HelpPowerComb.text = (UserProfile.LevelDetails.Where (e => HelpLevelNo.Contains (e.LevelNo)).Sum (o => o.PowerCombinationsWithRainbow)
        + UserProfile.LevelDetails.Where (e => HelpLevelNo.Contains (e.LevelNo)).Sum (o => o.PowerCombinationsWithoutRainbow) )+ string.Empty;
        HelpTwoRainbow.text = UserProfile.LevelDetails.Where(e => HelpLevelNo.Contains (e.LevelNo)).Sum(o => o.TwoRainbowCombined) + string.Empty;
        HelpRainbowTapCounts.text = UserProfile.LevelDetails.Where(e => HelpLevelNo.Contains (e.LevelNo)).Sum(o => o.RainbowTapCounts) + string.Empty;

        PlayingTime.text = UserProfile.instance.GetTotalSessionDuration (1);

        SetLevels();
    }

    private void SetLevels()
    {
        // Runs from level 1 through the last unlocked level inclusive and clones a row under the
        // template's parent on every enable. Each row's own Text shows the level number, and its
        // named children show powers created, remaining moves, retries and the sum of both
        // combination counts.
        for(int i =1; i <= UserProfile.LastUnlokedLevel; i++)
        {
            LevelData currentLevelData = UserProfile.instance.GetLevelData(i);
            LevelData prevLevelData = null;
            // Level 1 has no previous level, so prevLevelData stays null for it.
            if(i-1 != 0)
            {
                prevLevelData = UserProfile.instance.GetLevelData (i - 1);
            }
            GameObject LevelObject = Instantiate(LevelContainer.gameObject);
            LevelObject.name = "Levels-" + i;
            LevelObject.transform.SetParent(LevelContainer.parent);
            LevelObject.transform.localScale = Vector3.one;
            LevelObject.gameObject.SetActive(true);
            LevelObject.GetComponent<Text>().text = i + string.Empty;
            LevelObject.transform.Find("powerGenerat").GetComponent<Text>().text = currentLevelData.PowersCreated + string.Empty;
            LevelObject.transform.Find("RemainingMoves").GetComponent<Text>().text = currentLevelData.RemainingMoves + string.Empty;
            LevelObject.transform.Find("LevelRetry").GetComponent<Text>().text = currentLevelData.TotalLevelRetry + string.Empty;
            LevelObject.transform.Find("PowerComb").GetComponent<Text>().text = (currentLevelData.PowerCombinationsWithRainbow+currentLevelData.PowerCombinationsWithoutRainbow )+ string.Empty;
        }
    }
}
