/*
 * Manages the game's cloud sync layer. It lazily builds Cognito credentials and DynamoDB and S3
 * clients, picking the identity pool and region by whether the user is live or test. It also
 * drives the blocking sync overlay and the Facebook sync icons. Awake touches Client, which
 * creates the credentials and sets IdentityPoolId, and later Context and Cognito calls depend on
 * that. Network work in Start, session updates and Cognito ID lookup happens only when
 * Constants.AWSSync is set and internet is available. A shared RequestCounter decides whether the
 * common overlay may close, and Invoke and coroutine timers hide the icons again.
 */
using UnityEngine;
using System.Collections.Generic;
using LannoLin.Controllers;
using System.Xml.Serialization;
using System;
using Amazon.DynamoDBv2.Model;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2;
using Amazon.CognitoIdentity;
using System.Collections;
using Firebase.Analytics;

public partial class DataBaseManager : Singleton<DataBaseManager>
{
	#region Private Variables
	/// <summary>
	/// Count of outstanding requests, changed through IncreaseRequestCounter and
	/// DecreaseRequestCounter; DisableCommonSync closes the overlay only when it is zero or below,
	/// unless forced.
	/// </summary>
	int RequestCounter;

	[HideInInspector]
	public GameObject FacebookSync;

	[HideInInspector]
	public GameObject FacebookSyncSuccess;

	[HideInInspector]
	public GameObject FacebookSyncUnsuccess;

	[HideInInspector]
	public GameObject CommonSync;

	[HideInInspector]
	public bool isSyncBefore = false;
	/// <summary>
	/// While true, CheckDataOnSessionUpdate skips the profile fetch, and the 30-second
	/// DisableSyncIcon timeout shows the unsuccessful icon.
	/// </summary>
	bool isSyncInProgress = false;
	bool isForceUpdate = false;
	string EpisodeReward = string.Empty;
	string EpisodeTime = string.Empty;
	int userlevelupdateversion = 0;

	[HideInInspector]
	public int UserOfferId;
	string FBDatabaseURL = "https://api.example/games/game_api/";

	/// <summary>
	/// Reset to true in Start and cleared by the first DisableSyncIcon call.
	/// </summary>
	bool CalledFirstTime = true;

	List<LevelUpdateData> lstLevelUpdateData = new List<LevelUpdateData>(); //These are the levels which was used previously and were removed
	List<string> finalLevels = new List<string>(); //All the compete/final levels of any game version

	bool isFetchingOfferData = false;

	string DateForOfferTableRangeKey = string.Empty;
	bool doCheckForOffer = false;

	int totalFetchedFriendsCounter;
	int extraGoldsToAdd;
	int extraGemsToAdd;
	bool isExtraGoldAdded;
	int fetchedFriendsScoreCounter;
	bool shouldUpdateInAppData;
	static Table UserPurchaseTable;
	bool shouldUpdateEmailUniqueId;

	[HideInInspector]
	public bool CheckedForRuntimeEpisodeData;
	bool isInsertedFirstTime;
	int totalXMLToBeDownloaded;

	string UserProfileTableName = "gp_userprofile";
	string[] payingusersLevelXmls = new string[0];
	List<int> HelpLevelNo = new List<int> () { 1, 2, 4, 5, 7, 9, 13, 17, 20, 23, 28, 36 };
	List<UsersProfileData> ProfileDatalist = new List<UsersProfileData> ();
	List<UsersProfileData> lstProfileData = new List<UsersProfileData> ();

	string UserLevelTableName = "gp_leveldata";
	List<LevelData> lstUserLocalLevelsData = new List<LevelData> ();
	List<LevelData> lstUserServerLevelsData = new List<LevelData> ();

	string UserPurchaseTableName = "gp_purchasedetails";
	public List<string> lstUserInAppTypes = new List<string> ();
	List<UserPurchaseDetails> lstUserIAPHistory = new List<UserPurchaseDetails> ();

	string LevelUpdateTableName = "gp_levelupdatemanager";
	List<XmlVersionData> lstXmlVersions = new List<XmlVersionData> ();

	string UserEmailTableName = "gp_useremaildata";

	[HideInInspector]
	public string Status_RuntimeEpisode = string.Empty;

