/// <summary>
/// Block type numbers as BlockManager._BlockType holds them (the level XML's BlockTag values).
/// Names ending in a number are that type; Normal is the plain block that holds a candy (46, as
/// the levels write it); Jam (the same plain cell) and Frozen the cells the cookie jar's jam spreads
/// over. The other names come from block kinds this
/// game's levels never use (caramel, honey, jelly colours, mats, ...), so they get numbers above 1000
/// that no level block has. GamePlay.BlockType and
/// BlockManager.BlockType are the same numbers.
/// </summary>
public class BlockType
{
	protected BlockType() { }

	public const int WhippedCream_39 = 39;
	public const int JellyFish_40 = 40;
	public const int BlastSugar_41 = 41;
	public const int Normal = 46;
	public const int CandyStack_51 = 51;
	public const int Rocket_90 = 90;
	public const int CoverNew_91 = 91;
	public const int Cover2_93 = 93;

	public const int Selected = 1001;
	public const int Default_Block = 1002;
	public const int Unbreakable_Block = 1003;
	public const int normalBlock = 1004;
	public const int candyholder = 1005;
	public const int VASE = 1006;
	public const int STAR = 1007;
	// The cookie jar's cells are plain cells whose root holds the jam (GamePlay.17 and .30).
	public const int Jam = 46;
	public const int Frozen = 47;
	public const int CARAMEL = 1010;
	public const int CARAMEL_1 = 1011;
	public const int CARAMEL_TO_NORMAL = 1012;
	public const int NORMAL_CARAMEL = 1013;
	public const int HONEY = 1014;
	public const int HONEY_TO_NORMAL = 1015;
	public const int LEFT_MAT = 1016;
	public const int RIGHT_MAT = 1017;
	public const int JELLY_PINK = 1018;
	public const int JELLY_BLUE = 1019;
	public const int JELLY_PURPLE = 1020;
	public const int BUSCUIT_PINK = 1021;
	public const int BUSCUIT_BLUE = 1022;
	public const int BUSCUIT_PURPLE = 1023;
	public const int DONUTS_PINK = 1024;
	public const int DONUTS_BLUE = 1025;
	public const int DONUTS_PURPLE = 1026;
	public const int WRAPPER_3d_PINK = 1027;
	public const int WRAPPER_3d_BLUE = 1028;
	public const int WRAPPER_3d_PURPLE = 1029;
	public const int WRAPPER_HORIZONTAL = 1030;
	public const int WRAPPER_VERTICAL = 1031;
	public const int WRAPPER_ALL = 1032;
	public const int SIX_LAYER_MARSH = 1033;
	public const int SIX_LAYER_1_LAYER_BISCUIT = 1034;
	public const int SIX_LAYER_TOP_BISCUIT = 1035;
	public const int SIX_LAYER_KITKAT = 1036;
}

/// <summary>
/// Empty cell type of the demo board's Box.
/// </summary>
public enum BlockTypes
{
	EMPTY = 0,
}
