// Stand-in for the Facebook SDK for Unity (Facebook.Unity): there is no Facebook here. FB.Init
// calls back initialised, nobody is ever logged in, a login, share or app request answers
// cancelled, a graph call answers an error, and app events go to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    /// <summary>
    /// The SDK's HttpMethod also has POST; this stub has only GET and DELETE.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        DELETE,
    }

    /// <summary>
    /// The SDK's IResult also has Error, Cancelled and ResultDictionary; here only RawResult
    /// exists, so the outcome shows only in its JSON text.
    /// </summary>
    public interface IResult
    {
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IAccessTokenRefreshResult : IResult { }

    public interface IGraphResult : IResult { }

    public interface IShareResult : IResult { }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
    }

    /// <summary>One answer for every kind of call: no request id, no recipients, no app link.</summary>
    class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppLinkResult
    {
        public string RawResult { get; private set; }
        public string RequestID { get { return null; } }
        public IEnumerable<string> To { get { return null; } }
        public string Url { get { return null; } }
        public string TargetUrl { get { return null; } }
        public string Ref { get { return null; } }

        public Result(string rawResult)
        {
            RawResult = rawResult;
        }

        public static readonly Result Cancelled = new Result("{\"cancelled\":true}");
        public static readonly Result NotLoggedIn = new Result("{\"error\":{\"message\":\"No user is logged in.\"}}");
        public static readonly Result NoAppLink = new Result("{}");
    }

    public class AccessToken
    {
        /// <summary>Nobody logs in, so there is never a token.</summary>
        public static AccessToken CurrentAccessToken { get { return null; } }

        public IEnumerable<string> Permissions { get; private set; }

        AccessToken() { }
    }

    public static class FB
    {
        static FB()
        {
            // EngineLoop.Resetting puts IsInitialized back to false, which the SDK has no
            // counterpart for, so Init must run again after a reset.
            EngineLoop.Resetting += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        /// <summary>
        /// In the SDK this reports an app activation to Facebook; here it does nothing, not even a
        /// log line.
        /// </summary>
        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
                callback(Result.Cancelled);
        }

        public static void LogOut()
        {
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (callback != null)
                callback(Result.NotLoggedIn);
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            if (callback != null)
                callback(Result.Cancelled);
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture,
            string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            if (callback != null)
                callback(Result.Cancelled);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("Facebook app event: " + logEvent + " " + valueToSum + Describe(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("Facebook purchase event: " + logPurchase + " " + currency + Describe(parameters));
        }

        static string Describe(Dictionary<string, object> parameters)
        {
            string text = string.Empty;
            if (parameters != null)
                foreach (KeyValuePair<string, object> p in parameters)
                    text += " " + p.Key + "=" + p.Value;
            return text;
        }

        public static class Mobile
        {
            /// <summary>The app was not opened from a link, so the answer holds no link.</summary>
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                if (callback != null)
                    callback(Result.NoAppLink);
            }
        }
    }
}
