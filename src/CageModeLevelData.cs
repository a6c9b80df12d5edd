/*
 * Maps one row of the DynamoDB table "gp_cagemode_data" through the AWS SDK object-persistence
 * attributes. Each row records one level play: score, remaining moves and objectives, session
 * counters, coin and gem spending, power use, rescue counts and timestamps. There is no range key,
 * so saving a second object with the same Unique_Id replaces the stored item.
 */
using UnityEngine;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2;
using Amazon;
using Amazon.Runtime;
using Amazon.DynamoDBv2.DocumentModel;

[DynamoDBTable("gp_cagemode_data")]
public class CageModeLevelData
{
	/// <summary>
	/// Unique_Id alone forms the primary key, so the table holds at most one item per value.
	/// </summary>
	[DynamoDBHashKey]
	public string Unique_Id;
	
	[DynamoDBProperty]
	public string StartingDate;
	
	[DynamoDBProperty]
	public int LevelNo;

	[DynamoDBProperty]
	public int LevelScore;
	
	[DynamoDBProperty]
	public int RemainingMoves;
	
	[DynamoDBProperty]
	public string RemainingObjectives;
	
	[DynamoDBProperty]
	public int StartSession;
	
	[DynamoDBProperty]
	public int EndSession;
	
	[DynamoDBProperty]
	public int TotalSpentCoin;
	
	[DynamoDBProperty]
	public int TotalSpentGems;
	
	[DynamoDBProperty]
	public int BoostPowerUsed;
	
	[DynamoDBProperty]
	public int InGamePowerUsed;
	
	[DynamoDBProperty]
	public int PayingUser;
	
	/// <summary>
	/// StartTime, CompTime and the updated-date fields are plain strings, and nothing in this class
	/// checks or parses their format.
	/// </summary>
	[DynamoDBProperty]
	public string StartTime;
	
	[DynamoDBProperty]
	public string CompTime;
	
	[DynamoDBProperty]
	public int TotalRescueCount;
	
	[DynamoDBProperty]
	public int TotalMultiRescueCount;
	
	/// <summary>
	/// Each power value is stored as a string, while the coin and gem totals below are integers.
	/// </summary>
	[DynamoDBProperty]
	public string HammerPower {get; set;}
	
	[DynamoDBProperty]
	public string SwapPower {get; set;}
	
	[DynamoDBProperty]
	public string VerticleStripe {get; set;}
	
	[DynamoDBProperty]
	public string HorizontalStripe {get; set;}
	
	[DynamoDBProperty]
	public string RainbowPower {get; set;}
	
	[DynamoDBProperty]
	public string BombPower {get; set;}
	
	[DynamoDBProperty]
	public string OnFirePower {get; set;}
	
	[DynamoDBProperty]
	public string MovesPlusPower {get; set;}
	
	[DynamoDBProperty]
	public int TotalCoins {get; set;}
	
	[DynamoDBProperty]
	public int TotalGems {get; set;}
	
	[DynamoDBProperty]
	public string UpdatedDate { get; set; }
	
	[DynamoDBProperty]
	public string UpdatedDateTime { get; set; }
}
