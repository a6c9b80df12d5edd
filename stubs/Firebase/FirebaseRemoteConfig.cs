// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): there is no server here, so a
// fetch ends failed and nothing is ever activated. The config holds only defaults, and the code
// sets none, so it has no keys and a value read from it is empty.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending,
    }

    public enum FetchFailureReason
    {
        Throttled,
        Error,
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; }
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
    }

    public class ConfigValue
    {
        readonly string text;

        internal ConfigValue(string text)
        {
            this.text = text;
        }

        public string StringValue { get { return text; } }

        public long LongValue
        {
            get
            {
                long value;
                return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
        }

        public double DoubleValue
        {
            get
            {
                double value;
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
        }

        public bool BooleanValue
        {
            get
            {
                bool value;
                return bool.TryParse(text, out value) ? value : text == "1";
            }
        }

        public IEnumerable<byte> ByteArrayValue { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public static class FirebaseRemoteConfig
    {
        static ConfigInfo info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        static FirebaseRemoteConfig()
        {
            EngineLoop.Resetting += () => info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };
        }

        public static ConfigInfo Info { get { return info; } }

        public static IEnumerable<string> Keys { get { return new string[0]; } }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            ConfigInfo fetchInfo = info;
            return Task.Run(() =>
            {
                fetchInfo.LastFetchStatus = LastFetchStatus.Failure;
                fetchInfo.LastFetchFailureReason = FetchFailureReason.Error;
            });
        }

        /// <summary>No fetch succeeds, so there is never anything to activate.</summary>
        public static bool ActivateFetched()
        {
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            return new ConfigValue(string.Empty);
        }
    }
}
