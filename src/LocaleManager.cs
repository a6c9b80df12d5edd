using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the player's language. The languages are listed in
/// Resources/Localization/Locales.txt (code, English name, own title, one language a line, tab
/// separated); the texts of each are in Resources/Localization/CODE.txt, one "ID, tab, text" a line,
/// with "\n" for a line break. The choice is kept in PlayerPrefs "CurrentLanguage" (the English name),
/// English by default.
/// </summary>
public class LocaleManager : Singleton<LocaleManager>
{
    public List<Locale> locales = new List<Locale>();
    public Locale currentLocale;

    /// <summary>Raised with the new locale after the texts have changed.</summary>
    public static event Action<Locale> OnLocaleChangedEvent;

    Dictionary<string, string> texts = new Dictionary<string, string>();

    void Awake()
    {
        locales.Clear();
        TextAsset list = Resources.Load<TextAsset>("Localization/Locales");
        foreach (string line in list.text.Split('\n'))
        {
            string[] fields = line.TrimEnd('\r').Split('\t');
            if (fields.Length < 3)
            {
                continue;
            }
            Locale locale = new Locale();
            locale.languageLocale = fields[0];
            locale.languageName = fields[1];
            locale.languageTitle = fields[2];
            locale.languageFlag = Resources.Load<Sprite>("Localization/Flags/" + locale.languageLocale);
            locale.isAvailable = Resources.Load<TextAsset>("Localization/" + locale.languageLocale) != null;
            locales.Add(locale);
        }
        ChangeLocale(PlayerPrefs.GetString("CurrentLanguage", "English"));
    }

    /// <summary>The text of the ID in the current language; null when it has none.</summary>
    public string GetTextFromID(string id)
    {
        string text;
        texts.TryGetValue(id, out text);
        return text;
    }

    /// <summary>The text of the ID with each formation's mark replaced by its value.</summary>
    public string GetFormattedTextFromID(string id, params TextFormation[] formations)
    {
        string text = GetTextFromID(id);
        foreach (TextFormation formation in formations)
        {
            text = text.Replace(formation.mark, formation.value);
        }
        return text;
    }

    public Locale GetCurrentLocale()
    {
        return currentLocale;
    }

    /// <summary>Changes to the language of that English name (the language list, the saved choice).</summary>
    public void ChangeLocale(string languageName)
    {
        Locale locale = locales.Find(l => l.languageName == languageName);
        if (locale != null)
        {
            ChangeLocale(locale, true);
        }
    }

    /// <summary>
    /// Loads the texts of the locale, saves it as the player's language and tells the texts on
    /// screen. fromLanguageList: true from the language list, false when the launch flow picks the
    /// language; the change is the same.
    /// </summary>
    public void ChangeLocale(Locale locale, bool fromLanguageList)
    {
        texts = new Dictionary<string, string>();
        TextAsset file = Resources.Load<TextAsset>("Localization/" + locale.languageLocale);
        if (file != null)
        {
            foreach (string line in file.text.Split('\n'))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0)
                {
                    texts[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
        }
        currentLocale = locale;
        PlayerPrefs.SetString("CurrentLanguage", locale.languageName);
        if (OnLocaleChangedEvent != null)
        {
            OnLocaleChangedEvent(locale);
        }
    }
}
