using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;

/// <summary>
/// Gem shop ("ShopScreen") that StackManager.OpenGemsShopScreen opens when the player is short of
/// gems: a buy button per store product of InAppDataManager, in its order, that sells the product
/// (StoreSKU) and shows its price. Its close and the back key hand back to the screen it was opened
/// for (ShopScreen_Coins.lastScreen) through StackManager.OnBackButtonPressed.
/// </summary>
public class ShopScreen : MonoBehaviour, INavigationController
{
    public List<StoreSKU> buyButtons = new List<StoreSKU>();

    void OnEnable()
    {
        InAppDataManager.OnPurchaseCompleted += OnPurchaseCompletedEvent;
        for (int i = 0; i < buyButtons.Count; i++)
        {
            SkuData skuData = Singleton<InAppDataManager>.Instance.InAppData[i];
            buyButtons[i].sku = skuData.sku;
            buyButtons[i].transform.Find("Text").GetComponent<Text>().text = skuData.price;
        }
    }

    void OnDisable()
    {
        InAppDataManager.OnPurchaseCompleted -= OnPurchaseCompletedEvent;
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
            Singleton<InAppDataManager>.Instance.PurchaseProduct(clickedButton.GetComponent<StoreSKU>().sku);
        }
    }

    void OnPurchaseCompletedEvent(string productId, bool didSucceed)
    {
        Singleton<InputController>.Instance.EnableInput();
        if (!didSucceed)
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
