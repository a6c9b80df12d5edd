using Amazon;
using Amazon.CognitoIdentity;
using UnityEngine;

/// <summary>
/// The bridge the web build of the game used for what the page did for it: keeping values in the
/// browser's storage and making a Cognito identity. Here the values already sit in PlayerPrefs
/// (every caller sets them just before), so storing writes PlayerPrefs to disk; the identity comes
/// from the Cognito credentials and goes back to DataBaseManager.WebCallBack_Result as the page's
/// answer did.
/// </summary>
public class WebCallBack : MonoBehaviour
{
    public static WebCallBack instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void Set_StoreData(string key, string value)
    {
        PlayerPrefs.Save();
    }

    public void Create_CognitoIdentity()
    {
        CognitoAWSCredentials credentials = new CognitoAWSCredentials("YOUR_WEB_IDENTITY_POOL_ID", RegionEndpoint.USEast1);
        credentials.GetIdentityIdAsync(delegate (AmazonCognitoIdentityResult<string> result)
        {
            if (result.Exception == null)
            {
                DataBaseManager.Instance.WebCallBack_Result(result.Response);
            }
            else
            {
                Debug.Log("Create_CognitoIdentity Exception: " + result.Exception.Message);
            }
        });
    }
}