	string LevelLoadConditionsTableName = "gp_level_conditions_data";
	string ThemeSaleConditionTableName = "gp_theme_sale_conditions_data";
	string AdsTableName = "gp_ads_data";
	string adtablehashkey = "ConditionalAds";
	string IndividualOfferTableName = "gp_dynamic_offers_individuals_data";
	string AllUsersOfferTableName = "gp_dynamic_offers_all_data";
	string UserSessionTableName = "gp_session_data";
	List<SessionData> lstUserServerSessionsData = new List<SessionData> ();
	public List<Dailyrewards_sequence> lstDailyBonusDetails = new List<Dailyrewards_sequence> ();

	#endregion


	#region Common Amazon DB Keys
	// Identity Pool Id of AWS Cognito - This should be equal to Id of the Cognito pool created for this game
	[HideInInspector]
	string IdentityPoolId = string.Empty;

	//This contains credentails for creating client of DB
	AWSCredentials _credentials;
	/// <summary>
	/// Created once, on first access, which also sets IdentityPoolId, so Cognito lookups and
	/// RemoveCognitoId rely on this getter (reached through Awake) having run. Test users get the
	/// test pool in USEast1, live users the live pool in USWest2.
	/// </summary>
	AWSCredentials Credentials {
		get {
			if (_credentials == null) {
				if (Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live) {
					IdentityPoolId = "YOUR_TEST_IDENTITY_POOL_ID";
					_credentials = new Amazon.CognitoIdentity.CognitoAWSCredentials (IdentityPoolId, RegionEndpoint.USEast1);
				} else {
					IdentityPoolId = "YOUR_LIVE_IDENTITY_POOL_ID";
					_credentials = new Amazon.CognitoIdentity.CognitoAWSCredentials (IdentityPoolId, RegionEndpoint.USWest2);
				}
			}
			return _credentials;
		}
	}

	//Client for DB which will allow to communicate with DB
	IAmazonDynamoDB _client;
	/// <summary>
	/// Created once with the same live/test region split as Credentials, passing those credentials
	/// in; it assigns IdentityPoolId the same value Credentials chose.
	/// </summary>
	protected IAmazonDynamoDB Client {
		get {
			if (_client == null) {
				if (Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live) {
					IdentityPoolId = "YOUR_TEST_IDENTITY_POOL_ID";
					_client = new AmazonDynamoDBClient (Credentials, RegionEndpoint.USEast1);
				} else {
					IdentityPoolId = "YOUR_LIVE_IDENTITY_POOL_ID";
					_client = new AmazonDynamoDBClient (Credentials, RegionEndpoint.USWest2);
				}
			}
			return _client;
		}
	}

	DynamoDBContext _context;
	/// <summary>
	/// Built from the _client field, not the Client property, so _client must already be set; Awake
	/// does that at startup.
	/// </summary>
	public DynamoDBContext Context {
		get {
			if (_context == null) {
				_context = new DynamoDBContext (_client);
			}
			return _context;
		}
	}

	//Same as client, but using this S3 client object can be used
	IAmazonS3 _s3Client;
	/// <summary>
	/// Uses USWest2 regardless of user type, together with the shared Credentials.
	/// </summary>
	IAmazonS3 S3Client {
		get {
			if (_s3Client == null) {
				//XMLs are stored on S3 cloud, and this will allow to interact with those XML
				_s3Client = new AmazonS3Client (Credentials, RegionEndpoint.USWest2);
			}
			return _s3Client;
		}
	}
	#endregion

	void Awake ()
	{
		// Reading Client here builds the credentials and the DynamoDB client and sets
		// IdentityPoolId before Start or any other caller needs them.
		_client = Client;
	}

	// Use this for initialization
	void Start ()
	{
		if (Constants.AWSSync) {

            if (UserProfile.instance.isInternetAvailable()) {

				// A stored version wins; when none was saved yet, Constants.LastXMLVersion is
				// used.
				userlevelupdateversion = PlayerPrefs.GetInt ("UserLevelVersion", Constants.LastXMLVersion);
                GetAllConstantsValues();
			}
				
		}

		isSyncBefore = false;

		CalledFirstTime = true;
	
		// UI references are looked up by child name under the canvas, and only when they are not
		// already assigned in the inspector.
		if (GameUIController.Instance.UICanvas != null) {
			if (CommonSync == null) {
				CommonSync = GameUIController.Instance.UICanvas.transform.Find ("CommonSync").gameObject;
			}

			if (FacebookSync == null) {
				FacebookSync = GameUIController.Instance.UICanvas.transform.Find ("Facebook-Sync").gameObject;
			}

			if (FacebookSyncSuccess == null) {
				FacebookSyncSuccess = GameUIController.Instance.UICanvas.transform.Find ("Facebook-Sync-Successful").gameObject;
			}

			if (FacebookSyncUnsuccess == null) {
				FacebookSyncUnsuccess = GameUIController.Instance.UICanvas.transform.Find ("Facebook-Sync-Unsuccessful").gameObject;
			}
		}
			
	}

