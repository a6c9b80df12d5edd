using System;
using UnityEngine;

/// <summary>
/// The current language as a code of Locales, for objects drawn differently in English. It follows
/// LocaleManager; instance is set in Awake, so it must exist before the objects that read it.
/// </summary>
public class LocaleManager_Balloon : MonoBehaviour
{
    public enum Locales { EN, CS, DA, DE, ES, FI, FR, IN, IT, JA, KO, NL, NO, PL, PT, RU, SV, TR, VI, ZHsi, ZHtr }

    public static LocaleManager_Balloon instance;
    public static event Action<Locales> OnLocaleChangedEvent;

    public Locales currentLocale;

    void Awake()
    {
        instance = this;
        LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
        OnLocaleChanged(LocaleManager.Instance.currentLocale);
    }

    void OnDestroy()
    {
        LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
    }

    void OnLocaleChanged(Locale locale)
    {
        currentLocale = (Locales)Enum.Parse(typeof(Locales), locale.languageLocale);
        if (OnLocaleChangedEvent != null)
        {
            OnLocaleChangedEvent(currentLocale);
        }
    }
}
