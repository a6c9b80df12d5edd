/*
 * Two routines that fetch profile data from the server. For each friend, a table query pages
 * through that friend's profiles by calling itself again. When the last page arrives, it copies
 * the best profile's level and unique id into FacebookManager's list of playing friends and adds
 * one to the shared totalFetchedFriendsCounter. The web routine posts the player's uid, applies
 * the gold and gem fields of the JSON answer, and can then chain into the level fetch.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Amazon.DynamoDBv2.Model;
using Facebook.MiniJSON;
using UnityEngine;

public partial class DataBaseManager : Singleton<DataBaseManager>
{
    /// <summary>
    /// One friend's query of GetFriendsLastUnlockedLevels: the profiles stored under the friend's
    /// Facebook id (FB_Id-index), paged through LastEvaluatedKey. The furthest profile gives the
    /// friend's last unlocked level and unique id; once every friend has answered,
    /// OnFriendsLastUnlockedLevelFetched is raised. FBGetFriendsLastUnlockedLevelsHelper does the same
    /// through the web server.
    /// </summary>
    void GetFriendsLastUnlockedLevelsHelper(QueryRequest request, Dictionary<string, AttributeValue> lastKeyEvaluated, string fb_id, int totalFriends, List<FriendsAllData> lstFriendProfileData = null)
    {
        // The first call passes null; later page calls pass the same list, so profiles from every
        // page of one friend build up in one place.
        if (lstFriendProfileData == null)
            lstFriendProfileData = new List<FriendsAllData>();

        // The same request object is reused for every page, so its fields are set again on each
        // call before it is sent.
        request.TableName = UserProfileTableName;
        request.IndexName = "FB_Id-index";

        Dictionary<string, AttributeValue> expressionAttributeValues = new Dictionary<string, AttributeValue>();
        expressionAttributeValues.Add(":v_id", new AttributeValue { S = fb_id });

        request.KeyConditionExpression = "FB_Id = :v_id";
        request.ExpressionAttributeValues = expressionAttributeValues;
        // Reads the index in descending sort-key order; the profiles are sorted again after the
        // last page anyway.
        request.ScanIndexForward = false;
        // Null on the first call starts at the top of the index; each later page starts where the
        // previous one stopped.
        request.ExclusiveStartKey = lastKeyEvaluated;
        request.ReturnConsumedCapacity = "TOTAL";

        _client.QueryAsync(request, (result) => {
            if(result.Exception == null) {
                foreach(var item in result.Response.Items) {
                    FriendsAllData profileData = new FriendsAllData();
                    profileData.FB_Id = fb_id;
                    foreach(KeyValuePair<string, AttributeValue> keyValuePair in item) {
                        if(keyValuePair.Key == "Unique_Id") {
                            profileData.Unique_Id = keyValuePair.Value.S;
                        } else if(keyValuePair.Key == "LastUnlockedLevel") {
                            profileData.LastUnlockedLevel = keyValuePair.Value.N.TryParseInt(0);
                        } else if(keyValuePair.Key == "Gold") {
                            profileData.Gold = keyValuePair.Value.N.TryParseInt(0);
                        }
                    }
                    lstFriendProfileData.Add(profileData);
                }

                lastKeyEvaluated = result.Response.LastEvaluatedKey;
                if(lastKeyEvaluated != null && lastKeyEvaluated.Count > 0) {
                    // Returns before the counter below is touched, so a friend is counted once,
                    // after its final page, not once per page.
                    GetFriendsLastUnlockedLevelsHelper(request, result.Response.LastEvaluatedKey, fb_id, totalFriends, lstFriendProfileData);
                    return;
                }

                // The furthest profile comes first and gold breaks ties: profiles at level 40 with
                // 100 gold and at level 40 with 300 gold leave the 300-gold one at index 0.
                lstFriendProfileData = lstFriendProfileData.OrderByDescending(f => f.LastUnlockedLevel).ThenByDescending(f => f.Gold).ToList();
                if(lstFriendProfileData.Count > 0) {
                    // A fetched friend missing from lstPlayingFriendsData is skipped here but
                    // still counted below.
                    int index = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.FindIndex(f => f.id == fb_id);
                    if(index > -1) {
                        Singleton<FacebookManager>.Instance.lstPlayingFriendsData[index].LastUnlockedLevel = lstFriendProfileData[0].LastUnlockedLevel;
                        Singleton<FacebookManager>.Instance.lstPlayingFriendsData[index].uniqueId = lstFriendProfileData[0].Unique_Id;
                    }
                }
            } else {
                // Failures are only logged for users who are not of the Live type.
                if(Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live)
                    Debug.Log("GetFriendsLastUnlockedLevelsHelper Exception: " + result.Exception.Message);
            }

            // A friend whose query failed still counts, so the event is raised once all have
            // answered.
            totalFetchedFriendsCounter++;
            // The equality test raises the event once, on the answer that brings the count to
            // totalFriends.
            if(totalFetchedFriendsCounter == totalFriends && OnFriendsLastUnlockedLevelFetched != null) {
                OnFriendsLastUnlockedLevelFetched();
            }
        }, null);
    }

    /// <summary>
    /// Web-server counterpart of the profile fetch: reads the profile stored for uniqueId (the
    /// fields FBInsertUserProfileData writes) and takes over its gold and gems; with getLevelData it
    /// then reads the profile's levels (FBGetUserLevelDataHelper), which are compared with the local
    /// ones.
    /// </summary>
    private IEnumerator FBGetUserProfileDataHelper(string uniqueId, bool getLevelData)
    {
        string addURL = FBDatabaseURL + "userprofile.php";

        var form = new WWWForm();
        form.AddField("uid", uniqueId);

        WWW www = new WWW(addURL, form);
        yield return www;
        if (www.error == null)
        {
            var data = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (data != null && data.ContainsKey("data"))
            {
                var userDataList = (List<object>)data["data"];
                // The answer is a "data" list of objects, each field name mapping to a dictionary
                // whose values are parsed as integers and applied by that field name; if a field's
                // dictionary has several values, the last one applied stands.
                foreach (Dictionary<string, object> userData in userDataList)
                {
                    foreach (var item in userData)
                    {
                        var properties = (Dictionary<string, object>)item.Value;
                        foreach (var item2 in properties)
                        {
                            int value = item2.Value.ToString().TryParseInt();
                            switch (item.Key)
                            {
                                case "Gold":
                                    // The server value goes straight in, with no comparison
                                    // against the device balance, unlike the larger-of-two merge
                                    // used for the table profile.
                                    UserProfile.ResetCurrency(value); break;
                                case "FreeGold":
                                    UserProfile.ResetFreeGold(value); break;
                                case "PurchasedGold":
                                    UserProfile.ResetPurchasedGold(value); break;
                                case "SpentGold":
                                    UserProfile.ResetSpentGold(value); break;
                                case "Gems":
                                    UserProfile.ResetGems(value); break;
                                case "FreeGems":
                                    UserProfile.ResetFreeGems(value); break;
                                case "PurchasedGems":
                                    UserProfile.ResetPurchasedGems(value); break;
                                case "SpentGems":
                                    UserProfile.ResetSpentGems(value); break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            Debug.Log("GetUserProfile: " + www.error);
        }

        // The level fetch also runs when the profile request failed, since this check sits outside
        // the error branch.
        if (getLevelData)
        {
            // Yielding on the started coroutine keeps this coroutine alive until the level data
            // has been fetched and compared.
            yield return StartCoroutine(FBGetUserLevelDataHelper(uniqueId));
        }
    }
}
