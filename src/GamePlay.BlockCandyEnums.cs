using UnityEngine;

/// <summary>
/// GamePlay members the other pieces and the tutorials use and no piece declared: the tutorial
/// timing factors and stages, the tournament blast count, the type numbers GamePlay.30 and
/// GamePlay.29 compare with, and the jelly candy case of DestroyThisCandy.
/// </summary>
public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Block type numbers, the same as the top-level BlockType.
	/// </summary>
	public class BlockType : global::BlockType { }

	/// <summary>
	/// Block kinds of GamePlay.30's jam and layer code. The cells jam spreads over are the plain cells
	/// (46, 47), as the cookie jar's order counts them (GamePlay.11); this game's levels have none of the
	/// other blocks, so their numbers match no BlockTag.
	/// </summary>
	public enum Block_type
	{
		breakableSingleBlock = 1101,
		Plateblock,
		DeliciousFirstLayer,
		DeliciousFirstbroken,
		DeliciouSecondLayer,
		DeliciouSecondBroken,
		jellyBox = 46,
		jellyTriangle = 47,
	}

	/// <summary>
	/// Candy kinds of GamePlay.30; no candy of this game has these tags.
	/// </summary>
	public enum candy_type
	{
		no_candy = 1201,
		POP_CORN_CHOCOLATE,
	}

	/// <summary>
	/// Striped candy tags as GetEntireLineByBlock combines them: 1 and 2 the row and column stripes,
	/// 37 and 38 the two diagonal stripes. Cross stripes and the large stripe bomb have no tag here.
	/// </summary>
	public enum specialBlockTag
	{
		RowStripes = 1,
		ColumnStripes = 2,
		HorizontalWrappedStripes = 37,
		VerticalWrappedStripes = 38,
		CrossStripes = 1301,
		LargeStripesBomb = 1302,
	}

	/// <summary>
	/// Scales the tutorials' waits; 1 keeps them as written.
	/// </summary>
	public static float TimeDecreaseFactor = 1f;

	/// <summary>
	/// Scales the speed of the level-complete shakes; 1 keeps them as written.
	/// </summary>
	public static float SpeedIncreaseFactor = 1f;

	/// <summary>
	/// Candies blasted in a tournament level, shown on the tournament rescue screen.
	/// </summary>
	[HideInInspector]
	public int TournamentBlastCounter;

	[HideInInspector]
	public int helpCandyBagStage;

	[HideInInspector]
	public int helpChurrosStage;

	[HideInInspector]
	public int helpFruitBasketStage;

	[HideInInspector]
	public int helpMysteryStage;

	[HideInInspector]
	public int helpOpenCloseStage;

	[HideInInspector]
	public int helpPowerBreakerStage;

	/// <summary>
	/// A jelly candy (tag 8) leaves its block like the other collected candies: the block is
	/// emptied, the candy goes back to the pool and its column is refilled.
	/// </summary>
	void case8(BlockManager b, GameObject _Candy)
	{
		b._Candy = null;
		if (_Candy != null)
		{
			StartCoroutine(RecycleThisCandy(_Candy));
		}
		if (!affectedColumns.Contains(b._ColumnID))
		{
			affectedColumns.Add(b._ColumnID);
		}
	}
}
