/// <summary>
/// Stick directions as StickManager stores them in _Direction: 0 joins two blocks of one row
/// (left/right sticks), 1 two blocks of one column (top/bottom sticks).
/// </summary>
public static class Direction
{
	public const int Horizontal = 0;
}

/// <summary>
/// The same stick direction codes seen from the column: an Up stick joins two blocks of one column.
/// </summary>
public static class StickDirection
{
	public const int Up = 1;
}
