/*
 * Two plain data holders. MatchMaker records a block, the block it swaps with and the blocks that
 * would match. BlockprobabilityManager pairs a block with a list of integer indexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchMaker
{
    public BlockManager CurrentBlock;
    public BlockManager SwapingBlock;
    public List<BlockManager> MatchingBlocks = new List<BlockManager>();
     

    public MatchMaker(BlockManager _CurrentBlock, BlockManager _SwapingBlock, List<BlockManager> _MatchingBlocks)
    {
        CurrentBlock = _CurrentBlock;
        SwapingBlock = _SwapingBlock;
        // The caller's list object is stored, not copied, so later changes to it show up here.
        MatchingBlocks = _MatchingBlocks;
    }
}
public class BlockprobabilityManager
{
    public BlockManager Block;
    public List<int> ProbabilityMatchIndex;

    public BlockprobabilityManager(BlockManager _Block, List<int> _ProbabilityMatchIndex)
    {
        Block = _Block;
        ProbabilityMatchIndex = _ProbabilityMatchIndex;
    }
}
