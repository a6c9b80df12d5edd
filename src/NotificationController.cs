/*
 * Schedules local notifications through an Android plugin reached by JNI, and does nothing when
 * GamePlayUI.withCreator is set. InitNotification must run before scheduling because it creates
 * the plugin class. Off Android the plugin stays null, so setNotification sends nothing. Delivery
 * times that fall at night are pushed to 7 o'clock.
 */
using UnityEngine;
using System;
using LannoLin.Controllers;

public class NotificationController : Singleton<NotificationController>
{
	AndroidJavaClass pluginNotification;
	AndroidJavaObject activityNotification;

	bool isInitOver = false;

	void Start ()
	{

	}

	public void InitNotification()
	{
		if(GamePlayUI.withCreator || isInitOver)
		{
		}
		else
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				string unityPlayerClass = "com.unity3d.player.UnityPlayerActivity";
				pluginNotification = new AndroidJavaClass("com.lannolin.androidunityplugin.LocalNotification");
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				activityNotification = jc.GetStatic<AndroidJavaObject>("currentActivity");
				pluginNotification.CallStatic("initialize", activityNotification, unityPlayerClass);
			}
			
			// Set on every platform, so later calls return at once.
			isInitOver = true;
		}
	}
	
	public void setNotification(float timeInSeconds, string title, string message, string tag, string reward, string rewardType,bool allowBadge = false)
	{
		if(GamePlayUI.withCreator)
		{
			
		}
		else
		{
			float time = setTime((int)timeInSeconds);
			if (pluginNotification != null)
				pluginNotification.CallStatic("SetLocalNotification", setTime((int)timeInSeconds), title,message,tag,reward,rewardType);
		}
	}
	
	/// <summary>
	/// Adds whole hours so the delivery moves out of the night. A target at hour 23 gets (24−23)+7
	/// = 8 hours added, and a target at hour 3 gets 4; minutes are kept.
	/// </summary>
	float setTime(int timeToRun)
	{
		DateTime time = System.DateTime.Now.AddSeconds(timeToRun);
		int currentHour = time.Hour;
		int add = 0;
		if(currentHour > 22)
		{
			add = ((24-currentHour)+7);
		}else if(currentHour < 7){
			add = (7-currentHour);
		}
		
		timeToRun = timeToRun + (3600*add);
		return timeToRun;
	}
	
	public string getRewardData()
	{
		string reward= "0";
		if(GamePlayUI.withCreator)
		{
			
		}
			
		return reward;
	}
	
	public bool checkStartedFromNotification()
	{
		if(GamePlayUI.withCreator)
		{
			return false;
		}
		
		else if (Application.platform == RuntimePlatform.Android)
		{
			// Calls the plugin created in InitNotification, so on Android that method must have
			// run first.
			bool isStarted = pluginNotification.CallStatic<bool>("onStart");
			
			return isStarted;
		}
		else
		{
			return false;
		}
	}

	public void resetNotification()
	{
		if(GamePlayUI.withCreator)
		{
		}
		else
		{
		}
	}
}
