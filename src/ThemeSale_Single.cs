/*
 * Enabling the popup starts its timer, subscribes it to purchase results and counts the showing. A
 * buy tap starts the store purchase for the button's SKU, and the purchase result either closes
 * the popup or shows a failure note. Disabling it unsubscribes and turns the timer into elapsed
 * seconds for the shop report.
 */
using UnityEngine;
using LannoLin.Controllers;

/// <summary>
/// Theme sale popup ("ThemeSale_nonPaying_1") that EpisodeScreenManager.DisplaySalePopup opens on
/// the episode map. Each showing counts towards the session limit (DisplaySessioncount against
/// TotalDisplaySessionCount) and towards the theme's total ("ThemeSpecialSale_" + theme against
/// TotalRequiredSalesCount), which UserProfile reads back at launch. lastScreen is reported with
/// the time spent when it closes.
/// </summary>
public class ThemeSale_Single : MonoBehaviour, INavigationController
{
    [HideInInspector] public string lastScreen = string.Empty;

    /// <summary>
    /// Holds the time the popup was enabled until OnDisable replaces it with the elapsed whole
    /// seconds.
    /// </summary>
    float spentTime;
    /// <summary>
    /// Stays empty unless a buy tap found SKU data; the last tapped product is reported, whether it
    /// was bought or not.
    /// </summary>
    string clickedInApp = string.Empty;

    void OnEnable()
    {
        InAppDataManager.OnPurchaseCompleted += OnPurchaseCompletedEvent;
        spentTime = Time.realtimeSinceStartup;
        UserProfile.instance.DisplaySessioncount++;
        PlayerPrefs.SetInt("ThemeSpecialSale_" + UserProfile.CurrentTheme, PlayerPrefs.GetInt("ThemeSpecialSale_" + UserProfile.CurrentTheme, 0) + 1);
    }

    void OnDisable()
    {
        InAppDataManager.OnPurchaseCompleted -= OnPurchaseCompletedEvent;
        // Rounded up: shown at 10.2 s and closed at 13.5 s gives Ceil(3.3) = 4.
        spentTime = Mathf.Ceil(Time.realtimeSinceStartup - spentTime);
        if (Constants.AWSSync)
            Singleton<DataBaseManager>.Instance.InsertUserShopDetails(lastScreen, spentTime, clickedInApp, UserProfile.instance.GetShopCountBeforePurchase(), "Theme Sale");
    }

    public void OnBuyButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            // The one-second lock blocks repeated buy taps; any purchase result lifts it early
            // through EnableInput.
            Singleton<InputController>.Instance.DisableInputForDelay(1f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.green_button_type_2, true);
            // The tap effect has already played, so an offline tap still shows feedback before the
            // error message.
            if (!UserProfile.instance.isInternetAvailable())
            {
                Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
                return;
            }
            string sku = clickedButton.GetComponent<StoreSKU>().sku;
            Singleton<InAppDataManager>.Instance.PurchaseProduct(sku);
            SkuData skuData = Singleton<InAppDataManager>.Instance.GetSkuDataForKey(sku);
            if (skuData != null)
                clickedInApp = skuData.inappdescription;
        }
    }

    /// <summary>
    /// Reacts to any purchase result raised while the popup is enabled; productId is not compared
    /// with the tapped SKU.
    /// </summary>
    void OnPurchaseCompletedEvent(string productId, bool didSucceed)
    {
        Singleton<InputController>.Instance.EnableInput();
        if (didSucceed)
        {
            UserProfile.instance.ResetShopCountOnPurchase();
            OnClose();
        }
        else
            Singleton<StackManager>.Instance.ShowMessage("txt_note", "txt_inapp_fail");
    }

    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
            // Closing waits the same half second as the input lock.
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }

    public bool OnBackButton()
    {
        return true;
    }
}
