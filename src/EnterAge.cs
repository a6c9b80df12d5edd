/*
 * Runs a numeric keypad for an age of up to three digits, with the OK button dimmed until a digit
 * is entered. Confirming stores the age in the profile, PlayerPrefs and FirebaseController and
 * sets the GDPRComply key. It then tells MainMenuDataLoadAsync whether the age is above 16 and
 * closes the screen 0.1 s later through StackManager. While the keypad is enabled,
 * GameUIController's side-panel flag stays true.
 */
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using LannoLin;

public class EnterAge : MonoBehaviour
{

	public Text inputField;
	public Image btnOk;
	public GameObject imgBlink;
	public string userAge = string.Empty;
	void OnEnable()
	{
		GameUIController.Instance.isSidePanelOpen = true;
	}
	void OnDisable()
	{
		GameUIController.Instance.isSidePanelOpen = false;
	}
	public void NumberPressed(Transform btnName)
	{
		if (imgBlink != null && imgBlink.activeSelf)
		{
			imgBlink.SetActive(false);
		}
		UIAudioController.Instance.PlayButtonTapSound();

		// Each key's object name is its digit, and the three-character cap limits input to 999. A
		// zero is added only after another digit, so pressing 0, 2, 5 gives "25".
		if (userAge.Length < 3)
		{
			if (int.Parse(btnName.name) == 0)
			{
				if (userAge.Length > 0)
				{
					inputField.text = inputField.text + btnName.name;
					userAge = inputField.text;
				}
			}
			else
			{
				inputField.text = inputField.text + btnName.name;
				userAge = inputField.text;
			}

			if (userAge.Length > 0)
			{
				btnOk.color = new Color(1, 1, 1, 1);
				btnOk.transform.Find("txt_ok").GetComponent<Text>().color = btnOk.color;
			}
		}
	}

	public void CancelPressed(Transform button)
	{
		if (imgBlink != null)
		{
			imgBlink.SetActive(true);
		}
		inputField.text = string.Empty;
		userAge = inputField.text;
		
		// Alpha 0.4 is the dimmed look; OKPressed checks userAge itself, so the dimming only
		// changes how the button looks.
		btnOk.color = new Color(1, 1, 1, 0.4f);
		btnOk.transform.Find("txt_ok").GetComponent<Text>().color = btnOk.color;
		
		UIAudioController.Instance.PlayButtonTapSound();
	}

	public void OKPressed(Transform button)
	{
		if (userAge.Length > 0)
		{
			UIAudioController.Instance.PlayButtonTapSound();
			UIAudioController.Instance.OnButtonTap(button, ButtonTypes.green_button_type_2, false);
			
			UserProfile.Me_Age = int.Parse(userAge);
			PlayerPrefs.SetInt("userage", int.Parse(userAge));
			FirebaseController.Instance.SetUserAge(int.Parse(userAge));
			PlayerPrefs.SetInt("GDPRComply", 1);
			
			// The test is strictly greater than 16, so an age of exactly 16 takes the else branch
			// and sets AWSSync to false.
			if (int.Parse(userAge) > 16)
			{
				Constants.isAgeAbove16 = true;
				GameObject.Find("Cameras").GetComponent<MainMenuDataLoadAsync>().UserAgeFetched(true);
			}
			else
			{
				Constants.AWSSync = false;
				Constants.isAgeAbove16 = false;
				GameObject.Find("Cameras").GetComponent<MainMenuDataLoadAsync>().UserAgeFetched(false);
			}
			
			Invoke("OnClose", 0.1f);
		}
	}

	void OnClose()
	{
		StackManager.Instance.OnBackButtonPressed(true);
	}

	public void onPrivacyPolicyClicked()
	{
		UIAudioController.Instance.PlayButtonTapSound();
		// Invoke runs OpenURL by name after 0.3 s, and the connectivity check happens then; when
		// offline, an error message is shown instead of the page.
		Invoke("OpenURL", 0.3f);
	}

	void OpenURL()
	{
		if (!UserProfile.instance.isInternetAvailable())
		{
			StackManager.Instance.ShowMessage("txt_error", "msg_internet", false);
			return;
		}
		Application.OpenURL("http://www.lannolin.com/privacypolicy.html");
	}
}
