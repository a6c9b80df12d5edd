using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a UI Text in the current language: the text of txtID (with its formations, when set through
/// setFormattedTextWithID) is written when the object is enabled and again on every locale change.
/// An empty txtID leaves the Text alone.
/// </summary>
public class LocaleText_uGUI : MonoBehaviour
{
    public string txtID = string.Empty;
    public TextFormation[] formations = new TextFormation[0];

    void OnEnable()
    {
        LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
        UpdateText();
    }

    void OnDisable()
    {
        LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
    }

    void OnLocaleChanged(Locale locale)
    {
        UpdateText();
    }

    public void UpdateText()
    {
        if (!string.IsNullOrEmpty(txtID))
        {
            GetComponent<Text>().text = LocaleManager.Instance.GetFormattedTextFromID(txtID, formations);
        }
    }
}
