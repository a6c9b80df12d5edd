/*
 * Keeps a UI Text in step with the active locale while enabled: DefaultEnglishText for English,
 * and the localized text for txtID otherwise. It refreshes once on enable and on every
 * OnLocaleChangedEvent.
 */
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class SetLocaleByEvent : MonoBehaviour
{
    private Text thisText;
    public string txtID = string.Empty;
    public string DefaultEnglishText = string.Empty;

    void Awake()
    {
        // Expects a Text on the same GameObject.
        thisText = GetComponent<Text>();
    }

    public void SetDefaultEnglishText(string txt)
    {
        DefaultEnglishText = txt;
    }

    void OnEnable()
    {
        LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;

        // Applies the current locale at once, so the text is set without waiting for a locale
        // change.
        if (Singleton<LocaleManager>.Instance != null)
        {
            OnLocaleChanged(Singleton<LocaleManager>.Instance.currentLocale);
        }
    }

    void OnDisable()
    {
        LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
    }

    private void OnLocaleChanged(Locale locale)
    {
        // An empty txtID leaves the text untouched.
        if (txtID != string.Empty)
        {
            //text for default english while not downloaded it.
            if (Singleton<LocaleManager>.Instance.currentLocale.languageLocale == "EN")
            {
                // The check reads the manager's currentLocale rather than the locale argument; any
                // languageLocale other than "EN" goes through setTextWithID.
                thisText.text = DefaultEnglishText;
            }
            else
            {
                thisText.setTextWithID(txtID);
            }
        }
    }
}
