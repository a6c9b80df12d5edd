/*
 * Holds the ad state for a singleton: placement and ad-type enums, a shown-count per placement,
 * and limit values that callers can update. Init clears the global ad-enable flag when
 * GamePlayUI.withCreator is set. CheckIfAdsToBeServed, IsAdAvailable, ShowInterstitial and
 * ShowRewardedVideo all return false here. ShowRewardedVideo stores its placement in
 * lastAdPlacement, and UpdateAdShownCount reads that field to choose which counter to raise.
 * ResetAdsSessionCount zeroes the counters, and static events let listeners subscribe to video
 * completion or failure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SupersonicAds : Singleton<SupersonicAds>

{

    #region Globals

    /// <summary>
    /// Values start at 1, so the default value 0 matches no member; lastAdPlacement holds 0 until
    /// ShowRewardedVideo sets it.
    /// </summary>
    public enum AdPlacement
    {
        Rescue = 1,
        LifeScreen = 2,
        Power = 3,
        Other = 4
    }

    public enum AdType
    {
        Banner = 1,
        Video = 2
    }

    public static string uniqueUserId = string.Empty;

    public static string appKey = "YOUR_SUPERSONIC_APP_KEY"; //To Prod Ad Key


    [HideInInspector]
    public bool doShowAds;

    [HideInInspector]
    public bool IsAdvertEnabledFromServer;

    /// <summary>
    /// Per-session counters, raised by UpdateAdShownCount and zeroed by ResetAdsSessionCount.
    /// </summary>
    private int powerAdShownCount;
    private int lifeAdShownCount;
    private int rescueAdShownCount;

    private int MaxLifeAdsInSession = 1;
    private int MaxBoostAdsInSession = 3;
    private int MaxRescueAdsInSession = 1;
    private int MinSessionCount = 4;
    private int MinLastUnlockedLevel = 11;
    private int MaxGemsCount = 25;

    private AdPlacement lastAdPlacement;
    #endregion

    void Start()
    { 
    }

    void ShowLog(string msg)
    {
        if (Debug.isDebugBuild)
        {
        }
    }

    public void Init()
    {
        // This runs before the enable check, so with a creator present the flag is cleared and the
        // block below is skipped.
        if (GamePlayUI.withCreator)
        {
            Constants.isSupersonicAdsEnable = false;
        }
        if (Constants.isSupersonicAdsEnable)
        {
        }
    }

    public void ResetAdsSessionCount()
    {
        lifeAdShownCount = 0;
        powerAdShownCount = 0;
        rescueAdShownCount = 0;
    }

    /// <summary>
    /// Overwrites the threshold with no range check, so zero or negative values are stored as
    /// given.
    /// </summary>
    public void UpdateAdSessionCount(int updatedCount)
    {
        MinSessionCount = updatedCount;
    }

    public void UpdateAdLastUnlockedLevel(int updatedCount)
    {
        MinLastUnlockedLevel = updatedCount;
    }

    public void UpdateAdGemsCount(int updatedCount)
    {
        MaxGemsCount = updatedCount;
    }

    /// <summary>
    /// Both branches set doShowAds to false, so the result is false whether or not ads are enabled.
    /// </summary>
    public bool CheckIfAdsToBeServed()
    {
        if (Constants.isSupersonicAdsEnable)
        {
            doShowAds = false;
        }
        else
        {
            doShowAds = false;
        }

        return doShowAds;
    }

    public bool IsAdAvailable(AdPlacement adFrom, AdType type = AdType.Video)
    {
        if (Constants.isSupersonicAdsEnable && CheckIfAdsToBeServed())
        {
        }
        return false;
    }

    /// <summary>
    /// Other, and the unset value 0, match no case, so no counter changes for them.
    /// </summary>
    private void UpdateAdShownCount()
    {
        switch (lastAdPlacement)
        {
            case global::SupersonicAds.AdPlacement.LifeScreen:
                lifeAdShownCount++;
                break;

            case global::SupersonicAds.AdPlacement.Rescue:
                rescueAdShownCount++;
                break;

            case global::SupersonicAds.AdPlacement.Power:
                powerAdShownCount++;
                break;
        }
    }

    public static event Action OnAdVideoCompleted;
    public static event Action OnAdVideoFailed;
    #region UNITY_METHODS

    void OnEnable()
    {
        

    }

    void OnDisable()
    {
       
    }

    void OnApplicationPause(bool isPaused)
    {
        
    }

    #endregion

    #region APP DRIVEN ADS

    public bool ShowInterstitial(string placement = "")
    {
        return false;
    }

    #endregion

    #region VIDEO ADS

    /// <summary>
    /// Records the placement before returning, so a later UpdateAdShownCount knows which counter to
    /// raise.
    /// </summary>
    public bool ShowRewardedVideo(AdPlacement placement = AdPlacement.Other)
    {
        lastAdPlacement = placement;
        return false;
    }

    #endregion
}
