/*
 * Places Facebook friend markers on the level buttons of the episode now on screen. Markers are
 * rebuilt in full when the friends' unlocked levels arrive from DataBaseManager or when
 * ShowFriendsData is called, and they are destroyed on logout. Friends are filtered to the
 * episode's level range, sorted by level and grouped so each level gets one marker. At the
 * player's own level, no marker is placed; the moving frame is switched to its multiple-friend
 * look instead.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

/************************************
 * This Class shows the playing facebook
 * friends on the levels of the current episode
 * Friends Details contains id, name and LastUnlockedLevel
 * *********************************/
public class FacebookEpisodeFriendsData : MonoBehaviour 
{
	/// <summary>
	/// Tracks the markers created here so the next rebuild or a logout can destroy them.
	/// </summary>
	List<GameObject> fb_Display = new List<GameObject>();
	public GameObject MultipleFriendsFrame;
	public GameObject SingleFriendFrame;
	
	#region monobehavior methods
	/// <summary>
	/// The handlers stay subscribed only while the component is enabled, so the static events never
	/// call into a disabled or destroyed object.
	/// </summary>
	void OnEnable()
	{
		DataBaseManager.OnFriendsLastUnlockedLevelFetched += HandleOnFriendsLastUnlockedLevelFetched;
		FacebookManager.OnLogoutCompleted += OnLogoutCompleted;
	}
	
	void OnLogoutCompleted(bool obj)
	{
		DestroyAllObjects();
	}
	
	void OnDisable()
	{
		DataBaseManager.OnFriendsLastUnlockedLevelFetched -= HandleOnFriendsLastUnlockedLevelFetched;
		FacebookManager.OnLogoutCompleted -= OnLogoutCompleted;
	}
	#endregion
	
	void DestroyAllObjects()
	{
		if(fb_Display.Count>0)
		{
			foreach(GameObject g in fb_Display)
			{
				Destroy(g);
			}
			
		}
	}
	
	public void ShowFriendsData(){
		HandleOnFriendsLastUnlockedLevelFetched();
	}

