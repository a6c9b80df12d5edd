/*
 * Runs a launch popup offering a default and a suggested language by locale code. Start writes
 * both language names on their buttons and shows the suggested flag. It closes the popup when the
 * suggested code is not among the LocaleManager locales. Each button blocks input for 0.5 s, plays
 * its tap effect and acts 0.5 s later. It either switches locale and closes, or closes and opens
 * the full language list.
 */
using UnityEngine;
using LannoLin.Controllers;
using UnityEngine.UI;

public class languageSelectionForLaunch : MonoBehaviour {

	public string DefaultLanguageCode;
	public string SuggestedLanguageCode;
	public Image FlagImage;
	// Use this for initialization
	void Start () {

		Transform Buttons=this.transform.Find("MainContent/Buttons");

		// FindIndex returns -1 when no locale has that code, and every lookup below is guarded
		// against that.
		int index=Singleton<LocaleManager>.Instance.locales.FindIndex(x => x.languageLocale == DefaultLanguageCode);
		int index1=Singleton<LocaleManager>.Instance.locales.FindIndex(x => x.languageLocale == SuggestedLanguageCode);
		if(Buttons != null)
		{
			if(index != -1)
			{
				Buttons.Find("btn-default/Text").GetComponent<Text>().text=Singleton<LocaleManager>.Instance.locales[index].languageName;
			}

			if(index1 != -1)
			{
				Buttons.Find("btn-suggested/Text").GetComponent<Text>().text=Singleton<LocaleManager>.Instance.locales[index1].languageName;
			}
		}
        // Without a matching suggested locale the popup has nothing to offer, so it is popped off
        // the stack and destroyed.
        if (index1 != -1)
        {
            FlagImage.sprite = Singleton<LocaleManager>.Instance.locales[index1].languageFlag;
        }
        else
        {
            Singleton<StackManager>.Instance.PopScreeen();
            Destroy(gameObject);
        }
	}
	public void OnSelectDefaultlanguage(Button clickedButton)
	{
		Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
		Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Green_button_type_1,true);
		int index=Singleton<LocaleManager>.Instance.locales.FindIndex(x => x.languageLocale == DefaultLanguageCode);
		if(index != -1)
		{
			// The second argument, false, is passed through unchanged to
			// LocaleManager.ChangeLocale.
			Singleton<LocaleManager>.Instance.ChangeLocale(Singleton<LocaleManager>.Instance.locales[index],false);
		}

		// The 0.5 s delay matches the input block, so the tap effect plays before the popup
		// closes.
		Invoke ("OnClose", 0.5f);
	}
	public void OnSelectSuggestedLangage(Button clickedButton)
	{
		Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
		Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Green_button_type_1,true);
		int index=Singleton<LocaleManager>.Instance.locales.FindIndex(x => x.languageLocale == SuggestedLanguageCode);
		if(index != -1)
		{
			Singleton<LocaleManager>.Instance.ChangeLocale(Singleton<LocaleManager>.Instance.locales[index],false);
		}
		Invoke ("OnClose", 0.5f);
	}
	public void OnSelectOtherLanguages(Button clickedButton)
	{
		Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
		Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Green_button_type_1,true);
		Invoke ("CallSelectLanguage", 0.5f);
	}
	public void OnClosePressed(Button clickedButton)
	{
		Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
		Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.close_button,true);
		Invoke ("OnClose", 0.5f);
	}

	void OnClose()
	{
		Singleton<StackManager>.Instance.OnBackButtonPressed (true);
	}

	/// <summary>
	/// This popup is closed first, then "SelectLanguage" is spawned, so the list replaces it on the
	/// stack instead of stacking above it.
	/// </summary>
	void CallSelectLanguage()
	{
		Singleton<StackManager>.Instance.OnBackButtonPressed (true);
		Singleton<StackManager>.Instance.SpawnUIScreen ("SelectLanguage",false,0.7f,true);
	}
}
