/*
 * Drives a popup that shows the player beside the friend they just passed, or alone when ahead of
 * everyone, and shares that result to Facebook. SetAhedadFriendData fills the two portraits after
 * a short delay. The share button calls SetFBPostImage, waits, then checks connectivity and login.
 * ShareDialogCalled builds the post text and image from the stored LevelNo, FriendName and
 * friendId, then opens the share dialog. facebooksharestatus links the share flow to OnDisable, so
 * a share that started but never reported success is still recorded when the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LannoLin.Controllers;

public class FacebookAheadFriend : MonoBehaviour {
	
	string FriendName = string.Empty;
	string friendId = string.Empty;
	bool isAheadAll=false;
	int LevelNo;

	public GameObject beatingFriend;
	public GameObject beatedFriend;
	/// <summary>
	/// Moves from 0 to 1 when the share dialog opens and to 2 only when OnShareCompleted reports
	/// success.
	/// </summary>
	int facebooksharestatus = 0; //not
	#region Monobehaviour Functions
	void OnEnable()
	{
		OrientationDetector.OnOrientationChanged+=HandleOnOrientationChangedLevelComplete;
	}

	void Start () {
	
	}
	void HandleOnOrientationChangedLevelComplete (ScreenOrientation obj)
	{
	}
	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged-=HandleOnOrientationChangedLevelComplete;
		// A status of 1 means a share began without a successful callback, so it is logged with a
		// false last argument. A successful share was already logged with true.
		if(facebooksharestatus == 1)
		{
			Singleton<DataBaseManager>.Instance.InsertSharingData("FacebookAhead", "Facebook", false, false);

		}
	}
	#endregion
	/// <summary>
	/// Work runs in a coroutine so that the portraits are filled 0.1 seconds later rather than
	/// during this call.
	/// </summary>
	public void SetAhedadFriendData(int _levelNo, bool _isAheadAll)
	{
		StartCoroutine(AhedadFriendWithDelay(_levelNo, _isAheadAll));
	}

	IEnumerator AhedadFriendWithDelay(int _levelNo, bool _isAheadAll)
	{
		yield return new WaitForSeconds(0.1f);
		isAheadAll = _isAheadAll;
		// The level shown and shared comes from UserProfile.CurrentLevel, and friends are matched
		// against that same value.
		LevelNo = UserProfile.CurrentLevel;
		string name = string.Empty;
		
		int id = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.FindIndex(f=> f.id == Singleton<FacebookManager>.Instance.MeId);
		// A sprite that is already cached is used at once. Otherwise a FacebookImageUpdator with
		// the player's id swaps it in when the download event fires.
		if(Singleton<FacebookManager>.Instance.lstPlayingFriendsData[id].isImageDownloaded)
		{
			beatingFriend.transform.Find("Image-Profilepic").GetComponent<Image>().sprite = Singleton<FacebookManager>.Instance.lstPlayingFriendsData[id].sprite;			
		}
		else
		{
			beatingFriend.transform.Find("Image-Profilepic").gameObject.AddComponent<FacebookImageUpdator>().Fb_Id = Singleton<FacebookManager>.Instance.MeId;
		}
		
		// Only the first word of the name is shown, so "Jane Doe" becomes "Jane".
		name = Singleton<FacebookManager>.Instance.MeName.Split(' ')[0];
		beatingFriend.transform.Find("Text-Name").GetComponent<Text>().text = name;
		
		if(!isAheadAll)
		{
			// The friend who was passed is someone else whose LastUnlockedLevel equals the current
			// level.
			var playingFriendsDataList = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.FindAll(data =>
				                                                                                       data.LastUnlockedLevel ==  LevelNo
			                                                                                       && data.id!=Singleton<FacebookManager>.Instance.MeId);
			
			foreach(var d in playingFriendsDataList)
			{	
				FriendName = d.name.Split(' ')[0];
				name = FriendName;
				if(d.isImageDownloaded)
				{
					beatedFriend.transform.Find("Image-Profilepic").GetComponent<Image>().sprite = d.sprite;			
				}
				else
				{
					beatedFriend.transform.Find("Image-Profilepic").gameObject.AddComponent<FacebookImageUpdator>().Fb_Id = d.id;
				}
				
				friendId = d.id;
				beatedFriend.transform.Find("Text-Name").GetComponent<Text>().text = name;
				// Only the first matching friend is used. If none match, FriendName and friendId
				// keep their earlier values, which start empty.
				break;
			}
		}
	}
	#region Button Actions
	public void OnShareButtonPressed(Button clickedButton)
	{				
		if(InputController.canInput)
		{
			// Input stays locked for 3.5 seconds, longer than the 3-second wait before
			// ShareButtonClickCalled, so the button cannot queue a second share.
			Singleton<InputController>.Instance.DisableInputForDelay(3.5f);
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_1, true);
			// The "ahead_single" prefix and friendId passed here are the same pieces used to build
			// the image URL in ShareDialogCalled.
			Singleton<FacebookManager>.Instance.SetFBPostImage("ahead_single", friendId);
			Invoke("ShareButtonClickCalled",3f);

		}
		
	}
	void ShareButtonClickCalled()
	{
		// Without internet, the connection screen opens with isConnectionCalled cleared. With
		// internet but no login, it opens unchanged.
		if(!UserProfile.instance.isInternetAvailable())
		{
			GameObject fbconnectionWin = Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection",false,0.5f,true);
			fbconnectionWin.GetComponent<LoginToFacebook>().isConnectionCalled = false;
		}
		else
		{
			if(Singleton<FacebookManager>.Instance.isUserLoggedIn() == true)
			{
				ShareDialogCalled();
			}
			else
			{
				Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection",false,0.5f,true);
			}
		}
	}


	void OnLoginCompleted(bool isSuccess)
	{
		Invoke("ShareDialogCalled", 0.5f);
	}
	
	void ShareDialogCalled()
	{
		// Login is checked again here because this method can also be reached through
		// OnLoginCompleted.
		if(Singleton<FacebookManager>.Instance.isUserLoggedIn() == true)
		{
			string shareTitle = string.Empty;
			string shareDesc = string.Empty;
			string shareImgUrl = string.Empty;
			
			// Being ahead of everyone uses a fixed banner under FBBanner_Path. A single friend
			// gets an image URL built from "ahead_single_", the player's id and friendId.
			if(isAheadAll)
			{
				shareDesc = "Passed level "+ LevelNo +" and got ahead of all friends.";
				shareTitle = "Yeah! I got ahead of all friends";
				shareImgUrl = Singleton<FacebookManager>.Instance.FBBanner_Path+"star_1.png";
			}
			else
			{				
				shareDesc = "Passed level "+ LevelNo +" and got ahead of you.";
				shareTitle = "Yeah! I got ahead of "+FriendName;
				shareImgUrl = "https://share-images.example/shareimages/"+"ahead_single_"+Singleton<FacebookManager>.Instance.MeId+"_"+friendId+".png";
			}
			// The loading indicator is the shared sync overlay from DataBaseManager. It is stopped
			// only in OnShareCompleted.
			StartLoadingIndicator();
			facebooksharestatus = 1;//waiting
			Singleton<FacebookManager>.Instance.ShareMessage(shareTitle, shareDesc, Singleton<FacebookManager>.Instance.FBStoreLink, shareImgUrl, OnShareCompleted);

		}
	}
	
	void OnShareCompleted(bool isDone)
	{        
		StopLoadingIndicator(); 
        // Only success logs the share and closes the popup. A failed or cancelled share leaves the
        // status at 1, so OnDisable logs it later.
        if(isDone)
        {
			facebooksharestatus = 2; //Done
			Singleton<DataBaseManager>.Instance.InsertSharingData("FacebookAhead", "Facebook", false, true);
			OnClose();
        }
        else
        {
            // failed or cancelled
        }
    }
	void StartLoadingIndicator()
	{
		Singleton<DataBaseManager>.Instance.EnableCommonSync(true, UserProfile.DefaultThresoldTime);
	}
	void StopLoadingIndicator()
	{
		Singleton<DataBaseManager>.Instance.DisableCommonSync(false);
	}
	public void OnCloseButtonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
			// Closing waits 0.5 seconds, matching the input lock, so the tap animation can play
			// before the stack pops.
			Invoke("OnClose", 0.5f);
		}		
	}
	void OnClose()
	{
		Singleton<StackManager>.Instance.OnBackButtonPressed(true);
	}
	#endregion
}
