/*
 * Talks to the game's web database through Unity WWW POST requests. Each coroutine builds a
 * WWWForm, waits for the reply, and on success either parses the MiniJSON response or just
 * finishes. Read paths expect an object whose "data" key holds a list of rows, with every column
 * mapped to a nested dictionary, and they copy those values into LevelData, UsersProfileData,
 * FriendsAllData or FriendsLevelData objects. Results are merged into lists shared with
 * FacebookManager. The friend fetches count completions in shared counters, so the matching event
 * fires once the expected total is reached. On login, FBCheckIfUserExistsHelper decides whether to
 * adopt an existing server profile or start a new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook.MiniJSON;
using System.Linq;

/// <summary>
/// Data base manager.
/// </summary>
public partial class DataBaseManager : Singleton<DataBaseManager>
{
    /// <summary>
    /// Fs the GB get user level data helper.
    /// </summary>
    /// <returns>The GB get user level data helper.</returns>
    /// <param name="uniqueId">Unique identifier.</param>
    private IEnumerator FBGetUserLevelDataHelper(string uniqueId)
    {

        // Fetches every level row stored for the given unique id and merges each one into the
        // shared score lists. It then always hands over to CompareServerLevels, even when the
        // request failed or the reply had no "data" key.
        string addURL = FBDatabaseURL + "userlevel.php";

        var form = new WWWForm();
        form.AddField("uid", uniqueId);

        WWW www = new WWW(addURL, form);
        yield return www;
        if (www.error == null)
        {
            // MiniJSON returns untyped objects, so the reply is cast to a dictionary here, the
            // "data" entry to a list, and each row to a dictionary.
            var data = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (data.ContainsKey("data"))
            {
                var userDataList = (List<object>)data["data"];
                foreach (Dictionary<string, object> userData in userDataList)
                {

                    LevelData levelData = new LevelData();

                    // Each column key maps to a nested dictionary rather than a plain value. Every
                    // value inside it is written to the field named by the outer key, so if there
                    // are several inner entries, the last one enumerated is the one that stays.
                    // Keys not listed are ignored, and integer fields pass through ToString and
                    // TryParseInt.
                    foreach (var item in userData)
                    {
                        var properties = (Dictionary<string, object>)item.Value;
                        foreach (var item2 in properties)
                        {
                            switch (item.Key)
                            {
                                case "Unique_Id":
                                    levelData.Unique_Id = item2.Value.ToString(); break;
                                case "FB_Id":
                                    levelData.FB_Id = item2.Value.ToString(); break;
                                case "LevelNo":
                                    levelData.LevelNo = item2.Value.ToString().TryParseInt(); break;
                                case "LevelScore":
                                    levelData.LevelScore = item2.Value.ToString().TryParseInt(); break;
                                case "EasyLevelRetry":
                                    levelData.EasyLevelRetry = item2.Value.ToString().TryParseInt(); break;
								case "LevelStar":
									levelData.LevelStar = item2.Value.ToString().TryParseInt(); break;
                                case "LevelType":
                                    levelData.LevelType = item2.Value.ToString(); break;
                                case "RemainingMoves":
                                    levelData.RemainingMoves = item2.Value.ToString().TryParseInt(); break;
								case "CompTime":
									levelData.CompTime = item2.Value.ToString(); break;
								case "StartTime":
									levelData.StartTime = item2.Value.ToString(); break;
                                case "RemainingObjectives":
                                    levelData.RemainingObjectives = item2.Value.ToString(); break;
								case "E_AverageRemainingObj":
									levelData.E_AverageRemainingObj = item2.Value.ToString().TryParseInt(); break;
								case "EM_AverageRemainingObj":
									levelData.EM_AverageRemainingObj = item2.Value.ToString().TryParseInt(); break;
								case "M_AverageRemainingObj":
									levelData.M_AverageRemainingObj = item2.Value.ToString().TryParseInt(); break;
								case "MP_AverageRemainingObj":
									levelData.MP_AverageRemainingObj = item2.Value.ToString().TryParseInt(); break;
								case "H_AverageRemainingObj":
									levelData.H_AverageRemainingObj = item2.Value.ToString().TryParseInt(); break;
								case "StartSession":
									levelData.StartSession = item2.Value.ToString().TryParseInt(); break;
								case "EndSession":
									levelData.EndSession = item2.Value.ToString().TryParseInt(); break;
								case "TotalSpentCoin":
									levelData.TotalSpentCoin = item2.Value.ToString().TryParseInt(); break;
								case "TotalSpentGems":
									levelData.TotalSpentGems = item2.Value.ToString().TryParseInt(); break;
								case "BoostPowerUsed":
									levelData.BoostPowerUsed = item2.Value.ToString().TryParseInt(); break;
								case "InGamePowerUsed":
									levelData.InGamePowerUsed = item2.Value.ToString().TryParseInt(); break;
								case "TotalRescueCount":
									levelData.TotalRescueCount = item2.Value.ToString().TryParseInt(); break;
								case "TotalMultiRescueCount":
									levelData.TotalMultiRescueCount = item2.Value.ToString().TryParseInt(); break;
								case "MaxRescueCount":
									levelData.MaxRescueCount = item2.Value.ToString().TryParseInt(); break;
								case "HardLevelRetry":
									levelData.HardLevelRetry = item2.Value.ToString().TryParseInt(); break;
								case "SpecialLevelRetry":
									levelData.SpecialLevelRetry = item2.Value.ToString().TryParseInt(); break;
								case "MediumLevelRetry":
									levelData.MediumLevelRetry = item2.Value.ToString().TryParseInt(); break;
								case "MediumPlusLevelRetry":
									levelData.MediumPlusLevelRetry = item2.Value.ToString().TryParseInt(); break;
								case "EasyMediumLevelRetry":
									levelData.EasyMediumLevelRetry = item2.Value.ToString().TryParseInt(); break;
								case "TotalLevelRetry":
									levelData.TotalLevelRetry = item2.Value.ToString().TryParseInt(); break;
								case "TwoRainbowCombined":
									levelData.TwoRainbowCombined = item2.Value.ToString().TryParseInt(); break;
								case "ObjectiveType":
									levelData.ObjectiveType = item2.Value.ToString(); break;
								case "CoinRewards":
									levelData.CoinRewards = item2.Value.ToString().TryParseInt(); break;
								case "HammerPower":
									levelData.HammerPower = item2.Value.ToString(); break;
								case "SwapPower":
									levelData.SwapPower = item2.Value.ToString(); break;
								case "VerticleStripe":
									levelData.VerticleStripe = item2.Value.ToString(); break;
								case "HorizontalStripe":
									levelData.HorizontalStripe = item2.Value.ToString(); break;
								case "RainbowPower":
									levelData.RainbowPower = item2.Value.ToString(); break;
								case "BombPower":
									levelData.BombPower = item2.Value.ToString(); break;
								case "OnFirePower":
									levelData.OnFirePower = item2.Value.ToString(); break;
								case "MovesPlusPower":
									levelData.MovesPlusPower = item2.Value.ToString(); break;
								case "LifeRefillCoins":
									levelData.LifeRefillCoins = item2.Value.ToString().TryParseInt(); break;
								case "LevelSequence":
									levelData.LevelSequence = item2.Value.ToString().TryParseInt(); break;
								case "TotalCoins":
									levelData.TotalCoins = item2.Value.ToString().TryParseInt(); break;
								case "TotalGems":
									levelData.TotalGems = item2.Value.ToString().TryParseInt(); break;
								case "UserType":
									levelData.UserType = item2.Value.ToString(); break;
								case "PurchaseCount":
									levelData.PurchaseCount = item2.Value.ToString().TryParseInt(); break;
								case "ShopOpenCount":
									levelData.ShopOpenCount = item2.Value.ToString().TryParseInt(); break;
								case "DifficultyBy":
									levelData.DifficultyBy= item2.Value.ToString().TryParseInt(); break;
                            }
                        }
                    }

                    // Whatever FB_Id the server sent is replaced by the current MeId, so every
                    // fetched row is filed under the logged-in player.
                    levelData.FB_Id = FacebookManager.Instance.MeId;
                    // lstUserServerLevelsData collects every fetched row, including rows that also
                    // raise an existing entry in the friends list.
                    lstUserServerLevelsData.Add(levelData);

                    // A row for the same player and level keeps only the higher score. For
                    // example, an existing 1200 and a fetched 1500 leave 1500, while a fetched 900
                    // leaves 1200. New player and level pairs are appended with
                    // UserProfile.uniqueId as their unique id.
                    int index = FacebookManager.Instance.lstFriendsLevelData.FindIndex(f => f.FB_Id == levelData.FB_Id && f.LevelNo == levelData.LevelNo);
                    if (index > -1)
                    {
                        if (FacebookManager.Instance.lstFriendsLevelData[index].LevelScore < levelData.LevelScore)
                        {
                            FacebookManager.Instance.lstFriendsLevelData[index].LevelScore = levelData.LevelScore;
                        }
                    }
                    else
                    {
                        FacebookManager.Instance.lstFriendsLevelData.Add(new FriendsLevelData(levelData.FB_Id, levelData.LevelNo, levelData.LevelScore, UserProfile.uniqueId));
                    }
                }
            }
        }

        CompareServerLevels();
    }

    /// <summary>
    /// Fs the GB check if user exists helper.
    /// </summary>
    /// <returns>The GB check if user exists helper.</returns>
    /// <param name="MeId">Me identifier.</param>
    public IEnumerator FBCheckIfUserExistsHelper(string MeId, string previousFacebookId)
    {
		// Looks up which server profiles are linked to the Facebook id MeId and reconciles them
		// with the previous login id. Depending on the case it may grant a first-login bonus, flag
		// a user change or clear local data, and it decides which unique id the profile fetch
		// uses. It posts to the same endpoint as the friends' last-unlocked-level query.
		string addURL = FBDatabaseURL + "GetFriendsLastUnlockedLevels.php";

        var form = new WWWForm();
        form.AddField("fbid", MeId);

		WWW www = new WWW(addURL, form);
        yield return www;
		if (www.error == null)
		{
			// Same row layout as the level fetch: each column holds a nested dictionary whose
			// values are copied into the profile field named by the column key.
			var data = (Dictionary<string, object>)Json.Deserialize(www.text);
			if (data.ContainsKey("data"))
			{
				var userDataList = (List<object>)data["data"];
				foreach (Dictionary<string, object> userData in userDataList)
				{

					UsersProfileData profileData = new UsersProfileData();

					foreach (var item in userData)
					{
						var properties = (Dictionary<string, object>)item.Value;
						foreach (var item2 in properties)
						{
							switch (item.Key)
							{
								case "Unique_Id":
									profileData.Unique_Id = item2.Value.ToString(); break;
								case "LastUnlockedLevel":
									profileData.LastUnlockedLevel = item2.Value.ToString().TryParseInt(); break;
								case "Gold":
									profileData.Gold = item2.Value.ToString().TryParseInt(); break;
							}
						}
					}
					// Rows go into the shared lstProfileData field, which this method empties at
					// its end.
					lstProfileData.Add(profileData);
				}
			}
		}
			
        // The best linked profile comes first: highest LastUnlockedLevel, then highest Gold. For
        // example, rows (level 30, gold 100) and (level 30, gold 250) put the second row at index
        // 0, and every later use of lstProfileData[0] refers to it.
        lstProfileData = lstProfileData.OrderByDescending(f=> f.LastUnlockedLevel).ThenByDescending(f => f.Gold).ToList();
        // No server profile is linked to this Facebook id; a failed request also lands here.
        if (lstProfileData.Count == 0)
        {
            // Coming from the default id, 15 currency is granted as "Free" only while
            // IsFirstTimeLoggedIn is still 0. The flag is set to 1 further down, so a later pass
            // through this branch skips the grant.
            if(previousFacebookId == FacebookManager.Instance.DefaultId)
            {
				if (PlayerPrefs.GetInt("IsFirstTimeLoggedIn") == 0) {
					UserProfile.AddCurrency (15, false, "Free");
				}
            }
            else if(MeId != previousFacebookId && previousFacebookId != FacebookManager.Instance.DefaultId)
            {
                // A different real Facebook id than last time means another player has logged in,
                // so tournament data is reset when a TournamentController exists.
                FacebookManager.Instance.isUserChanged = true;
                // reset tournament data
                if (TournamentController.Instance != null)
                {
                    TournamentController.Instance.ResetTournamentData();
                }
            }

            // isUserChanged is set but not cleared in this method, so a true value left from
            // earlier also takes this branch.
            if (FacebookManager.Instance.isUserChanged)
            {
                // With no server profile to adopt, local lists are cleared with an empty id and
                // zero gold, the stored identity is removed, and the profile is loaded again.
                ClearAllLists(string.Empty, 0);
                RemoveCognitoId();
				GetUserProfileData(null);
            }
            else
			{
				// Same player, or a first link from the default id: local level records are tagged
				// with MeId and a new id is requested through FBCreateCognitoId.
				SetLocalLevelsFbId(MeId);
				StartCoroutine(FBCreateCognitoId());
            }
			// Every PlayerPrefs write in this file is mirrored to WebCallBack's store as the
			// string read back from PlayerPrefs, so both hold the same value.
			PlayerPrefs.SetInt("IsFirstTimeLoggedIn", 1);
			WebCallBack.instance.Set_StoreData ("IsFirstTimeLoggedIn", PlayerPrefs.GetInt ("IsFirstTimeLoggedIn").ToString());
			FacebookManager.Instance.GetOtherDataAfterVarification();
        }
        else
        {
            if (previousFacebookId == FacebookManager.Instance.DefaultId)
            {
				// Moving from the default id onto an account that already exists on the server
				// sets both IsDefaultLogin and PlayerStatus to 1; no currency is granted on this
				// path.
				PlayerPrefs.SetInt("IsDefaultLogin", 1);
				WebCallBack.instance.Set_StoreData ("IsDefaultLogin", PlayerPrefs.GetInt ("IsDefaultLogin").ToString());
				PlayerPrefs.SetInt("PlayerStatus", 1);
				WebCallBack.instance.Set_StoreData ("PlayerStatus", PlayerPrefs.GetInt ("PlayerStatus").ToString());

            }
            else if (MeId != previousFacebookId && previousFacebookId != FacebookManager.Instance.DefaultId)
            {
                FacebookManager.Instance.isUserChanged = true;

                // reset tournament data
                if (TournamentController.Instance != null)
                {
                    TournamentController.Instance.ResetTournamentData();
                }
				// PlayerStatus is set to 1 on both switching paths of this branch.
				PlayerPrefs.SetInt("PlayerStatus", 1);
				WebCallBack.instance.Set_StoreData ("PlayerStatus", PlayerPrefs.GetInt ("PlayerStatus").ToString());
            }
            if (FacebookManager.Instance.isUserChanged)
            {
                // The changed player's local data is replaced and seeded with the top profile's id
                // and gold. The profile fetch then uses UserProfile.uniqueId as it stands after
                // ClearAllLists.
                ClearAllLists(lstProfileData[0].Unique_Id, lstProfileData[0].Gold);
                StartCoroutine(FBGetUserProfileDataHelper(UserProfile.uniqueId, true));
            }
            else
            {
                // Same player: local levels are tagged with MeId, and the top profile's unique id
                // becomes the stored UserUniqueId before its full profile is fetched.
                SetLocalLevelsFbId(MeId);
                UserProfile.uniqueId = lstProfileData[0].Unique_Id;
				PlayerPrefs.SetString("UserUniqueId", UserProfile.uniqueId);
				WebCallBack.instance.Set_StoreData ("UserUniqueId", PlayerPrefs.GetString("UserUniqueId"));
				StartCoroutine(FBGetUserProfileDataHelper(lstProfileData[0].Unique_Id, true));
            }
			// In this branch GetOtherDataAfterVarification runs before the first-login flag is
			// written; in the empty branch the order is reversed.
			FacebookManager.Instance.GetOtherDataAfterVarification();
			PlayerPrefs.SetInt("IsFirstTimeLoggedIn", 1);
			WebCallBack.instance.Set_StoreData ("IsFirstTimeLoggedIn", PlayerPrefs.GetInt ("IsFirstTimeLoggedIn").ToString());
        }
        // The current id is kept for the next login's comparison, and lstProfileData is emptied so
        // the next lookup starts with no rows.
        UserProfile.previousFacebookId = MeId;
        PlayerPrefs.SetString("PreviousFacebookId", UserProfile.previousFacebookId);
		WebCallBack.instance.Set_StoreData ("PreviousFacebookId", PlayerPrefs.GetString("PreviousFacebookId"));

        lstProfileData.Clear();
    }

    /// <summary>
    /// Fs the GB create cognito identifier.
    /// </summary>
    /// <returns>The GB create cognito identifier.</returns>
    private IEnumerator FBCreateCognitoId()
    {
		// Asks WebCallBack to create the identity; the zero-second wait gives the method a yield
		// so it can run as a coroutine.
		WebCallBack.instance.Create_CognitoIdentity();
		yield return new WaitForSeconds(0);
    }

	/// <summary>
	/// Takes a result string as the player's new unique id, persists it, and starts the profile
	/// insert with isInsertedFirstTime set. A successful insert is therefore followed by a full
	/// profile fetch for this id.
	/// </summary>
	public void WebCallBack_Result(string result)
	{
		UserProfile.uniqueId = result;
		PlayerPrefs.SetString("UserUniqueId", UserProfile.uniqueId);
		WebCallBack.instance.Set_StoreData ("UserUniqueId", PlayerPrefs.GetString("UserUniqueId"));
		isInsertedFirstTime = true;
		StartCoroutine(FBInsertUserProfileData());
	}

    #region FriendsLastUnlockedLevels

    /// <summary>
    /// Fs the GB get friends last unlocked levels helper.
    /// </summary>
    /// <returns>The GB get friends last unlocked levels helper.</returns>
    /// <param name="FB_Id">F b_ identifier.</param>
    private IEnumerator FBGetFriendsLastUnlockedLevelsHelper(string FB_Id,  int totalFriends)
    {

        // Fetches the rows linked to one friend's Facebook id and copies the best row's level and
        // unique id onto the matching entry in lstPlayingFriendsData. The fetch is counted so the
        // completion event fires once all friends are done.
        List<FriendsAllData> lstFriendProfileData = new List<FriendsAllData>();

        string addURL = FBDatabaseURL + "GetFriendsLastUnlockedLevels.php";

        var form = new WWWForm();
        form.AddField("fbid", FB_Id);

        WWW www = new WWW(addURL, form);
        yield return www;
        if (www.error == null)
        {
            var data = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (data.ContainsKey("data"))
            {
                var userDataList = (List<object>)data["data"];
                foreach (Dictionary<string, object> userData in userDataList)
                {

                    FriendsAllData profileData = new FriendsAllData();

                    foreach (var item in userData)
                    {
                        var properties = (Dictionary<string, object>)item.Value;
                        foreach (var item2 in properties)
                        {
                            switch (item.Key)
                            {
                                case "FB_Id":
                                    profileData.FB_Id = item2.Value.ToString(); break;
                                case "Unique_Id":
                                    profileData.Unique_Id = item2.Value.ToString(); break;
                                case "LastUnlockedLevel":
                                    profileData.LastUnlockedLevel = item2.Value.ToString().TryParseInt(); break;
                                case "Gold":
                                    profileData.Gold = item2.Value.ToString().TryParseInt(); break;
                            }
                        }
                    }
                    lstFriendProfileData.Add(profileData);
                }
            }
        }
        // Counted whether or not the request succeeded, so a failed friend still counts toward
        // totalFriends.
        totalFetchedFriendsCounter++;
			
        // Only the top row after sorting by level, then gold, is used. Its FB_Id locates the
        // friend, and nothing is updated if no entry in lstPlayingFriendsData has that id.
        lstFriendProfileData = lstFriendProfileData.OrderByDescending(f => f.LastUnlockedLevel).ThenByDescending(f => f.Gold).ToList();
        if (lstFriendProfileData.Count > 0)
        {
            int index = FacebookManager.Instance.lstPlayingFriendsData.FindIndex(f => f.id == lstFriendProfileData[0].FB_Id);
            if (index > -1)
            {
                FacebookManager.Instance.lstPlayingFriendsData[index].LastUnlockedLevel = lstFriendProfileData[0].LastUnlockedLevel;
                FacebookManager.Instance.lstPlayingFriendsData[index].uniqueId = lstFriendProfileData[0].Unique_Id;
            }
        }

        // Invoke the friends last unlocked level fetched
        if (totalFetchedFriendsCounter == totalFriends)
        {
            // Fires only when the counter equals totalFriends exactly. For example, with 5
            // friends, whichever of the five coroutines finishes last raises the event.
            if (OnFriendsLastUnlockedLevelFetched != null)
            {
                OnFriendsLastUnlockedLevelFetched();
            }
        }
    }

    #endregion


    /// <summary>
    /// Fetches friends' scores for one level and merges them into lstFriendsLevelData, keyed by
    /// unique id and level number and keeping the higher score. When the number of finished calls
    /// reaches totalLevelFriends, the completion event fires and the level number is recorded as
    /// fetched.
    /// </summary>
    private IEnumerator FBGetUserFriendsLevelsScoreHelper(string uid, int levelno, int totalLevelFriends)
    {

        string addURL = FBDatabaseURL + "GetUserFriendsLevelsScore.php";

        var form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("levelno", levelno);

        WWW www = new WWW(addURL, form);
        yield return www;
        if (www.error == null)
        {
            var data = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (data.ContainsKey("data"))
            {
                var userDataList = (List<object>)data["data"];
                foreach (Dictionary<string, object> userData in userDataList)
                {

                    FriendsLevelData friendData = new FriendsLevelData();

                    foreach (var item in userData)
                    {
                        var properties = (Dictionary<string, object>)item.Value;
                        foreach (var item2 in properties)
                        {
                            switch (item.Key)
                            {
                                case "FB_Id":
                                    friendData.FB_Id = item2.Value.ToString(); break;
                                case "Unique_Id":
                                    friendData.Unique_Id = item2.Value.ToString(); break;
                                case "LevelNo":
                                    friendData.LevelNo = item2.Value.ToString().TryParseInt(); break;
                                case "LevelScore":
                                    friendData.LevelScore = item2.Value.ToString().TryParseInt(); break;
                            }
                        }
                    }

                    // Rows with a score of zero or less are dropped entirely.
                    if (friendData.LevelScore > 0)
                    {
                        // Matched here by Unique_Id, whereas the player's own rows in
                        // FBGetUserLevelDataHelper are matched by FB_Id.
                        int index = FacebookManager.Instance.lstFriendsLevelData.FindIndex(f => f.Unique_Id == friendData.Unique_Id && f.LevelNo == friendData.LevelNo);
                        if (index > -1)
                        {

                            if (FacebookManager.Instance.lstFriendsLevelData[index].LevelScore < friendData.LevelScore)
                            {
                                FacebookManager.Instance.lstFriendsLevelData[index].LevelScore = friendData.LevelScore;
                            }
                        }
                        else
                        {
                            // A new entry needs a playing friend with that unique id, and that
                            // friend's Facebook id is stored in place of the row's FB_Id. Rows
                            // whose unique id matches no playing friend are skipped.
                            var friendPlaying = FacebookManager.Instance.lstPlayingFriendsData.Find(f => f.uniqueId == friendData.Unique_Id);
                            if (friendPlaying != null)
                            {
                                FacebookManager.Instance.lstFriendsLevelData.Add(new FriendsLevelData(friendPlaying.id, friendData.LevelNo, friendData.LevelScore, friendData.Unique_Id));
                            }
                        }
                    }
                }
            }
        }

        // Incremented even when the request fails. The event receives true and fires before
        // levelno is added to lstFetchedLevelNo.
        fetchedFriendsScoreCounter++;
        if (fetchedFriendsScoreCounter == totalLevelFriends)
        {
            if (OnFriendsLevelScoreCompleted != null)
            {
                OnFriendsLevelScoreCompleted(true);
            }

            FacebookManager.Instance.lstFetchedLevelNo.Add(levelno);
        }
    }

	#region InsertOrUpdatePlayerData
	/// <summary>
	/// Fs the GB insert user profile data.
	/// </summary>
	/// <returns>The GB insert user profile data.</returns>
	private IEnumerator FBInsertUserProfileData(bool shouldUpdateRequest = false)
    {
        // Inserting the new Player.

        string addURL = FBDatabaseURL + "InsertUserProfileData.php";

        // Posts a snapshot of the current player's profile built from UserProfile, FacebookManager
        // and PlayerPrefs. When isInsertedFirstTime is set, a successful post is followed by a
        // profile fetch. When shouldUpdateRequest is true, success also decreases the request
        // counter and calls DisableCommonSync(false).
        var form = new WWWForm();
        form.AddField("Unique_Id", UserProfile.uniqueId);
        form.AddField("FB_Id", FacebookManager.Instance.MeId); 
        form.AddField("LastUnlockedLevel", UserProfile.LastUnlokedLevel);
        form.AddField("Gold", UserProfile.CurrencyBalance);
        form.AddField("FreeGold", UserProfile.GetFreeGold());
        form.AddField("PurchasedGold", UserProfile.GetPurchasedGold());
        form.AddField("SpentGold", UserProfile.GetSpentGold());
        form.AddField("Gems", UserProfile.GemsBalance);
        form.AddField("FreeGems", UserProfile.GetFreeGems());
        form.AddField("PurchasedGems", UserProfile.GetPurchasedGems());
        form.AddField("SpentGems", UserProfile.GetSpentGems());

		form.AddField("SellType", "NA");
        form.AddField("UserType", UserProfile.instance.PayingUserType);
		// Power counters come from PlayerPrefs, with 0 sent when a key was never written.
		form.AddField("Power1", PlayerPrefs.GetInt("TotalPower1Used", 0));
		form.AddField("Power2", PlayerPrefs.GetInt("TotalPower2Used", 0));
		form.AddField("Power3", PlayerPrefs.GetInt("TotalPower3Used", 0));
		form.AddField("Power4", PlayerPrefs.GetInt("TotalPower4Used", 0));
		form.AddField("Power7", PlayerPrefs.GetInt("TotalPower7Used", 0));
		form.AddField("Power9", PlayerPrefs.GetInt("TotalPower9Used", 0));
		form.AddField("Power11", PlayerPrefs.GetInt("TotalPower11Used", 0));
		form.AddField("Power12", PlayerPrefs.GetInt("TotalPower12Used", 0));
        // Quoting the colons makes them literal in the .NET format string; a bare ':' would become
        // the culture's time separator.
        form.AddField("FirstPlayingDay", UserProfile.firstPlayingDay.ToString("yyyy-MM-dd HH':'mm':'ss"));
        form.AddField("ShopOpenCount", UserProfile.GetShopOpenCount());
        form.AddField("UserName", FacebookManager.Instance.MeName);
        form.AddField("GAID", "NA");
        form.AddField("IDFA", "NA");
        form.AddField("PushWooshId", "NA");
        form.AddField("TotalInAppCount", UserProfile.GetTotalInAppCount());
        form.AddField("Version", UserProfile.instance.AppVersion);
        form.AddField("PlatForm", UserProfile.instance.PlatForm);
        form.AddField("EmailId", UserProfile.UserEmailId);
		// The last played date uses the server time from IpAddressManager, not the device clock.
		form.AddField("LastPlayedDate", Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss"));
        form.AddField("DeviceInfo", "Browser");
        form.AddField("LanguageCode", LocaleManager.Instance.currentLocale.ToString());
		// Rescue totals are summed over every entry in UserProfile.LevelDetails.
		form.AddField("TotalRescueCount", UserProfile.LevelDetails.Sum(f => f.TotalRescueCount));
		form.AddField("TotalMultiRescueCount", UserProfile.LevelDetails.Sum(f => f.TotalMultiRescueCount));
        form.AddField("ShowAds", 0);
        form.AddField("IsAdEnabledFromServer", 0);
		// The retry count comes from the record of the last unlocked level; 0 is sent when no such
		// record exists.
		LevelData levelData = UserProfile.instance.GetLevelData(UserProfile.LastUnlokedLevel, false);
		if (levelData != null) {
			form.AddField ("LastLevelRetry", levelData.TotalLevelRetry);
		} else {
			form.AddField ("LastLevelRetry", 0);
		}

		WWW www = new WWW(addURL, form);

		yield return www;
		if (www.error == null)
		{
			if (isInsertedFirstTime)
			{
				// Cleared before the fetch starts, so later inserts do not trigger another profile
				// fetch.
				isInsertedFirstTime = false;
				StartCoroutine(FBGetUserProfileDataHelper(UserProfile.uniqueId, true));
			}

			if (shouldUpdateRequest)
			{
				DecreaseRequestCounter();
				DataBaseManager.Instance.DisableCommonSync(false);
			}
		}
		else
		{
			// On failure only a log line is written; neither the profile fetch nor the request
			// counter decrease runs.
			Debug.Log("InsertUserProfile: " + www.error);
		}
	}

    #endregion


    #region InsertUserPurchaseData
    private IEnumerator FBInsertUserPurchaseData(UserPurchaseDetails purchaseData)
	{
		string addURL = FBDatabaseURL + "InsertUserPurchaseData.php";

		var form = new WWWForm();
		form.AddField("Unique_Id", UserProfile.uniqueId);
		form.AddField("CurrancyCode", purchaseData.CurrancyCode);
		form.AddField("Order_Id", purchaseData.Order_Id);
		form.AddField("Gold", purchaseData.PurchasedGems);
		form.AddField("InAppType", purchaseData.InAppType);
		form.AddField("Plateform", purchaseData.Plateform);
		form.AddField("PlayingDay", purchaseData.PlayingDay);
        form.AddField("ProcessComplete", purchaseData.ProcessComplete);
        form.AddField("ProcessType", purchaseData.ProcessType);
        form.AddField("PurchaseDate", purchaseData.PurchaseDate);
        form.AddField("SessionCount", purchaseData.SessionCount);
        form.AddField("ShopOpenCount", purchaseData.ShopOpenCount);
        form.AddField("Verified", 1);
        form.AddField("Amount", purchaseData.price);
        form.AddField("LastUnlockedLevel", purchaseData.LastUnlockedLevel);
        // FBLogin is 1 while a real Facebook id is in use and 0 while MeId equals DefaultId.
        int fbstatus = FacebookManager.Instance.MeId != FacebookManager.Instance.DefaultId? 1 : 0;
        form.AddField("FBLogin", fbstatus);
		LevelData levelData = UserProfile.instance.GetLevelData(UserProfile.LastUnlokedLevel, false);
		if (levelData != null) {
			form.AddField ("LevelRetry", levelData.TotalLevelRetry);
		} else {
			form.AddField ("LevelRetry", 0);
		}

        WWW www = new WWW(addURL, form);

        yield return www;
        if (www.error == null)
        {
        }
        else
        {
            Debug.Log("InsertLevelData: " + www.error);
        }
    }
    #endregion
    /// <summary>
    /// Fs the GB insert level data.
    /// </summary>
    /// <returns>The GB insert level data.</returns>
    private IEnumerator FBInsertLevelData(LevelData levelData)
	{
		// Posts one level record for the current unique id. Each field name here is also a column
		// key read back by FBGetUserLevelDataHelper, and the response is not inspected.
		string addURL = FBDatabaseURL + "InsertUserLevel.php";

		var form = new WWWForm();
		form.AddField("Unique_Id", UserProfile.uniqueId);
		form.AddField("LevelNo", levelData.LevelNo);
		form.AddField("LevelScore", levelData.LevelScore);
		form.AddField("LevelStar", levelData.LevelStar);
        form.AddField("EasyLevelRetry", levelData.EasyLevelRetry);
        form.AddField("RemainingMoves", levelData.RemainingMoves);
        form.AddField("StartTime", levelData.StartTime);
		form.AddField("CompTime", levelData.CompTime);
        form.AddField("LevelType", levelData.LevelType);
        form.AddField("RemainingObjectives", levelData.RemainingObjectives);
		form.AddField("E_AverageRemainingObj", levelData.E_AverageRemainingObj);
		form.AddField("EM_AverageRemainingObj", levelData.EM_AverageRemainingObj);
		form.AddField("M_AverageRemainingObj", levelData.M_AverageRemainingObj);
		form.AddField("MP_AverageRemainingObj", levelData.MP_AverageRemainingObj);
		form.AddField("H_AverageRemainingObj", levelData.H_AverageRemainingObj);
		form.AddField("StartSession", levelData.StartSession);
		form.AddField("EndSession", levelData.EndSession);

		WWW www = new WWW(addURL, form);

		yield return www;
		if (www.error == null)
		{
		}
	}
}
