/*
 * Builds a toggle list of the available locales from LocaleManager and keeps the active locale's
 * toggle switched on. Start creates one button per available locale and applies the language saved
 * in PlayerPrefs, while OnLocaleChangedEvent, subscribed only while enabled, moves the selection.
 * Each button is named after its locale's languageName, which links the list to both
 * OnLocaleChanged and OnLanguageSelected.
 */
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class SelectLanguage : MonoBehaviour
{
    public Transform languagePanel;
    public Transform langaugeButtonTemplate;

    /// <summary>
    /// Toggle currently switched on, tracked so it can be switched off on the next change.
    /// </summary>
    private Toggle CurrentSelectedLanguage;

    // Use this for initialization
    void Start()
    {
        CreateLanguageList();
        SetCurrentLanguage();
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so the handler is already subscribed when
    /// SetCurrentLanguage changes the locale.
    /// </summary>
    private void OnEnable()
    {
        LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
    }

    private void OnDisable()
    {
        LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
    }

    private void OnLocaleChanged(Locale locale)
    {
        if (CurrentSelectedLanguage != null)
        {
            CurrentSelectedLanguage.GetComponent<Toggle>().isOn = false;
        }

        // Finds the button by the languageName given to it in CreateLanguageList; if none matches,
        // the old toggle stays off and no toggle is on.
        Transform btnLang = languagePanel.Find(locale.languageName);
        if (btnLang != null)
        {
            CurrentSelectedLanguage = btnLang.Find("Toggle").GetComponent<Toggle>();
            CurrentSelectedLanguage.isOn = true;
        }
    }

    /// <summary>
    /// Raises the close button pressed event.
    /// </summary>
    /// <param name="clickedButton">Clicked button.</param>
    public void OnCloseButtonPressed(Transform clickedButton)
    {
        // Ignored while input is blocked; closing waits 0.5 s, the same length as the input block.
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);

            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);

            Invoke("OnClose", 0.5f);
        }
    }

    /// <summary>
    /// Raises the close event.
    /// </summary>
    private void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }

    /// <summary>
    /// Raises the language selected event.
    /// </summary>
    /// <param name="languageButton">Language button.</param>
    public void OnLanguageSelected(Button languageButton)
    {
        // The button's name is the locale's languageName, set when the list was built.
        Singleton<LocaleManager>.Instance.ChangeLocale(languageButton.name);

        if (AudioManager.isSoundEnabled)
        {
            Singleton<GameUIController>.Instance.transform.audioSource().Play();
        }
    }

    /// <summary>
    /// Creates the language list.
    /// </summary>
    private void CreateLanguageList()
    {
        foreach (Locale locale in Singleton<LocaleManager>.Instance.locales)
        {
            // Locales without isAvailable get no button.
            if (locale.isAvailable)
            {
                Transform btnLang = Transform.Instantiate(langaugeButtonTemplate);
                btnLang.SetParent(languagePanel);
                btnLang.name = locale.languageName;
                btnLang.localScale = Vector3.one;
                // Zeroes the z of the anchored position after reparenting, keeping x and y.
                Vector3 unityIssueFix = btnLang.GetComponent<RectTransform>().anchoredPosition;
                unityIssueFix.z = 0;
                btnLang.GetComponent<RectTransform>().anchoredPosition3D = unityIssueFix;

                btnLang.Find("Image-icon").GetComponent<Image>().sprite = locale.languageFlag;
                btnLang.Find("Text-LangName").GetComponent<Text>().text = locale.languageTitle;

                btnLang.gameObject.SetActive(true);
            }
        }

        // English moves to the top when present; other languages keep the order of the locales
        // list.
        if (languagePanel.Find("English") != null)
        {
            languagePanel.Find("English").SetAsFirstSibling();
        }

        // A value of 1 scrolls the list's ScrollRect to the top.
        languagePanel.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Sets the current language.
    /// </summary>
    private void SetCurrentLanguage()
    {
        // Falls back to English when no language has been saved.
        string playerLang = PlayerPrefs.GetString("CurrentLanguage", "English");
        Singleton<LocaleManager>.Instance.ChangeLocale(playerLang);
    }

}
