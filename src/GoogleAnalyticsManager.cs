/*
 * Sets up Google Analytics tracking and sends screen, event, transaction and item hits, each gated
 * on the shared Constants.isGoogleAnalyticsEnable flag. EnableGoogleAnalytics has to run before
 * the send methods: it may switch the flag off, it gives GA_Settings a profile when none is
 * configured, and it hands the tracking ID stored in PlayerPrefs to the analytics Manager. The ID
 * is kept under the "GA_Settings_TrackingID" key, so later launches reuse it instead of picking a
 * new one.
 */
using UnityEngine;
using System;
using SA.Analytics.Google;

public class GoogleAnalyticsManager : Singleton<GoogleAnalyticsManager>
{
    void OnEnable()
    {
    }
    public void EnableGoogleAnalytics()
    {
        // Creator mode or a debug build turns analytics off for the whole session; nothing here
        // turns the flag back on.
        if ((GamePlayUI.withCreator || Debug.isDebugBuild))
        {
            Constants.isGoogleAnalyticsEnable = false;
        }
        // A brand-new profile is made only when no tracking ID is stored and GA_Settings has no
        // accounts.
        if (PlayerPrefs.GetString("GA_Settings_TrackingID", string.Empty) == string.Empty && GA_Settings.Instance.accounts.Count < 1)
        {
            Profile newAccount = new Profile();
            // The integer Range excludes its upper bound, so randN is 0 or 1, each about half the
            // time.
            int randN = UnityEngine.Random.Range(0, 2);
            if (Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live)
            {
                if (randN == 0)
                {
                    newAccount.TrackingID = "YOUR_TESTING_TRACKING_ID";
                    newAccount.Name = "Drag Match Testing";
                }
                else
                {
                    newAccount.TrackingID = "YOUR_TESTING_TRACKING_ID";
                    newAccount.Name = "Drag Match Testing";
                }
            }
            else
            {
                if (randN == 0)
                {
                    newAccount.TrackingID = "YOUR_LIVE_TRACKING_ID_1";
                    newAccount.Name = "Drag Match Live";
                }
                else
                {
                    newAccount.TrackingID = "YOUR_LIVE_TRACKING_ID_2";
                    newAccount.Name = "Drag Match Live";
                }
            }
            GA_Settings.Instance.AddProfile(newAccount);
            // The new profile sits at index 0 because the accounts list was empty before
            // AddProfile.
            GA_Settings.Instance.SetProfileIndexForPlatfrom(RuntimePlatform.Android, 0, false);
            // Storing the ID means the next launch takes the else-if branch and rebuilds the
            // profile from this same ID.
            PlayerPrefs.SetString("GA_Settings_TrackingID", newAccount.TrackingID);
        }
        else if(GA_Settings.Instance.accounts.Count < 1)
        {
            Profile newAccount = new Profile();
            newAccount.TrackingID = PlayerPrefs.GetString("GA_Settings_TrackingID", string.Empty);
            GA_Settings.Instance.AddProfile(newAccount);
            Debug.Log("Testing :: GASetting :: accounts.Count :: "+ GA_Settings.Instance.accounts.Count);
            GA_Settings.Instance.SetProfileIndexForPlatfrom(RuntimePlatform.Android, 0, false);
        }
        if (Constants.isGoogleAnalyticsEnable)
        {
            // The ID comes from PlayerPrefs rather than from the profile just built.
            Manager.SetTrackingId(PlayerPrefs.GetString("GA_Settings_TrackingID", string.Empty));               
        }
    }

    public void GoogleAnalyticsLogScreens(string screenName)
    {
        if (Constants.isGoogleAnalyticsEnable)
        {
            Manager.Client.SendScreenHit(screenName);
        }
    }

    public void GoogleAnalyticsLogEvents(string EventCategory, string EventAction, string EventLable, int value = 0)
    {
        if (Constants.isGoogleAnalyticsEnable)
        {
            Manager.Client.SendEventHit(EventCategory, EventAction, EventLable, value, false);
        }
    }

    public void GoogleAnalyticsLogTransaction(string transactionId, string affiliation, float revenue)
    {
        if (Constants.isGoogleAnalyticsEnable)
        {
            // The currency is fixed to USD and the two trailing amounts are sent as 0.
            Manager.Client.SendTransactionHit(transactionId, affiliation, "USD", revenue, 0, 0);
        }
    }

    public void GoogleAnalyticsLogItem(string transactionId, string productName, string productSkuLastName, string productCategory, float revenue)
    {
        if (Constants.isGoogleAnalyticsEnable)
        {
            // Sends the item with a fixed 1 and USD currency next to its revenue and category.
            Manager.Client.SendItemHit(transactionId, productName, productSkuLastName, revenue, 1, productCategory, "USD");
        }
    }
}
