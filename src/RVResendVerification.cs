/*
 * Panel that shows an email address and resends the verification link to it on request. Only while
 * enabled, it listens for DataBaseManager.OnEmailSent. A resend checks connectivity, starts a
 * timeout, enables common sync and starts the send coroutine. The event result then cancels the
 * timeout, turns sync off and shows either the success content or an internet error. If the
 * timeout fires first, it turns sync off and shows the same error.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;

public class RVResendVerification : MonoBehaviour{
    public GameObject MainContent;
    public GameObject SuccessContent;
    public Text txt_email;
    [HideInInspector]
    public string emailId = string.Empty;
    private void OnEnable(){
        // Paired with the unsubscribe in OnDisable, so only an enabled panel reacts to send
        // results.
        DataBaseManager.OnEmailSent+=OnEmailSent;
    }
    private void OnDisable(){
        DataBaseManager.OnEmailSent-=OnEmailSent;
    }
    private void OnEmailSent(bool isSent){
        // A result arrived, so the pending timeout must not also show its error.
        CancelInvoke("StartThresholdTimer");
        Singleton<DataBaseManager>.Instance.DisableCommonSync();
        if(isSent){
            SuccessContent.SetActive(true);
            MainContent.SetActive(false);
        }
        else{
              Singleton<StackManager>.Instance.ShowMessage("txt_error","msg_internet");
        }
    }
    void Start(){
        txt_email.text = emailId;
    }

    public void OnResendPressed(Transform clickedButton){
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Green_button_type_1);
        Invoke("OnResendClick",0.4f);
    }
    private void OnResendClick(){
        if (UserProfile.instance.isInternetAvailable()){
            CancelInvoke("StartThresholdTimer");
            // The timeout fires DefaultThresoldTime + 5 seconds from now unless a result cancels
            // it first. Any earlier timer is cancelled so repeated taps keep only one running.
            Invoke("StartThresholdTimer", UserProfile.DefaultThresoldTime + 5f);
            Singleton<DataBaseManager>.Instance.EnableCommonSync();
            StartCoroutine(Singleton<DataBaseManager>.Instance.SendVerificationLinkEmail(emailId, true));
        }
        else{
            // No request is sent, so input is restored now instead of waiting out the rest of the
            // tap delay.
            Singleton<InputController>.Instance.EnableInput();
            Singleton<StackManager>.Instance.ShowMessage("txt_error","msg_internet");
        }   
    }
    /// <summary>
    /// Timeout path: runs only when no send result came back in time.
    /// </summary>
    void StartThresholdTimer() {
        Singleton<DataBaseManager>.Instance.DisableCommonSync();
        Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
    }
    public void OnClosePressed(Transform clickedButton){
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.close_button);
        Invoke("OnClose",0.5f);
    }
    public void OnOkPressed(Transform clickedButton){
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Green_button_type_1);
        Invoke("OnClose",0.5f);
    }
    private void OnClose(){
        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }
}
