using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;
using LannoLin.Controllers;
using LannoLin.JSON;

public class FacebookManager : Singleton<FacebookManager> 
{
	#region Variable Declaration
	/// <summary>
	///	This delegate run while the Faceook SDK initialized. Also pass the bool value which helps we identify the login status.
	/// </summary>
	public static event Action<bool> OnInitCompleted;

	/// <summary>
	///	This delegate run while the user is login into system.Also pass the bool value which helps we identify the login status.
	/// </summary>
	public static event Action<bool> OnLoginCompleted;

	/// <summary>
	///	This delegate run while the user is logout. Also pass the bool value which helps we identify the login status.
	/// </summary>
	public static event Action<bool> OnLogoutCompleted;

	/// <summary>
	///	 this delegate is call when we get the granted permission list.
	/// </summary>
	public static event Action<Dictionary<string, string>> OnGrantedPermissionListReceived;

	/// <summary>
	///	 this delegate is call when we get the playing friends list.
	/// </summary>
	public static event Action<List<PlayingFriendsData>> OnPlayingFriendsListReceived;

	/// <summary>
	///	 this delegate is call when we get the invitable friends list.
	/// </summary>
	public static event Action<List<InvitableFriendsData>> OnInvitableFriendsListReceived;

	/// <summary>
	///	 this delegate is call when we get the app request list.
	/// </summary>
	public static event Action<List<AppRequestsData>> OnApprequestListReceived;

	/// <summary>
	///	 This event is called when the image is get downloaded from the server
	/// </summary>
	public static event Action<string> OnImageDownloadCompleted;

	/// <summary>
	///	 This event is called when the user has shared his score.Also pass a bool value as the result of the share.
	/// </summary>
	public static event Action<bool> OnShareCompleted;

	[HideInInspector]
	public List<string> lstEpisodeNames = new List<string>();

	// First : Name, Second : Value  
    private Dictionary<string, string> permissionList = new Dictionary<string, string>();

	// playing friends data
	public List<PlayingFriendsData> lstPlayingFriendsData = new List<PlayingFriendsData>();

	// invitable friends data
	public List<InvitableFriendsData> lstInvitableFriendsData = new List<InvitableFriendsData>();

	// app requests data
	public List<AppRequestsData> lstAppRequestsData = new List<AppRequestsData>();

	// friends level data
	public List<FriendsLevelData> lstFriendsLevelData = new List<FriendsLevelData>();

	// playing friends image url list
	private List<ImageUrlDownload> lstPlayingFriendsImage = new List<ImageUrlDownload>();

	// invitable friends image url list
	private List<ImageUrlDownload> lstInvitableFriendsImage = new List<ImageUrlDownload>();

	// A bool variable which helps us to identify the user friends permission is granted. 
	[HideInInspector]
	public bool isUserFriendsPermission;

	// A bool variable which helps us to identify the email permission is granted. 
	[HideInInspector]
	public bool isEmailPermission;

	// A bool variable which helps us to identify the user has been changed.
	[HideInInspector]
	public bool isUserChanged;

	// A bool variable which helps us to identify the app has been initialized.
	[HideInInspector]
	public bool isFBInitialized;

	// Define the Facebook App Id & App Secret
	public const string FacebookAppID = "YOUR_FACEBOOK_APP_ID";
	public const string FacebookAppSecret = "YOUR_FACEBOOK_APP_SECRET";

	[HideInInspector]
	public List<int> lstFetchedLevelNo = new List<int>();

	[HideInInspector]
	public string MeName = "TestUser";
	[HideInInspector]
	public string MeId = "1";
	[HideInInspector]
	public string DefaultId = "1";

	[HideInInspector]
	public string FBEmailId = String.Empty;


	private Action<bool, List<object>> appRequestsCallback;

	// A bool variable which helps us to identify facebook is available or not.
	[HideInInspector]
	public bool isFacebookAvaiable = true;
	public bool isTwitterAvaiable = true;
	/// <summary>
	/// The store link posted with tweets, set on the profile (UserProfile.TWITTERLINK).
	/// </summary>
	public string TWStoreLink { get { return UserProfile.instance.TWITTERLINK; } }
	// A bool variable which helps us to identify invite friend is available or not.
	[HideInInspector]
	public bool isInviteFriendAvaiable = true;

	[HideInInspector]
	public double currentFbTimestamp;

	[HideInInspector]
	public double hours = 24 * 60 * 60;

	[HideInInspector]
	public string FBBanner_Path = "https://banner-host.example/fb-images/";

