/*
 * Account panel that fills three progress figures from UserProfile when it starts, and whose
 * buttons each play a tap effect, block input for half a second, then close the panel through
 * StackManager's back action after a 0.5 s delay. Logging out first sends the logout request, and
 * the reset-password button instead swaps this panel for the reset-password screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;
using System.Linq;

public class RVLogoutScreen : MonoBehaviour{
    public Transform ObjectiveContent;
    
    void Start(){
        // Setting objective content
        int LastUnlockedLevel = (UserProfile.LastUnlokedLevel - 1);
        ObjectiveContent.Find("Text-LevelCompleted").GetComponent<Text>().text = LastUnlockedLevel.ToString();
        int totalStars = UserProfile.LevelDetails.Sum(f => f.LevelStar);
        ObjectiveContent.Find("Text-StarCollected").GetComponent<Text>().text = totalStars.ToString();
        // Integer division truncates, so 7 completed of 30 total gives 700 / 30 = 23, shown as
        // "23%".
        int totalLevelsPlayed = ((LastUnlockedLevel * 100) / UserProfile.TotalLevels);
        ObjectiveContent.Find("Text-TotalPlayed").GetComponent<Text>().text = (totalLevelsPlayed + "%").ToString();
        // Ends
    }

    public void OnLogOutPressed(Transform clickedButton){
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Green_button_type_1);
        // The logout request goes out at once; only closing the panel waits 0.5 s.
        Singleton<DataBaseManager>.Instance.RVLogout();
        // Invoke looks the method up by name, so renaming OnClose would stop the close without a
        // compile error.
        Invoke("OnClose",0.5f);
    }

    public void OnResetPasswordPressed(Transform clickedButton){
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.blue_button_type_1);
        Invoke("OnResetClick",0.5f);
    }

    /// <summary>
    /// This panel is closed first, then the reset-password screen is spawned.
    /// </summary>
    private void OnResetClick(){
        OnClose();
        Singleton<StackManager>.Instance.SpawnUIScreen("RVResetPasswordScreen");
    }

    public void OnClosePressed(Transform clickedButton){
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.close_button);
        Invoke("OnClose",0.5f);
    }
    private void OnClose(){
        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }
}
