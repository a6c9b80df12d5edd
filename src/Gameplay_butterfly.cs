using UnityEngine;

/// <summary>
/// The butterfly that flies to a block on the board; currentblock is the block it lands on.
/// </summary>
public class Gameplay_butterfly : MonoBehaviour
{
	public BlockManager currentblock;
}
