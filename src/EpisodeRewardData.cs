/*
 * Maps the table "gp_episode_reward_data", recording per player and episode the treasure box type,
 * start and completion times, duration and update stamps.
 */
using UnityEngine;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2;
using Amazon;
using Amazon.Runtime;
using Amazon.DynamoDBv2.DocumentModel;

[DynamoDBTable("gp_episode_reward_data")]
public class EpisodeRewardData
{
	[DynamoDBHashKey]
	public string Unique_Id;
	
	/// <summary>
	/// With Unique_Id as hash key, this range key allows one item for each Unique_Id and EpisodeNo
	/// pair.
	/// </summary>
	[DynamoDBRangeKey]
	public int EpisodeNo;
	
	[DynamoDBProperty]
	public string TreasureBoxType;
	
	[DynamoDBProperty]
	public string StartTime;
	
	[DynamoDBProperty]
	public string CompletedTime;
	
	[DynamoDBProperty]
	public string TotalDuration;
	
	[DynamoDBProperty]
	public string UpdatedDate;
	
	[DynamoDBProperty]
	public string UpdatedDateTime;
}
