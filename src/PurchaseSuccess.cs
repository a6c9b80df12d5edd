/*
 * Plays the reward sequence after a gem or bundle purchase. Start shows the gem balance as it was
 * before the purchase. A second later, the reward coroutine flies cloned reward icons toward the
 * gem counter, while queued UpdateCoinData calls raise the label in eighths of the reward, and at
 * the end the label snaps to the real balance. Both button handlers skip taps while
 * InputController.canInput is false, block input for 0.5 s, play the tap effect, and pop the
 * screen stack once that delay ends.
 */
using LannoLin.Controllers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseSuccess : MonoBehaviour
{
    /// <summary>
    /// Key looked up in InAppDataManager. Start reads the gem reward from it and the coroutine
    /// tests it for "bundle", so it must be set before Start runs.
    /// </summary>
    public string ProductId = string.Empty;

    public Transform RewardAnimation;
    public AudioClip bagOpen;
    public AudioClip bagZoom;
    public AudioClip rewardSound;
    public AudioClip shakeSound;
    public AudioClip coinCollectSound;
    int PurchaseCoinValue;
    public Text txt_coin;
    /// <summary>
    /// When set, closing this popup opens the rescue screen from OnDisable.
    /// </summary>
    [HideInInspector]
    public bool doOpenRescue = false;

    /// <summary>
    /// Running value shown by the label. It starts at the balance minus the purchased gems and
    /// rises by PurchaseCoinValue / 8 on each UpdateCoinData call.
    /// </summary>
    int CurrBal;
    void OnDisable()
    {
        if (doOpenRescue)
        {
            GamePlayUI.instance.OpenRescueScreen();
        }
    }
    private void Start()
    {
        SkuData tmpProduct = InAppDataManager.Instance.GetSkuDataForKey(ProductId);
        List<PurchaseRewards> rewardList1 = tmpProduct.purchaserewardsdata;
        PurchaseCoinValue = rewardList1.Find(o => o.rewardtype == "gems").rewardvalue;

        // UserProfile.GemsBalance already includes the purchase, so subtracting the reward value
        // starts the counter from the pre-purchase amount.
        CurrBal = UserProfile.GemsBalance - PurchaseCoinValue;
        // The "##,#" format groups thousands with commas in the invariant culture, and a zero
        // value renders as empty text.
        txt_coin.text = (UserProfile.GemsBalance - PurchaseCoinValue).ToString("##,#", CultureInfo.InvariantCulture);
        Invoke("startGirlAnim", 1.0f);
    }
    /// <summary>
    /// Integer division drops remainders. With 800 gems, moving from 4200 toward 5000, each call
    /// adds 100, so seven calls show 4300 through 4900. The test looks one step ahead (4900 + 100
    /// is not above 5000), which leaves the last jump to the end of the coroutine.
    /// </summary>
    void UpdateCoinData()
    {
        txt_coin.text = (CurrBal + PurchaseCoinValue / 8).ToString("##,#", CultureInfo.InvariantCulture);
        CurrBal = CurrBal + PurchaseCoinValue / 8;
        if (CurrBal + PurchaseCoinValue / 8 > UserProfile.GemsBalance)
        {
            txt_coin.text = UserProfile.GemsBalance.ToString("##,#", CultureInfo.InvariantCulture);
        }
    }
    void startGirlAnim()
    {
        StartCoroutine("StartRewardAnimation");
    }
    /// <summary>
    /// Timeline: wait 0.2 s, trigger the shake, wait 1.2 s, launch one icon every 0.1 s, then show
    /// the stars, play ten collect sounds, flash the mask object for 0.15 s, and 0.8 s later write
    /// the exact balance.
    /// </summary>
    IEnumerator StartRewardAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        RewardAnimation.GetComponent<Animator>().SetTrigger("StartAnimation");
        if (AudioManager.isSoundEnabled)
            transform.audioSource().PlayOneShot(shakeSound);
        yield return new WaitForSeconds(1.2f);
        if (AudioManager.isSoundEnabled)
            transform.audioSource().PlayOneShot(rewardSound);
        Vector3 pos = transform.Find("btn-gems/Image-coins").position;
        RewardAnimation.GetComponent<Animator>().enabled = false;
        // Bundles fly one icon per reward, each cloned from the mask-object child named after its
        // reward type. "power-20" entries are filtered out first, so that child is never looked
        // up. Other products fly seven gem icons.
        if (ProductId.Contains("bundle"))
        {
            SkuData data = InAppDataManager.Instance.GetSkuDataForKey(ProductId);
            List<PurchaseRewards> lstReward = data.purchaserewardsdata;
            lstReward = lstReward.FindAll(f => f.rewardtype != "power-20");
            foreach (PurchaseRewards reward in lstReward)
            {
                GameObject coinImage = Instantiate(RewardAnimation.Find("mask-object").Find(reward.rewardtype).gameObject);
                coinImage.transform.SetParent(RewardAnimation.Find("mask-object").transform);
                coinImage.transform.localScale = Vector3.one;
                // Non-gem icons are drawn at 1.5 times their size.
                if (reward.rewardtype != "gems")
                {
                    coinImage.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                coinImage.transform.localPosition = Vector3.zero;
                coinImage.SetActive(true);
                SlerpTest2 learpTest = (SlerpTest2)coinImage.AddComponent(typeof(SlerpTest2));
                learpTest.timeToTravel = 0.8f;



                Vector3 pos2 = pos;
                // Bundle icons aim one unit above the gem icon rather than at it.
                pos2.y = pos2.y + 1f;
                learpTest.startAnimation(coinImage.transform.position, pos2);

                // Each icon queues one counter step 0.7 s after launch. A bundle with three
                // remaining rewards therefore advances the label only three eighths of the gem
                // value before the final snap.
                Invoke("UpdateCoinData", 0.7f);
                yield return new WaitForSeconds(0.1f);
                // After 0.1 s the icon moves out of the mask into the content area. SetParent
                // keeps the world transform by default, so the local scale is set again
                // afterwards.
                coinImage.transform.SetParent(transform.Find("MainContent/Content"));
                coinImage.transform.localScale = Vector3.one;
                if (reward.rewardtype != "gems")
                {
                    coinImage.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
            }
        }
        else
        {

            for (int i = 0; i < 7; i++)
            {
                GameObject coinImage = Instantiate(RewardAnimation.Find("mask-object").Find("gems").gameObject);
                coinImage.transform.SetParent(RewardAnimation.Find("mask-object").transform);
                coinImage.transform.localScale = Vector3.one;
                coinImage.transform.localPosition = Vector3.zero;
                coinImage.SetActive(true);
                SlerpTest2 learpTest = (SlerpTest2)coinImage.AddComponent(typeof(SlerpTest2));
                learpTest.timeToTravel = 0.8f;
                learpTest.startAnimation(coinImage.transform.position, pos);
                Invoke("UpdateCoinData", 0.7f);
                yield return new WaitForSeconds(0.1f);
                coinImage.transform.SetParent(transform.Find("MainContent/Content"));
                coinImage.transform.localScale = Vector3.one;
            }
        }
        transform.Find("MainContent/Content/stars").gameObject.SetActive(true);
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            if (AudioManager.isSoundEnabled)
                transform.audioSource().PlayOneShot(coinCollectSound);
        }
        RewardAnimation.Find("mask-object").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        RewardAnimation.Find("mask-object").gameObject.SetActive(false);
        // Replaces whatever the stepped counter reached with the actual balance.
        yield return new WaitForSeconds(0.8f); txt_coin.text = UserProfile.GemsBalance.ToString("##,#", CultureInfo.InvariantCulture);


    }

    /// <summary>
    /// The 0.5 s input block matches the Invoke delay, so no second tap lands before the popup is
    /// popped.
    /// </summary>
    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
            Invoke("OnClose", 0.5f);
        }
    }

    public void OnOKPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.None, true);
            // OK also lights the button's "particle" child before the delayed close.
            clickedButton.Find("particle").gameObject.SetActive(true);
            Invoke("OnClose", 0.5f);
        }
    }

    private void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }
}
