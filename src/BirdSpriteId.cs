using UnityEngine;

/// <summary>
/// Which bird a collected-bird animation shows; set by GamePlay when the bird is freed.
/// </summary>
public class BirdSpriteId : MonoBehaviour
{
	public int birdId;
}
