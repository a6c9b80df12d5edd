/*
 * Holds the current sale offer's settings in fields assigned elsewhere, and counts how often its
 * popup was shown and how many offer purchases were made. It raises static events when the offer
 * or its countdown starts or ends. Each Call*Event method sets the matching flag on the singleton
 * instance before raising its event, so handlers read the new state.
 */
using UnityEngine;
using System;

public class OfferController : Singleton<OfferController> {

	[HideInInspector]
	public bool isOfferAvailable;
	[HideInInspector]
	public bool isOfferCountDownStarted;
	[HideInInspector]
	public int CurrentOfferShowCount;
	[HideInInspector]
	public int CurrentPurchaseCount;
	[HideInInspector]
	public int OfferDiscount;
	[HideInInspector]
	public int GemsOfferDiscount;
	[HideInInspector]
	public bool OfferCountdownCompleted;
	[HideInInspector]
	public float OfferHours;
	[HideInInspector]
	public int MaxOfferPopupShowCount = 2;
	[HideInInspector]
	public int MaxOfferPurchaseCount = 5;
	[HideInInspector]
	public string OfferDynamoDBName = string.Empty;
	[HideInInspector]
	public string OfferPurchaseType = string.Empty;
	[HideInInspector]
	public string OfferTitle = string.Empty;
	[HideInInspector]
	public string[] OfferInAppSkus = new string[]{};
	[HideInInspector]
	public string OfferStartDate = string.Empty;

	public static event Action OnOfferCompleted;
	public static event Action OnOfferStarted;
	public static event Action OnOfferCountDownCompleted;
	public static event Action OnOfferCountDownStarted;
	
	public string GetOfferDynamoDbName()
	{
		return OfferDynamoDBName;
	}

	public string GetOfferType()
	{
		return OfferPurchaseType;
	}

	public string GetOfferTitle()
	{
		return OfferTitle;
	}

	public void ResetPopupShowCount()
	{
		CurrentOfferShowCount = 0;
	}
	
	public void UpdatePopupShowCount()
	{
		CurrentOfferShowCount = CurrentOfferShowCount + 1;
	}
	
	/// <summary>
	/// Reaching the limit, for example the fifth purchase with the default of 5, asks
	/// DataBaseManager to reset offer data; the counter itself is not reset here.
	/// </summary>
	public void UpdateOfferPurchaseCount()
	{
		CurrentPurchaseCount = CurrentPurchaseCount + 1;

		if(CurrentPurchaseCount >= MaxOfferPurchaseCount)
		{
			Singleton<DataBaseManager>.Instance.ResetOfferData();
		}
	}

	public void CallOfferCompletedEvent()
	{
		Singleton<OfferController>.Instance.isOfferAvailable = false;

		if(OnOfferCompleted != null)
		{
			OnOfferCompleted ();
		}
	}

	public void CallOfferStartedEvent()
	{
		Singleton<OfferController>.Instance.isOfferAvailable = true;
		
		if(OnOfferStarted != null)
		{
			OnOfferStarted ();
		}
	}

	public void CallOfferCountDownCompletedEvent()
	{
		Singleton<OfferController>.Instance.isOfferCountDownStarted = false;
		
		if(OnOfferCountDownCompleted != null)
		{
			OnOfferCountDownCompleted ();
		}
	}

	public void CallOfferCountDownStartedEvent()
	{
		Singleton<OfferController>.Instance.isOfferCountDownStarted = true;
		
		if(OnOfferCountDownStarted != null)
		{
			OnOfferCountDownStarted ();
		}
	}

	/// <summary>
	/// Schedules a notification only while the countdown runs and more than 15 seconds remain.
	/// NotificationController may move the delivery later to avoid night hours, and the message
	/// text comes from LocaleManager.
	/// </summary>
	public void SetOfferNotification(double time)
	{	
		if(isOfferCountDownStarted && (time > 15))
			Singleton<NotificationController>.Instance.setNotification((float)time,"Gummy Paradise", Singleton<LocaleManager>.Instance.GetTextFromID("txtSaleNotification1"), "OFFER", "1", "OFFER");
			
	}
	
}
