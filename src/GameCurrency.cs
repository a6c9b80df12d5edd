/*
 * Keeps a coin balance label in step with UserProfile and, when doUpdatePosition is set, moves the
 * element for landscape-left. OnEnable subscribes to UserProfile.OnCurrencyUpdated, saves the
 * designed anchored position, applies the current orientation, and then asks UserProfile for the
 * balance. OnDisable unsubscribes and restores the saved position. Each balance event cancels any
 * pending delayed write, so only the latest value is shown once its delay ends.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameCurrency : MonoBehaviour
{
    public bool doUpdatePosition;
    public Text txtCurrency;
    /// <summary>
    /// Anchored position saved on enable. Orientations other than LandscapeLeft return to it, and
    /// LandscapeLeft offsets from it.
    /// </summary>
    Vector2 localposition;
    Vector2 newposition;
    void Awake()
    {

    }
    void OnEnable()
    {
        UserProfile.OnCurrencyUpdated += OnCurrencyUpdatedEvent;

        if (doUpdatePosition)
        {
            //Save local Position
            localposition = GetComponent<RectTransform>().anchoredPosition;
            OrientationDetector.OnOrientationChanged += OnOrientationChanged;
            OnOrientationChanged(OrientationDetector.Instance.currentOrientation);
        }
        UserProfile.UpdateCurrencyBalance();
    }
    void OnOrientationChanged(ScreenOrientation orientation)
    {
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            // The parameter is ignored in favour of the detector's current orientation. Example:
            // with height 1080, width 1920, parent scale 1 and a saved position of (100, -50), the
            // result is (1080, -1920) - (100, -50) = (980, -1870).
            Vector2 pos = new Vector2(Screen.height * transform.parent.localScale.y, -(Screen.width * transform.parent.localScale.x));
            GetComponent<RectTransform>().anchoredPosition = pos - localposition;
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = localposition;
        }
    }
    private IEnumerator ChangePosition(Vector2 pos)
    {
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            if (newposition == Vector2.zero)
            {
                transform.GetComponent<RectTransform>().anchoredPosition = pos - localposition;
            }
        }
        else
        {
            transform.GetComponent<RectTransform>().anchoredPosition = localposition;
        }

        yield return new WaitForSeconds(0.5f);
    }
    void OnDisable()
    {
        UserProfile.OnCurrencyUpdated -= OnCurrencyUpdatedEvent;
        if (doUpdatePosition)
        {
            OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
            GetComponent<RectTransform>().anchoredPosition = localposition;
        }
    }
    void OnCurrencyUpdatedEvent(int currentBalance, float delay)
    {
        if (txtCurrency != null)
        {
            // Stops any pending UpdateWithDelay, so an older balance cannot overwrite a newer one
            // after its delay.
            StopAllCoroutines();
            // Zero is written at once; the "##,#" format would turn 0 into an empty string.
            if (currentBalance == 0)
            {
                txtCurrency.text = "" + currentBalance;
                return;
            }
            StartCoroutine(UpdateWithDelay(currentBalance, delay));
        }
    }
    IEnumerator UpdateWithDelay(int currentBalance, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Invariant culture always groups with commas, so 12345 shows as "12,345".
        txtCurrency.text = currentBalance.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture);
    }
}
