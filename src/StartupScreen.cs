/*
 * Shows one startup offer, either a gems pack or a bundle of gems and powers, chosen by the offer
 * show count, and buys it through the in-app store. SetStarterPackData fills the StoreSKU on the
 * buy button; OnBuyButtonPressed turns input off, and the OnPurchase coroutine hands the sku to
 * InAppDataManager. The result arrives through InAppDataManager.OnPurchaseCompleted, which is
 * subscribed only while the screen is enabled, and a successful startup offer purchase closes the
 * screen. OnDisable logs the time spent and whether the offer was bought.
 */
using LannoLin.Controllers;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;


public class StartupScreen : MonoBehaviour{

	public Transform CoinsContent;
	public Transform BundleContent;
    /// <summary>
    /// Fixed origin label, sent as the scene type in the shop analytics record.
    /// </summary>
    string lastScreen = "LevelFail";
    string clickedInApp = string.Empty;

    float spentTime = 0;
    float pauseStartTime;
    /// <summary>
    /// Set only by a successful startup offer purchase; it drives the purchase flag logged in
    /// OnDisable and the shop count reset.
    /// </summary>
    bool didPurchase;
    public void OnCloseButtonPressed(Transform clickedButton)
	{
		if (InputController.canInput) {
			InputController.Instance.DisableInputForDelay(1f);
			GameUIController.Instance.OnButtonTap (clickedButton.transform, GameUIController.ButtonTypes.close_button);
			StackManager.Instance.OnBackButtonPressed ();
		}
	}

	void OnEnable()
	{
		InAppDataManager.OnPurchaseCompleted += OnPurchaseCompletedEvent;
        spentTime = Time.realtimeSinceStartup;
		SetStarterPackData();
	}

	void SetStarterPackData()
	{
		string skuId = "com.lannolin.gummy.paradise.startupofferbundle1";
	    // The show count modulo 3 picks the offer: remainder 1 gives the first gems pack, 2 the
	    // second, and 0 the bundle. For example, a count of 5 gives 2 and the second gems pack.
	    if (StartupOfferController.Instance.GetOfferShowCount() % 3 == 1)
        {
			skuId="com.lannolin.gummy.paradise.startupoffergems1";
        }
        else if (StartupOfferController.Instance.GetOfferShowCount() % 3 == 2)
        {
			skuId="com.lannolin.gummy.paradise.startupoffergems2";
        }
        else
        {
			skuId="com.lannolin.gummy.paradise.startupofferbundle1";
        }
		if(skuId.Contains("gems"))
		{
			SkuData skuData = InAppDataManager.Instance.GetSkuDataForKey(skuId);
			CoinsContent.parent.Find("Sale-Container/Image-sale-tag/Text-offer").GetComponent<Text>().text = skuData.discount.ToString()+"%";
            string gems = int.Parse(skuData.rewardtext).ToString("##,#", CultureInfo.InvariantCulture);
			// The localized template's '###' is replaced by the formatted amount, so 2500 becomes
			// '2,500'.
			gems = Singleton<LocaleManager>.Instance.GetTextFromID("txt_gems_TB").Replace("###",gems);
			CoinsContent.Find("Text").GetComponent<Text>().text = gems;
			CoinsContent.parent.Find("btn-buy/Text").GetComponent<Text>().text = skuData.price;
			CoinsContent.parent.Find("btn-buy").GetComponent<StoreSKU>().sku = skuData.sku;
			CoinsContent.parent.Find("btn-buy").GetComponent<StoreSKU>().isConsumable = (skuData.isconsumable == 1?true:false);
			// The struck-out price is worked back from the sale price and the discount.
			CoinsContent.parent.Find("btn-buy/previous-discount/txt-prevoius-discount").GetComponent<Text>().text = Singleton<InAppDataManager>.Instance.GetActualPriceFromDiscount(skuData.price,skuData.discount.ToString());
			CoinsContent.gameObject.SetActive(true);

		}
		else
		{
			SkuData skuData = InAppDataManager.Instance.GetSkuDataForKey(skuId);
			BundleContent.parent.Find("Sale-Container/Image-sale-tag/Text-offer").GetComponent<Text>().text = skuData.discount.ToString()+"%";
            string gems = int.Parse(skuData.rewardtext).ToString("##,#", CultureInfo.InvariantCulture);
			gems = Singleton<LocaleManager>.Instance.GetTextFromID("txt_gems_TB").Replace("###",gems);

			// Powers are every reward that is not gems and has a non-zero value; their count goes
			// into the summary text.
			List<PurchaseRewards> purchasePowers = skuData.purchaserewardsdata.FindAll(f=>f.rewardtype !="gems" && f.rewardvalue != 0);
			gems = gems+" + "+Singleton<LocaleManager>.Instance.GetTextFromID("txtPowers").Replace("###",purchasePowers.Count.ToString());
			BundleContent.Find("Text-AllPowers").GetComponent<Text>().text = gems;

			foreach(PurchaseRewards power in purchasePowers)
			{
				// Each counted power lights the image named after its reward type, except
				// power-20, which is counted but shows no image.
				if(power.rewardtype!= "power-20"){
					BundleContent.transform.Find("weekly_sale_animation/"+power.rewardtype).GetComponent<Image>().enabled = true;
				}
			}
			BundleContent.parent.Find("btn-buy/Text").GetComponent<Text>().text = skuData.price;
			BundleContent.parent.Find("btn-buy").GetComponent<StoreSKU>().sku = skuData.sku;
			BundleContent.parent.Find("btn-buy").GetComponent<StoreSKU>().isConsumable = (skuData.isconsumable == 1?true:false);
			BundleContent.parent.Find("btn-buy/previous-discount/txt-prevoius-discount").GetComponent<Text>().text = Singleton<InAppDataManager>.Instance.GetActualPriceFromDiscount(skuData.price,skuData.discount.ToString());
			BundleContent.gameObject.SetActive(true);
		}
	}

