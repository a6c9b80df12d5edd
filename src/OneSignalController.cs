/*
 * Sets up OneSignal push notifications on Start and turns incoming notification data into reward
 * entries. Push is turned off in creator mode and in debug builds, and then both setup and SetTag
 * do nothing. Received and opened notifications each rebuild purchaserewardsdata from the
 * payload's additional data. When entries exist, CalledRewardPrefab runs five seconds later and
 * shows a reward screen, but only while the main menu is on top of the UI stack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LannoLin;
using LannoLin.Controllers;

public class OneSignalController : Singleton<OneSignalController>
{
	public List<PurchaseRewards> purchaserewardsdata = new List<PurchaseRewards>();

	private RewardDetails data;

	string OneSignal_Key = string.Empty;

	[HideInInspector]
	public string Userid = "NA";

	void Start ()
	{
		if (GamePlayUI.withCreator || UnityEngine.Debug.isDebugBuild)
				Constants.isOneSignalEnable = false;

		if(Constants.isOneSignalEnable)
		{
			if (Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live) {
				OneSignal_Key = "YOUR_ONESIGNAL_APP_ID";
			}

			// Reads the id saved on an earlier run; the IdsAvailable callback stores a fresh id
			// only in PlayerPrefs, so Userid shows it from the next launch.
			Userid = PlayerPrefs.GetString("OneSignalUserId","NA");

			OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.NONE);
			OneSignal.StartInit(OneSignal_Key).HandleNotificationReceived(HandleNotificationReceived)
				.HandleNotificationOpened(HandleNotificationOpened)
					.InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification)
						.EndInit();

			OneSignal.IdsAvailable((userId, pushToken)  => {
				Debug.Log("Notification :::UserID:" + userId + " PushToken:" + pushToken);

				PlayerPrefs.SetString("OneSignalUserId",userId);
			});
			OneSignal.ClearOneSignalNotifications();
		}
	}
	private void HandleNotificationReceived (OSNotification notification)
	{
		Debug.Log("Notification :::  HandleNotificationReceived :");
		// Clearing first keeps only the latest notification's entries.
		purchaserewardsdata.Clear ();
		NotificationResult (notification);
	}
	private void HandleNotificationOpened (OSNotificationOpenedResult result)
	{
		Debug.Log("Notification :::  HandleNotificationOpened :");
		purchaserewardsdata.Clear ();
		OSNotification notification = result.notification;
		NotificationResult (notification);
	}

	private void NotificationResult (OSNotification notification)
	{
		OSNotificationPayload pay = notification.payload;
		
		Debug.Log("Notification ::: NotificationResult :: payload.body :"+pay.body);
	
		Debug.Log("Notification ::: NotificationResult :: displayType: " + notification.displayType);
		
		Dictionary<string,object> dictData = pay.additionalData;
		
		if(dictData!= null)
		{
			foreach(KeyValuePair<string, object> kvp in dictData)
			{
				Debug.Log("Notification ::: "+kvp.Key+" :: "+kvp.Value.ToString());
				
				// Each value must be an integer string; a non-numeric value makes Int32.Parse
				// throw and stops the loop.
				purchaserewardsdata.Add(new PurchaseRewards(kvp.Key,System.Int32.Parse(kvp.Value.ToString())));
			}
		
		}

		if (purchaserewardsdata.Count > 0) {
			this.Invoke ("CalledRewardPrefab", 5);
		}
	}

	void CalledRewardPrefab()
	{
		if (data != null) {
			if (Singleton<StackManager>.Instance.PeekScreen ().name.Equals ("MainMenu")) {
				
				GameObject screen = Singleton<StackManager>.Instance.SpawnUIScreen("DailyRewardSuccess",false,true);
				screen.GetComponent<DailyBonusSuccess>().IsNotificationPopup = true;

				List<RewardDetails> rw_data = new List<RewardDetails> ();
				rw_data.Add (data);

				screen.GetComponent<DailyBonusSuccess>().rewards = rw_data;
			}
		}
	}

	public void SetTag(string key,string value)
	{
		if(Constants.isOneSignalEnable)
		{
			OneSignal.SendTag(key,value);
		}
	}


	
}
