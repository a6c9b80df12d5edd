/*
 * Shows the listed renderers only while the English locale is active and hides them for every
 * other locale. It listens for locale changes while enabled and applies the current locale at
 * once, so the state is correct even if the locale changed while it was off.
 */
using UnityEngine;

public class s_DisableForOtherLanguage : MonoBehaviour
{
    public Transform[] ObjectToDisable;

    private void OnEnable()
    {
        LocaleManager_Balloon.OnLocaleChangedEvent += OnLocaleChange;
        OnLocaleChange(LocaleManager_Balloon.instance.currentLocale);
    }

    private void OnDisable()
    {
        // Unsubscribing keeps the static event from calling back into a disabled or destroyed
        // object.
        LocaleManager_Balloon.OnLocaleChangedEvent -= OnLocaleChange;
    }

    private void OnLocaleChange(LocaleManager_Balloon.Locales obj)
    {
        if (obj == LocaleManager_Balloon.Locales.EN)
        {
            Transform[] objectToDisable = ObjectToDisable;
            foreach (Transform transform in objectToDisable)
            {
                // Empty array slots are skipped. Each listed object needs a Renderer for the next
                // line to work.
                if (transform != null)
                {
                    transform.GetComponent<Renderer>().enabled = true;
                }
            }
        }
        else
        {
            Transform[] objectToDisable = ObjectToDisable;
            foreach (Transform transform2 in objectToDisable)
            {
                if (transform2 != null)
                {
                    transform2.GetComponent<Renderer>().enabled = false;
                }
            }
        }
    }
}
