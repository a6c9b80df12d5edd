using UnityEngine;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2;
using Amazon;
using Amazon.Runtime;
using Amazon.DynamoDBv2.DocumentModel;

/// <summary>
/// Keyed only by UniqueId; Ref, TargetUrl and Url are plain attributes with no constraint on their
/// form.
/// </summary>
[DynamoDBTable("gp_facebook_campaign_data")]
public class FacebookCampaignData
{
	[DynamoDBHashKey]
	public string UniqueId;
	
	[DynamoDBProperty]
	public string Ref;
	
	[DynamoDBProperty]
	public string TargetUrl;
	
	[DynamoDBProperty]
	public string Url;
}