	[HideInInspector]
	public string FBStoreLink = "http://www.store-site.example/ice-cream-paradise.html";

	private string AdId;

	public FacebookCampaignData campaignData;

	private bool isAppRequesCalled;

	public TWManager twitterInstance;

	[HideInInspector]
	private bool EnableLogs = true;

	#endregion
	// ==============================================================
	// metheds
	#region Unity Methods
	void Awake()
	{

		MeId = "1";
		DefaultId = "1";

		twitterInstance = new TWManager();

		isInviteFriendAvaiable = true;

		FBStoreLink = "http://www.store-site.example/ice-cream-paradise.html";

		FBBanner_Path = "https://banner-host.example/fb-images/";

		lstEpisodeNames.Add ("Lollipop Lane");
		lstEpisodeNames.Add ("Honey Park");
		lstEpisodeNames.Add ("Marmalade Trail");
		lstEpisodeNames.Add ("Gumdrop Road");
		lstEpisodeNames.Add ("Candy Garden");
		lstEpisodeNames.Add ("Candy Joyride");
		lstEpisodeNames.Add ("Jellyroll Village");
		lstEpisodeNames.Add ("Candy Ocean Breeze");
		lstEpisodeNames.Add ("Seaside Treats");
		lstEpisodeNames.Add ("Pink Palace");
	}

	public bool isInternetAvailable()
	{
		// Only local network and carrier data count as online.
		if (NetworkReachability.ReachableViaLocalAreaNetwork == Application.internetReachability || NetworkReachability.ReachableViaCarrierDataNetwork == Application.internetReachability)
		{
			return true;
		}
		
		return false;
	}

	void Start() {

		// The default id is written back so the prefs always hold an id and a name.
		MeId = PlayerPrefs.GetString("FacebookId", DefaultId);
		MeName = PlayerPrefs.GetString("FacebookName", "Guest User");

		PlayerPrefs.SetString("FacebookId", MeId);
		PlayerPrefs.SetString("FacebookName", MeName);

		InitializeFacebook();
	}

	#endregion

	#region Methods

