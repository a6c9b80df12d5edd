/*
 * Change-password form. OnValueChange enables the Reset button only when the old password is long
 * enough and the new and confirm fields match. On a reset, the form checks connectivity and the
 * match again, starts a timeout, enables common sync and calls UpdateUserPassword. The answer
 * comes back through DataBaseManager.OnUserPasswordChanged, and the form listens for it only while
 * enabled. The gotResponse flag lets only the first answer per request change the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using DG.Tweening;
using LannoLin.Controllers;

public class RVResetPasswordScreen : MonoBehaviour{
    public InputField ConfirmPasswordText;
    public InputField PasswordText;
    public InputField OldPasswordText;
    public Button ResetButton;
    public Text txt_result;

    public GameObject MainContent;
    public GameObject SuccessContent;

    /// <summary>
    /// Set false when a request is sent and true on the first answer, so duplicate answers to the
    /// same request are ignored.
    /// </summary>
    bool gotResponse;
    /// <summary>
    /// As a coroutine, Start waits half a second before moving the pivots of the three fields' text
    /// components to (0.5, 0.8).
    /// </summary>
    IEnumerator Start(){
        yield return new WaitForSeconds(0.5f);
        OldPasswordText.textComponent.GetComponent<RectTransform>().pivot =new Vector2(0.5f,0.8f);
        ConfirmPasswordText.textComponent.GetComponent<RectTransform>().pivot =new Vector2(0.5f,0.8f);
        PasswordText.textComponent.GetComponent<RectTransform>().pivot =new Vector2(0.5f,0.8f);
    }
    private void OnEnable(){
        // Focus goes to the confirm field, and the button starts disabled until OnValueChange
        // accepts the input.
        ConfirmPasswordText.ActivateInputField();
        DisableButtonTouch();
        DataBaseManager.OnUserPasswordChanged+=OnUserPasswordChanged;
    }
    private void OnDisable(){
        DataBaseManager.OnUserPasswordChanged-=OnUserPasswordChanged;
    }
    void OnUserPasswordChanged (DataBaseManager.UserCustomLoginResponse loginResponse) {
        // Cancelling the timeout and disabling sync happen on every answer, even one ignored as a
        // duplicate.
        CancelInvoke("StartThresholdTimer");
        Singleton<DataBaseManager>.Instance.DisableCommonSync();
        if (!gotResponse) {
            gotResponse = true;
            // Any response value other than the three cases listed leaves the screen unchanged.
            switch (loginResponse) {
                case DataBaseManager.UserCustomLoginResponse.RequestSuccessfullyDone:
                    MainContent.SetActive(false);
                    SuccessContent.SetActive(true);
                    break;
                case DataBaseManager.UserCustomLoginResponse.WrongPassword:
                    txt_result.setTextWithID("txt_wrongpassword");
                    break;
                case DataBaseManager.UserCustomLoginResponse.ConnectionError:
                    Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
                    break;
            }
        }
    }
    void EnableButtonTouch(){
        ResetButton.interactable = true;
        ResetButton.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
    }
    void DisableButtonTouch(){
        ResetButton.interactable = false;
        // The disabled state is shown by dropping the button image alpha to 0.6.
        ResetButton.GetComponent<Image>().color = new Color(1f,1f,1f,0.6f);
    }
    public void OnResetPressed(Transform clickedButton){
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Green_button_type_1);
        Invoke("OnResetClick",0.4f);
    }

    private void OnResetClick() {
        if(UserProfile.instance.isInternetAvailable()){
            // This repeats the match check from OnValueChange on trimmed text. A mismatch shows
            // the wrong-password message without sending anything.
            if(PasswordText.text.Trim() == ConfirmPasswordText.text.Trim()){
                gotResponse = false;
                CancelInvoke("StartThresholdTimer");
                // The timeout fires DefaultThresoldTime + 5 seconds from now unless an answer
                // cancels it first.
                Invoke("StartThresholdTimer", UserProfile.DefaultThresoldTime + 5f);
                Singleton<DataBaseManager>.Instance.EnableCommonSync();
                txt_result.text = string.Empty;
                // Both passwords are sent trimmed, matching how they were validated.
                Singleton<DataBaseManager>.Instance.UpdateUserPassword(OldPasswordText.text.Trim(),PasswordText.text.Trim());
            }else{
                txt_result.setTextWithID("txt_wrongpassword");
            }   
        }
        else{
            Singleton<InputController>.Instance.EnableInput();
            Singleton<StackManager>.Instance.ShowMessage("txt_error","msg_internet");
        }  
    }
    /// <summary>
    /// Timeout path, which does not set gotResponse, so an answer arriving later is still handled.
    /// </summary>
    void StartThresholdTimer() {
        Singleton<DataBaseManager>.Instance.DisableCommonSync();
        Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
    }

    public void OnValueChange(string Text){
        // Any edit clears the previous result message.
        txt_result.text = string.Empty;
        if(OldPasswordText.text.Trim().Length >= UserProfile.UserPasswordMinLength){
            // The confirm field must meet the minimum length and equal the new password after
            // trimming, so the new password meets it too. With a minimum of 6, new "secret1" and
            // confirm "secret1" enable the button, while confirm "secret" disables it.
            if (ConfirmPasswordText.text.Trim().Length >= UserProfile.UserPasswordMinLength && ConfirmPasswordText.text.Trim() == PasswordText.text.Trim()){
                EnableButtonTouch();
            }else{
                DisableButtonTouch();
            }
        }else{
            DisableButtonTouch();
        }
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