	void HandleOnFriendsLastUnlockedLevelFetched ()
	{
		
		DestroyAllObjects();
		// The count must be above 1, presumably because lstPlayingFriendsData also holds the
		// player's own entry, which is filtered out below.
		if(Singleton<FacebookManager>.Instance.isUserLoggedIn()==true && Singleton<FacebookManager>.Instance.lstPlayingFriendsData.Count>1)
		{			
			var mList = new List<PlayingFriendsData>();
			
			// For episode n with L levels each, the range is (n-1)*L+1 to n*L. With L = 15 and
			// episode 3, that gives 31 to 45.
			int StartLevel = (((EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber - 1) * UserProfile.EpisodeTotalLevels) +1);			
			int EndLevel = (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber * UserProfile.EpisodeTotalLevels);
			
			List<PlayingFriendsData> tempfbFriends = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.FindAll(f=> f.LastUnlockedLevel >=StartLevel && f.LastUnlockedLevel <= EndLevel && f.id !=Singleton<FacebookManager>.Instance.MeId);
			mList.Clear();
			foreach(PlayingFriendsData fd in tempfbFriends)
			{
				mList.Add(new PlayingFriendsData(fd.id, fd.name, fd.LastUnlockedLevel));
			}
			
			if(mList.Count>0)
			{
				
				// After sorting, friends on the same level sit next to each other, so the check
				// below builds one marker per distinct level.
				mList = mList.OrderBy(data => data.LastUnlockedLevel).ToList();
			
				int TempLastUnlockedLevel = 0;
				int EpisodeID =0;
			
				foreach(PlayingFriendsData mlist in mList)
				{
					if(TempLastUnlockedLevel != mlist.LastUnlockedLevel)
					{
						TempLastUnlockedLevel = mlist.LastUnlockedLevel;
					
						// Below TotalLevels, the level rounds up to its episode: with L = 15,
						// level 30 gives 30/15 + 0 = 2, and level 31 gives 2 + 1 = 3. At or above
						// TotalLevels, plain integer division is used.
						if(TempLastUnlockedLevel < UserProfile.TotalLevels)
						{
							int modval = TempLastUnlockedLevel % UserProfile.EpisodeTotalLevels ==0 ?  0 : 1;
							EpisodeID = TempLastUnlockedLevel/UserProfile.EpisodeTotalLevels + modval;
						}
						else
						{
							EpisodeID = TempLastUnlockedLevel/UserProfile.EpisodeTotalLevels;
						}
					
						// Count is the number of friends on this level. More than one selects the
						// multiple-friend frame, named with that count, and shows the first
						// friend's picture.
						int Count = mList.FindAll(data => data.LastUnlockedLevel == mlist.LastUnlockedLevel).Count;
					
						GameObject fb_FriendObj = null;
						if(Count >1)
						{
							fb_FriendObj = Instantiate(MultipleFriendsFrame) as GameObject;
							fb_FriendObj.gameObject.SetActive(false);
							fb_FriendObj.name = "FBLevelFRImg_"+ Count +"_"+TempLastUnlockedLevel ;
							
							if(mlist.isImageDownloaded)
							{
								fb_FriendObj.transform.Find("user_fb_Image").GetComponent<Image>().sprite = mlist.sprite;
							}
							else
							{
								fb_FriendObj.transform.Find("user_fb_Image").gameObject.AddComponent<FacebookImageUpdator>().Fb_Id = mlist.id;
							}
						}
						else
						{
							// A lone friend on the player's own level still gets the
							// multiple-friend frame, since that spot is shared with the player.
							if(TempLastUnlockedLevel == UserProfile.LastUnlokedLevel)
							{
								fb_FriendObj = Instantiate(MultipleFriendsFrame) as GameObject;
							}
							else
							{
								fb_FriendObj = Instantiate(SingleFriendFrame) as GameObject;
							}
							fb_FriendObj.gameObject.SetActive(false);
							fb_FriendObj.name = "FBLevelFRImg_1_" + TempLastUnlockedLevel;
						
							if(mlist.isImageDownloaded)
							{
								fb_FriendObj.transform.Find("user_fb_Image").GetComponent<Image>().sprite = mlist.sprite;
							}
							else
							{
								fb_FriendObj.transform.Find("user_fb_Image").gameObject.AddComponent<FacebookImageUpdator>().Fb_Id = mlist.id;
							}
						}
						fb_FriendObj.transform.Find("user_fb_Image").gameObject.SetActive(true);

						// This converts the level to its position inside the episode: level 31 in
						// episode 3 with L = 15 gives 31 - 30 = 1, which selects "Level-1".
						int DisplayLevel = 1;
						if(TempLastUnlockedLevel > UserProfile.EpisodeTotalLevels )
						{
							DisplayLevel = TempLastUnlockedLevel - UserProfile.EpisodeTotalLevels * (EpisodeID -1);
						}
						else
						{
							DisplayLevel = TempLastUnlockedLevel;
						}

						// The player's marker already sits on this level, so it is switched to its
						// multiple-friend state and the new marker is discarded.
						if(UserProfile.LastUnlokedLevel == TempLastUnlockedLevel)
						{
							EpisodeScreenManager.instance._movingObject.GetComponent<EpisodeScreenFrameMove>().EnableMultipleFriend();
							Destroy(fb_FriendObj);
							fb_FriendObj = null;
						}
						else if(EpisodeScreenManager.instance._container_episodeLevel != null)
						{
							fb_FriendObj.transform.SetParent(EpisodeScreenManager.instance._container_episodeLevel.transform.Find("Level-"+ DisplayLevel), false);
							// Making the marker the first sibling draws it behind the level
							// button's other children. It is then raised 100 units above the
							// button's anchor.
							fb_FriendObj.GetComponent<RectTransform>().SetAsFirstSibling();
							fb_FriendObj.transform.localScale = Vector3.one;
							fb_FriendObj.transform.position = EpisodeScreenManager.instance._container_episodeLevel.transform.Find("Level-"+ DisplayLevel).transform.position;
							(fb_FriendObj.transform as RectTransform).anchoredPosition3D = new Vector3(0f,100,0f);
							fb_FriendObj.gameObject.SetActive(true);
							fb_Display.Add(fb_FriendObj);
							fb_FriendObj = null;
						}
						else
						{
							Destroy(fb_FriendObj);
							fb_FriendObj = null;
						}
					}
				}
			}
		}
	}
}
