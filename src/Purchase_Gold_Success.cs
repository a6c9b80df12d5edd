/*
 * Gold-purchase form of the same reward sequence. Start reads the product's "gold" reward through
 * GetSkuDataForKey1 and shows the currency balance minus that amount. A second later, the
 * coroutine flies seven coin clones toward the coin button while seven queued UpdateCoinData calls
 * raise the label, and the label is finally set to UserProfile.CurrencyBalance. Close and OK block
 * input for 0.5 s, play the tap effect and pop the screen stack after the same delay; neither
 * checks InputController.canInput first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;
using System.Globalization;
using System.Collections.Generic;

public class Purchase_Gold_Success : MonoBehaviour {
	public string ProductId=string.Empty;

	public Transform RewardAnimation;
	public AudioClip bagOpen;
	public AudioClip bagZoom;
	public AudioClip rewardSound;
	public AudioClip shakeSound;
	public AudioClip coinCollectSound;
	int PurchaseCoinValue;
	public Text txt_coin;

	int CurrBal;
	private void Start()
	{
		GoldData tmpProduct = InAppDataManager.Instance.GetSkuDataForKey1(ProductId);
		List<PurchaseRewards> rewardList1 = tmpProduct.purchaserewardsdata;
		PurchaseCoinValue = rewardList1.Find(o => o.rewardtype == "gold").rewardvalue;

		// CurrencyBalance already contains the purchased gold, so this is the amount before the
		// purchase.
		CurrBal = UserProfile.CurrencyBalance - PurchaseCoinValue;
		txt_coin.text = (UserProfile.CurrencyBalance - PurchaseCoinValue).ToString("##,#",CultureInfo.InvariantCulture);
		Invoke("startGirlAnim", 1.0f);
	}
	/// <summary>
	/// Each call adds PurchaseCoinValue / 8 using integer division. With 1,000 gold that is 125, so
	/// seven calls cover 875. The look-ahead test fires only when another step would pass the
	/// balance, so the remainder is left to the coroutine's last line.
	/// </summary>
	void UpdateCoinData()
	{
		txt_coin.text = (CurrBal + PurchaseCoinValue / 8).ToString("##,#",CultureInfo.InvariantCulture);
		CurrBal = CurrBal + PurchaseCoinValue / 8;
		if (CurrBal + PurchaseCoinValue / 8 > UserProfile.CurrencyBalance)
		{
			txt_coin.text = UserProfile.CurrencyBalance.ToString("##,#",CultureInfo.InvariantCulture);
		}
	}
	void startGirlAnim()
	{
		StartCoroutine("StartRewardAnimation");
	}
	IEnumerator StartRewardAnimation()
	{

		yield return new WaitForSeconds(0.2f);
		RewardAnimation.GetComponent<Animator>().SetTrigger("StartAnimation");
		if(AudioManager.isSoundEnabled)
		transform.audioSource().PlayOneShot(shakeSound);
		yield return new WaitForSeconds(1.2f);
		if(AudioManager.isSoundEnabled)
		transform.audioSource().PlayOneShot(rewardSound);
		// Target of every flying coin; this path must exist under this object.
		Vector3 pos = transform.Find("btn-coins/Image-coins").position;
		RewardAnimation.GetComponent<Animator>().enabled = false;
		for (int i = 0; i < 7; i++)
		{
			// Each coin is a clone of the hidden "coin" child of the mask object, placed at the
			// mask's origin.
			GameObject coinImage = Instantiate(RewardAnimation.Find("mask-object").Find("coin").gameObject);
			coinImage.transform.SetParent(RewardAnimation.Find("mask-object").transform);
			coinImage.transform.localScale = Vector3.one;
			coinImage.transform.localPosition = Vector3.zero;
			coinImage.SetActive(true);
			SlerpTest2 learpTest = (SlerpTest2)coinImage.AddComponent(typeof(SlerpTest2));
			learpTest.timeToTravel = 0.8f;
			learpTest.startAnimation(coinImage.transform.position,pos);
			// One counter step per coin, timed 0.7 s after launch against the 0.8 s flight.
			Invoke("UpdateCoinData",0.7f);
			yield return new WaitForSeconds (0.1f);
			// The coin leaves the mask after 0.1 s, and its scale is reset after the
			// world-preserving reparent.
			coinImage.transform.SetParent(transform.Find("MainContent/Content"));
			coinImage.transform.localScale = Vector3.one;
		}
		transform.Find("MainContent/Content/stars").gameObject.SetActive(true);
		for (int i = 0; i < 10; i++) {
			yield return new WaitForSeconds (0.05f);
			if(AudioManager.isSoundEnabled)
			transform.audioSource().PlayOneShot(coinCollectSound);
		}
		RewardAnimation.Find("mask-object").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.15f);
		RewardAnimation.Find("mask-object").gameObject.SetActive(false);
		// Replaces the stepped value with the exact currency balance.
		yield return new WaitForSeconds(0.8f); txt_coin.text = UserProfile.CurrencyBalance.ToString("##,#",CultureInfo.InvariantCulture);

	}
    public void OnClosePressed(Transform clickedButton)
    {
        InputController.Instance.DisableInputForDelay(0.5f);
        GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
        Invoke("OnClose", 0.5f);
    }

    public void OnOKPressed(Transform clickedButton)
    {
        InputController.Instance.DisableInputForDelay(0.5f);
        GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.green_button_type_2, true);
        Invoke("OnClose", 0.5f);
    }

    private void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }
}