	public void InitializeFacebook()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(OnInitComplete, OnHideUnity,"rerequest");
		}
		else
		{
			OnInitComplete();
		}
	}

	public bool isUserLoggedIn()
	{
		// Offline is treated as logged out, whatever the token state.
		if (UserProfile.instance.isInternetAvailable())
		{
			return FB.IsLoggedIn;
		}
		else
		{
			return false;
		}
	}


	private void OnInitComplete()
	{
		if (FB.IsInitialized)
			FB.ActivateApp();

		isFBInitialized = FB.IsInitialized;

		// This event fires here only when no login has been recorded before. Otherwise MeHandler
		// fires it after a short delay, once permissions have been requested.
		if (OnInitCompleted != null && PlayerPrefs.GetInt("isFacebookLoginDone", 0) == 0)
		{
			OnInitCompleted(FB.IsLoggedIn);
		}

		// Players who are not logged in still load their profile, after a delay of 1.
		if (!FB.IsLoggedIn && Constants.AWSSync && UserProfile.instance.isInternetAvailable())
			StartCoroutine(DataBaseManager.Instance.GetProfileWithDelay(1));
		
		// Deferred link data is fetched only while this pref is 0. Otherwise the campaign data is
		// sent again when a unique id exists.
		if (PlayerPrefs.GetInt("FetchDeferredAppLinkData",0) == 0) {
			FB.Mobile.FetchDeferredAppLinkData(delegate (IAppLinkResult result) {
				if (result != null) {
					campaignData = new FacebookCampaignData();
					campaignData.Ref = result.Ref;
					campaignData.TargetUrl = result.TargetUrl;
					campaignData.Url = result.Url;

					UserProfile.instance.SendCampaignData(false);
				}
			});
		} else if (!String.IsNullOrEmpty(UserProfile.uniqueId) && PlayerPrefs.GetInt("FetchDeferredAppLinkData",0) == 1) {
			UserProfile.instance.SendCampaignData(true);
		}

		if (PlayerPrefs.GetInt("isFacebookLoginDone", 0) == 1)
		{
			// me call the invite friends, playing friends & me list
			Invoke("MeHandler", 0.5f);
		}
	}

	private void RefreshCallback(IAccessTokenRefreshResult result)
	{
		if (FB.IsLoggedIn)
		{
			
		}
	}

	public void MeHandler()
	{
		if (isInternetAvailable())
		{
			if (FB.IsLoggedIn)
			{
				GetGrantedPermissionList();
			}

			if (OnInitCompleted != null)
			{
				OnInitCompleted(FB.IsLoggedIn);
			}
		}
	}

	private void OnHideUnity(bool isGameShown)
	{
		
	}

	public void Login()
	{	
		// First check, Facebook SDK is initialized or not.
		if (FB.IsInitialized)
		{
			// The flags are cleared so they reflect only the permissions read after this login.
			isUserFriendsPermission = false;
			isEmailPermission = false;
			permissionList.Clear();

			// check the user is already login or not.
			if (FB.IsLoggedIn)
			{
				// Already logged in: the login event fires at once and the permission flow
				// restarts.
				OnLoginCompleted(FB.IsLoggedIn);
				// user's login status is Ok. get the granted permission list.
				if (FB.IsLoggedIn)
				{
					PlayerPrefs.SetInt("isFacebookLoginDone", 1);
					PlayerPrefs.SetInt("isFacebookLoginSucessfully", 1);
					GetGrantedPermissionList();
				}
			}
			else
			{
				var perms = new List<string>() { "public_profile", "user_friends", "email" };
				FB.LogInWithReadPermissions(perms, handleFacebookLoginResult);
			}
		}
		else
		{
			FB.Init(() =>
			        {
				FB.ActivateApp();
			}, null);

			// Login reports failure right away while initialisation is started for a later
			// attempt.
			OnLoginCompleted(false);
		}
	}

	protected void handleFacebookLoginResult(ILoginResult result) {
		if (!FB.IsLoggedIn)
		{
			if (OnLoginCompleted != null)
			{
				OnLoginCompleted(FB.IsLoggedIn);
			}
		}
		else
		{
			PlayerPrefs.SetInt("isFacebookLoginDone", 1);
			PlayerPrefs.SetInt("isFacebookLoginSucessfully", 1);
			GetGrantedPermissionList();
		}
    }

	public void ClearUserAllData()
	{
		lstPlayingFriendsData.Clear();
		lstInvitableFriendsData.Clear();
		lstAppRequestsData.Clear();
		lstInvitableFriendsImage.Clear();
		lstPlayingFriendsImage.Clear();
		lstFetchedLevelNo.Clear();
		lstFriendsLevelData.Clear();
		permissionList.Clear();
	}

	#endregion

	// ==============================================================
	// metheds
	#region APIS
	void OnApplicationPause(bool pause)
	{
		// Resumes in the first 15 seconds after launch are ignored, so the launch activation is
		// not repeated.
		if(pause == false && Time.realtimeSinceStartup > 15f)
		{

			if (FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				FB.Init(() =>
				        {
					FB.ActivateApp();
				}, null);
			}
		}
	}
		

	public void GetGrantedPermissionList()
	{
		if (isInternetAvailable ()) {
			// The list is built only when empty, because Add throws on a duplicate key.
			// ReAuthorized_Callback uses the indexer so it can overwrite.
			if (permissionList == null || permissionList.Count == 0) {
				IEnumerable<string> grantedList = AccessToken.CurrentAccessToken.Permissions;
				foreach (string tmpPermission in grantedList) {
					permissionList.Add (tmpPermission, "granted");

					// Contains is used, so any permission name holding these words sets the flag.
					if (tmpPermission.Contains ("user_friends")) {
						isUserFriendsPermission = true;
					}

					if (tmpPermission.Contains ("email")) {
						isEmailPermission = true;
					}
				}

				// The permission screen appears when either the friends or the email permission is
				// missing.
				if (!isUserFriendsPermission || !isEmailPermission) {
					StackManager.Instance.SpawnUIScreen ("FacebookPermission",false,true);
				}
			}


			// call the delegate
			if (OnGrantedPermissionListReceived != null) {
				OnGrantedPermissionListReceived (permissionList);
			}


			// Profile loading always follows the permission check, even when the list was already
			// filled.
			GetMeData ();


		}
	}

	public void GetPlayingFriendsList()
	{
		if (isInternetAvailable())
		{
			// Fewer than two entries means the list holds at most the player's own entry, which
			// GetMeData adds, so friends are fetched again.
			if (lstPlayingFriendsData == null || lstPlayingFriendsData.Count < 2)
			{
				FB.API("/me/friends", HttpMethod.GET, delegate(IGraphResult fbResult) {
					CurrentTimeStep();
					
					if (fbResult.RawResult != null)
					{
						Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(fbResult.RawResult);
						if (dict.ContainsKey("data"))
						{
							List<object> result = (List<object>)dict["data"];
							foreach(Dictionary<string, object> userObj in result)
							{
								// The picture URL is built from the id, because this endpoint's
								// response is read only for id and name.
								PlayingFriendsData dat = new PlayingFriendsData((string)userObj["id"], (string)userObj["name"], "https://graph.facebook.com/" + (string)userObj["id"] + "/picture?type=small");

								// check if user id is not match from existing playing friends id
								if (!lstPlayingFriendsData.Any(friendData => friendData.id == dat.id ))
								{
									lstPlayingFriendsData.Add(dat);
								}

								// check if user id is not match from existing playing friends id
								if (!lstPlayingFriendsImage.Any(friendData => friendData.uid == dat.id ))
								{
									lstPlayingFriendsImage.Add(new ImageUrlDownload(dat.id, "https://graph.facebook.com/" + (string)userObj["id"] + "/picture?type=small"));
								}
							}
						}
						// try to fetch the image form url
						FetchImageFromUserId();
						// Fetch Friend Level Data
						if (Constants.AWSSync)
							DataBaseManager.Instance.GetFriendsLastUnlockedLevels();
						// call the playing friends list delegate
						if (OnPlayingFriendsListReceived != null)
						{
							OnPlayingFriendsListReceived(lstPlayingFriendsData);
						}
					}
				}); 
			}
			else
			{
				// call the playing friends list delegate
				if (OnPlayingFriendsListReceived != null)
				{
					OnPlayingFriendsListReceived(lstPlayingFriendsData);
				}
			}
		}
	}

	public void GetInvitableFriendsList()
	{
		if (isInternetAvailable())
		{
			// The invitable list is fetched only when empty and the feature is available.
			// Otherwise the cached list is returned.
			if ((lstInvitableFriendsData == null || lstInvitableFriendsData.Count == 0) && isInviteFriendAvaiable)
			{
				FB.API("/me/invitable_friends", HttpMethod.GET, delegate(IGraphResult fbResult) {

					if (fbResult.RawResult != null)
					{
						Dictionary<string, object> orignalDictionary = (Dictionary<string, object>) Json.Deserialize(fbResult.RawResult);
						List<object> result = orignalDictionary.ContainsKey("data") ? (List<object>) orignalDictionary["data"] : new List<object>();
						foreach(Dictionary<string, object> userObj in result)
						{
							Dictionary<string, object> details = (Dictionary<string, object>)((Dictionary<string, object>)userObj["picture"])["data"];
							InvitableFriendsData dat = new InvitableFriendsData((string)userObj["id"], (string)userObj["name"], (bool)details["is_silhouette"], (string)details["url"]);
							if (!lstInvitableFriendsData.Any(friendData => friendData.id == dat.id ))
							{
								lstInvitableFriendsData.Add(dat);
							}

							if (!lstInvitableFriendsImage.Any(friendData => friendData.uid == dat.id ))
							{
								lstInvitableFriendsImage.Add(new ImageUrlDownload(dat.id, (string)details["url"]));
							}

						}

						// call the invitable friends list delegate
						if (OnInvitableFriendsListReceived != null)
						{
							OnInvitableFriendsListReceived(lstInvitableFriendsData);
						}

						// start the fetch image and update the list
						if(lstInvitableFriendsImage.Count > 0){
							// The coroutine is started by name, so the method name must stay
							// fetchInviteImageAtUrl.
							StartCoroutine ("fetchInviteImageAtUrl");
						}else if(lstInvitableFriendsImage != null){
							lstInvitableFriendsImage.Clear();
						}
					}
				});
			}
			else
			{
				// call the invitable friends list delegate
				if (OnInvitableFriendsListReceived != null)
				{
					OnInvitableFriendsListReceived(lstInvitableFriendsData);
				}
			}
		}
	}

	public void GetMeData()
	{
		if (isInternetAvailable())
		{
			FB.API("/me", HttpMethod.GET, delegate(IGraphResult fbResult) {

				if (fbResult.RawResult != null)
				{
					// The previous id is kept before it is overwritten, so the profile check gets
					// both the old and the new id.
					var temp = Singleton<FacebookManager>.Instance.MeId;

					Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(fbResult.RawResult);
					if (!dict.ContainsKey("name") || !dict.ContainsKey("id"))
					{
						if (OnLoginCompleted != null)
							OnLoginCompleted(false);
						return;
					}
					MeName = dict["name"].ToString();
					MeId = dict["id"].ToString();

					PlayingFriendsData dat = new PlayingFriendsData (MeId, MeName, "https://graph.facebook.com/" + MeId + "/picture?type=small");
					// check if user id is not match from existing playing friends id
					if (!lstPlayingFriendsData.Any(friendData => friendData.id == dat.id )) {
						lstPlayingFriendsData.Add(dat);
					}

					// check if user id is not match from existing playing friends id
					if (!lstPlayingFriendsImage.Any(friendData => friendData.uid == dat.id ))
					{
						lstPlayingFriendsImage.Add(new ImageUrlDownload (MeId, "https://graph.facebook.com/"+ MeId +"/picture?type=small"));
					}

					// call the playing friends list delegate
					if (OnLoginCompleted != null){
						OnLoginCompleted(FB.IsLoggedIn);
					}

					PlayerPrefs.SetString("FacebookId", MeId);
					PlayerPrefs.SetString("FacebookName", MeName);

					if (Constants.AWSSync)
						DataBaseManager.Instance.CheckIfUserProfileExist(MeId, temp);

					// Without the friends permission, only the player's own picture is downloaded.
					if (isUserFriendsPermission)
					{
						GetPlayingFriendsList();
					}
					else
					{
						// try to fetch the image form url
						FetchImageFromUserId();
					}

					GameAnalyticsController.Instance.SetUserFBID(MeId);
				}
			});
		}
	}

	public void GetEmailAddress()
	{
		if (isInternetAvailable()) {
			FB.API ("/me?fields=email", HttpMethod.GET, delegate (IGraphResult fbResult) {
				if (fbResult.RawResult != null) {

					Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize (fbResult.RawResult);
					if (dict.ContainsKey ("email"))
						FBEmailId = dict ["email"].ToString ();
				}
			});
		}
	}

	public void GetAppRequestData()
	{
		//check for internet connection
		if (isInternetAvailable() && isAppRequesCalled == false)
		{
			if (lstAppRequestsData != null && FB.IsInitialized && FB.IsLoggedIn)
			{
				// Set before the call so repeated calls do nothing while one request is in flight.
				isAppRequesCalled = true;
				FB.API("/me/apprequests",HttpMethod.GET,delegate(IGraphResult fbResult) {
					// The busy flag is reset first in the callback, so a later call can run again
					// whatever the response holds.
					isAppRequesCalled = false;

					// Sending flags are refreshed from the stored timestamps before the request
					// list is parsed, even when the response is empty.
					UpdateRequest();

					if (fbResult.RawResult != null)
					{
						

						Dictionary<string, object> orignalDictonary = (Dictionary<string,object>)Json.Deserialize(fbResult.RawResult);
						// store all data as list
						List<object> result = orignalDictonary.ContainsKey("data") ? (List<object>)orignalDictonary["data"] : new List<object>();

						foreach(Dictionary<string, object> userObj in result)
						{
							
							Dictionary<string, object> from = (Dictionary<string,object>)userObj["from"];

							// The data field is passed for three parameters.
							AppRequestsData data = new AppRequestsData((string)userObj["id"],(string)from["id"],(string)(userObj["data"]),(string)from["name"],(string)userObj["data"],(string)userObj["data"]);
							// Any request whose data contains "invite" is deleted on the server
							// and never listed.
							if(!data.data.Contains ("invite")){

								// Only one request per sender and data type is kept. A second
								// request with the same sender and data but a different id is
								// deleted on the server.
								if (!lstAppRequestsData.Any(friendData => friendData.sender_uid == data.sender_uid && friendData.data == data.data))
								{
									lstAppRequestsData.Add(data);
								}
								else if (lstAppRequestsData.Any(friendData => friendData.sender_uid == data.sender_uid && friendData.data == data.data && friendData.request_id !=data.request_id ))
								{
									DeleteAppRequests(data.request_id);
								}

							}else{ 
								DeleteAppRequests(data.request_id);
							}
						}
					}

					if (OnApprequestListReceived != null)
					{
						OnApprequestListReceived(lstAppRequestsData);
					}
				});
			}
			else
			{
				if (!FB.IsInitialized)
				{
					FB.Init(() =>
					        {
						FB.ActivateApp();
					}, null);
				}

				// call the delegate
				if (OnApprequestListReceived != null)
				{
					OnApprequestListReceived(lstAppRequestsData);
				}
			}
		}
		else
		{
			// call the delegate
			if (OnApprequestListReceived != null)
			{
				OnApprequestListReceived(lstAppRequestsData);
			}
		}

	}

	public void Logout()
	{
		if (FB.IsLoggedIn)
		{
			FB.LogOut();
			// Only the friends flag is reset here. The email flag keeps its value until the next
			// login.
			isUserFriendsPermission = false;
			ClearUserAllData ();
			// Clearing this pref makes the next start treat the player as not logged in.
			PlayerPrefs.SetInt("isFacebookLoginDone", 0);
			if (OnLogoutCompleted != null)
			{
				OnLogoutCompleted(true);
			}
		}
	}

	public void GetOtherDataAfterVarification()
	{
		// user permission is true then call the friends list api
		if (isUserFriendsPermission)
		{
			// The timestamp is refreshed before the friend lists and requests are loaded.
			CurrentTimeStep();

			GetPlayingFriendsList();
			GetInvitableFriendsList();
			GetAppRequestData();
		}
		if (isEmailPermission)
		{
			GetEmailAddress();
		}
	}

	public void ReAuthorized()
	{
		//check for internet connection
		if (UserProfile.instance.isInternetAvailable())
		{
			if (FB.IsLoggedIn) 
			{
				var perms = new List<string>(){"user_friends","email"};
				FB.LogInWithReadPermissions(perms, ReAuthorized_Callback);
			}
		}
	}


	public void ReAuthorized_Callback(ILoginResult result)
	{

		IEnumerable<string> grantedList = AccessToken.CurrentAccessToken.Permissions;
		foreach(string tmpPermission in grantedList)
		{
			// The indexer lets permissions already in the list be refreshed without throwing.
			permissionList[tmpPermission] = "granted";

			if(tmpPermission.Contains("user_friends"))
			{
				isUserFriendsPermission = true;
			}

			if(tmpPermission.Contains("email"))
			{
				isEmailPermission = true;
			}
		}
		
		// Friend and email data load only for permissions granted after re-asking.
		GetOtherDataAfterVarification();

	}

	public void ShareMessage(string title, string message, string contentURL, string photoURL, System.Action<bool> completionHandler)
	{
		// The handler replaces any earlier subscribers instead of being added to them.
		OnShareCompleted = completionHandler;
		if (FB.IsInitialized)
		{
			FB.FeedShare(string.Empty, new Uri(contentURL), title, message, string.Empty, new Uri(photoURL), string.Empty, ( IShareResult fbResult ) => 
				{
					if (fbResult.RawResult != null)
					{

						JSONObject responseObject = JSONObject.Parse(fbResult.RawResult);

						// A share counts as successful only when the response flags neither
						// cancelled nor error.
						if(responseObject.GetBoolean_Result("cancelled") || responseObject.GetBoolean_Result("error")){
							OnShareCompleted.Invoke(false);
						}else{
							OnShareCompleted.Invoke(true);
						}

					}else{
						OnShareCompleted.Invoke(false);
					}

				});
		}
		else
		{
			FB.Init(() =>
			{
				FB.ActivateApp();
			}, null);
			// Without initialisation the share fails at once while init is started for later.
			OnShareCompleted(false);
		}
	}


	public void DeleteAppRequests(string requestId){

		FB.API (requestId+"", HttpMethod.DELETE, delegate(IGraphResult fbResult) {
		});

	}

	#endregion

	public void SendAppRequest(string title, string msg, string data, string to, System.Action<bool, List<object>> completionHandler)
	{
		// Only the latest completion handler is kept. A newer send replaces the callback of an
		// earlier pending one.
		appRequestsCallback = completionHandler;
		if (FB.IsInitialized && FB.IsLoggedIn)
		{

			// Recipients are given as one comma separated string of ids.
			string[] to_list = to.Split(',');
			string appRequestType = data;

			FB.AppRequest(msg, to_list, null, null, null, data, title, delegate (IAppRequestResult result) {

				List<object> requestList = new List<object>();
				// The timestamp is taken when the result arrives, not when the send starts.
				CurrentTimeStep();
				if (result.RequestID != null)
				{
					// Only ids the platform reports as sent are added to the list returned to the
					// caller.
					IEnumerable<string> ie = result.To;
					foreach (var toID in ie)
					{
						requestList.Add(toID);
                        // get only 1 life from game, when send from message option
                        if (PlayerPrefs.GetInt("LifeSentFromMessage", 0) == 0)
                        {
                            int index = -1;
                            bool isToBeAddedInDbForClearCheck = false;
                            index = lstPlayingFriendsData.FindIndex(d => d.id == toID);
                            if (index != -1)
                            {
                                // The old node is removed first, so only one timestamp per sender,
                                // friend and type remains for UpdateRequest to read.
                                GameDataManager.Instance.Remove_FBAppRequestNode(MeId, toID, appRequestType);
                                switch (appRequestType)
                                {
                                    case "send_life":
                                        isToBeAddedInDbForClearCheck = true;
                                        lstPlayingFriendsData[index].canSendLife = false;
                                        break;
								}
                            }

                            if (isToBeAddedInDbForClearCheck == true)
                            {
                                // The timestamp stored here is the one UpdateRequest later
                                // compares against the 24 hour window.
                                GameDataManager.Instance.Insert_FBAppRequestNode(MeId, toID, appRequestType, currentFbTimestamp.ToString());
                            }
                        }
					}
					// call the delegate
					appRequestsCallback(true, requestList);
				}
				else
				{
					// call the delegate
					appRequestsCallback(false, requestList);
				}

                PlayerPrefs.SetInt("LifeSentFromMessage", 0);
			});
		}
		else
		{
			List<object> requestList = new List<object>();
			if (!FB.IsInitialized)
			{
				FB.Init(() =>
				{
					FB.ActivateApp();
				}, null);
			}
			// Not logged in or not initialised reports failure with an empty list.
			appRequestsCallback(false, requestList);
		}
	}


	// =============================================================
	// Helpers

	/// <summary>
	/// This method is used to invoke the image fetch method
	/// </summary>
	private void FetchImageFromUserId()
	{
		if (lstPlayingFriendsImage != null && lstPlayingFriendsImage.Count > 0)
			StartCoroutine("fetchServerImageAtUrl");
	}

	/// <summary>
	/// This coroutine method is used to fetch the user image from server.
	/// </summary>
	public IEnumerator fetchServerImageAtUrl()
	{
		// Count is read on every pass, so entries added during the loop are downloaded too.
		for(int i = 0;i < lstPlayingFriendsImage.Count;i++){

			WWW www = new WWW(lstPlayingFriendsImage[i].userUrl);
			// wait for the www load complete
			yield return www;

			// Failed downloads are skipped here and retried below.
			if (!string.IsNullOrEmpty(www.error)) {
				continue;
			}else{
				// get the player intex and update the image data
				int playingFriendsDataIndex = lstPlayingFriendsData.FindIndex (f => f.id == lstPlayingFriendsImage [i].uid);
				if (playingFriendsDataIndex > -1) {
					lstPlayingFriendsData [playingFriendsDataIndex].sprite = Sprite.Create (www.texture, new Rect (0.0f, 0.0f, www.texture.width, www.texture.height), Vector2.one);
					lstPlayingFriendsData [playingFriendsDataIndex].isImageDownloaded = true;

					if (OnImageDownloadCompleted != null) {
						OnImageDownloadCompleted (lstPlayingFriendsImage [i].uid);
					}
				}
			}


		}


		// clear the image list
		lstPlayingFriendsImage.Clear ();

		// check if image is download or not
		List<PlayingFriendsData> result = lstPlayingFriendsData.FindAll(f => f.isImageDownloaded == false);
		// set the image list data and fetch the image again
		if (result.Count > 0) {
			foreach (PlayingFriendsData data in result) {
				string imageUrl = "https://graph.facebook.com/" + data.id + "/picture?type=small";
				lstPlayingFriendsImage.Add (new ImageUrlDownload (data.id, imageUrl));
			}
			FetchImageFromUserId ();
		}


	}

	/// <summary>
	/// This coroutine method is used to fetch the invit friend image from server.
	/// </summary>
	public IEnumerator fetchInviteImageAtUrl()
	{
		// Pictures of invitable friends are tried once. Failures are not retried.
		for(int i = 0;i < lstInvitableFriendsImage.Count;i++){

			WWW www = new WWW(lstInvitableFriendsImage[i].userUrl);
			// wait for the www load complete
			yield return www;
			if (string.IsNullOrEmpty(www.error)) {
				// get the player intex and update the image data
				int invitableFriendsDataIndex = lstInvitableFriendsData.FindIndex(f => f.id == lstInvitableFriendsImage[i].uid);
				if (invitableFriendsDataIndex > -1)
				{
					lstInvitableFriendsData[invitableFriendsDataIndex].sprite = Sprite.Create(www.texture, new Rect(0.0f, 0.0f, www.texture.width, www.texture.height), Vector2.one);
					lstInvitableFriendsData [invitableFriendsDataIndex].isImageDownloaded = true;
					
				}
			}
			if(lstInvitableFriendsImage == null)
				break;
		}

		// clear the image list
		if(lstInvitableFriendsImage != null)
			lstInvitableFriendsImage.Clear();
	}


	/// <summary>
	/// This method is used to get the current time stamp.
	/// </summary>
	public void CurrentTimeStep()
	{
		currentFbTimestamp = DateTimeToUnixTimestamp(System.DateTime.Now);
	}

	/// <summary>
	/// This method is used to convert the data time to unix time stamp
	/// </summary>
	/// <returns>The time stamp to unix time.</returns>
	/// <param name="dateTime">Date time.</param>
	public double DateTimeToUnixTimestamp(System.DateTime dateTime)
	{
		// The epoch is converted to local time and subtracted from DateTime.Now, so the result
		// counts seconds since 1970 on the local clock. Stored timestamps are compared only with
		// values made the same way.
		System.TimeSpan diff = dateTime - new System.DateTime(1970, 1, 1).ToLocalTime();
		return diff.TotalSeconds;
	}

	/// <summary>
	/// This method is used to update the send life flag
	/// </summary>
	public void UpdateRequest()
	{
		CurrentTimeStep();

		if (lstPlayingFriendsData != null) {

			int i = 0;
			for (i = 0; i < lstPlayingFriendsData.Count; i++) {

				if (lstPlayingFriendsData [i].id != MeId) 
				{
					double nodeTimeHolder;
					
					
					string nodeId = MeId;
					string nodeType = lstPlayingFriendsData [i].id;
					nodeTimeHolder = GameDataManager.Instance.Get_RequestTimeStamp (nodeId, nodeType, "send_life");
					
					// A life can be sent again only once more than 24 hours have passed since the
					// stored send time. For example, stored 1000 and hours 86400 give a limit of
					// 87400. At now = 87401 the difference is 1, so the node is cleared and
					// sending is allowed. At exactly 87400 it stays blocked.
					if ((currentFbTimestamp - (nodeTimeHolder + hours)) > 0) {
						// Clear
						GameDataManager.Instance.Remove_FBAppRequestNode (MeId, lstPlayingFriendsData [i].id, "send_life");
						
						lstPlayingFriendsData [i].canSendLife = true;
						
					} else {
						lstPlayingFriendsData [i].canSendLife = false;
					}
				}
			}
		}
	} 

	/// <summary>
	/// Without a friend id, a fixed default id is sent.
	/// </summary>
	public void SetFBPostImage(string ImgName, string friendId = "123")
	{
		StartCoroutine(CoroutineSetFBPostImage(ImgName ,friendId));	
	}

	private IEnumerator CoroutineSetFBPostImage(string ImgName, string friendId)
	{	
		WWWForm form = new WWWForm();
		form.AddField("type", ImgName);
		form.AddField("fbid1", MeId);
		form.AddField("fbid2", friendId);
		
		// The image type and both ids are sent in the query string. The form built above is not
		// passed to the request.
		WWW www = new WWW("http://203.0.113.10/serverdata/icecreamparadise/image-post.php?type=" + ImgName  + "&fbid1=" + MeId + "&fbid2=" + friendId);
		yield return www;
		
		if (www.error == null)
		{
		}
	}	


    #region Facebook Analytics

    /// <summary>
    /// Events are logged only for live users and while logging is enabled. valueToSum defaults to
    /// 0.
    /// </summary>
    public void LogOtherEvents(string eventName, string eventParam, string eventValue, float valueToSum = 0.00f)
    {

        // check for if it not dev environment
        if (IpAddressManager.Instance.gameUserType == IpAddressManager.GameUser.Live && EnableLogs)
        {
			// Log an app event named eventName with an eventParam and eventValue * doubles
			var parameters = new Dictionary<string, object>();
			parameters.Add (eventParam, eventValue);
			FB.LogAppEvent (
				eventName,
				valueToSum,
				parameters
			);
        }
    }

	/// <summary>
	/// Purchases are logged only for live users. The currency defaults to USD.
	/// </summary>
	public void LogInAppEvents(float productPrice, Dictionary<string, object> dict, string currencyCode = "USD")
	{
		// check for if it not dev environment
		if (IpAddressManager.Instance.gameUserType == IpAddressManager.GameUser.Live && EnableLogs)
		{
			FB.LogPurchase(
				productPrice,
				currencyCode,
				dict
			);
		}
	}

    #endregion
}