	public void FillListOnStartUp ()
	{
		// Holds the same list object as UserProfile.LevelDetails, so changes made through either
		// are seen by both.
		lstUserLocalLevelsData = UserProfile.LevelDetails;

		foreach (LevelData level in UserProfile.LevelDetails) {
            
			level.Unique_Id = UserProfile.uniqueId;
			level.FB_Id = Singleton<FacebookManager>.Instance.MeId;
			UserProfile.instance.UpdateXmlData (level);
		}

		// Adds one FriendsLevelData entry per local level for the player's own Facebook ID,
		// skipping level numbers already present for that ID, so repeated calls create no
		// duplicates.
		for (int i = 0; i < lstUserLocalLevelsData.Count; i++) {
			if (Singleton<FacebookManager>.Instance.lstFriendsLevelData.FindIndex (f => f.FB_Id == Singleton<FacebookManager>.Instance.MeId && f.LevelNo == lstUserLocalLevelsData [i].LevelNo) == -1) {
				Singleton<FacebookManager>.Instance.lstFriendsLevelData.Add (new FriendsLevelData (Singleton<FacebookManager>.Instance.MeId, lstUserLocalLevelsData [i].LevelNo, lstUserLocalLevelsData [i].LevelScore));
			}
		}
        UserProfile.instance.SaveAllXML(UserProfile.XmlToSave.LevelXml);
	}

	void SetLocalLevelsFbId ( string fbId )
	{
		foreach ( LevelData level in UserProfile.LevelDetails )
		{

			level.Unique_Id = UserProfile.uniqueId;
			level.FB_Id = fbId;
			UserProfile.instance.UpdateXmlData (level);
		}

		// Entries recorded under DefaultId are relabelled to the real fbId in place; the found
		// objects are the ones in FacebookManager's list, so nothing has to be re-added.
		List<FriendsLevelData> previousList = Singleton<FacebookManager>.Instance.lstFriendsLevelData.FindAll (f => f.FB_Id == Singleton<FacebookManager>.Instance.DefaultId);
		for (int i = 0; i < previousList.Count; i++) {
			previousList [i].FB_Id = fbId;
		}
        UserProfile.instance.SaveAllXML(UserProfile.XmlToSave.LevelXml);
    }

	/// <summary>
	/// With no arguments the unique ID becomes null, is passed to PlayerPrefs under UserUniqueId,
	/// and currency resets to 0. Purchased, free and spent gold and the power-usage counters are
	/// zeroed each time, then local user and level data are deleted.
	/// </summary>
	public void ClearAllLists (string uniqueId = null,int gold=0)
	{
		lstUserLocalLevelsData.Clear ();
		lstUserServerLevelsData.Clear ();

        UserProfile.uniqueId = uniqueId;
		PlayerPrefs.SetString ("UserUniqueId",UserProfile.uniqueId);
        UserProfile.ResetCurrency(gold,false);
		UserProfile.ResetPurchasedGold (0,false);
		UserProfile.ResetFreeGold (0,false);
		UserProfile.ResetSpentGold (0,false);
        PlayerPrefs.SetInt("TotalPower1Used", 0);
        PlayerPrefs.SetInt("TotalPower2Used", 0);
        PlayerPrefs.SetInt("TotalPower3Used", 0);
        PlayerPrefs.SetInt("TotalPower4Used", 0);
        PlayerPrefs.SetInt("TotalPower7Used", 0);
        PlayerPrefs.SetInt("TotalPower9Used", 0);
        PlayerPrefs.SetInt("TotalPower11Used", 0);
        PlayerPrefs.SetInt("TotalPower12Used", 0);

        UserProfile.instance.DeleteUserData ();
		UserProfile.instance.DeleteLevelData ();
	}

