// Stand-in for Amazon Mobile Analytics (Amazon.MobileAnalytics.MobileAnalyticsManager): sessions
// and recorded events go to the log instead of to AWS.
using System.Collections.Generic;
using Amazon.CognitoIdentity;
using UnityEngine;

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
    public abstract class MobileAnalyticsEvent
    {
        internal abstract string Describe();
    }

    public class CustomEvent : MobileAnalyticsEvent
    {
        readonly string eventType;
        readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

        public CustomEvent(string eventType)
        {
            this.eventType = eventType;
        }

        public void AddAttribute(string attributeName, string attributeValue)
        {
            attributes[attributeName] = attributeValue;
        }

        internal override string Describe()
        {
            string text = eventType;
            foreach (KeyValuePair<string, string> attribute in attributes)
                text += " " + attribute.Key + "=" + attribute.Value;
            return text;
        }
    }

    public class MonetizationEvent : MobileAnalyticsEvent
    {
        public string ProductId;
        public double Quantity;
        public double ItemPrice;
        public string ItemPriceFormatted;
        public string Currency;
        public string Store;
        public string TransactionId;

        internal override string Describe()
        {
            return "_monetization.purchase " + ProductId + " x" + Quantity + " " + ItemPrice + " " + Currency
                + " (" + ItemPriceFormatted + ") store=" + Store + " transaction=" + TransactionId;
        }
    }

    public class MobileAnalyticsManager
    {
        static readonly Dictionary<string, MobileAnalyticsManager> instances = new Dictionary<string, MobileAnalyticsManager>();

        readonly string appId;

        static MobileAnalyticsManager()
        {
            EngineLoop.Resetting += () => instances.Clear();
        }

        MobileAnalyticsManager(string appId)
        {
            this.appId = appId;
        }

        /// <summary>
        /// Credentials and region are ignored here, while the SDK uses them to reach AWS. The cache
        /// keyed by appId is emptied on EngineLoop.Resetting, so after a reset the next call makes
        /// a new manager and logs "session start" again.
        /// </summary>
        public static MobileAnalyticsManager GetOrCreateInstance(CognitoAWSCredentials credentials, RegionEndpoint region, string appId)
        {
            MobileAnalyticsManager manager;
            if (!instances.TryGetValue(appId, out manager))
            {
                manager = new MobileAnalyticsManager(appId);
                instances[appId] = manager;
                manager.Log("session start");
            }
            return manager;
        }

        public void PauseSession()
        {
            Log("session pause");
        }

        public void ResumeSession()
        {
            Log("session resume");
        }

        public void RecordEvent(MobileAnalyticsEvent analyticsEvent)
        {
            Log(analyticsEvent.Describe());
        }

        void Log(string text)
        {
            Debug.Log("Mobile Analytics (" + appId + "): " + text);
        }
    }
}
