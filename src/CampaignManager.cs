/*
 * Reads install referral data from an Android plugin and sets CampaignSource and CampaignName from
 * its utm_source and utm_campaign values, keeping Google and Organic as defaults. A plugin answer
 * of "0" means no data; debug builds then parse a built-in sample instead.
 */
using UnityEngine;

public class CampaignManager : Singleton<CampaignManager>  //plugin1
{
    private AndroidJavaClass pluginReferral;
    private AndroidJavaObject activityReferral;
	[HideInInspector]
	public string CampaignSource = "Google";
	[HideInInspector]
	public string CampaignName = "Organic";

	public static string refferalValues = "0";

	void Awake (){
		CampaignSource = "Google"; 
		CampaignName = "Organic";
	}

	// Use this for initialization
	void Start () {
		CampaignSource = "Google"; 
		CampaignName = "Organic"; 
				
		if (Application.platform == RuntimePlatform.Android) {
			pluginReferral = new AndroidJavaClass("com.lannolin.androidunityplugin.PluginUtilityCollection");  //plugin1
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activityReferral = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			{
				refferalValues = pluginReferral.CallStatic<string>("getReferrerData", activityReferral);
				// Turning "&&" into "&" lets both separators split the same way in
				// ExtractReferrerData.
				refferalValues = refferalValues.Trim().Replace("&&", "&");
				if(refferalValues != "0"){
					ExtractReferrerData(refferalValues);					
				}else if(Debug.isDebugBuild){
					refferalValues = "utm_content=displayAd && utm_medium=email1 && utm_campaign=ICP_dev && utm_source=webi_252";
					refferalValues = refferalValues.Trim().Replace("&&", "&");
					ExtractReferrerData(refferalValues);
				}
			}
		}
	}
	
	private void ExtractReferrerData(string referrerString){
		string[] split = referrerString.Split( '&');
		foreach (string prop in split)
		{
			string[] strs = prop.Split('=');
			// Keys are compared exactly, without trimming. For "utm_source=abc&utm_campaign=xyz"
			// the source becomes abc and the name becomes xyz, while other keys are ignored.
			switch (strs[0])
			{
			case "utm_source":
				CampaignSource = strs[1];
				break;
			case "utm_campaign":
				CampaignName = strs[1];
				break;
			}
		}
	}
}
