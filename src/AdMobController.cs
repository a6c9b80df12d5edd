/*
 * Loads rewarded video ads through the Google Mobile Ads plugin and plays them in a retry loop
 * driven by Unity's Invoke. Init turns ads off when GamePlayUI.withCreator is set; otherwise it
 * subscribes the load, fail, reward and close handlers and requests the first video. Each request
 * and each load schedules ShowRewardBasedVideo two seconds later. A failed load retries after two
 * seconds, and a closed ad requests the next one after two seconds. The showWhenLoaded flag lets
 * only videos loaded before the first close play on their own; later ones are just kept loaded for
 * IsAdAvailable.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdMobController : Singleton<AdMobController> {

	public enum AdPlacement
	{
		BoostScreen
	}

	public enum AdType
	{
		Video
	}

	RewardBasedVideoAd rewardBasedVideo;
	/// <summary>
	/// Starts true so the first loaded video plays automatically, and only the close handler clears
	/// it.
	/// </summary>
	bool showWhenLoaded = true;
	
	public static event Action OnAdVideoCompleted;
	public static event Action OnAdVideoFailed;
	
	string appKey="YOUR_ADMOB_AD_UNIT_ID";
    
    void Start()
    {
    }
    public void Init(){
		// Creator mode clears the shared static flag, which also keeps ads off for any later Init
		// call.
		if(GamePlayUI.withCreator){
			Constants.isAdMobAdsEnable = false;
		}
		if(Constants.isAdMobAdsEnable){
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			
			rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			
			RequestVideo ();			
		}
	}
	
	void OnDisable(){
		// Null when Init was never called or ads were off, so there is nothing to unsubscribe.
		if(rewardBasedVideo != null){
			rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
		}
	}
	
	
	/// <summary>
	/// A rewarded video is available once one has loaded.
	/// </summary>
	public bool IsAdAvailable(AdPlacement placement, AdType type)
	{
		// The placement and type arguments do not change the result; only the single shared
		// video's load state is checked.
		return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
	}

	private void RequestVideo()
    {
		Debug.Log(" AdMob :: RequestVideo");
        string valueKey = "unexpected_platform";
		{
			valueKey="ca-app-pub-3940256099942544/5224354917";
            
		}
		rewardBasedVideo.LoadAd(CreateAdRequest(), valueKey);
        // Invoke finds methods by name string, so renaming ShowRewardBasedVideo or RequestVideo
        // breaks these calls without a compile error.
        Invoke("ShowRewardBasedVideo", 2f);
	}
	
	private AdRequest CreateAdRequest()
    {
       
		return new AdRequest.Builder()
		        .AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.Build();
	}
	
	private void ShowRewardBasedVideo()
    {
		Debug.Log(" AdMob ::ShowRewardBasedVideo");
		if (!showWhenLoaded)
			return;
		if (rewardBasedVideo != null)
        {
			Debug.Log(" AdMob :: rewardBasedVideo : "+rewardBasedVideo.IsLoaded());
			if (rewardBasedVideo.IsLoaded())
            {
				rewardBasedVideo.Show();
				
			}
		}else
        {
			Debug.Log(" AdMob :: Reward based video ad is not ready yet");
		}
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		Debug.Log(" AdMob :: BasedVideoRewarded event received for "+ amount.ToString() + " " + type);
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log(" AdMob :: BasedVideoClosed event received");
        showWhenLoaded = false;
        Invoke("RequestVideo", 2f);
    }
	
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		Debug.Log(" AdMob :: BasedVideoLoaded event received");
		Invoke("ShowRewardBasedVideo",2f);
	}
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log(" AdMob :: VideoFailedToLoad event received with message: " + args.Message);
        Invoke("RequestVideo", 2f);
	}
	
	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		Debug.Log(" AdMob :: BasedVideoOpened event received");
	}
	
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		Debug.Log(" AdMob :: BasedVideoStarted event received");
	}
	
	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		Debug.Log(" AdMob :: BasedVideoLeftApplication event received");
	}
}