	public void IncreaseRequestCounter ()
	{
		RequestCounter++;
	}

	public void DecreaseRequestCounter ()
	{
		RequestCounter--;
	}

	/// <summary>
	/// Waits delay seconds of scaled game time, then runs callback once; callers start it
	/// themselves with StartCoroutine.
	/// </summary>
	public IEnumerator WaitForFewSeconds (float delay, Action callback)
	{
		yield return new WaitForSeconds (delay);
		callback ();
	}

	public void EnableCommonSync (bool ShouldCallDisableLoading = false, float delay = 0f)
	{
		// Unity's string-based StopCoroutine only stops coroutines started by name, which is why
		// the delayed disable below is also started with a string.
		StopCoroutine ("DisableCommonSycWithDelay");

		if (ShouldCallDisableLoading) {
			// Timeout: after delay seconds the overlay is closed forcefully even if RequestCounter
			// has not reached zero.
			StartCoroutine ("DisableCommonSycWithDelay", delay);
		}

		DisableAllowTouch ();

		InputController.isLoading = true;
		Singleton<InputController>.Instance.DisableInput ();
		CommonSync.SetActive (true);
		// Moving the overlay to the end of its parent makes it draw above its sibling UI.
		CommonSync.GetComponent<RectTransform> ().SetAsLastSibling ();
	}

	public IEnumerator DisableCommonSycWithDelay (float delay)
	{
		yield return new WaitForSeconds (delay);
		DisableCommonSync (true);
	}

	public void DisableCommonSync (bool DisableForcefully = false)
	{
		// Example: two requests raised the counter to 2 and one lowered it to 1, so a normal call
		// leaves the overlay up; after the second decrease it is 0 and the call closes it.
		if (RequestCounter <= 0 || DisableForcefully) {
            StopCoroutine ("DisableCommonSycWithDelay");

			// Touch stays blocked for one more second after input returns; DisableAllowTouch
			// cancels this pending call if the overlay is reopened first.
			Invoke ("EnableAllowTouch", 1.0f);
			Singleton<InputController>.Instance.EnableInput ();
			InputController.isLoading = false;
			CommonSync.SetActive (false);
		} 
	}

	//Function to enable allowtouch after 1 sec
	public void EnableAllowTouch ()
	{
		allowTouch = true;
	}

	//Function to disable any touch detection
	public void DisableAllowTouch ()
	{
		CancelInvoke ("EnableAllowTouch");
		allowTouch = false;
	}

	public void EnableSyncIcon ()
	{
		
		//Invoking the DisablSync after 30 secs
		Invoke ("DisableSyncIcon", 30.0f);
		//Enabling the sync icon
		FacebookSync.SetActive (true);
		// The icon is drawn above its siblings; the 30-second invoke above is the only thing that
		// hides it if no result icon follows.
		FacebookSync.GetComponent<RectTransform> ().SetAsLastSibling ();
	}


	public void EnableSyncSuccessIcon ()
	{
		// Stops the pending 30-second timeout so it cannot later switch this to the unsuccessful
		// icon.
		CancelInvoke ("DisableSyncIcon");
		FacebookSync.SetActive (false);
		FacebookSyncUnsuccess.SetActive (false);
		FacebookSyncSuccess.SetActive (true);
		FacebookSyncSuccess.GetComponent<RectTransform> ().SetAsLastSibling ();
		// Each result icon hides itself after two seconds through DisableObject.
		StartCoroutine (DisableObject (FacebookSyncSuccess));
	}


	public void EnableSyncUnsuccessIcon ()
	{
		FacebookSync.SetActive (false);
		FacebookSyncSuccess.SetActive (false);
		FacebookSyncUnsuccess.SetActive (true);

		FacebookSyncUnsuccess.GetComponent<RectTransform> ().SetAsLastSibling ();
		StartCoroutine (DisableObject (FacebookSyncUnsuccess));
	}

	void DisableSyncIcon ()
	{
		// Reached 30 seconds after EnableSyncIcon unless the success icon cancelled it; a sync
		// still running at that point is shown as failed.
		if (isSyncInProgress) {
			EnableSyncUnsuccessIcon ();
		}

		if (CalledFirstTime) {
			CalledFirstTime = false;
		}
	}

