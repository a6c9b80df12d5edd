/*
 * Debug-build-only control that shows the current locale's language name and steps forward or back
 * through the available locales, wrapping at either end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageChangeHandler : MonoBehaviour
{
    [SerializeField] private Text languageName = null;
    private void Awake()
    {
        // Outside debug builds the whole object is removed, so none of these handlers run.
        if(!Debug.isDebugBuild) Destroy(gameObject);

    }

    private void OnEnable()
    {
        LocaleManager.OnLocaleChangedEvent += LocaleManager_OnLocaleChangedEvent;
    }

    private void LocaleManager_OnLocaleChangedEvent(Locale obj)
    {
        languageName.text = obj.languageName;
    }

    IEnumerator Start()
    {
        // The label is otherwise filled only by change events, so after five seconds it is set
        // once from the current locale.
        yield return new WaitForSeconds(5);
        LocaleManager_OnLocaleChangedEvent(LocaleManager.Instance.currentLocale);
    }

    private void OnDisable()
    {
        LocaleManager.OnLocaleChangedEvent -= LocaleManager_OnLocaleChangedEvent;
    }

    public void OnNextButtonPressed(Transform ClickedButton)
    {
        List<Locale> locales = LocaleManager.Instance.locales.FindAll(o => o.isAvailable);
        int index = locales.FindIndex(o => o == LocaleManager.Instance.currentLocale);
        if(index != -1)
        {
            // Wraps forward: with three available locales, index 2 goes to 0. If the current
            // locale is not in the available list, nothing changes.
            index = index+1 == locales.Count? 0 : index + 1;
            LocaleManager.Instance.ChangeLocale(locales[index].languageName);
        }
    }

    public void OnPreviousButtonPressed(Transform ClickedButton)
    {
        List<Locale> locales = LocaleManager.Instance.locales.FindAll(o => o.isAvailable);
        int index = locales.FindIndex(o => o == LocaleManager.Instance.currentLocale);
        if (index != -1)
        {
            // Wraps backward, so index 0 goes to the last available locale.
            index = index-1 <0? locales.Count - 1 : index - 1;
            LocaleManager.Instance.ChangeLocale(locales[index].languageName);
        }

    }
}
