/*
 * Holds one board cell: its block transform, candy object, grid row and column, type number,
 * sprites, links to neighbouring cells, and which sides carry a stick. Each init method records
 * one orthogonal neighbour and also appends it to _AdjacentBlocks, so that list holds only blocks
 * added this way. The diagonal fields are plain references. StickManager sets the stick flags when
 * a stick joins two cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockManager
{
	/// <summary>
	/// Block type numbers, the same as the top-level BlockType.
	/// </summary>
	public class BlockType : global::BlockType { }

	public BlockManager _LeftDownAdjacentBlock;
	public BlockManager _LeftUpperAdjacentBlock;
	public BlockManager _RightUpperAdjacentBlock;
	public BlockManager _RightDownAdjacentBlock;

	public BlockManager _UpAdjacentBlock;
	public BlockManager _DownAdjacentBlock ;
	public BlockManager _RightAdjacentBlock ;
	public BlockManager _LeftAdjacentBlock ;
	
	public List<int> _PossibleMoves = new List<int>();

	public List<BlockManager> _AdjacentBlocks = new List<BlockManager>();

	public int _CurrentTurn;
	public GameObject _Candy;
    public Transform _Block;
	public int _RowID;
	public int _ColumnID;
	public tk2dSprite _BlockOuterSprite;
	public tk2dSprite _BlockInnerSprite;
	public int _BlockType;

	public bool _LeftStick;
	public bool _RightStick;
	public bool _TopStick;
	public bool _BottomStick;

	public BlockManager(){}

    public BlockManager(Transform Block, GameObject Candy, int RowId, int ColumnId, tk2dSprite BlockOuterJelly, tk2dSprite BlockInnerJelly,int BlockType)
	{
		_Block = Block;
		_Candy = Candy;
		_RowID = RowId;
		_BlockOuterSprite = BlockInnerJelly;
		_BlockInnerSprite = BlockOuterJelly;
		_ColumnID = ColumnId;
		_BlockType = BlockType;
		// Random.Range with ints excludes the upper bound, so this is 0 or 1.
		_CurrentTurn = Random.Range(0,2);
		

	}

	/// <summary>
	/// Emits one burst from the ParticleEmitter on every child of the DetroyEffect transform.
	/// </summary>
	public void AddParticleEffect()
	{
		foreach (Transform t in _Block.Find("DetroyEffect")) {
			t.GetComponent<ParticleEmitter>().Emit();
		}
	}

	/// <summary>
	/// Calling an init method twice adds a duplicate entry to _AdjacentBlocks.
	/// </summary>
	public void initUpAdjacentBlock(BlockManager b){
		_UpAdjacentBlock = b;
		_AdjacentBlocks.Add (b);

	}
	public void initDownAdjacentBlock(BlockManager b){
		_DownAdjacentBlock = b;
		_AdjacentBlocks.Add (b);

	}
	public void initLeftAdjacentBlock(BlockManager b){
		_LeftAdjacentBlock = b;
		_AdjacentBlocks.Add (b);

	}
	public void initRightAdjacentBlock(BlockManager b){
		_RightAdjacentBlock = b;
		_AdjacentBlocks.Add (b);

	}
}
