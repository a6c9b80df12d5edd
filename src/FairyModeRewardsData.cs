/*
 * Maps the table "gp_fairy_mode_rewards_data". Rewards are keyed by LevelDifficulty and
 * SequenceId, and each row gives counts of power-ups, coins, gems and infinite life, plus a
 * CoinVariation value.
 */
using System;
using UnityEngine;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2;
using Amazon;
using Amazon.Runtime;
using Amazon.DynamoDBv2.DocumentModel;


/// <summary>
/// Serializable lets Unity serialize these objects, for example in the inspector. This is separate
/// from the DynamoDB mapping.
/// </summary>
[System.Serializable]
[DynamoDBTable("gp_fairy_mode_rewards_data")]
public class FairyModeRewardsData
{
	[DynamoDBHashKey]
	public LevelDifficulty Difficulty;
	
	/// <summary>
	/// Together with Difficulty, this range key allows one item for each difficulty and sequence
	/// pair.
	/// </summary>
	[DynamoDBRangeKey]
	public int SequenceId;
	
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
	
	[DynamoDBProperty]
	public int CoinVariation;
}
