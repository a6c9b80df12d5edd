/*
 * Runs paged DynamoDB queries through the shared _client and turns the returned items into the
 * game's profile, level and friend-score lists. Each public entry builds a fresh QueryRequest and
 * passes it to a private helper. The helper sets the key condition, sends the request with
 * QueryAsync and, from inside the callback, calls itself with the response's LastEvaluatedKey
 * until a page comes back without one. Items are parsed attribute by attribute into data objects
 * and merged into lists held on this manager and on the FacebookManager singleton, so those lists
 * are state shared across calls. Only after the last page do the helpers take their follow-up
 * step, such as loading a profile, raising an event or starting a level comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using UnityEngine;

public partial class DataBaseManager : Singleton<DataBaseManager> {

    /// <summary>
    /// Queries one friend's saved rows for one level and counts that friend as done once the last
    /// page arrives. The shared fetchedFriendsScoreCounter, which is not reset here, decides when
    /// the whole batch is complete. Example: with totalLevelFriends 3, the third friend to finish
    /// raises OnFriendsLevelScoreCompleted(true) and records levelNo in lstFetchedLevelNo.
    /// </summary>
    void GetUserFriendsLevelsScoreHelper(QueryRequest request, Dictionary<string, AttributeValue> lastKeyEvaluated, string fb_id, int levelNo, int totalLevelFriends) {
        // LevelNo is sent as a DynamoDB number attribute, which the SDK carries as a string in the
        // N field.
        string _v_lvlno = levelNo.ToString();
        request.TableName = UserLevelTableName;

        string expression = null;
        Dictionary<string, AttributeValue> expressionAttributeValues = new Dictionary<string, AttributeValue>();

        // DynamoDB only allows key attributes in a key condition, so Unique_Id and LevelNo are
        // both keys of the level table, and this matches on both.
        expression = "Unique_Id = :v_id" + " AND LevelNo = :v_levelno";
        expressionAttributeValues.Add(":v_id", new AttributeValue { S = fb_id });
        expressionAttributeValues.Add(":v_levelno", new AttributeValue { N = _v_lvlno });

        request.KeyConditionExpression = expression;
        request.ExpressionAttributeValues = expressionAttributeValues;
        // Results come back in descending sort-key order. ExclusiveStartKey is null on the first
        // page and the previous page's LastEvaluatedKey afterwards. Consumed capacity is requested
        // but never read by the callback.
        request.ScanIndexForward = false;
        request.ExclusiveStartKey = lastKeyEvaluated;
        request.ReturnConsumedCapacity = "TOTAL";

        // The callback runs after the request completes, and everything that follows the send,
        // including fetching the next page, happens inside it.
        _client.QueryAsync(request, (result) => {
            // Check for errors.
            if(result.Exception == null) {
                // Cycle through results
                foreach(var item in result.Response.Items) {
                    FillFriendsLevelsData(item);
                }

                // In a paged query, LastEvaluatedKey determines the next Key to be retrieved, until it is null (all items retrieved)
                lastKeyEvaluated = result.Response.LastEvaluatedKey;
                // A null or empty LastEvaluatedKey marks the final page. Otherwise the same
                // request object is reused for the next page, and the recursive call sets its
                // properties again.
                if(lastKeyEvaluated != null && lastKeyEvaluated.Count > 0) {
                    GetUserFriendsLevelsScoreHelper(request, result.Response.LastEvaluatedKey, fb_id, levelNo, totalLevelFriends);
                } else {
                    // Incremented only after a friend's last page, so one friend counts once
                    // however many pages it took. A failed query only logs and leaves the counter
                    // unchanged.
                    fetchedFriendsScoreCounter++;
                    if(fetchedFriendsScoreCounter == totalLevelFriends) {
                        if(OnFriendsLevelScoreCompleted != null)
                            OnFriendsLevelScoreCompleted(true);
                        // The level number is added after the event handlers have run.
                        Singleton<FacebookManager>.Instance.lstFetchedLevelNo.Add(levelNo);
                    }
                }
            } else {
                // Errors are logged only when the user type is not Live; nothing else happens on
                // failure.
                if(Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live)
                    Debug.Log("GetUserFriendsLevelsScoreHelper Exception: " + result.Exception.Message);
            }
        }, null);

    }

    /// <summary>
    /// Builds one FriendsLevelData from a DynamoDB item and merges it into
    /// FacebookManager.lstFriendsLevelData. Attributes other than the four listed are ignored, and
    /// missing ones leave the object's defaults in place.
    /// </summary>
    public void FillFriendsLevelsData(Dictionary<string, AttributeValue> attributeList) {
        FriendsLevelData friendData = new FriendsLevelData();

        foreach(KeyValuePair<string, AttributeValue> keyValuePair in attributeList) {
            string attributeName = keyValuePair.Key;
            AttributeValue value = keyValuePair.Value;

            switch(attributeName) {
                case "Unique_Id":
                friendData.Unique_Id = value.S;
                break;
                case "FB_Id":
                friendData.FB_Id = value.S;
                break;
                case "LevelNo":
                // Numeric attributes arrive as strings in N and are converted with the TryParseInt
                // extension, passing 0.
                friendData.LevelNo = value.N.TryParseInt(0);
                break;
                case "LevelScore":
                friendData.LevelScore = value.N.TryParseInt(0);
                break;
            }

        }

        // Rows with a score of zero or less are dropped and never reach the list.
        if(friendData.LevelScore > 0) {
            // Entries are matched on Unique_Id plus LevelNo, so this path keeps at most one entry
            // per friend per level. When an entry already exists, only a higher score replaces it:
            // stored 1200 and incoming 1500 becomes 1500, while incoming 900 leaves 1200.
            int index = Singleton<FacebookManager>.Instance.lstFriendsLevelData.FindIndex(f => f.Unique_Id == friendData.Unique_Id && f.LevelNo == friendData.LevelNo);
            if(index > -1) {
                if(Singleton<FacebookManager>.Instance.lstFriendsLevelData[index].LevelScore < friendData.LevelScore) {
                    Singleton<FacebookManager>.Instance.lstFriendsLevelData[index].LevelScore = friendData.LevelScore;
                }
            } else {
                // A new entry needs the friend to be in lstPlayingFriendsData, whose id field
                // becomes the first constructor argument. A row whose Unique_Id matches no playing
                // friend is discarded.
                PlayingFriendsData data = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.Find(f => f.uniqueId == friendData.Unique_Id);
                if(data != null) {
                    Singleton<FacebookManager>.Instance.lstFriendsLevelData.Add(new FriendsLevelData(data.id, friendData.LevelNo, friendData.LevelScore, friendData.Unique_Id));
                }
            }

        }
    }

    /// <summary>
    /// When AWSSync is on and the internet check passes, counts launches in the
    /// FirstTimeLaunchAfterInstalled preference (0 becomes 1 on the first call) and starts the
    /// advertising-id lookup. Otherwise neither happens.
    /// </summary>
    public void CheckIfUserWithAdIdExist(string AdId) {
        if(Constants.AWSSync && UserProfile.instance.isInternetAvailable()) {
            int level = PlayerPrefs.GetInt("FirstTimeLaunchAfterInstalled", 0);
            level += 1;
            PlayerPrefs.SetInt("FirstTimeLaunchAfterInstalled", level);
            CheckIfUserWithAdIdExistHelper(new QueryRequest(), null, AdId);
        }
    }

    /// <summary>
    /// Looks up profiles by advertising id through the AdvertisingId-index secondary index and,
    /// after the last page, picks the most advanced profile to load. EnableCommonSync(true, 15) is
    /// called again for every page because each page re-enters this method.
    /// </summary>
    void CheckIfUserWithAdIdExistHelper(QueryRequest request, Dictionary<string, AttributeValue> lastkeyEvaluated, string AdId) {
        EnableCommonSync(true, 15);
        request.TableName = UserProfileTableName;
        request.IndexName = "AdvertisingId-index";

        string expression = null;
        Dictionary<string, AttributeValue> expressionAttributeValues = new Dictionary<string, AttributeValue>();

        expression = "AdvertisingId = :v_id";
        expressionAttributeValues.Add(":v_id", new AttributeValue { S = AdId });

        request.KeyConditionExpression = expression;
        request.ExpressionAttributeValues = expressionAttributeValues;
        request.ScanIndexForward = false;
        request.ExclusiveStartKey = lastkeyEvaluated;
        request.ReturnConsumedCapacity = "TOTAL";

        _client.QueryAsync(request, (result) => {
            // Check for errors.
            if(result.Exception == null) {
                // Cycle through results
                foreach(var item in result.Response.Items) {
                    // Only Unique_Id, LastUnlockedLevel, Gold and FB_Id are copied; other
                    // attributes are skipped.
                    UsersProfileData profileData = new UsersProfileData();

                    foreach(KeyValuePair<string, AttributeValue> keyValuePair in item) {
                        if(keyValuePair.Key == "Unique_Id") {
                            profileData.Unique_Id = keyValuePair.Value.S;
                        } else if(keyValuePair.Key == "LastUnlockedLevel") {
                            profileData.LastUnlockedLevel = keyValuePair.Value.N.TryParseInt(0);
                        } else if(keyValuePair.Key == "Gold") {
                            profileData.Gold = keyValuePair.Value.N.TryParseInt(0);
                        } else if(keyValuePair.Key == "FB_Id") {
                            profileData.FB_Id = keyValuePair.Value.S;
                        }
                    }

                    // ProfileDatalist is a field, so profiles from earlier pages stay in it until
                    // the final clear.
                    ProfileDatalist.Add(profileData);
                }

                // Sorted after each page so that the first element has the highest
                // LastUnlockedLevel, with Gold breaking ties. Example: (40, 100), (40, 300), (12,
                // 900) orders as (40, 300), (40, 100), (12, 900).
                ProfileDatalist = ProfileDatalist.OrderByDescending(f => f.LastUnlockedLevel).ThenByDescending(f => f.Gold).ToList();

                // In a paged query, LastEvaluatedKey determines the next Key to be retrieved, until it is null (all items retrieved)
                lastkeyEvaluated = result.Response.LastEvaluatedKey;
                if(lastkeyEvaluated != null && lastkeyEvaluated.Count > 0) {
                    CheckIfUserWithAdIdExistHelper(request, result.Response.LastEvaluatedKey, AdId);
                } else {
                    // The empty test reads the item count of the final page only, not the
                    // accumulated list. With no items, GetUserProfileData receives null.
                    if(result.Response.Items.Count == 0) {
                        GetUserProfileData(null);
                    } else {
                        // The top profile is loaded only if its FB_Id equals
                        // FacebookManager.DefaultId; any other top profile also leads to
                        // GetUserProfileData(null).
                        if(ProfileDatalist[0].FB_Id == Singleton<FacebookManager>.Instance.DefaultId) {
                            GetUserProfileData(ProfileDatalist[0].Unique_Id);
                        } else {
                            GetUserProfileData(null);
                        }
                    }
                    // Clearing after the last page leaves the list empty for the next lookup.
                    ProfileDatalist.Clear();
                }
            } else {
                if(Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live)
                    Debug.Log("GetUserAdId retrived Exception: " + result.Exception.Message);
            }
        }, null);
    }

    /// <summary>
    /// Raised with true when the FB_Id lookup finds that the signed-in id differs from a previous
    /// non-default one. Because it is static, handlers subscribe on the class.
    /// </summary>
    public static event Action<bool> OnUserChanged;

    /// <summary>
    /// Starts the FB_Id lookup with a fresh request, guarded the same way as the advertising-id
    /// check. MeId is the id being signed in with and previousFacebookId the one in use before; the
    /// final step compares both against DefaultId.
    /// </summary>
    public void CheckIfUserProfileExist(string MeId, string previousFacebookId) {
        if(Constants.AWSSync && UserProfile.instance.isInternetAvailable()) {
            CheckIfUserProfileExistHelper(new QueryRequest(), null, MeId, previousFacebookId);
        }
    }

    /// <summary>
    /// Pages through profiles whose FB_Id equals MeId via FB_Id-index and collects them in
    /// lstProfileData, sorted like the advertising-id lookup. After the last page it handles one of
    /// three cases: a first link from the default id, a switch to a different account, or a repeat
    /// login to the same one.
    /// </summary>
    void CheckIfUserProfileExistHelper(QueryRequest request, Dictionary<string, AttributeValue> lastKeyEvaluated, string MeId, string previousFacebookId) {

        EnableCommonSync(true, 15);
        request.TableName = UserProfileTableName;
        request.IndexName = "FB_Id-index";

        string expression = null;
        Dictionary<string, AttributeValue> expressionAttributeValues = new Dictionary<string, AttributeValue>();

        expression = "FB_Id = :v_id";
        expressionAttributeValues.Add(":v_id", new AttributeValue { S = MeId });

        request.KeyConditionExpression = expression;
        request.ExpressionAttributeValues = expressionAttributeValues;
        request.ScanIndexForward = false;
        request.ExclusiveStartKey = lastKeyEvaluated;
        request.ReturnConsumedCapacity = "TOTAL";




        _client.QueryAsync(request, (result) => {
            // Check for errors.
            if(result.Exception == null) {
                // Cycle through results
                foreach(var item in result.Response.Items) {
                    // FB_Id is not copied here, since every matched row already has FB_Id equal to
                    // MeId.
                    UsersProfileData profileData = new UsersProfileData();

                    foreach(KeyValuePair<string, AttributeValue> keyValuePair in item) {
                        if(keyValuePair.Key == "Unique_Id") {
                            profileData.Unique_Id = keyValuePair.Value.S;
                        } else if(keyValuePair.Key == "LastUnlockedLevel") {
                            profileData.LastUnlockedLevel = keyValuePair.Value.N.TryParseInt(0);
                        } else if(keyValuePair.Key == "Gold") {
                            profileData.Gold = keyValuePair.Value.N.TryParseInt(0);
                        }
                    }

                    lstProfileData.Add(profileData);
                }

                lstProfileData = lstProfileData.OrderByDescending(f => f.LastUnlockedLevel).ThenByDescending(f => f.Gold).ToList();

                // In a paged query, LastEvaluatedKey determines the next Key to be retrieved, until it is null (all items retrieved)
                lastKeyEvaluated = result.Response.LastEvaluatedKey;
                if(lastKeyEvaluated != null && lastKeyEvaluated.Count > 0) {
                    CheckIfUserProfileExistHelper(request, result.Response.LastEvaluatedKey, MeId, previousFacebookId);
                } else {
                    // No items on the final page means this FB id has no saved profile yet.
                    if(result.Response.Items.Count == 0) {
                        // Moving from the default id: on the first login (IsFirstTimeLoggedIn
                        // still 0) the player gets 15 free gems. If FBLoginScreenValue is also 1,
                        // the GoogleLoginSuccessful object is shown with a reward text of 15. The
                        // current profile is then written with UpdateUserProfileData(false, null).
                        if(previousFacebookId == Singleton<FacebookManager>.Instance.DefaultId) {
                            if(PlayerPrefs.GetInt("IsFirstTimeLoggedIn",0) == 0) {
                                UserProfile.AddGems(15, false, "Free");
                                if(PlayerPrefs.GetInt("FBLoginScreenValue", 0) == 1) {
                                    Singleton<GameServices>.Instance.GoogleLoginSuccessful.SetActive(true);
                                    Singleton<GameServices>.Instance.GoogleLoginSuccessful.GetComponent<GoogleLoginSuccessful>().RewardValue = "15";
                                }
                            }
                            
                            UpdateUserProfileData(false, null);
                            
                           
                        } else if(MeId != previousFacebookId && previousFacebookId != Singleton<FacebookManager>.Instance.DefaultId) {
                            Singleton<FacebookManager>.Instance.isUserChanged = true;
                            if(Singleton<TournamentController>.Instance != null) {
                                Singleton<TournamentController>.Instance.ResetTournamentData();
                            }
                            if(OnUserChanged != null) {
                                OnUserChanged(true);
                            }

                        }
                        // This reads the FacebookManager flag, not the branch taken above, so a
                        // flag already true before this callback also takes the reset path. The
                        // reset clears the lists, removes the Cognito id, logs out and reloads the
                        // profile under UserProfile.uniqueId. Otherwise local levels are tagged
                        // with MeId.
                        if(Singleton<FacebookManager>.Instance.isUserChanged) {
                            ClearAllLists(string.Empty, 0);
                            RemoveCognitoId();
                            RVLogout();
                            GetUserProfileData(UserProfile.uniqueId);
                        } else {
                            SetLocalLevelsFbId(MeId);
                        }
                        
                        // Set after the reward check, so later calls find 1 and skip the gem
                        // grant.
                        PlayerPrefs.SetInt("IsFirstTimeLoggedIn", 1);
                        Singleton<FacebookManager>.Instance.GetOtherDataAfterVarification();


                    } else {
                        // Finding an existing profile while leaving the default id marks a default
                        // login, sets PlayerStatus to 1 and flags in-app data for update.
                        if(previousFacebookId == Singleton<FacebookManager>.Instance.DefaultId) {
                            PlayerPrefs.SetInt("IsDefaultLogin", 1);
                           PlayerPrefs.SetInt("PlayerStatus", 1);
                            shouldUpdateInAppData = true;
                        } else if(MeId != previousFacebookId && previousFacebookId != Singleton<FacebookManager>.Instance.DefaultId) {
                            Singleton<FacebookManager>.Instance.isUserChanged = true;

                            if(Singleton<TournamentController>.Instance != null) {
                                Singleton<TournamentController>.Instance.ResetTournamentData();
                            }
                            if(OnUserChanged != null) {
                                OnUserChanged(true);
                            }
                           PlayerPrefs.SetInt("PlayerStatus", 1);
                        }
                        // Both paths load the top-sorted profile (highest level, then gold); on an
                        // account change its Unique_Id and Gold are first passed to ClearAllLists.
                        // In this branch GetOtherDataAfterVarification runs before
                        // IsFirstTimeLoggedIn is set, the reverse of the order in the empty-result
                        // branch.
                        if(Singleton<FacebookManager>.Instance.isUserChanged) {
                            ClearAllLists(lstProfileData[0].Unique_Id, lstProfileData[0].Gold);
                            RVLogout();
                            GetUserProfileData(lstProfileData[0].Unique_Id);
                        } else {
                            SetLocalLevelsFbId(MeId);
                            GetUserProfileData(lstProfileData[0].Unique_Id);
                        }
                        Singleton<FacebookManager>.Instance.GetOtherDataAfterVarification();
                        PlayerPrefs.SetInt("IsFirstTimeLoggedIn", 1);
                    }
                    // Cleared only after the last page, so later pages still add to the same list.
                    lstProfileData.Clear();
                }
            } else {
                if(Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live)
                    Debug.Log("GetUserLevelsDataHelper Exception: " + result.Exception.Message);
            }
            // Runs at the end of every callback, including intermediate pages and failures.
            PlayerPrefs.SetInt("FBLoginScreenValue", 0);
        }, null);
    }

    //GetUserLevel load

    public void GetUserLevelsData(string uniqueId) {
        // Starts the full level download for uniqueId only when AWSSync is on and there is an
        // internet connection. The inner check passes whenever the outer one did.
        if(Constants.AWSSync && UserProfile.instance.isInternetAvailable()) {
            if(Singleton<FacebookManager>.Instance.isUserLoggedIn() || UserProfile.instance.isInternetAvailable()) {
                GetUserLevelsDataHelper(new QueryRequest(), null, uniqueId);
            }
        }
    }

    /// <summary>
    /// Downloads every level row for uniqueId from the level table and, once all pages are in,
    /// either compares them with local progress or ends the sync. Each row goes through
    /// FillUserServerLevelsData, which appends it to lstUserServerLevelsData.
    /// </summary>
    void GetUserLevelsDataHelper(QueryRequest request, Dictionary<string, AttributeValue> lastKeyEvaluated, string uniqueId) {

        request.TableName = UserLevelTableName;

        string expression = null;
        Dictionary<string, AttributeValue> expressionAttributeValues = new Dictionary<string, AttributeValue>();

        expression = "Unique_Id = :v_id";
        expressionAttributeValues.Add(":v_id", new AttributeValue { S = uniqueId });

        request.KeyConditionExpression = expression;
        request.ExpressionAttributeValues = expressionAttributeValues;
        request.ScanIndexForward = false;
        request.ExclusiveStartKey = lastKeyEvaluated;
        request.ReturnConsumedCapacity = "TOTAL";

        _client.QueryAsync(request, (result) => {
            // Check for errors.
            if(result.Exception == null) {
                // Cycle through results

                foreach(var item in result.Response.Items) {
                    FillUserServerLevelsData(item);
                }

                // In a paged query, LastEvaluatedKey determines the next Key to be retrieved, until it is null (all items retrieved)
                lastKeyEvaluated = result.Response.LastEvaluatedKey;
                if(lastKeyEvaluated != null && lastKeyEvaluated.Count > 0) {
                    GetUserLevelsDataHelper(request, result.Response.LastEvaluatedKey, uniqueId);
                } else {
                    // CompareServerLevels runs only when the local UserProfile.LastUnlokedLevel is
                    // above 0. With no local progress, the sync is marked complete here and
                    // isSyncInProgress and CalledFirstTime are cleared.
                    if(UserProfile.LastUnlokedLevel > 0) {
                        CompareServerLevels();
                    } else {
                      SyncCompleted();
                    isSyncInProgress = false;
                    CalledFirstTime = false;
                    }
                }
            } else {
                if(Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live)
                    Debug.Log("GetUserLevelsDataHelper Exception: " + result.Exception.Message);
                // An exception whose message contains "unmarshalling response" restarts the query
                // from its first page with the same request. Any other failure ends the sync
                // through DisableCommonSync(false).
                if(result.Exception.Message.Contains("unmarshalling response")){
                    GetUserLevelsDataHelper(request, null, uniqueId);
                }
                else { 
                    DisableCommonSync(false);
                }
            }
        }, null);
    }

    /// <summary>
    /// Turns one level item into a LevelData, appends it to lstUserServerLevelsData and merges its
    /// score into FacebookManager.lstFriendsLevelData. Attribute names not in the switch are
    /// ignored; S-typed fields take the string, and N-typed ones go through TryParseInt.
    /// </summary>
    public void FillUserServerLevelsData(Dictionary<string, AttributeValue> attributeList) {
        LevelData levelData = new LevelData();

        foreach(KeyValuePair<string, AttributeValue> keyValuePair in attributeList) {
            string attributeName = keyValuePair.Key;
            AttributeValue value = keyValuePair.Value;

            switch(attributeName) {
                case "Unique_Id":
                levelData.Unique_Id = value.S;
                break;
                case "FB_Id":
                levelData.FB_Id = value.S;
                break;
                case "LevelNo":
                levelData.LevelNo = value.N.TryParseInt(0);
                break;
                case "LevelScore":
                levelData.LevelScore = value.N.TryParseInt(0);
                break;
                case "EasyLevelRetry":
                levelData.EasyLevelRetry = value.N.TryParseInt(0);
                break;
                case "LevelStar":
                levelData.LevelStar = value.N.TryParseInt(0);
                break;
                case "LevelType":
                levelData.LevelType = value.S;
                break;
                case "RemainingMoves":
                levelData.RemainingMoves = value.N.TryParseInt(0);
                break;
                case "CompTime":
                levelData.CompTime = value.S;
                break;
                case "StartTime":
                levelData.StartTime = value.S;
                break;
                case "RemainingObjectives":
                levelData.RemainingObjectives = value.S;
                break;
                case "E_AverageRemainingObj":
                levelData.E_AverageRemainingObj = value.N.TryParseInt(0);
                break;
                case "EM_AverageRemainingObj":
                levelData.EM_AverageRemainingObj = value.N.TryParseInt(0);
                break;
                case "M_AverageRemainingObj":
                levelData.M_AverageRemainingObj = value.N.TryParseInt(0);
                break;
                case "MP_AverageRemainingObj":
                levelData.MP_AverageRemainingObj = value.N.TryParseInt(0);
                break;
                case "H_AverageRemainingObj":
                levelData.H_AverageRemainingObj = value.N.TryParseInt(0);
                break;
                case "StartSession":
                levelData.StartSession = value.N.TryParseInt(0);
                break;
                case "EndSession":
                levelData.EndSession = value.N.TryParseInt(0);
                break;
                case "DiagonalStripesCreated":
                levelData.DiagonalStripesCreated = value.N.TryParseInt(0);
                break;
                case "PowerCombinationsWithRainbow":
                levelData.PowerCombinationsWithRainbow = value.N.TryParseInt(0);
                break;
                case "PowerCombinationsWithoutRainbow":
                levelData.PowerCombinationsWithoutRainbow = value.N.TryParseInt(0);
                break;
                case "PowersCreated":
                levelData.PowersCreated = value.N.TryParseInt(0);
                break;
                case "RainbowTapCounts":
                levelData.RainbowTapCounts = value.N.TryParseInt(0);
                break;
                case "TapBlasts":
                levelData.TapBlasts = value.N.TryParseInt(0);
                break;
                case "MovesLessThanIdeal":
                levelData.MovesLessThanIdeal = value.N.TryParseInt(0);
                break;
                case "TotalSpentCoin":
                levelData.TotalSpentCoin = value.N.TryParseInt(0);
                break;
                case "TotalSpentGems":
                levelData.TotalSpentGems = value.N.TryParseInt(0);
                break;
                case "BoostPowerUsed":
                levelData.BoostPowerUsed = value.N.TryParseInt(0);
                break;
                case "InGamePowerUsed":
                levelData.InGamePowerUsed = value.N.TryParseInt(0);
                break;
                case "TotalRescueCount":
                levelData.TotalRescueCount = value.N.TryParseInt(0);
                break;
                case "TotalMultiRescueCount":
                levelData.TotalMultiRescueCount = value.N.TryParseInt(0);
                break;
                case "MaxRescueCount":
                levelData.MaxRescueCount = value.N.TryParseInt(0);
                break;
                case "HardLevelRetry":
                levelData.HardLevelRetry = value.N.TryParseInt(0);
                break;
                case "SpecialLevelRetry":
                levelData.SpecialLevelRetry = value.N.TryParseInt(0);
                break;
                case "MediumLevelRetry":
                levelData.MediumLevelRetry = value.N.TryParseInt(0);
                break;
                case "MediumPlusLevelRetry":
                levelData.MediumPlusLevelRetry = value.N.TryParseInt(0);
                break;
                case "EasyMediumLevelRetry":
                levelData.EasyMediumLevelRetry = value.N.TryParseInt(0);
                break;
                case "TotalLevelRetry":
                levelData.TotalLevelRetry = value.N.TryParseInt(0);
                break;
                case "TwoRainbowCombined":
                levelData.TwoRainbowCombined = value.N.TryParseInt(0);
                break;
                case "ObjectiveType":
                levelData.ObjectiveType = value.S;
                break;
                case "CoinRewards":
                levelData.CoinRewards = value.N.TryParseInt(0);
                break;
                case "HammerPower":
                levelData.HammerPower = value.S;
                break;
                case "SwapPower":
                levelData.SwapPower = value.S;
                break;
                case "VerticleStripe":
                levelData.VerticleStripe = value.S;
                break;
                case "HorizontalStripe":
                levelData.HorizontalStripe = value.S;
                break;
                case "RainbowPower":
                levelData.RainbowPower = value.S;
                break;
                case "BombPower":
                levelData.BombPower = value.S;
                break;
                case "OnFirePower":
                levelData.OnFirePower = value.S;
                break;
                case "MovesPlusPower":
                levelData.MovesPlusPower = value.S;
                break;
                case "LifeRefillCoins":
                levelData.LifeRefillCoins = value.N.TryParseInt(0);
                break;
                case "LevelSequence":
                levelData.LevelSequence = value.N.TryParseInt(0);
                break;
                case "TotalCoins":
                levelData.TotalCoins = value.N.TryParseInt(0);
                break;
                case "TotalGems":
                levelData.TotalGems = value.N.TryParseInt(0);
                break;
                case "UserType":
                levelData.UserType = value.S;
                break;
                case "PurchaseCount":
                levelData.PurchaseCount = value.N.TryParseInt(0);
                break;
                case "ShopOpenCount":
                levelData.ShopOpenCount = value.N.TryParseInt(0);
                break;
                case "DifficultyBy":
                levelData.DifficultyBy = value.N.TryParseInt(0);
                break;
            }
        }

        // FB_Id is overwritten with the signed-in MeId whatever the item held, so the FB_Id case
        // above has no lasting effect and the merge below keys on the current user.
        levelData.FB_Id = Singleton<FacebookManager>.Instance.MeId;
        // Every call appends, with no check for a row already in the list.
        lstUserServerLevelsData.Add(levelData);

        // Merges by FB_Id and LevelNo and keeps the higher score, as the friends path does. There
        // is no above-zero filter here, so a level with score 0 still gets an entry. New entries
        // take UserProfile.uniqueId as their unique id.
        int index = Singleton<FacebookManager>.Instance.lstFriendsLevelData.FindIndex(f => f.FB_Id == levelData.FB_Id && f.LevelNo == levelData.LevelNo);
        if(index > -1) {
            if(Singleton<FacebookManager>.Instance.lstFriendsLevelData[index].LevelScore < levelData.LevelScore) {
                Singleton<FacebookManager>.Instance.lstFriendsLevelData[index].LevelScore = levelData.LevelScore;
            }
        } else {
            Singleton<FacebookManager>.Instance.lstFriendsLevelData.Add(new FriendsLevelData(levelData.FB_Id, levelData.LevelNo, levelData.LevelScore, UserProfile.uniqueId));
        }

    }
}
