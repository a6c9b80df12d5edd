/*
 * Moves a block's candy diagonally upward, one step at a time, into empty upper neighbours that
 * are neither normal blocks nor candy holders, and records each vacated column in the shared
 * affectedColumns list.
 */
using UnityEngine;
using System.Linq;
using System;

public partial class GamePlay : MonoBehaviour
{
    void MovePopCornSideFill(BlockManager b)
    {
       
       
        // Upper-left is tried first and upper-right only when it fails, so the left side wins when
        // both qualify; the ghost block is never a target.
        if (b._LeftUpperAdjacentBlock != null && b._LeftUpperAdjacentBlock._BlockType != BlockManager.BlockType.normalBlock && b._LeftUpperAdjacentBlock._BlockType != BlockManager.BlockType.candyholder && b._LeftUpperAdjacentBlock._Candy == null &&
            (b._LeftUpperAdjacentBlock != GetGhost.ghost))
        {
            AddCandyToPosition(b._Candy, b._LeftUpperAdjacentBlock._RowID, b._LeftUpperAdjacentBlock._ColumnID, false, BlockMoveTime / 2);
            // b is emptied after its candy is handed on at half the usual move time, and its
            // column is added only once.
            b._Candy = null;
            if (!affectedColumns.Contains(b._ColumnID))
            {
                affectedColumns.Add(b._ColumnID);
            }
            // Recursion continues from the target block and stops when neither upper neighbour
            // qualifies.
            MovePopCornSideFill(b._LeftUpperAdjacentBlock);
        }
        else if (b._RightUpperAdjacentBlock != null && b._RightUpperAdjacentBlock._BlockType != BlockManager.BlockType.normalBlock && b._RightUpperAdjacentBlock._BlockType != BlockManager.BlockType.candyholder && b._RightUpperAdjacentBlock._Candy == null &&
           (b._RightUpperAdjacentBlock != GetGhost.ghost))
        {
            AddCandyToPosition(b._Candy, b._RightUpperAdjacentBlock._RowID, b._RightUpperAdjacentBlock._ColumnID, false, BlockMoveTime / 2);
            b._Candy = null;
            if (!affectedColumns.Contains(b._ColumnID))
            {
                affectedColumns.Add(b._ColumnID);
            }
            MovePopCornSideFill(b._RightUpperAdjacentBlock);
        }
        
       

    }
}
