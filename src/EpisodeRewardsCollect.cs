/*
 * Shows the reward popup after an episode is completed or after a cage-mode fairy reward. It
 * builds one tile per granted item, credits each item to the user profile, and plays cat and
 * rabbit reactions that depend on the treasure tier. OnEnable pushes the screen and, outside cage
 * mode, starts the entrance tween at once. Start then fills the reward panels, records completion
 * data and schedules later steps through Invoke. Facebook and Twitter buttons each hide after a
 * confirmed share, and the shared isOtherShare flag makes the second confirmed share close the
 * screen. OnDisable unsubscribes from login events, logs shares that were opened but not
 * confirmed, and hands control back to the episode screen or clears the cage-mode flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;
using LannoLin.Controllers;

/// <summary>
/// OnBackButton is the INavigationController member here; in cage mode it refuses to close until
/// the exit animation has run.
/// </summary>
public class EpisodeRewardsCollect : MonoBehaviour, INavigationController
{
	[HideInInspector]
	public
	treasureType					TresureTypeToShow;

	/// <summary>
	/// Must be assigned before Start outside cage mode, because Start and the one-second character
	/// animation both read its rewardType.
	/// </summary>
	[HideInInspector]
	public
	RewardTimerDetails				RewardDataToDisplay;

	/// <summary>
	/// TreasureRewardContainer holds the children "panel-1" and "panel-2". RewardContent is the
	/// template cloned for each reward. TreasureImgContainer holds the tier chest images and the
	/// particle objects.
	/// </summary>
	public 
	Transform						TreasureRewardContainer, RewardContent, TreasureImgContainer;

	/// <summary>
	/// When true, OnEnable pushes this object onto the screen stack.
	/// </summary>
	public
	bool							EnablePush;

	/// <summary>
	/// Set after the first confirmed share on either network, so a second confirmed share finds it
	/// true and closes the screen.
	/// </summary>
	bool							isOtherShare = false;
	GameObject						TW_Share, FB_Share;

	/// <summary>
	/// Share status: 0 means untouched, 1 means the share dialog was opened, 2 means the share was
	/// confirmed. OnDisable logs a status still at 1 as a share that was not completed.
	/// </summary>
	int								facebooksharestatus = 0;
	int								twittersharestatus = 0;

	bool							isFacebookShareSuccessfully = false;
	/// <summary>
	/// Guards the Twitter post callback so gems and share logging happen at most once per instance
	/// of this screen.
	/// </summary>
	bool							isTwitterShareSuccessfully = false;

	/// <summary>
	/// When set, Start chooses the episode number differently, and OnDisable may hand off to the
	/// episode screen's AfterUnlockRewardsCollected coroutine instead of resetting it.
	/// </summary>
	[System.NonSerialized]
	public
	bool							CallUnlockEpisode;

	public AudioClip coinSplashCound;

	/// <summary>
	/// Filled by SetEpisodeRewardDetails, completed 0.2 s later in CalculateTotalEpisodeDuration,
	/// then stored.
	/// </summary>
	EpisodeRewardData				rewarddata = new EpisodeRewardData();
	/// <summary>
	/// OnEnable switches this to "FairyReward" whenever cage mode is off, so the initial value is
	/// kept only in cage mode. It labels the Facebook share records.
	/// </summary>
	string							screenName = "EpisodeComplete";
	/// <summary>
	/// One-based episode index; the share texts read lstEpisodeNames at episodenumber - 1.
	/// </summary>
	int								episodenumber = 1;

	public	Transform			Cat;
	public	Transform			Rabbit;

	/// <summary>
	/// Fetched in Start; their Complete handlers return both characters to idle loops.
	/// </summary>
	SkeletonAnimation		CatAnimation;
	SkeletonAnimation		RabbitAnimation;

	[Header("CatSounds")]
	public	AudioClip		cat_happySound;
	public	AudioClip		cat_happyVoice;
	public	AudioClip		cat_happyNormal;

	[Header("RabbitSounds")]
	public	AudioClip		rabbit_happyJump;
	public	AudioClip		rabbit_dance;
	public	AudioClip		rabbit_excitedJump;
	public	AudioClip		rabbit_legsClapping;

	/// <summary>
	/// Two columns that receive reward tiles alternately.
	/// </summary>
	GameObject				Panel1, Panel2;
	/// <summary>
	/// Set when a coin or gem reward tile is built; these flags decide which particle effects
	/// ActivateRewardsParticles turns on.
	/// </summary>
	bool					DisplayGems, DisplayCoins = false;
	/// <summary>
	/// Running index of tiles created by SetData, used to choose the column and to name each tile.
	/// </summary>
	int						count = 0;
	/// <summary>
	/// Becomes true only at the end of the cage-mode exit coroutine, which lets OnBackButton allow
	/// the close.
	/// </summary>
	bool					AnimationDone;

	void OnEnable()
	{
		// Blocks input for one second while the popup appears.
		Singleton<InputController>.Instance.DisableInputForDelay(1);

		if(EnablePush){
			Singleton<StackManager>.Instance.PushScreen(gameObject);
		}

		// Outside cage mode the entrance animation runs now; in cage mode Start runs it after 0.5
		// s instead.
		if(GamePlayUI.instance == null || !GamePlayUI.instance.IsCageMode){			
			screenName = "FairyReward";
			StartAnimation();
		}

		// Removed again in OnDisable, so only a Facebook login that finishes while this screen is
		// enabled opens the share dialog.
		FacebookManager.OnLoginCompleted += OnLoginCompleted;

		// Reset on every enable, so OnDisable logs only shares begun during this showing.
		facebooksharestatus = 0;
		twittersharestatus = 0;

	}

	void Start()
	{
		if(GamePlayUI.instance == null || !GamePlayUI.instance.IsCageMode){

			// Credits the items to the profile as it builds their tiles.
			DisplayRewards ();

			episodenumber = EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber;

			if (CallUnlockEpisode) {
				// Only applies when CallUnlockEpisode is set. Example: episode 1 stays 1. Episode
				// 4 becomes 3, unless the last unlocked level equals the total level count, in
				// which case it stays 4.
				episodenumber = episodenumber < 2 ? 1 : UserProfile.LastUnlokedLevel == UserProfile.TotalLevels ? episodenumber : episodenumber - 1 ;
			}

			SetEpisodeRewardDetails (episodenumber);

			// Marks this episode's completion reward as collected in PlayerPrefs.
			PlayerPrefs.SetInt("EpisdoeCompleteReward_"+episodenumber+string.Empty, 1);

			// Shows the reward panel that DisplayRewards hid, after 0.7 s.
			Invoke("ActivateRewardContainer", 0.7f);	

			TW_Share = transform.Find("MainContent/Bottom-Panel/btn-TW").gameObject;
			FB_Share = transform.Find("MainContent/Bottom-Panel/btn-FB").gameObject;

			// Hides the coin badge on the Twitter button once the one-time Twitter gem bonus for
			// episode shares has been paid.
			if(PlayerPrefs.GetInt("isEpisodeCompleteTwitterShare",0) == 1){
				TW_Share.transform.Find("img-coin").gameObject.SetActive(false);
			}
		}
		else{
			// Pauses gameplay; OnDisable clears the pause when the popup closes.
			GamePlayUI.instance.isGamePaused = true;
			// Builds tiles from today's fairy reward set before the daily collection is
			// registered.
			setCageModerewards();
			Singleton<DailyRewardManager>.Instance.OnDailyRewardCollect();

			Invoke("StartAnimation", 0.5f);
			Invoke("ActivateRewardContainer", 0.7f);

			TW_Share = transform.Find("MainContent/Bottom-Panel/btn-TW").gameObject;
			FB_Share = transform.Find("MainContent/Bottom-Panel/btn-FB").gameObject;

			// Same badge rule, using the separate fairy-reward share flag.
			if(PlayerPrefs.GetInt("isFairyRewardTwitterShare",0) == 1){
				TW_Share.transform.Find("img-coin").gameObject.SetActive(false);
			}
		}

		CatAnimation				= Cat.GetComponent<SkeletonAnimation>();
		RabbitAnimation				= Rabbit.GetComponent<SkeletonAnimation>();

		// When a non-looping reaction finishes, the handlers below switch the character to its
		// idle loop.
		CatAnimation.state.Complete				+= CatAnimation_state_Complete;
	
		RabbitAnimation.state.Complete			+= RabbitAnimation_state_Complete;

		// Character reactions begin one second in, while the panel tweens are still running.
		Invoke ("StartHappJumpForRabbitAndCat", 1f);
	}

	void RabbitAnimation_state_Complete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Clears every track before looping the breathing idle on track 0.
		state.ClearTracks ();

		state.SetAnimation (0, "Rabbit_Idle_Breathing", true);
	}

	void CatAnimation_state_Complete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Spine raises Complete at the end of every loop cycle as well, so the looping cat
		// reactions set below play one cycle before this replaces them with the idle loop.
		state.ClearTracks ();

		state.SetAnimation (0, "Cat_Idle_Breathing_Eye_Blink", true);
	}		

	void StartHappJumpForRabbitAndCat()
	{
		// Outside cage mode the tier comes from RewardDataToDisplay; in cage mode it is always
		// gold. Each tier has its own rabbit and cat animation pair and its own sounds.
		treasureType treasureType;

		if(GamePlayUI.instance == null || !GamePlayUI.instance.IsCageMode){
			treasureType = RewardDataToDisplay.rewardType;
		}
		else{
			treasureType = treasureType.gold;
		}

		switch (treasureType) {

			case treasureType.wood:
			{
				RabbitAnimation.state.ClearTracks ();
						
				RabbitAnimation.state.SetAnimation (0, "Rabbit_Happy_Jump", false);
				PlaySoundsForAnimation (rabbit_happyJump);
				PlaySoundsForAnimation (rabbit_legsClapping);

				// The clapping clip has already played once above and plays again 0.2 s later.
				StartCoroutine (PlaySoundsWithDelay (rabbit_legsClapping, 0.2f));

				CatAnimation.state.ClearTracks ();

				CatAnimation.state.SetAnimation (0, "Cat_Reward_Normal_Happy", false);
				PlaySoundsForAnimation (cat_happyNormal);

			} break;

			case treasureType.silver:
			{
				RabbitAnimation.state.ClearTracks ();
						
				RabbitAnimation.state.SetAnimation (0, "Rabbit_Excited_Jump", false);
				PlaySoundsForAnimation (rabbit_excitedJump);

				CatAnimation.state.ClearTracks ();

				CatAnimation.state.SetAnimation (0, "Cat_Excited_Jump", true);
				PlaySoundsForAnimation (cat_happySound);

			} break;

			case treasureType.gold:
			{
				RabbitAnimation.state.ClearTracks ();
							
				RabbitAnimation.state.SetAnimation (0, "Rabbit_Dance_Pose", false);
				PlaySoundsForAnimation (rabbit_dance);

				CatAnimation.state.ClearTracks ();

				CatAnimation.state.SetAnimation (0, "Cat_Dance", true);
				PlaySoundsForAnimation (cat_happyVoice);

			} break;
		}
	}

	public void PlaySoundsForAnimation(AudioClip clipToPlay)
	{
		// Plays only when sound is enabled; PlayOneShot lets overlapping clips layer on this
		// object's audio source.
		if(AudioManager.isSoundEnabled)
			transform.audioSource().PlayOneShot(clipToPlay);
	}

	IEnumerator PlaySoundsWithDelay(AudioClip clipToPlay, float delay)
	{
		yield return new WaitForSeconds(delay);

		// The sound setting is checked after the wait, so a change made during the delay is
		// respected.
		if(AudioManager.isSoundEnabled)
			transform.audioSource().PlayOneShot(clipToPlay);
	}

	public void StartAnimation()
	{
		// In cage mode, enables the portal particle effect if a PortalObject exists in the scene.
		if(GamePlayUI.instance != null && GamePlayUI.instance.IsCageMode)
		{
			GameObject portalObj = GameObject.Find("PortalObject");
			if(portalObj != null)
			{
				portalObj.transform.Find("portal_popup_particle").gameObject.SetActive(true);
			}
		}

		// Captured before reparenting and used as the MoveTo target.
		Vector3 pos = transform.position;

		if(GamePlayUI.instance == null || !GamePlayUI.instance.IsCageMode){
			transform.gameObject.SetLayerRecursively(5);
		}

		// Reparents to the UI canvas and resets the scale, then scales MainContent up with an
		// overshoot. ChangeParentAndPosition centres the popup afterwards.
		this.transform.SetParent(Singleton<GameUIController>.Instance.UICanvas.transform);
		this.transform.localScale = Vector3.one;
		
		iTween.ScaleTo(transform.Find("MainContent").gameObject, iTween.Hash("x",1,"y",1f,"time",1.2f,"easeType",iTween.EaseType.easeOutBack));
		iTween.MoveTo(this.gameObject, iTween.Hash("delay",0.1f,"x",pos.x,"y",pos.y,"time",0.5f,"easeType",iTween.EaseType.easeOutSine));
		
		StartCoroutine("ChangeParentAndPosition");
	}

	IEnumerator ChangeParentAndPosition()
	{
		// Waits for the first move tween to finish. It then slides the anchored position to the
		// canvas origin over 0.5 s, and turns off the Canvas sorting override straight away while
		// the slide is still running.
		yield return new WaitForSeconds(0.5f);

		iTween.ValueTo(gameObject, iTween.Hash("from", ((RectTransform)transform).anchoredPosition, "to", new Vector2(0,0), "time", 0.5f, "onupdate", (System.Action<object>)(newVal => {

			((RectTransform)transform).anchoredPosition = (Vector2)newVal;
			
		})));

		GetComponent<Canvas>().overrideSorting = false;
	}

	void DisplayRewards()
	{
		// Hidden until ActivateRewardContainer runs 0.7 s after Start.
		TreasureRewardContainer.gameObject.SetActive(false);
		
		if(RewardDataToDisplay != null)
		{
			Panel1 = TreasureRewardContainer.Find("panel-1").gameObject;
			Panel2 = TreasureRewardContainer.Find("panel-2").gameObject;

			// Clears both columns before filling them. Destroy takes effect at the end of the
			// frame, so the old children disappear after the new tiles are added.
			foreach (Transform child in Panel1.transform)
			{
				Destroy(child.gameObject);
			}
			foreach (Transform child in Panel2.transform)
			{
				Destroy(child.gameObject);
			}

			if(RewardDataToDisplay != null && RewardDataToDisplay.rewardData != null && RewardDataToDisplay.rewardData.Count > 0)
			{
				// One-based index. Odd indices go to panel-1 and even ones to panel-2, so rewards
				// 1, 2 and 3 land in panel-1, panel-2 and panel-1.
				int i = 1;
				foreach(RewardDetails data in RewardDataToDisplay.rewardData)
				{
					GameObject r = Instantiate(RewardContent.gameObject);

					if(i % 2 == 0){
						r.transform.SetParent(Panel2.transform);
					}
					else{
						r.transform.SetParent(Panel1.transform);
					}

					r.name = "reward-"+i;
					r.transform.localScale = Vector3.one;
					r.transform.Find("txt-reward").GetComponent<Text>().text = data.Value+string.Empty;

					// Finds the sprite for this reward type in the profile's image list; the
					// tile's image is replaced only when a sprite is configured.
					RewardImageManager manager = UserProfile.instance.rewardimageslist.rewardImages.Find(o => o.rewardType == data.Id);

					if(manager.rewardImage != null)
					{
						r.transform.Find("img-reward").GetComponent<Image>().sprite = manager.rewardImage;
					}

					r.SetActive(true);

					if(data.Id == GameRewardType.Coin)
					{
						DisplayCoins = true;
					}
					else if(data.Id == GameRewardType.Gems)
					{
						DisplayGems = true;
					}

					// Fires 3.5 s later, by which time the coin and gem flags for every reward in
					// the list have been set.
					Invoke("ActivateRewardsParticles", 3.5f);

					// Credits the reward to the profile as its tile is built.
					UserProfile.instance.UpdateCollectedRewards(data.Id,data.Value);

					i++;
				}
			}

			// display image
			TreasureImgContainer.Find("reward-gold").gameObject.SetActive(RewardDataToDisplay.rewardType == treasureType.gold ? true : false);
			// Together with the gold line above, this leaves only the chest that matches
			// rewardType active.
			TreasureImgContainer.Find("reward-silver").gameObject.SetActive(RewardDataToDisplay.rewardType == treasureType.silver ? true : false);
			TreasureImgContainer.Find("reward-wood").gameObject.SetActive(RewardDataToDisplay.rewardType == treasureType.wood ? true : false);
		}

	}

	public void setCageModerewards()
	{
		// Gets today's fairy reward set and passes each of the eleven types to SetData in a fixed
		// order. If no set is returned, nothing is built and no particles are scheduled.
		FairyModeRewardsData FairyReward = Singleton<DailyRewardManager>.Instance.GetRewardsForCurrentDay(true);

		if(FairyReward != null)
		{
			Panel1 = TreasureRewardContainer.Find("panel-1").gameObject;
			Panel2 = TreasureRewardContainer.Find("panel-2").gameObject;

			SetData(GameRewardType.Bomb, FairyReward.Bomb);
			SetData(GameRewardType.Coin, FairyReward.Coin);
			SetData(GameRewardType.Gems, FairyReward.Gems);
			SetData(GameRewardType.Hammer, FairyReward.Hammer);
			SetData(GameRewardType.Horizontal_Stripe, FairyReward.Horizontal_Stripe);
			SetData(GameRewardType.InfiniteLife, FairyReward.InfiniteLife);
			SetData(GameRewardType.MovesPlus, FairyReward.MovesPlus);
			SetData(GameRewardType.OnFire, FairyReward.OnFire);
			SetData(GameRewardType.Rainbow, FairyReward.Rainbow);
			SetData(GameRewardType.Swap, FairyReward.Swap);
			SetData(GameRewardType.Vertical_Stripe, FairyReward.Vertical_Stripe);

			Invoke("ActivateRewardsParticles", 3.5f);

		}
	}

	public void SetData(GameRewardType id, int value)
	{
		// Amounts of zero or below create no tile and do not advance count.
		if( value > 0)
		{
			GameObject r = Instantiate(RewardContent.gameObject);
			
			// Unlike DisplayRewards, placement uses the zero-based count: the first tile (count 0)
			// goes to panel-2, the second to panel-1, and tile names start at reward-0.
			if(count % 2 == 0){
				r.transform.SetParent(Panel2.transform);
			}
			else{
				r.transform.SetParent(Panel1.transform);
			}
			
			r.name = "reward-"+count;
			r.transform.localScale = Vector3.one;
			r.transform.Find("txt-reward").GetComponent<Text>().text = value+string.Empty;
			
			RewardImageManager manager = UserProfile.instance.rewardimageslist.rewardImages.Find(o => o.rewardType == id);
			
			if(manager.rewardImage != null)
			{
				r.transform.Find("img-reward").GetComponent<Image>().sprite = manager.rewardImage;
			}

			if(id == GameRewardType.Coin)
			{
				DisplayCoins = true;
			}
			else if(id == GameRewardType.Gems)
			{
				DisplayGems = true;
			}
			
			r.SetActive(true);
			// Credits the reward to the profile as its tile is shown.
			UserProfile.instance.UpdateCollectedRewards(id,value);
			count++;
		}
	}


	void ActivateRewardsParticles()
	{
		// Plays the coin splash once if coins or gems were shown. It then sets each particle
		// object to match its flag, turning it off when that reward type was absent.
		if(DisplayCoins || DisplayGems)
		{
			transform.audio_playOneShot(coinSplashCound);
		}
		TreasureImgContainer.Find("Gold-Gems_particles").Find("gold_coins").gameObject.SetActive(DisplayCoins);	
		TreasureImgContainer.Find("Gold-Gems_particles").Find("gold_gems").gameObject.SetActive(DisplayGems);
		
	}

	void ActivateRewardContainer()
	{
		TreasureRewardContainer.gameObject.SetActive(true);

		// Makes the reward panel visible and resets the canvas sorting order to 0.
		GetComponent<Canvas>().sortingOrder = 0;
	}

	public void OnFBShareClick(Button clickedButton){

		// Acts only when input is allowed. It locks input for 0.5 s, plays the tap feedback and
		// starts the share after the same delay.
		if (InputController.canInput) {

			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			
			Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.blue_button_type_fconnect,true);
				
			Invoke("OnFBShare",0.5f);
		}
	}
	
	void OnFBShare()
	{
		// When offline, opens the connection screen with isConnectionCalled cleared. When online
		// and logged in, shares directly. When online but logged out, opens the same screen, and a
		// successful login raised through OnLoginCompleted later opens the dialog.
		if(!UserProfile.instance.isInternetAvailable())
		{
			GameObject newObject = Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection",false, 0.5f, true);
			newObject.GetComponent<LoginToFacebook>().isConnectionCalled = false;
		}
		else{

			if(Singleton<FacebookManager>.Instance.isUserLoggedIn()){
				ShareDialogCalled();
			}
			else{
				Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection",false, 0.5f, true);
			}
		}
	}		

	void OnLoginCompleted(bool isSuccess)
	{
		if(isSuccess){
			Invoke("ShareDialogCalled",0.5f);
		}
	}

	void ShareDialogCalled()
	{
		// Checks the login again and marks the share as opened, then shares a randomly chosen
		// banner. Outside cage mode the text includes the episode name; in cage mode the title and
		// text are localized strings.
		if(Singleton<FacebookManager>.Instance.isUserLoggedIn()){

			facebooksharestatus = 1;

			if(GamePlayUI.instance == null || !GamePlayUI.instance.IsCageMode){

				// Random.Range with integer bounds excludes the upper bound, giving a banner from
				// 1 to 17.
				int banner = Random.Range(1,18);

				string s = Singleton<FacebookManager>.Instance.FBBanner_Path+"level_completed_banner_"+banner+".jpg";

				Singleton<FacebookManager>.Instance.ShareMessage(
					"Episode Completed!",
					"I've completed "+ Singleton<FacebookManager>.Instance.lstEpisodeNames[episodenumber - 1] +" in Gummy Paradise!",
					Singleton<FacebookManager>.Instance.FBStoreLink,
					s,
					OnShareCompleted
				);

			}
			else{

				List<int>		lstBanners = new List<int>()
				{
					1, 2, 3, 7, 12, 17
				};

				// Picks an index from 0 to 5; for example, i = 4 selects banner 12.
				int i = Random.Range(0,lstBanners.Count);

				string s = Singleton<FacebookManager>.Instance.FBBanner_Path+"level_completed_banner_"+lstBanners[i]+".jpg";
			

				Singleton<FacebookManager>.Instance.ShareMessage(
					Singleton<LocaleManager>.Instance.GetTextFromID("txtCageFbTitle"),
						Singleton<LocaleManager>.Instance.GetTextFromID("txtCageFbShare"),
					Singleton<FacebookManager>.Instance.FBStoreLink,
					s,
					OnShareCompleted
				);
			}

		}
	}

	
	void OnShareCompleted(bool isDone)
	{

		// On a confirmed share: marks it as confirmed, logs the record and hides the Facebook
		// button. If Twitter was already confirmed, it closes the screen.
		if(isDone)
		{

			facebooksharestatus = 2;
			Singleton<DataBaseManager>.Instance.InsertSharingData(screenName,"Facebook",false, true);

			if(isOtherShare){
				OnClose();		
			}
			isOtherShare = true;

			FB_Share.SetActive(false);
		}
	}
	
	public void OnTWShareClick(Button clickedButton){

		if (InputController.canInput) {

			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			
			Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.blue_button_type_fconnect,true);
			
			Invoke("OnTWShare",0.5f);
		}
	}
	
	void OnTWShare()
	{

		// Logs in first if needed and posts only after the login succeeds; when offline it shows
		// an error message instead.
		if(UserProfile.instance.isInternetAvailable()){

			if(!Singleton<FacebookManager>.Instance.twitterInstance.isUserLoggin()){

				Singleton<FacebookManager>.Instance.twitterInstance.Login((bool IsUserLogedIn) => {

					if(IsUserLogedIn){
						OnSuccessfullyTwittwePost();
					}
					
				});
			}
			else{
				OnSuccessfullyTwittwePost();
			}

		}
		else{
			
			Singleton<StackManager>.Instance.ShowMessage("txt_error","msg_internet", false);
		}
	}


	void OnSuccessfullyTwittwePost()
	{
		twittersharestatus = 1;

		string tweettextid = "txtTwEpisodeComplete";
		string twtText = Singleton<LocaleManager>.Instance.GetTextFromID (tweettextid)+string.Empty;

		// Outside cage mode, "###" in txtTwEpisodeComplete is replaced with the episode name; in
		// cage mode the txtCageTwShare text is used as it is.
		if(GamePlayUI.instance == null || !GamePlayUI.instance.IsCageMode)
		{			
			twtText = Singleton<LocaleManager>.Instance.GetFormattedTextFromID(tweettextid, new TextFormation("###", Singleton<FacebookManager>.Instance.lstEpisodeNames[episodenumber - 1]));
		}
		else{
			tweettextid = "txtCageTwShare";
			
			twtText = Singleton<LocaleManager>.Instance.GetTextFromID(tweettextid)+string.Empty;
		}
	
		Singleton<FacebookManager>.Instance.twitterInstance.PostDialog(twtText,(bool isShare) => {
			
			// Pays 5 gems only the first time ever for each share kind, tracked by its PlayerPrefs
			// key. Later shares are logged with the reward flag false.
			if(isShare && !isTwitterShareSuccessfully){
				
				isTwitterShareSuccessfully = true;

				twittersharestatus = 2;
				//Reward here

				if(GamePlayUI.instance == null || !GamePlayUI.instance.IsCageMode){

					if(PlayerPrefs.GetInt("isEpisodeCompleteTwitterShare",0) == 0){

						UserProfile.AddGems(5, true, "Free");
						Singleton<DataBaseManager>.Instance.InsertSharingData("EpisodeComplete","Twitter",true, true);

					}
					else{
						Singleton<DataBaseManager>.Instance.InsertSharingData("EpisodeComplete","Twitter",false, true);
					}

					// Written on both paths, so later episode shares never pay the bonus again.
					PlayerPrefs.SetInt("isEpisodeCompleteTwitterShare",1);

				}
				else{

					if(PlayerPrefs.GetInt("isFairyRewardTwitterShare",0) == 0){

						UserProfile.AddGems(5, true, "Free");
						Singleton<DataBaseManager>.Instance.InsertSharingData("FairyReward","Twitter",true, true);

					}
					else{
						Singleton<DataBaseManager>.Instance.InsertSharingData("FairyReward","Twitter",false, true);
					}

					PlayerPrefs.SetInt("isFairyRewardTwitterShare",1);
				}

				if(isOtherShare){
					OnClose();			
				}
				isOtherShare = true;
				
				TW_Share.SetActive(false);
			}
		});

	}

	/// <summary>
	/// Raises the close button click event.
	/// </summary>
	public void OnCloseButtonClick(Button clickedButton){

		// Same input gate and 0.5 s delay as the share buttons before closing.
		if (InputController.canInput) {

			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			
			Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.close_button,true);
			
			Invoke("OnClose",0.5f);
		}
	}		

	/// <summary>
	/// Raises the close event.
	/// </summary>
	void OnClose()
	{
		Singleton<StackManager>.Instance.OnBackButtonPressed(true);
	}	

	public bool OnBackButton()
	{
		// Outside cage mode this returns false. In cage mode the first call starts the exit
		// coroutine and returns false; the coroutine sets AnimationDone and triggers a back press
		// again, and that second call returns true.
		if(GamePlayUI.instance != null && GamePlayUI.instance.IsCageMode)
		{
			if(!AnimationDone)
			{
				StartCoroutine("DisabelAnimForCageMode");
				return false;
			}

			return true;
		}

		return false;
	}

	IEnumerator DisabelAnimForCageMode()
	{
		// Resets the level, then removes the dark background and restarts the child DOTween
		// animations with id "0". Next it plays the portal end sound and shrinks the portal,
		// shrinks this popup, and finally removes the cage and the fairy from the top panel.
		GamePlayUI.instance.ResetLevel();
		yield return new WaitForSeconds(0.2f);

		GameObject BlackBgDynamic = GameObject.Find("BlackBg(Clone)");
		if(BlackBgDynamic != null)
		{
			iTween.FadeTo(BlackBgDynamic, iTween.Hash("alpha", 0f, "time", 0.5f, "easeType", iTween.EaseType.linear));
			Destroy(BlackBgDynamic.gameObject);
		}

		DOTweenAnimation[] animations = this.gameObject.GetComponentsInChildren<DOTweenAnimation>();
		foreach (DOTweenAnimation a in animations) 
		{
			a.DORestartById("0");
		}

		Transform PortalObject = GamePlayUI.instance.TopPanel.transform.Find("PortalObject");
		if(PortalObject != null)
		{
			if(AudioManager.isSoundEnabled)
			{
				PortalObject.GetComponent<AudioSource>().loop = false;
				PortalObject.GetComponent<AudioSource>().PlayOneShot(GamePlaySounds.instance.PortalEnd);
			}
			iTween.ScaleTo(PortalObject.gameObject,iTween.Hash("x",0,"y",0,"time",0.5f,"easeType",iTween.EaseType.easeInBack));
			Destroy(PortalObject.gameObject, 0.5f);
		}

		iTween.ScaleTo(gameObject, iTween.Hash("delay", 0.1f, "x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeInBack));
		// Waits out the 0.1 s delay plus the 0.5 s shrink before removing objects and closing.
		yield return new WaitForSeconds(0.6f);

		Transform Cage = GamePlayUI.instance.TopPanel.transform.Find("cage");
		if(Cage != null)
		{
			Destroy(Cage.gameObject);
		}

		Transform Fairy = GamePlayUI.instance.TopPanel.transform.Find("Fairy");
		if(Fairy != null)
		{
			Destroy(Fairy.gameObject);
		}

		AnimationDone = true;
		Singleton<StackManager>.Instance.OnBackButtonPressed(true);
	}

	void OnDisable()
	{
		
		FacebookManager.OnLoginCompleted -= OnLoginCompleted;

		if(GamePlayUI.instance != null && GamePlayUI.instance.IsCageMode){			
			
			// In cage mode, unlocks the orientation when the popup goes away.
			Singleton<OrientationDetector>.Instance.UnlockOrientation(true);
			
			// A status still at 1 means the dialog was opened without a confirmed share, so it is
			// logged as not shared.
			if(twittersharestatus == 1){
				Singleton<DataBaseManager>.Instance.InsertSharingData(screenName,"Twitter",false, false);
			}
			if(facebooksharestatus == 1){
				Singleton<DataBaseManager>.Instance.InsertSharingData(screenName,"Facebook",false, false);
			}
		}
		else{

			// When unlocking and this episode is not the profile's InGameEpisodes value, the
			// episode screen continues with AfterUnlockRewardsCollected. Otherwise the current
			// episode is reset to 0, the first other active popup beside PopupContainer replays
			// its black background animation with id "1" and is hidden, and StateManager runs.
			if(CallUnlockEpisode && episodenumber != UserProfile.instance.InGameEpisodes){
				EpisodeScreenManager.instance.StartCoroutine("AfterUnlockRewardsCollected");
			}else{

				EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = 0;

				Transform PopupContainer = EpisodeScreenManager.instance._container_episodeLevel.Find ("TreasureBox/PopupContainer");
				
				foreach (Transform contentPopup in PopupContainer.parent) {
					
					if (contentPopup.name != "PopupContainer" && contentPopup.gameObject.activeSelf) {
						contentPopup.Find ("black_bg").GetComponent<DOTweenAnimation> ().DORestartById ("1");
						contentPopup.gameObject.SetActive (false);
						break;
					}
				}
				
				EpisodeScreenManager.instance.StartCoroutine("StateManager");
			}

			if(twittersharestatus == 1){
				Singleton<DataBaseManager>.Instance.InsertSharingData(screenName,"Twitter",false, false);
			}
			if(facebooksharestatus == 1){
				Singleton<DataBaseManager>.Instance.InsertSharingData(screenName,"Facebook",false, false);
			}
		}

		// Cleared last, after the branches above have read IsCageMode.
		if(GamePlayUI.instance != null && GamePlayUI.instance.IsCageMode)
		{
			GamePlayUI.instance.IsCageMode = false;
			GamePlayUI.instance.isGamePaused = false;
		}
	}

	void SetEpisodeRewardDetails(int episodeno)
	{
		// Fills the completion record with the user id, the server date and date-time, the episode
		// number, and the start and completion times converted from PlayerPrefs strings, with
		// UnbiasedTime now passed as the fallback.
		rewarddata.Unique_Id			= UserProfile.uniqueId;
		rewarddata.UpdatedDate			= Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd");
		rewarddata.UpdatedDateTime		= Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss");
		rewarddata.EpisodeNo			= episodeno;
		rewarddata.StartTime			= UserProfile.instance.ConvertBinaryToDateTime(PlayerPrefs.GetString("Episode_"+episodeno+"_StartTime","0"), UnbiasedTime.Instance.Now()).ToString("yyyy-MM-dd HH':'mm':'ss");
		rewarddata.CompletedTime		= UserProfile.instance.ConvertBinaryToDateTime(PlayerPrefs.GetString("Episode_"+episodeno+"_CompleteTime","0"), UnbiasedTime.Instance.Now()).ToString("yyyy-MM-dd HH':'mm':'ss");

		// Stores the tier as its lowercase name.
		switch (RewardDataToDisplay.rewardType) {
					case treasureType.gold:{
						rewarddata.TreasureBoxType	= "gold";
					}break;

					case treasureType.silver:{
						rewarddata.TreasureBoxType	= "silver";
					}break;

					case treasureType.wood:{
						rewarddata.TreasureBoxType	= "wood";
					}break;
		}
	
		// The duration is computed 0.2 s later from the stored time strings.
		Invoke("CalculateTotalEpisodeDuration", 0.2f);
	}

	void CalculateTotalEpisodeDuration()
	{
		// Parses both strings back, falling back to now, and subtracts them. The result is
		// formatted as DD:HH:MM:SS when it is at least one day, else HH:MM:SS. For example, 1 day
		// 2 h 3 min 4 s gives "01:02:03:04" and 95 s gives "00:01:35".
		System.TimeSpan _totalValue = rewarddata.CompletedTime.TryParseDateTime(UnbiasedTime.Instance.Now()) - rewarddata.StartTime.TryParseDateTime(UnbiasedTime.Instance.Now());
		_totalValue = System.TimeSpan.FromSeconds(_totalValue.TotalSeconds);	
		
		if(_totalValue.Days > 0)
		{
			rewarddata.TotalDuration = _totalValue.Days.ToString("D2")+":"+_totalValue.Hours.ToString("D2")+":"+_totalValue.Minutes.ToString("D2")+":"+_totalValue.Seconds.ToString("D2");
		}
		else
		{
			rewarddata.TotalDuration = _totalValue.Hours.ToString("D2")+":"+_totalValue.Minutes.ToString("D2")+":"+_totalValue.Seconds.ToString("D2");
		}

		// Stores the completed record once the duration is set.
		Singleton<DataBaseManager>.Instance.InsertEpisodeCompletedData(rewarddata);
	}

}