	IEnumerator DisableObject (GameObject temp)
	{
		yield return new WaitForSeconds (2.0f);
		temp.SetActive (false);
	}

	public void CheckDataOnSessionUpdate ()
	{
		if (Constants.AWSSync) {
			if (UserProfile.instance.isInternetAvailable ()) {
				if (!isSyncInProgress) {
					// The server profile is refetched only when no sync is already running, so
					// overlapping session updates do not start a second fetch.
					GetUserProfileData (UserProfile.uniqueId);
				}
			} 
		} 
	}

	void RemoveCognitoId ()
	{
		if (Constants.AWSSync) {
			// Clears the cached Cognito identity for the pool held in IdentityPoolId, which
			// Credentials set at startup.
			CognitoAWSCredentials credentials = new CognitoAWSCredentials (IdentityPoolId, RegionEndpoint.USEast1);
			credentials.Clear ();
		}
	}

	public void FetchUserCognitoId (Action<DataBaseManager.RequestStatus> callback)
	{
		if (Constants.AWSSync) {
			if (UserProfile.instance.isInternetAvailable ()) {
				// An ID already in UserProfile returns Success at once; an ID cached by the
				// Cognito SDK is saved to PlayerPrefs and returns Success; otherwise one is
				// requested asynchronously and the callback runs when Cognito answers. Without
				// internet the callback gets Exception; with AWSSync off it is not called.
				if (string.IsNullOrEmpty (UserProfile.uniqueId)) {
                    CognitoAWSCredentials cognitoCredentails;

					if (Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live) {
                        cognitoCredentails = new Amazon.CognitoIdentity.CognitoAWSCredentials(IdentityPoolId, RegionEndpoint.USEast1);
					} else {
                        cognitoCredentails = new Amazon.CognitoIdentity.CognitoAWSCredentials(IdentityPoolId, RegionEndpoint.USWest2);
					}

                    UserProfile.uniqueId = cognitoCredentails.GetCachedIdentityId();

					if (string.IsNullOrEmpty (UserProfile.uniqueId)) {
						// On error the message is logged only for non-live users and Exception is
						// reported; on success the new ID is stored under UserUniqueId for later
						// sessions.
						cognitoCredentails.GetIdentityIdAsync (delegate(AmazonCognitoIdentityResult<string> result) {
							if (result.Exception != null) {
								if (Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live) {
                                    Debug.Log("GetIdentityIdAsync Exception: " + result.Exception.Message);
								}
								callback (DataBaseManager.RequestStatus.Exception);
							} else {
								UserProfile.uniqueId = result.Response;
								PlayerPrefs.SetString ("UserUniqueId", UserProfile.uniqueId);
								callback (DataBaseManager.RequestStatus.Success);
							}
						});
					} else {
						PlayerPrefs.SetString ("UserUniqueId", UserProfile.uniqueId);
						callback (DataBaseManager.RequestStatus.Success);
					}
				} else {
					callback (DataBaseManager.RequestStatus.Success);
				}
			} else {
				callback (DataBaseManager.RequestStatus.Exception);
			}
		} 
	}


	public static event System.Action OnFriendsLastUnlockedLevelFetched;
	public void GetFriendsLastUnlockedLevels ()
	{
        // Runs only with sync on, internet available, a logged-in Facebook user and more than one
        // entry in the playing friends list.
        if ( Constants.AWSSync && UserProfile.instance.isInternetAvailable() && Singleton<FacebookManager>.Instance.isUserLoggedIn() && Singleton<FacebookManager>.Instance.lstPlayingFriendsData.Count >1 )
		{
            // Reset before the batch so the counter starts from zero for this round of queries.
            totalFetchedFriendsCounter = 0;
			int _totalFriends=0;

            // Excludes the player's own ID; each remaining friend gets a fresh QueryRequest, and
            // every call receives the same total count.
            List<PlayingFriendsData> friendData = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.FindAll(f => f.id != Singleton<FacebookManager>.Instance.MeId);

            _totalFriends = friendData.Count;

			if (_totalFriends > 0) {
                for (int i = 0; i < friendData.Count; i++) {

                    QueryRequest request = new QueryRequest();

                    GetFriendsLastUnlockedLevelsHelper(request, null, friendData [i].id, _totalFriends);
				}
			}
		}
	}
}
