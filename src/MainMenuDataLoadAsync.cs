using System.Collections;
using UnityEngine;
using LannoLin.Controllers;

/// <summary>
/// Sits on the main menu's "Cameras" object and is enabled by MainScene.EnableAsyncLoadControllers.
/// It waits for the profile to load, reports progress through MainScene.dataLoadProgress (shown by
/// Loading) and sets MainScene.DataLoadDone. On store builds that open the Samsung reward first,
/// closing it asks for the player's age (SamsungAgeDialog), and loading finishes only once the age
/// has been entered (UserAgeFetched).
/// </summary>
public class MainMenuDataLoadAsync : MonoBehaviour
{
    bool isWaitingForAge;

    void OnEnable()
    {
        StartCoroutine(LoadData());
    }

    IEnumerator LoadData()
    {
        MainScene.dataLoadProgress = 10;
        yield return new WaitUntil(() => UserProfile.instance != null);
        MainScene.dataLoadProgress = 60;
        // One frame for the profile's own loading coroutine to start.
        yield return null;
        yield return new WaitWhile(() => isWaitingForAge);
        MainScene.dataLoadProgress = 100;
        MainScene mainScene = FindObjectOfType<MainScene>();
        if (mainScene != null)
            mainScene.DataLoadDone = true;
    }

    /// <summary>
    /// Asks for the age once; EnterAge stores it and sets "GDPRComply".
    /// </summary>
    public void SamsungAgeDialog()
    {
        if (PlayerPrefs.GetInt("GDPRComply", 0) == 0)
        {
            isWaitingForAge = true;
            Singleton<StackManager>.Instance.SpawnUIScreen("EnterAge", false, true);
        }
    }

    /// <summary>
    /// EnterAge has already stored the age and turned server sync off for 16 and under.
    /// </summary>
    public void UserAgeFetched(bool isAgeAbove16)
    {
        isWaitingForAge = false;
    }
}
