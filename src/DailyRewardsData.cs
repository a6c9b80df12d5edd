/*
 * Maps the table "gp_daily_rewards_data", one item per Day, holding the count of each power-up,
 * coin, gem and infinite-life reward granted for that day.
 */
using UnityEngine;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2;
using Amazon;
using Amazon.Runtime;
using Amazon.DynamoDBv2.DocumentModel;

[DynamoDBTable("gp_daily_rewards_data")]
public class DailyRewardsData
{
	/// <summary>
	/// The day number itself is the hash key, so no two items share a Day.
	/// </summary>
	[DynamoDBHashKey]
	public int Day;
	
	[DynamoDBProperty]
	public int Hammer;
	
	[DynamoDBProperty]
	public int Swap;
	
	[DynamoDBProperty]
	public int Vertical_Stripe;
	
	[DynamoDBProperty]
	public int Rainbow;
	
	[DynamoDBProperty]
	public int Horizontal_Stripe;
	
	[DynamoDBProperty]
	public int Bomb;
	
	[DynamoDBProperty]
	public int OnFire;
	
	[DynamoDBProperty]
	public int MovesPlus;
	
	[DynamoDBProperty]
	public int Coin;
	
	[DynamoDBProperty]
	public int Gems;
	
	[DynamoDBProperty]
	public int InfiniteLife;
}
