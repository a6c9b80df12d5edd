/*
 * Drives a daily reward button that switches between a locked view with a countdown and an
 * unlocked view. On enable it asks the daily reward manager whether the day has changed. If it has
 * not, the button shows the locked view and counts down the seconds to the server clock's
 * midnight. The state is checked again half a second later and after the app resumes or regains
 * focus. When the countdown ends, or the day changes while the button is locked, a short flash
 * comes before the switch to the unlocked view.
 */
using Spine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;

public class DailyrewardButtonAnimation : MonoBehaviour
{
    SkeletonAnimation buttonAnimation;
    public AudioClip fairyHeySound;
    public Text TimerText;
    bool isRewardAvailable;
    public GameObject enabled;
    public GameObject disabled;
    bool pauseCalled;
    bool Fairyblink ;

    /// <summary>
    /// When the day has changed and the unlocked view is already showing, only the label is set and
    /// the countdown stopped; otherwise the flash-and-switch coroutine runs. A false flag shows the
    /// locked view without restarting the countdown.
    /// </summary>
    void DailyRewardManager_OnDayChanged(bool obj)
    {
        if (obj)
        {
            if (enabled.gameObject.activeSelf)
            {
                TimerText.text = Singleton<LocaleManager>.Instance.GetTextFromID("title_fairyEscape");
                StopCoroutine ("StartTimer");
                disabled.gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine("WakeFairy");
            }
        }
        else
        {
            enabled.gameObject.SetActive(obj);
            disabled.gameObject.SetActive(!obj);
        }
    }

    IEnumerator WakeFairy ()
    {
        TimerText.text = Singleton<LocaleManager>.Instance.GetTextFromID("title_fairyEscape");
        StopCoroutine ("StartTimer");
        // The flash child is found by name, and the views switch only 0.12 s later so that the
        // flash shows first.
        transform.Find ("star_change_flash").gameObject.SetActive (true);
        yield return new WaitForSeconds (0.12f);
        disabled.gameObject.SetActive(false);
        enabled.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        buttonAnimation = GetComponent<SkeletonAnimation>();

        if (!Singleton<DailyRewardManager>.Instance.isDayChanged())
        {
            isRewardAvailable = false;
            enabled.gameObject.SetActive(false);
            disabled.gameObject.SetActive(true);
            // 86400 minus the seconds elapsed since midnight gives the seconds left in the day: at
            // 18:30:00 that is 86400 - 66600 = 19800, shown as 05:30:00.
            StartCoroutine("StartTimer", (float)(86400d - Singleton<IpAddressManager>.Instance.GetCurrentServerTime().TimeOfDay.TotalSeconds));
        }
        else
        {
            disabled.gameObject.SetActive(false);
            enabled.gameObject.SetActive(true);
        }

        LocaleManager.OnLocaleChangedEvent += LocaleManager_OnLocaleChangedEvent;
        DailyRewardManager.OnDayChanged += DailyRewardManager_OnDayChanged;

        // CallTimer runs 0.5 s later and either restarts the countdown from the server time or
        // unlocks the button if the day has changed by then.
        Invoke("CallTimer", 0.5f);
    }

    private void LocaleManager_OnLocaleChangedEvent(Locale obj)
    {
        if (Singleton<DailyRewardManager>.Instance.isDayChanged())
        {
            TimerText.text = Singleton<LocaleManager>.Instance.GetTextFromID("title_fairyEscape");
        }
    }

    private void OnDisable()
    {
        StopCoroutine("StartTimer");
        LocaleManager.OnLocaleChangedEvent -= LocaleManager_OnLocaleChangedEvent;
        DailyRewardManager.OnDayChanged -= DailyRewardManager_OnDayChanged;
    }

    private void CallTimer()
    {
        // Stopping every StartTimer first means the countdown restarts from fresh server time
        // rather than running twice. It restarts only while the button is locked and active;
        // otherwise the same unlock branches as the day-change handler run.
        StopCoroutine("StartTimer");
        if (!Singleton<DailyRewardManager>.Instance.isDayChanged() && gameObject.activeSelf)
        {
            StartCoroutine("StartTimer", (float)(86400d - Singleton<IpAddressManager>.Instance.GetCurrentServerTime().TimeOfDay.TotalSeconds));
        }
        else
        {
            if (enabled.gameObject.activeSelf)
            {
                TimerText.text = Singleton<LocaleManager>.Instance.GetTextFromID("title_fairyEscape");
                StopCoroutine("StartTimer");
                disabled.gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine("WakeFairy");
            }
        }
    }

    /// <summary>
    /// The coroutine's one-second steps fall behind wall-clock time while the app is suspended, so
    /// on resume CallTimer resyncs the countdown after 0.5 s.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            if (pauseCalled)
            {
                pauseCalled = false;
                Invoke("CallTimer", 0.5f);
            }
        }
        else
        {
            pauseCalled = true;
        }
    }

    /// <summary>
    /// This handler shares pauseCalled with the pause handler, so a pause together with a focus
    /// loss triggers only one resync: whichever resume callback runs first clears the flag.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (pauseCalled)
            {
                pauseCalled = false;
                Invoke("CallTimer", 0.5f);
            }
        }
        else
        {
            pauseCalled = true;
        }
    }

    void Activateparticle()
    {
    }

    void PlaySound()
    {
        transform.audio_playOneShot(fairyHeySound);
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Counts RemainingSeconds down by one per second and shows it as hours, minutes and seconds
    /// with two digits each. A fractional start keeps its fraction, so the loop ends once the value
    /// reaches zero or below. The reward is then marked available, the unlock flash starts and the
    /// manager checks its stored time.
    /// </summary>
    IEnumerator StartTimer(float RemainingSeconds)
    {
        if (!Singleton<DailyRewardManager>.Instance.isDayChanged())
        {
            enabled.gameObject.SetActive(false);
            disabled.gameObject.SetActive(true);
        }
        TimeSpan RemainingTime = TimeSpan.FromSeconds(RemainingSeconds);
        if (RemainingTime.TotalHours > 0)
        {
            TimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", RemainingTime.Hours, RemainingTime.Minutes, RemainingTime.Seconds);
        }
        else
        {
            TimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", RemainingTime.Hours, RemainingTime.Minutes, RemainingTime.Seconds);
        }
        while (RemainingSeconds > 0)
        {
            isRewardAvailable = false;
            RemainingSeconds--;
            RemainingTime = TimeSpan.FromSeconds(RemainingSeconds);
            if (RemainingTime.TotalHours > 0)
            {
                TimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", RemainingTime.Hours, RemainingTime.Minutes, RemainingTime.Seconds);
            }
            else
            {
                TimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", RemainingTime.Hours, RemainingTime.Minutes, RemainingTime.Seconds);
            }
            yield return new WaitForSeconds(1f);
        }
        if (RemainingSeconds <= 0)
        {
            isRewardAvailable = true;
            StartCoroutine("WakeFairy");
            Singleton<DailyRewardManager>.Instance.CheckLastStoredTime();
        }
    }
}
