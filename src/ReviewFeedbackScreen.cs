/*
 * Feedback popup with a text field and an OK button. Typing enables OK only when the text has
 * non-blank content; pressing OK plays the tap effect, then after 0.4 seconds sends the text
 * through the user profile and closes the screen through the stack manager. Close does the same
 * without sending.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LannoLin.Controllers;

public class ReviewFeedbackScreen : MonoBehaviour
{
    public InputField SubmissionText;
    public Button OkButton;
    /// <summary>
    /// Sent with every comment; nothing in this class changes it from 0.
    /// </summary>
    int purchaseCount = 0;
    
    void OnEnable()
    {
        // Focuses the text field each time the popup is shown.
        SubmissionText.ActivateInputField();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        // After one second the popup is moved to z = -700.
        this.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -700);
    }

    void disableEditing()
    {

    }

    public void OnEndEditTextField(string Text)
    {
        // Restarts a 0.5 second timer on each end-of-edit, so disableEditing runs once after the
        // last edit.
        CancelInvoke("disableEditing");
        Invoke("disableEditing", 0.5f);
    }

    public void OnValueChange(string Text)
    {
        // Whitespace-only text counts as empty, leaving OK disabled and drawn at 60% alpha.
        if (SubmissionText.text.Trim().Length > 0)
        {
            OkButton.interactable = true;
            OkButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            OkButton.interactable = false;
            OkButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
        }
    }

    public void OnYesClick(Button clickedButton)
    {
        if (InputController.canInput)
        {
            // Blocks input for 0.5 seconds so the 0.4 second delayed action cannot be triggered
            // twice.
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Green_button_type_1, true);
            Invoke("onyes", 0.4f);
        }
    }

    void onyes()
    {
        // Leading whitespace is dropped before sending; blank text sends nothing and leaves the
        // popup open.
        if (SubmissionText.text.TrimStart().Length > 0)
        {
            string Text = SubmissionText.text.TrimStart();
            UserProfile.instance.CallCommnetFunc(Text, purchaseCount);
            StackManager.Instance.OnBackButtonPressed(true);
        }
    }

    public void OnCloseClick(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
            Invoke("onCLose", 0.4f);
        }
    }

    void onCLose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }
}
