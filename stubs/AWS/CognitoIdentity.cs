// Stand-in for Amazon Cognito identity credentials (Amazon.CognitoIdentity): a local anonymous
// identity id per identity pool, made once ("<region>:<guid>", Cognito's shape) and stored in
// PlayerPrefs, as the SDK caches it, until Clear.
using System;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon.CognitoIdentity
{
    public class AmazonCognitoIdentityResult<T>
    {
        public T Response { get; private set; }
        public Exception Exception { get; private set; }

        internal AmazonCognitoIdentityResult(T response, Exception exception)
        {
            Response = response;
            Exception = exception;
        }
    }

    public delegate void AmazonCognitoIdentityCallback<T>(AmazonCognitoIdentityResult<T> result);

    public class CognitoAWSCredentials : AWSCredentials
    {
        readonly string identityPoolId;
        readonly RegionEndpoint region;

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            this.identityPoolId = identityPoolId;
            this.region = region;
        }

        string CacheKey
        {
            get { return "CognitoIdentity:" + identityPoolId; }
        }

        /// <summary>The stored id, or null when none has been made yet.</summary>
        public string GetCachedIdentityId()
        {
            string id = PlayerPrefs.GetString(CacheKey, string.Empty);
            return id.Length > 0 ? id : null;
        }

        /// <summary>Calls back at once with the stored id, making and storing one first if needed.</summary>
        public void GetIdentityIdAsync(AmazonCognitoIdentityCallback<string> callback)
        {
            string id = GetCachedIdentityId();
            if (id == null)
            {
                id = region.SystemName + ":" + Guid.NewGuid().ToString("D");
                PlayerPrefs.SetString(CacheKey, id);
                PlayerPrefs.Save();
            }
            callback(new AmazonCognitoIdentityResult<string>(id, null));
        }

        /// <summary>Forgets the stored id, so the next request makes a new identity.</summary>
        public void Clear()
        {
            PlayerPrefs.DeleteKey(CacheKey);
            PlayerPrefs.Save();
        }
    }
}
