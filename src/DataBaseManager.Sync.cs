using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Amazon.DynamoDBv2.Model;
using UnityEngine;

/// <summary>
/// The profile's sync with the game server: the player's profile row, level rows, purchases,
/// server-side settings and event records, read and written through Context (rows by key) and the
/// table queries of the other pieces. Answers come back through callbacks and the static events the
/// screens listen to.
/// </summary>
public partial class DataBaseManager : Singleton<DataBaseManager>
{
	public enum RequestStatus
	{
		Success, Exception
	}

	/// <summary>
	/// Where a screen's gold or gems request stands; a late answer after Cancelled is ignored.
	/// </summary>
	public enum RequestStages
	{
		NotDefined, Sending, Updating, Successful, Exception, Cancelled
	}

	public enum UserCustomLoginResponse
	{
		RequestSuccessfullyDone, WrongPassword, ConnectionError
	}

	public enum AdResponse
	{
		Completed, Failed
	}

	public static event Action<bool> OnUserGoldDetailFetched;
	public static event Action<bool> OnFriendsLevelScoreCompleted;
	public static event Action<UserCustomLoginResponse> OnUserLoginCompleted;
	public static event Action<UserCustomLoginResponse> OnUserPasswordChanged;
	public static event Action<bool> OnEmailSent;
	public static event Action<string, string> OnEpisodeXMLDownloaded;

	[HideInInspector]
	public bool allowTouch = true;

	[HideInInspector]
	public int numberOfImagesToDownload;

	/// <summary>
	/// True once the server's settings have been asked for and answered (whether or not it had
	/// any).
	/// </summary>
	[HideInInspector]
	public bool ConstantsFetched;

	// Days of the daily bonus sequence (DayManager_DailyBonus wraps after 15).
	const int DailyRewardDays = 15;

	#region Profile

	/// <summary>
	/// Full sync: the player's profile row is read (or made, for a new player), balances and
	/// episode progress are merged, then the level rows are read and compared with the device's.
	/// Listeners of OnUserGoldDetailFetched hear the end of it. Callers check sync and connection
	/// first.
	/// </summary>
	public void GetUserProfileData(string uniqueId)
	{
		isSyncInProgress = true;
		if (string.IsNullOrEmpty(uniqueId))
		{
			FetchUserCognitoId(status =>
			{
				if (status == RequestStatus.Success)
				{
					UpdateUserProfileData(false, obj => GetUserLevelsDataHelper(new QueryRequest(), null, UserProfile.uniqueId));
				}
				else
				{
					SyncFailed();
				}
			});
			return;
		}
		Context.LoadAsync<UsersProfileData>(uniqueId, result =>
		{
			if (result.Exception != null)
			{
				Debug.Log("GetUserProfileData Exception: " + result.Exception.Message);
				SyncFailed();
				return;
			}
			UserProfile.uniqueId = uniqueId;
			PlayerPrefs.SetString("UserUniqueId", uniqueId);
			if (result.Result != null)
			{
				ApplyServerProfile(result.Result);
			}
			GetUserPurchaseHistory(uniqueId);
			// The merged profile goes back at once, so the server holds what the device holds (and
			// its own furthest level).
			UpdateUserProfileData(false, obj => GetUserLevelsDataHelper(new QueryRequest(), null, uniqueId));
		});
	}