	void OnDisable()
	{
		InAppDataManager.OnPurchaseCompleted -= OnPurchaseCompletedEvent;
        spentTime = Mathf.Ceil(Time.realtimeSinceStartup - spentTime);
        if (spentTime < 0)
        {
            spentTime = UnityEngine.Random.Range(3, 7);
        }
        if (Constants.AWSSync)
        {
            // The record is tagged by working out the offer again from the current show count,
            // using the same modulo 3 rule as SetStarterPackData.
            Singleton<DataBaseManager>.Instance.InsertUserShopDetails(lastScreen, spentTime, clickedInApp, UserProfile.instance.GetShopCountBeforePurchase(), "Startup Offer");
            if (StartupOfferController.Instance.GetOfferShowCount() % 3 == 1)
            {
                Singleton<DataBaseManager>.Instance.InsertStarterOfferData("coin1", didPurchase ? 1 : 0);
            }
            else if (StartupOfferController.Instance.GetOfferShowCount() % 3 == 2)
            {
                Singleton<DataBaseManager>.Instance.InsertStarterOfferData("coin2", didPurchase ? 1 : 0);
            }
            else
            {
                Singleton<DataBaseManager>.Instance.InsertStarterOfferData("bundle1", didPurchase ? 1 : 0);
            }
        }
		if(didPurchase){
			UserProfile.instance.ResetShopCountOnPurchase();
		}
		}


	public void OnBuyButtonPressed(Transform clicked)
	{
		if (InputController.canInput) {
			// Input stays off until a purchase result or the no-internet path turns it back on.
			InputController.Instance.DisableInput();

			GameUIController.Instance.OnButtonTap(clicked.transform, GameUIController.ButtonTypes.green_button_type_2);
			StartCoroutine("OnPurchase",clicked);
		}
	}

	IEnumerator OnPurchase(Transform btn)
	{
		// Waits for the button tap animation before checking the connection.
		yield return new WaitForSeconds(0.4f);
		if (!UserProfile.instance.isInternetAvailable ()) {
			InputController.Instance.EnableInput ();
			StackManager.Instance.ShowMessage ("txt_error", "msg_internet");
		} else {
			InAppDataManager.Instance.PurchaseProduct(btn.GetComponent<StoreSKU>().sku);
            SkuData tmp = InAppDataManager.Instance.GetSkuDataForKey(btn.GetComponent<StoreSKU>().sku);
            if (tmp != null){
                // Recorded for the analytics sent in OnDisable.
                clickedInApp = tmp.inappdescription;
            }
		}
	}

	void OnPurchaseCompletedEvent(string ProductId,bool didSucceded)
	{
		
		// A result for any product turns input back on. Only a successful product whose id
		// contains startupoffer marks the purchase and closes the screen, while any failure shows
		// the purchase-failed note.
		InputController.Instance.EnableInput();
		if (didSucceded)
		{
			if(ProductId!=string.Empty && ProductId.Contains("startupoffer"))
			{
                didPurchase = true;
				StackManager.Instance.OnBackButtonPressed();
			}
		}
		else
			StackManager.Instance.ShowMessage ("txt_note", "txt_inapp_fail");
	}
    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            // Same time-away correction as the coins shop: the paused interval is added to the
            // start time, so OnDisable does not count it.
            spentTime += (Mathf.Ceil(Time.realtimeSinceStartup) - pauseStartTime);
        }
        else {
            pauseStartTime = Mathf.Ceil(Time.realtimeSinceStartup);
        }
    }

}
