using UnityEngine.UI;

/// <summary>
/// Writing locale texts into UI Texts. A Text carrying LocaleText_uGUI remembers the ID, so it follows
/// later locale changes; setText writes a plain text and makes it forget the ID.
/// </summary>
public static class LocalizationExtention
{
    public static string GetTextFromID(string id)
    {
        return LocaleManager.Instance.GetTextFromID(id);
    }

    public static void setText(this Text text, string value)
    {
        LocaleText_uGUI localeText = text.GetComponent<LocaleText_uGUI>();
        if (localeText != null)
        {
            localeText.txtID = string.Empty;
        }
        text.text = value;
    }

    public static void setTextWithID(this Text text, string id)
    {
        text.setFormattedTextWithID(id);
    }

    public static void setFormattedTextWithID(this Text text, string id, params TextFormation[] formations)
    {
        LocaleText_uGUI localeText = text.GetComponent<LocaleText_uGUI>();
        if (localeText != null)
        {
            localeText.txtID = id;
            localeText.formations = formations;
        }
        text.text = LocaleManager.Instance.GetFormattedTextFromID(id, formations);
    }
}
