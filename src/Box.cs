/*
 * One cell of a candy board: it keeps the block and candy transforms, grid position, block type,
 * links to four neighbouring boxes and the two jelly sprites under the block. Building a box also
 * gives its candy a random colour.
 */
using UnityEngine;

public class Box
{
	public Transform _Block;
	public Transform _Candy;
	public int _RowID;
	public int _ColumnID;
	public int _BlockType;
	public Box _UpAdjacentBlock, _DownAdjacentBlock, _RightAdjacentBlock, _LeftAdjacentBlock;

	public tk2dSprite _BlockInnerSprite, _BlockOuterSprite;

	#region Helping Methods

	//Construcor to initialize new box
	public Box(Transform Block, Transform Candy, int RowId, int ColumnId, int BlockType = (int)BlockTypes.EMPTY)
	{
		this._Block = Block;
		this._Candy = Candy;
		this._RowID = RowId;
		this._ColumnID = ColumnId;
		this._BlockType = BlockType;
		// The block must have a child "root" holding "Jelly_Inner" and "Jelly_Outer", or Find
		// returns null and GetComponent throws.
		_BlockInnerSprite = Block.transform.Find("root").Find("Jelly_Inner").GetComponent<tk2dSprite> ();
		_BlockOuterSprite = Block.transform.Find("root").Find("Jelly_Outer").GetComponent<tk2dSprite> ();
		// The integer Random.Range excludes its maximum, so names run from Candy_1 to Candy_7.
		string CurruntCandyName = "Candy_" + Random.Range (1, 8);
		_Candy.GetComponent<tk2dSprite> ().SetSprite (CurruntCandyName);
		// The name is kept in step with the sprite because code elsewhere reads the colour digit
		// from character 6 of the name.
		_Candy.name = CurruntCandyName;

	}

	#endregion
}
