// Stand-in for Stan's Assets Google Analytics plug-in (SA.Analytics.Google): the settings keep
// the tracking profiles the code adds, and hits go to the log instead of to Google Analytics.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Analytics.Google
{
    public class Profile
    {
        public string Name;
        public string TrackingID;
    }

    public class GA_Settings
    {
        static GA_Settings instance;

        static GA_Settings()
        {
            EngineLoop.Resetting += () => instance = null;
        }

        public static GA_Settings Instance
        {
            get
            {
                if (instance == null)
                    instance = new GA_Settings();
                return instance;
            }
        }

        public List<Profile> accounts = new List<Profile>();

        public void AddProfile(Profile profile)
        {
            accounts.Add(profile);
        }

        /// <summary>The game sets the tracking id itself (Manager.SetTrackingId), so the choice is not kept.</summary>
        public void SetProfileIndexForPlatfrom(RuntimePlatform platform, int index, bool isTestingMode)
        {
        }
    }

    public class Client
    {
        internal string TrackingId;

        public void SendScreenHit(string screenName)
        {
            Send("screen " + screenName);
        }

        public void SendEventHit(string category, string action, string label, int value, bool nonInteraction)
        {
            // nonInteraction here, and shipping and tax below, are left out of the log line;
            // Google Analytics would receive them with the hit.
            Send("event " + category + "/" + action + "/" + label + " value=" + value);
        }

        public void SendTransactionHit(string id, string affiliation, string currencyCode, float revenue, float shipping, float tax)
        {
            Send("transaction " + id + " " + affiliation + " " + revenue + " " + currencyCode);
        }

        public void SendItemHit(string transactionId, string name, string sku, float price, int quantity, string category, string currencyCode)
        {
            Send("item " + transactionId + " " + name + " " + sku + " " + price + " x" + quantity + " " + category + " " + currencyCode);
        }

        void Send(string hit)
        {
            Debug.Log("Google Analytics (" + TrackingId + "): " + hit);
        }
    }

    public static class Manager
    {
        public static readonly Client Client = new Client();

        static Manager()
        {
            // After a reset, hits log with an empty tracking id until SetTrackingId runs again.
            EngineLoop.Resetting += () => Client.TrackingId = null;
        }

        public static void SetTrackingId(string trackingId)
        {
            Client.TrackingId = trackingId;
        }
    }
}
