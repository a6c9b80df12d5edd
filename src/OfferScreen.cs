using UnityEngine;
using LannoLin.Controllers;

/// <summary>
/// Limited-time sale popup ("OfferScreen") for the offer held by OfferController, also embedded in
/// the coin shop's offer variant. It sells the product on its buy button (StoreSKU) and closes by
/// itself when the offer countdown ends. lastScreen is the screen it was opened from, reported with
/// the time spent when it closes.
/// </summary>
public class OfferScreen : MonoBehaviour, INavigationController
{
    [HideInInspector] public string lastScreen = string.Empty;
    /// <summary>
    /// True when the player opened it from the sale button rather than it popping up by itself.
    /// </summary>
    [HideInInspector] public bool isPopupClicked;

    float spentTime;
    string clickedInApp = string.Empty;
    bool didPurchase;

    void OnEnable()
    {
        InAppDataManager.OnPurchaseCompleted += OnPurchaseCompletedEvent;
        OfferController.OnOfferCountDownCompleted += OnOfferCountDownCompleted;
        spentTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Counted here rather than in OnEnable, after the spawner has set isPopupClicked; only popups
    /// that appeared by themselves count towards MaxOfferPopupShowCount.
    /// </summary>
    void Start()
    {
        if (!isPopupClicked)
            Singleton<OfferController>.Instance.UpdatePopupShowCount();
    }

    void OnDisable()
    {
        InAppDataManager.OnPurchaseCompleted -= OnPurchaseCompletedEvent;
        OfferController.OnOfferCountDownCompleted -= OnOfferCountDownCompleted;
        spentTime = Mathf.Ceil(Time.realtimeSinceStartup - spentTime);
        if (Constants.AWSSync)
        {
            Singleton<DataBaseManager>.Instance.InsertUserShopDetails(lastScreen, spentTime, clickedInApp, UserProfile.instance.GetShopCountBeforePurchase(), "Offer");
            if (isPopupClicked)
                Singleton<DataBaseManager>.Instance.UpdateIndividualOfferCountdownClick();
        }
        if (didPurchase)
            UserProfile.instance.ResetShopCountOnPurchase();
    }

    void OnOfferCountDownCompleted()
    {
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        OnClose();
    }

    public void OnBuyButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(1f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.green_button_type_2, true);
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

    void OnPurchaseCompletedEvent(string productId, bool didSucceed)
    {
        Singleton<InputController>.Instance.EnableInput();
        if (didSucceed)
        {
            if (System.Array.IndexOf(Singleton<OfferController>.Instance.OfferInAppSkus, productId) > -1)
            {
                didPurchase = true;
                Singleton<OfferController>.Instance.UpdateOfferPurchaseCount();
                OnClose();
            }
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
