/*
 * Sends custom and purchase events to Amazon Mobile Analytics using Cognito credentials. Awake
 * picks the identity pool and app ID by build type and turns logging off in debug builds, so Start
 * only creates the analytics manager in release builds. Focus changes pause and resume the
 * session, and both logging methods skip users whose IpAddressManager type is Live.
 */
using UnityEngine;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using Amazon.CognitoIdentity;

public class AmazonAnalyticsManager : Singleton<AmazonAnalyticsManager>
{
    private MobileAnalyticsManager analyticsManager;
    private CognitoAWSCredentials _credentials;
    public string IdentityPoolId = "YOUR_DEBUG_IDENTITY_POOL_ID";
    public string appId = "YOUR_RELEASE_APP_ID";
    [HideInInspector]
    private bool EnableLogging = true;

    void Awake()
    {
        if (Debug.isDebugBuild)
        {
            IdentityPoolId = "YOUR_DEBUG_IDENTITY_POOL_ID";
            appId = "YOUR_DEBUG_APP_ID";
            // With logging off, Start creates no manager and every later call in this class does
            // nothing.
            EnableLogging = false;
        }
        else
        {
            IdentityPoolId = "YOUR_RELEASE_IDENTITY_POOL_ID";
            appId = "YOUR_RELEASE_APP_ID";
        }
    }

    // Use this for initialization
    void Start()
    {
        if (EnableLogging == true)
        {
            _credentials = new CognitoAWSCredentials(IdentityPoolId, Amazon.RegionEndpoint.USEast1);
            analyticsManager = MobileAnalyticsManager.GetOrCreateInstance(_credentials, Amazon.RegionEndpoint.USEast1, appId);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        // Null until Start has run in a release build.
        if (analyticsManager != null)
        {
            if (EnableLogging == true)
            {
                if (focus)
                {
                    analyticsManager.ResumeSession();
                }
                else
                {
                    analyticsManager.PauseSession();
                }
            }
        }
    }

    public void LogeventForAmazon(string Eventname, string Parameter, string ParameterValue)
    {
        // Live users are never logged, whatever the build.
        if (IpAddressManager.Instance.gameUserType == IpAddressManager.GameUser.Live)
        { return; }
        if (EnableLogging == true)
        {
            CustomEvent myCustomEvent = new CustomEvent(Eventname);
            // The event carries exactly one attribute, named by Parameter.
            myCustomEvent.AddAttribute(Parameter, ParameterValue);
            if (analyticsManager != null)
            {
                analyticsManager.RecordEvent(myCustomEvent);
            }
        }
    }

    public void MonetizeEvent(SkuData skudata, string orderId)
    {
        if (IpAddressManager.Instance.gameUserType == IpAddressManager.GameUser.Live)
        { return; }
        if (EnableLogging == true)
        {
            MonetizationEvent myMonEvent = new MonetizationEvent();
            // Each call records a single unit of the purchased SKU.
            myMonEvent.Quantity = 1d;
            float itemPrice = 0.99f;
            // TryParse writes its out value even when it fails, so the 0.99 start value is always
            // replaced: "4.99" records 4.99 and an unparsable string records 0.
            float.TryParse(skudata.baseprice, out itemPrice);
            myMonEvent.ItemPrice = (double)itemPrice;
            myMonEvent.ProductId = skudata.sku;
            myMonEvent.ItemPriceFormatted = skudata.price;
            myMonEvent.Store = "Google"; /*"Google"·"Amazon"·"ITunes"·"Facebook"·"Windows"·"BlackBerry"·"Google Play"·"Amazon Appstore"·"Apple AppStore"·"Facebook Payment"·"Windows Store"·"Blackberry World"*/
            myMonEvent.TransactionId = orderId;
            myMonEvent.Currency = skudata.currencycode;
            analyticsManager.RecordEvent(myMonEvent);
        }
    }
}
