/*
 * Swaps a mine's sprite to one of four serialized sprites by id.
 */
using UnityEngine;

public class MineSpriteScript : MonoBehaviour {

	[SerializeField]
	Sprite mine2;
	[SerializeField]
	Sprite mine3;
	[SerializeField]
	Sprite mine4;
	[SerializeField]
	Sprite mine5;

	[SerializeField]
	SpriteRenderer mineImage;

	/// <summary>
	/// Ids count down: 4 gives mine2 and 1 gives mine5; any other id leaves the sprite unchanged.
	/// </summary>
	public void changeMineSprite(int id){
		if (id == 4) {
			mineImage.sprite = mine2;
		} else if (id == 3) {
			mineImage.sprite = mine3;
		} else if (id == 2) {
			mineImage.sprite = mine4;
		} else if (id == 1) {
			mineImage.sprite = mine5;
		}
	}
}