	public IEnumerator GetProfileWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		GetUserProfileData(UserProfile.uniqueId);
	}

	/// <summary>
	/// Balances take the larger of device and server (the device syncs every spend at once, so a
	/// smaller device value only means coins got elsewhere); episode rewards are merged by
	/// UserProfile. The server's furthest level is kept for the profile sent back, which goes before
	/// the level rows that bring it to the device are merged.
	/// </summary>
	void ApplyServerProfile(UsersProfileData profile)
	{
		serverLastUnlockedLevel = profile.LastUnlockedLevel;
		UserProfile.ResetCurrency(Math.Max(UserProfile.CurrencyBalance, profile.Gold), false);
		UserProfile.ResetFreeGold(Math.Max(UserProfile.GetFreeGold(), profile.FreeGold), false);
		UserProfile.ResetPurchasedGold(Math.Max(UserProfile.GetPurchasedGold(), profile.PurchasedGold), false);
		UserProfile.ResetSpentGold(Math.Max(UserProfile.GetSpentGold(), profile.SpentGold), false);
		UserProfile.ResetGems(Math.Max(UserProfile.GemsBalance, profile.Gems), false);
		UserProfile.ResetFreeGems(Math.Max(UserProfile.GetFreeGems(), profile.FreeGems), false);
		UserProfile.ResetPurchasedGems(Math.Max(UserProfile.GetPurchasedGems(), profile.PurchasedGems), false);
		UserProfile.ResetSpentGems(Math.Max(UserProfile.GetSpentGems(), profile.SpentGems), false);
		UserProfile.instance.CommitUserDataXML();

		if (profile.EpisodeRewardStatus != "NA" || UserProfile.instance.GetEpisodeRewardStatus() != "NA")
			UserProfile.instance.SetEpisodeRewardPrefs(profile.LastUnlockedLevel, profile.EpisodeRewardStatus, UserProfile.instance.GetEpisodeRewardStatus());
		if (profile.EpisodeStartTime != "NA")
			UserProfile.instance.SetEpisodeStartTimePrefs(profile.LastUnlockedLevel, profile.EpisodeStartTime);
		if (UserProfile.UserEmailId == "NA")
			UserProfile.UserEmailId = profile.EmailId;
		UserOfferId = profile.OfferId;
	}

	int serverLastUnlockedLevel;

	UsersProfileData BuildUserProfile()
	{
		return new UsersProfileData
		{
			Unique_Id = UserProfile.uniqueId,
			FB_Id = Singleton<FacebookManager>.Instance.MeId,
			AdvertisingId = string.IsNullOrEmpty(AdvertIdController.Instance.AdvertisingId) ? "NA" : AdvertIdController.Instance.AdvertisingId,
			LastUnlockedLevel = Math.Max(UserProfile.LastUnlokedLevel, serverLastUnlockedLevel),
			Gold = UserProfile.CurrencyBalance,
			FreeGold = UserProfile.GetFreeGold(),
			PurchasedGold = UserProfile.GetPurchasedGold(),
			SpentGold = UserProfile.GetSpentGold(),
			Gems = UserProfile.GemsBalance,
			FreeGems = UserProfile.GetFreeGems(),
			PurchasedGems = UserProfile.GetPurchasedGems(),
			SpentGems = UserProfile.GetSpentGems(),
			UserType = UserProfile.instance.PayingUserType,
			FirstPlayingDay = UserProfile.firstPlayingDay.ToString("yyyy-MM-dd HH':'mm':'ss"),
			LastPlayedDate = Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss"),
			UserName = UserProfile.UserName,
			EmailId = UserProfile.UserEmailId,
			TotalInAppCount = UserProfile.GetTotalInAppCount(),
			ShopOpenCount = UserProfile.GetShopOpenCount(),
			EpisodeRewardStatus = UserProfile.instance.GetEpisodeRewardStatus(),
			EpisodeStartTime = UserProfile.instance.GetEpisodeStartTime(),
			OfferId = UserOfferId,
			Version = UserProfile.instance.AppVersion,
			PlatForm = UserProfile.instance.PlatForm
		};
	}

	/// <summary>
	/// Writes the player's profile row. With shouldUpdateRequest the request is counted for the
	/// sync overlay, which is closed when the answer comes.
	/// </summary>
	public void UpdateUserProfileData(bool shouldUpdateRequest, Action<RequestStatus> callback = null, bool isLevelUnlocked = false)
	{
		if (string.IsNullOrEmpty(UserProfile.uniqueId))
		{
			if (callback != null) callback(RequestStatus.Exception);
			return;
		}
		if (shouldUpdateRequest) IncreaseRequestCounter();
		Context.SaveAsync(BuildUserProfile(), result =>
		{
			if (shouldUpdateRequest)
			{
				DecreaseRequestCounter();
				DisableCommonSync(false);
			}
			if (result.Exception != null)
				Debug.Log("UpdateUserProfileData Exception: " + result.Exception.Message);
			if (callback != null)
				callback(result.Exception == null ? RequestStatus.Success : RequestStatus.Exception);
		});
	}

	/// <summary>
	/// Sends the balances after a purchase or spend.
	/// </summary>
	public void UpdateUserProfileGolds(bool shouldUpdateRequest, Action<RequestStatus> callback)
	{
		UpdateUserProfileData(shouldUpdateRequest, callback);
	}

	/// <summary>
	/// Reads the balances from the server before a spend; OnUserGoldDetailFetched tells whether
	/// they came.
	/// </summary>
	public void GetUserGold()
	{
		Context.LoadAsync<UsersProfileData>(UserProfile.uniqueId, result =>
		{
			if (result.Exception == null && result.Result != null)
			{
				ApplyServerProfile(result.Result);
			}
			if (OnUserGoldDetailFetched != null)
			{
				OnUserGoldDetailFetched(result.Exception == null);
			}
		});
	}

	public void GetUserGems()
	{
		GetUserGold();
	}

	void SyncCompleted()
	{
		isSyncBefore = true;
		isSyncInProgress = false;
		if (OnUserGoldDetailFetched != null)
		{
			OnUserGoldDetailFetched(true);
		}
	}

	void SyncFailed()
	{
		isSyncInProgress = false;
		if (OnUserGoldDetailFetched != null)
		{
			OnUserGoldDetailFetched(false);
		}
	}

	#endregion

	#region Levels

	/// <summary>
	/// Writes one level's row for the player.
	/// </summary>
	public void UpdateUserLevelData(LevelData levelData)
	{
		if (!Constants.AWSSync || string.IsNullOrEmpty(UserProfile.uniqueId))
			return;
		levelData.Unique_Id = UserProfile.uniqueId;
		Context.SaveAsync(levelData, result =>
		{
			if (result.Exception != null)
				Debug.Log("UpdateUserLevelData Exception: " + result.Exception.Message);
		});
	}

	/// <summary>
	/// Merges the level rows read from the server (lstUserServerLevelsData) into the device's
	/// levels: a level the device lacks, or where the server's score is higher, is taken over
	/// (UpdateLevelData keeps the best stars, score and moves); a level the server lacks or holds
	/// with a lower score is sent up. The last unlocked level is then the highest level held.
	/// </summary>
	void CompareServerLevels()
	{
		foreach (LevelData serverLevel in lstUserServerLevelsData)
		{
			LevelData localLevel = UserProfile.instance.GetLevelData(serverLevel.LevelNo);
			if (localLevel == null || serverLevel.LevelScore > localLevel.LevelScore)
			{
				serverLevel.EpisodeNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber(serverLevel.LevelNo);
				UserProfile.instance.UpdateLevelData(serverLevel, false);
			}
		}
		foreach (LevelData localLevel in UserProfile.LevelDetails)
		{
			LevelData serverLevel = lstUserServerLevelsData.Find(o => o.LevelNo == localLevel.LevelNo);
			if (serverLevel == null || serverLevel.LevelScore < localLevel.LevelScore)
			{
				UpdateUserLevelData(localLevel);
			}
		}
		lstUserServerLevelsData.Clear();
		lstUserLocalLevelsData = UserProfile.LevelDetails;

		int maxLevel = UserProfile.LevelDetails.Max(o => o.LevelNo);
		UserProfile.SetLastUnlokedLevel(maxLevel >= UserProfile.TotalLevels ? UserProfile.TotalLevels : maxLevel);
		UserProfile.instance.SaveAllXML(UserProfile.XmlToSave.LevelXml);
		SyncCompleted();
		CalledFirstTime = false;
	}

	/// <summary>
	/// The server's averages for a level and the player's type, replacing the defaults
	/// LevelAverageRetryController starts with.
	/// </summary>
	public void GetLevelAvgData(int levelNo)
	{
		string userType = UserProfile.instance.currentUserType.ToString();
		Context.LoadAsync<AllLevelsAverageData>(levelNo, userType, result =>
		{
			if (result.Exception != null || result.Result == null)
				return;
			List<AllLevelsAverageData> averages = Singleton<LevelAverageRetryController>.Instance.lstLevelsAverageData;
			int index = averages.FindIndex(o => o.LevelNo == levelNo && o.UserType == userType);
			result.Result.isFetchedFromServer = 1;
			if (index > -1) averages[index] = result.Result;
			else averages.Add(result.Result);
		});
	}

	/// <summary>
	/// Sends the cage-mode day's result (one row per player).
	/// </summary>
	public void InsertCageModeLevelData(string startingDate)
	{
		CageModeLevelData data = UserProfile.instance.GetCageModeLeveldata(startingDate);
		if (data == null)
			return;
		data.Unique_Id = UserProfile.uniqueId;
		Context.SaveAsync(data, result =>
		{
			if (result.Exception != null)
				Debug.Log("InsertCageModeLevelData Exception: " + result.Exception.Message);
		});
	}

	public void InsertEpisodeCompletedData(EpisodeRewardData rewardData)
	{
		rewardData.Unique_Id = UserProfile.uniqueId;
		Context.SaveAsync(rewardData, result =>
		{
			if (result.Exception != null)
				Debug.Log("InsertEpisodeCompletedData Exception: " + result.Exception.Message);
		});
	}

	#endregion

	#region Purchases and offers

	/// <summary>
	/// The player's purchases on the server: their kinds feed the offer choice, and purchases the
	/// device does not know (made on another device) are added to PurchaseDetails.xml.
	/// </summary>
	void GetUserPurchaseHistory(string uniqueId)
	{
		QueryRequest request = new QueryRequest
		{
			TableName = UserPurchaseTableName,
			KeyConditionExpression = "Unique_Id = :v_id",
			ExpressionAttributeValues = new Dictionary<string, AttributeValue> { { ":v_id", new AttributeValue { S = uniqueId } } }
		};
		_client.QueryAsync(request, (result) =>
		{
			if (result.Exception != null)
				return;
			lstUserIAPHistory.Clear();
			lstUserInAppTypes.Clear();
			foreach (var item in result.Response.Items)
			{
				UserPurchaseDetails purchase = new UserPurchaseDetails { Unique_Id = uniqueId };
				if (item.ContainsKey("Order_Id")) purchase.Order_Id = item["Order_Id"].S;
				if (item.ContainsKey("sku")) purchase.sku = item["sku"].S;
				if (item.ContainsKey("price")) purchase.price = item["price"].S;
				if (item.ContainsKey("InAppType")) purchase.InAppType = item["InAppType"].S;
				if (item.ContainsKey("PurchaseDate")) purchase.PurchaseDate = item["PurchaseDate"].S;
				if (item.ContainsKey("LastUnlockedLevel")) purchase.LastUnlockedLevel = item["LastUnlockedLevel"].N.TryParseInt(0);
				lstUserIAPHistory.Add(purchase);
				lstUserInAppTypes.Add(purchase.InAppType);
				if (UserProfile.PurchaseDetails.FindIndex(o => o.Order_Id == purchase.Order_Id) == -1)
				{
					UserProfile.instance.AddOldPurchaseDeteilsInXML(purchase);
				}
			}
			if (shouldUpdateInAppData)
			{
				shouldUpdateInAppData = false;
				UpdateUserPurchaseData(null);
			}
			if (lstUserInAppTypes.Count > 0)
			{
				UserProfile.instance.CheckForOffer();
			}
		}, null);
	}

	/// <summary>
	/// Sends the purchase just made (the last one recorded).
	/// </summary>
	public void InsertUserPurchaseData(bool shouldUpdateRequest)
	{
		if (UserProfile.PurchaseDetails.Count == 0)
			return;
		if (shouldUpdateRequest) IncreaseRequestCounter();
		UserPurchaseDetails purchase = UserProfile.PurchaseDetails[UserProfile.PurchaseDetails.Count - 1];
		purchase.Unique_Id = UserProfile.uniqueId;
		Context.SaveAsync(purchase, result =>
		{
			if (shouldUpdateRequest)
			{
				DecreaseRequestCounter();
				DisableCommonSync(false);
			}
			if (result.Exception != null)
				Debug.Log("InsertUserPurchaseData Exception: " + result.Exception.Message);
		});
	}

	/// <summary>
	/// Sends every recorded purchase with its current state (ProcessComplete once the reward is
	/// synced).
	/// </summary>
	public void UpdateUserPurchaseData(Action<RequestStatus> callback)
	{
		List<UserPurchaseDetails> purchases = UserProfile.PurchaseDetails.ToList();
		int answered = 0;
		bool failed = false;
		if (purchases.Count == 0 && callback != null)
			callback(RequestStatus.Success);
		foreach (UserPurchaseDetails purchase in purchases)
		{
			purchase.Unique_Id = UserProfile.uniqueId;
			Context.SaveAsync(purchase, result =>
			{
				answered++;
				failed |= result.Exception != null;
				if (answered == purchases.Count && callback != null)
					callback(failed ? RequestStatus.Exception : RequestStatus.Success);
			});
		}
	}

	public void SetUserOfferId(int offerId)
	{
		UserOfferId = offerId;
		if (Constants.AWSSync) UpdateUserProfileData(false);
	}

	/// <summary>
	/// Ends the current sale: its counters go back to zero and the listeners hear it has ended.
	/// </summary>
	public void ResetOfferData()
	{
		Singleton<OfferController>.Instance.CurrentOfferShowCount = 0;
		Singleton<OfferController>.Instance.CurrentPurchaseCount = 0;
		Singleton<OfferController>.Instance.CallOfferCompletedEvent();
	}

	public void UpdateConditionalOfferData(int offerId, int totalPurchase, float discountPercentage, float highestPrice, int inAppCount, bool isPurchasedOffer, string offerType, string isOfferGiven)
	{
		RecordEvent("ConditionalOffer", offerId + ";" + totalPurchase + ";" + discountPercentage + ";" + highestPrice + ";" + inAppCount + ";" + isPurchasedOffer + ";" + offerType + ";" + isOfferGiven);
	}

	public void UpdateIndividualOfferCountdownClick()
	{
		RecordEvent("IndividualOfferCountdownClick", UserOfferId.ToString());
	}

	public void InsertStarterOfferData(string offerName, int didPurchase)
	{
		RecordEvent("StarterOffer", offerName + ";" + didPurchase);
	}

	public void InsertUserShopDetails(string screenName, float spentTime, string clickedInApp, int shopOpenCount, string shopName)
	{
		RecordEvent("ShopDetails", shopName + ";" + screenName + ";" + spentTime + ";" + clickedInApp + ";" + shopOpenCount);
	}

	#endregion

	#region Rewards, tournaments and events

	/// <summary>
	/// Reward lists come as "type_count" entries (types are GameRewardType numbers).
	/// </summary>
	public List<RewardDetails> GetRewardsList(string[] rewards)
	{
		List<RewardDetails> list = new List<RewardDetails>();
		foreach (string reward in rewards.Where(o => o.Contains("_")))
		{
			list.Add(new RewardDetails((GameRewardType)reward.Split('_')[0].TryParseInt(-1), reward.Split('_')[1].TryParseInt(1)));
		}
		return list;
	}

	/// <summary>
	/// The daily bonus rewards of each day on the server, handed to DayManager_DailyBonus once
	/// every day has answered.
	/// </summary>
	public void GetDailyRewardData()
	{
		List<Dailyrewards_sequence> days = new List<Dailyrewards_sequence>();
		int answered = 0;
		for (int day = 1; day <= DailyRewardDays; day++)
		{
			Context.LoadAsync<DailyRewardsData>(day, result =>
			{
				answered++;
				if (result.Exception == null && result.Result != null)
				{
					days.Add(new Dailyrewards_sequence(result.Result.Day, DailyRewards(result.Result)));
				}
				if (answered == DailyRewardDays)
				{
					lstDailyBonusDetails = days.OrderBy(o => o.day).ToList();
					Singleton<DayManager_DailyBonus>.Instance.SetPrefsForServerData(lstDailyBonusDetails);
				}
			});
		}
	}

	List<RewardDetails> DailyRewards(DailyRewardsData data)
	{
		List<RewardDetails> rewards = new List<RewardDetails>();
		Action<GameRewardType, int> add = (type, count) => { if (count > 0) rewards.Add(new RewardDetails(type, count)); };
		add(GameRewardType.Hammer, data.Hammer);
		add(GameRewardType.Swap, data.Swap);
		add(GameRewardType.Vertical_Stripe, data.Vertical_Stripe);
		add(GameRewardType.Horizontal_Stripe, data.Horizontal_Stripe);
		add(GameRewardType.Rainbow, data.Rainbow);
		add(GameRewardType.Bomb, data.Bomb);
		add(GameRewardType.OnFire, data.OnFire);
		add(GameRewardType.MovesPlus, data.MovesPlus);
		add(GameRewardType.Coin, data.Coin);
		add(GameRewardType.Gems, data.Gems);
		add(GameRewardType.InfiniteLife, data.InfiniteLife);
		return rewards;
	}

	/// <summary>
	/// Counts the player in the level tournament's total.
	/// </summary>
	public void UpdateLevelTournamentUserCount(int tournamentId)
	{
		Context.LoadAsync<LevelTournamentDetails>(tournamentId, result =>
		{
			if (result.Exception != null || result.Result == null)
				return;
			result.Result.TotalUsers++;
			Context.SaveAsync(result.Result, saved => { });
		});
	}

	public void UpdateLevelTournamentCompleteUser(string tournamentId, bool isWinner)
	{
		RecordEvent("LevelTournamentComplete", tournamentId + ";" + isWinner);
	}

	public void UpdateUserTournamentCount(string tournamentName)
	{
		PlayerPrefs.SetInt(tournamentName + "_Count", PlayerPrefs.GetInt(tournamentName + "_Count", 0) + 1);
		RecordEvent("TournamentStarted", tournamentName + ";" + PlayerPrefs.GetInt(tournamentName + "_Count", 0));
	}

	/// <summary>
	/// Marks the player's tournament slot as opened from its button.
	/// </summary>
	public void UpdateTournamentButtonClick()
	{
		Context.LoadAsync<TournamentSlots>(UserProfile.uniqueId, result =>
		{
			if (result.Exception != null || result.Result == null)
				return;
			result.Result.ButtonClick++;
			Context.SaveAsync(result.Result, saved => { });
		});
	}

	public void UpdateGiftButtonClick(string giftEventId)
	{
		RecordEvent("GiftButtonClick", giftEventId);
	}

	public void InsertSharingData(string screenName, string platform, bool isShared, bool isClicked = true)
	{
		RecordEvent("Sharing", screenName + ";" + platform + ";" + isShared + ";" + isClicked);
	}

	public void UpdateAdViewData(AdResponse response, AdMobController.AdPlacement placement = default(AdMobController.AdPlacement))
	{
		RecordEvent("AdView", response + ";" + placement);
	}

	public void UpdateCrossPlatformAdsStatus(string gameName)
	{
		RecordEvent("CrossPlatformAdInstalled", gameName);
	}

	/// <summary>
	/// Keeps a record of something the player did (shares, shop visits, ad views, offers) in the
	/// server's event table, one row per event.
	/// </summary>
	void RecordEvent(string eventName, string details)
	{
		if (!Constants.AWSSync || string.IsNullOrEmpty(UserProfile.uniqueId))
			return;
		ServerEventData record = new ServerEventData
		{
			Unique_Id = UserProfile.uniqueId,
			EventTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH':'mm':'ss.fffffff"),
			EventName = eventName,
			Details = details
		};
		Context.SaveAsync(record, result =>
		{
			if (result.Exception != null)
				Debug.Log("RecordEvent Exception: " + result.Exception.Message);
		});
	}

	#endregion

	#region Settings from the server

	/// <summary>
	/// Reads the game's settings row for this platform and hands each value to the code that reads
	/// it (PlayerPrefs keys, Constants, LevelAverageRetryController).
	/// </summary>
	public void GetAllConstantsValues()
	{
		Context.LoadAsync<ServerConstantsData>(UserProfile.instance.PlatForm, result =>
		{
			ServerConstantsData constants = result.Exception == null ? result.Result : null;
			if (constants != null)
			{
				PlayerPrefs.SetString("AvailableAppVersion", constants.AvailableAppVersion);
				PlayerPrefs.SetInt("UpdateAvailable", constants.AvailableAppVersion != UserProfile.instance.AppVersion ? 1 : 0);
				PlayerPrefs.SetInt("ExpertUserRetries", constants.ExpertUserRetries);
				PlayerPrefs.SetInt("GoodUserRetries", constants.GoodUserRetries);
				PlayerPrefs.SetInt("AverageUserRetries", constants.AverageUserRetries);
				PlayerPrefs.SetInt("ServerLevelSequence", constants.LevelSequence);
				Constants.LevelTournamentWithRepeatMode = constants.LevelTournamentWithRepeatMode == 1;
				Constants.LT_RepeatModeStartSeconds = constants.LT_RepeatModeStartSeconds;
				Constants.LT_EndSecondsbeforEndTime = constants.LT_EndSecondsbeforEndTime;
				Singleton<LevelAverageRetryController>.Instance.Update_LevelsCount_Tocheck_Difficulty(constants.LevelsCountToCheckDifficulty);
				Singleton<LevelAverageRetryController>.Instance.Update_Min_Powers_Used_InLast_Few_Levels(constants.MinPowersUsedInLastFewLevels);
				Singleton<LevelAverageRetryController>.Instance.Update_Min_Rescue_Used_InLast_Few_Levels(constants.MinRescueUsedInLastFewLevels);
			}
			ConstantsFetched = true;
		});
	}

	#endregion

	#region Episodes downloaded later

	/// <summary>
	/// Fetches an episode's description ("Episode-N.xml") from its bucket ("icp-episode-N-xmls").
	/// </summary>
	public void GetEpisodesTotalXML(string bucketName)
	{
		DownloadEpisodeXML(bucketName, "Episode-" + bucketName.Split('-')[2] + ".xml");
	}

	/// <summary>
	/// Fetches one file of an episode and keeps it, encrypted as XMLParser stores the game's files,
	/// in the persistent folder under its stored name, where UserProfile.CheckIfLevelExists and
	/// UpdateManager look.
	/// </summary>
	public void DownloadEpisodeXML(string bucketName, string fileName)
	{
		S3Client.GetObjectAsync(bucketName, fileName, (result) =>
		{
			if (result.Exception != null)
			{
				Debug.Log("DownloadEpisodeXML Exception: " + result.Exception.Message);
				return;
			}
			XMLParser.SaveXML(XDocument.Load(result.Response.ResponseStream), UserProfile.instance.GetEncryptedString(fileName), true, true);
			if (OnEpisodeXMLDownloaded != null)
			{
				OnEpisodeXMLDownloaded(bucketName, fileName);
			}
		});
	}

	#endregion

	#region E-mail login

	/// <summary>
	/// Signs out of the e-mail login; the game goes on as the same player.
	/// </summary>
	public void RVLogout()
	{
		UserProfile.UserEmailId = "NA";
		PlayerPrefs.DeleteKey("UserEmailId");
		if (OnUserLoginCompleted != null)
		{
			OnUserLoginCompleted(UserCustomLoginResponse.RequestSuccessfullyDone);
		}
	}

	/// <summary>
	/// Changes the e-mail login's password when the old one matches.
	/// </summary>
	public void UpdateUserPassword(string oldPassword, string newPassword)
	{
		Context.LoadAsync<UserEmailData>(UserProfile.UserEmailId, result =>
		{
			UserCustomLoginResponse response;
			if (result.Exception != null || result.Result == null)
			{
				response = UserCustomLoginResponse.ConnectionError;
			}
			else if (result.Result.Password != oldPassword)
			{
				response = UserCustomLoginResponse.WrongPassword;
			}
			else
			{
				result.Result.Password = newPassword;
				Context.SaveAsync(result.Result, saved => { });
				response = UserCustomLoginResponse.RequestSuccessfullyDone;
			}
			if (OnUserPasswordChanged != null)
			{
				OnUserPasswordChanged(response);
			}
		});
	}

	/// <summary>
	/// Asks the game's mail service to send the e-mail login's verification link.
	/// </summary>
	public IEnumerator SendVerificationLinkEmail(string emailId, bool isResend)
	{
		WWWForm form = new WWWForm();
		form.AddField("email", emailId);
		form.AddField("uid", UserProfile.uniqueId);
		form.AddField("resend", isResend ? 1 : 0);
		WWW www = new WWW(FBDatabaseURL + "sendverificationemail.php", form);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("SendVerificationLinkEmail: " + www.error);
		}
		if (OnEmailSent != null)
		{
			OnEmailSent(www.error == null);
		}
	}

	#endregion
}
