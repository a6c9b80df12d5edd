/*
 * Creates the visual stick between two neighbouring blocks and marks the facing side of each.
 * Block names must be two integers joined by '_'. Blocks sharing the first part are joined side by
 * side, and blocks sharing the second part top to bottom. The sprite depends on breakCount, and
 * the stick is placed under itsParents at z -0.77.
 */
using UnityEngine;

public class StickManager
{
	public GameObject _Stick;
	public BlockManager _FirstBlock;
	public BlockManager _SecondBlock;
	public bool _Breakable;
	public int _BreakCount;
	public int _Direction;
	
	public StickManager (BlockManager firstBlock, BlockManager secondBlock, bool breakable,Transform itsParents,int breakCount = 1)
	{
		_Stick = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabStick);
		string[] blockName1 = new string[2];
		string[] blockName2 = new string[2];
		blockName1 = firstBlock._Block.name.Split ('_');
		blockName2 = secondBlock._Block.name.Split ('_');

		// Example: 3_2 and 3_4 share 3 and 2 < 4, so the first block gets a right stick and the
		// second a left one. Names that differ in both parts set no flags.
		if (blockName1[0] == blockName2[0]) {
			if (int.Parse (blockName1 [1]) < int.Parse (blockName2 [1])) {
				firstBlock._RightStick = true;
				secondBlock._LeftStick = true;
			} else {
				firstBlock._LeftStick = true;
				secondBlock._RightStick = true;

			}

		} else if (blockName1[1] == blockName2[1]) {

			// A larger first part gives the first block the top stick: 4_1 with 3_1 sets first top
			// and second bottom.
			if (int.Parse (blockName1 [0]) > int.Parse (blockName2 [0])) {
				firstBlock._TopStick = true;
				secondBlock._BottomStick = true;
			} else {
				firstBlock._BottomStick = true;
				secondBlock._TopStick = true;

			}

		}
		// breakCount 1 and 2 have their own sprites, while 0, negatives and 3 or more all use
		// stickBreakable. Non-breakable sticks keep the prefab sprite.
		if (breakable) {
			if(breakCount == 1){
				_Stick.GetComponent<tk2dSprite>().SetSprite("stickBreakable1");
			}else if(breakCount == 2){
				_Stick.GetComponent<tk2dSprite>().SetSprite("stickBreakable2");
			}else{
				_Stick.GetComponent<tk2dSprite>().SetSprite("stickBreakable");
			}
		
		}
		_Stick.transform.SetParent (itsParents);
		_Stick.transform.localScale = Vector3.one;
		_Stick.transform.localPosition = new Vector3 (_Stick.transform.localPosition.x, _Stick.transform.localPosition.y, -0.77f);
		_FirstBlock = firstBlock;
		_SecondBlock = secondBlock;
		_Breakable = breakable;
		_BreakCount = breakCount;

	}
	public void setDirection(int direction){
		_Direction = direction;
	}

}
