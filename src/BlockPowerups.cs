/// <summary>
/// Power codes a tutorial video passes to Help.makePower: 1 a stripe, 2 the vertical stripe, 4 the
/// rainbow colour candy.
/// </summary>
public static class BlockPowerups
{
	public const int STRIPED = 1;
	public const int BOOM_VERTICAL = 2;
	public const int DOT_COLOR = 4;
}
