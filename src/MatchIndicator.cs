using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds a possible move on the board, a chain of at least three candies of one colour, each next
/// to the one before (sideways or diagonally, with no stick between), and shows it as a hint
/// after the player has been idle for a while. Also places such chains when the board is
/// shuffled, and picks the candies a boss attacks.
/// </summary>
public class MatchIndicator : MonoBehaviour
{
	public static MatchIndicator instance;

	/// <summary>
	/// Seconds of idling before the hint shows.
	/// </summary>
	const float hintDelay = 5f;

	/// <summary>
	/// The hint hand a tutorial's dark background shows, if any.
	/// </summary>
	[HideInInspector]
	public GameObject BlackBgHelpMatchHint;

	/// <summary>
	/// The goal-path hint (cat path levels) is running.
	/// </summary>
	[HideInInspector]
	public bool GoalPathHintRunning;

	/// <summary>
	/// The chain the hint shows; empty when no hint is on.
	/// </summary>
	List<BlockManager> hintBlocks = new List<BlockManager>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// The blocks around block: its sideways neighbours (adjacent) and its four diagonal ones.
	/// </summary>
	public List<BlockManager> addCrossAdjacentBlocks(BlockManager block, List<BlockManager> adjacent)
	{
		List<BlockManager> all = new List<BlockManager>(adjacent);
		foreach (BlockManager b in new BlockManager[] { block._LeftUpperAdjacentBlock, block._RightUpperAdjacentBlock, block._LeftDownAdjacentBlock, block._RightDownAdjacentBlock })
		{
			if (b != null && !all.Contains(b))
			{
				all.Add(b);
			}
		}
		return all;
	}

	/// <summary>
	/// A stick stands between the two blocks.
	/// </summary>
	public bool StickInbetween(BlockManager first, BlockManager second)
	{
		foreach (StickManager stick in GamePlay.instance.groupOfStick)
		{
			if ((stick._FirstBlock == first && stick._SecondBlock == second) || (stick._FirstBlock == second && stick._SecondBlock == first))
			{
				return true;
			}
		}
		return false;
	}

	static bool Playable(BlockManager b)
	{
		return b != null && b._Candy != null && b._BlockType > 41 && b._BlockType < 52 && b._Candy.name.Length > 6;
	}

	static string Colour(BlockManager b)
	{
		return b._Candy.name.Substring(6, 1);
	}

	/// <summary>
	/// A chain of at least three same-coloured candies on the current board, longest found first
	/// from each start; empty when there is none.
	/// </summary>
	public List<BlockManager> FindPossibleMove()
	{
		GamePlay play = GamePlay.instance;
		List<BlockManager> best = new List<BlockManager>();
		foreach (BlockManager start in play.totalUsebleBlockList)
		{
			if (!Playable(start) || start._Candy.tag != "0")
			{
				continue;
			}
			List<BlockManager> chain = new List<BlockManager>() { start };
			Extend(chain);
			if (chain.Count >= 3 && chain.Count > best.Count)
			{
				best = chain;
			}
			if (best.Count >= 3)
			{
				break;
			}
		}
		return best;
	}

	/// <summary>
	/// Grows chain from its last block with the first free neighbour of the same colour.
	/// </summary>
	void Extend(List<BlockManager> chain)
	{
		while (chain.Count < 3)
		{
			BlockManager last = chain[chain.Count - 1];
			BlockManager next = null;
			foreach (BlockManager n in addCrossAdjacentBlocks(last, last._AdjacentBlocks))
			{
				if (Playable(n) && !chain.Contains(n) && n._Candy.tag == "0" && Colour(n) == Colour(last) && !StickInbetween(last, n)
					&& GamePlay.instance.totalUsebleBlockList.Contains(n))
				{
					next = n;
					break;
				}
			}
			if (next == null)
			{
				return;
			}
			chain.Add(next);
		}
	}

	/// <summary>
	/// Makes sure the board has a move: when no chain can be made, the board is shuffled.
	/// </summary>
	public void initPossibleMoveChecker()
	{
		if (FindPossibleMove().Count < 3 && GamePlay.instance.totalUsebleBlockList.Count > 0)
		{
			GamePlay.instance.StartCoroutine(GamePlay.instance.ShuffleBoard());
		}
	}

	/// <summary>
	/// Starts waiting to show the hint again.
	/// </summary>
	public void StartHint()
	{
		StopHint();
		StartCoroutine("ShowHint");
	}

	/// <summary>
	/// Takes the hint off and stops waiting to show it.
	/// </summary>
	public void StopHint()
	{
		StopCoroutine("ShowHint");
		foreach (BlockManager b in hintBlocks)
		{
			if (b._Candy != null)
			{
				b._Candy.transform.localScale = new Vector3(1f, 1f, b._Candy.transform.localScale.z);
			}
		}
		hintBlocks.Clear();
	}

	IEnumerator ShowHint()
	{
		yield return new WaitForSeconds(hintDelay);
		if (GamePlay.instance == null || GamePlayUI.instance.isGamePaused || GamePlay.instance.gameComplete)
		{
			yield break;
		}
		hintBlocks = FindPossibleMove();
		if (hintBlocks.Count < 3)
		{
			initPossibleMoveChecker();
			yield break;
		}
		foreach (BlockManager b in hintBlocks)
		{
			b._Candy.transform.localScale = new Vector3(1.15f, 1.15f, b._Candy.transform.localScale.z);
			Animator animator = b._Candy.GetComponent<Animator>();
			if (animator != null)
			{
				animator.SetTrigger("hint");
			}
		}
	}

	/// <summary>
	/// For a shuffle: three blocks in a chain (each next to the one before, none of them fixed in
	/// place) where three candies of one colour can go; fewer when there is no room.
	/// </summary>
	public List<BlockManager> findBlockPlace(List<BlockManager> blocks, List<BlockManager> fixedBlocks, List<GameObject> matchCandies, List<GameObject> candies)
	{
		foreach (BlockManager start in blocks)
		{
			if (fixedBlocks.Contains(start))
			{
				continue;
			}
			List<BlockManager> chain = new List<BlockManager>() { start };
			while (chain.Count < 3)
			{
				BlockManager last = chain[chain.Count - 1];
				BlockManager next = null;
				foreach (BlockManager n in addCrossAdjacentBlocks(last, last._AdjacentBlocks))
				{
					if (blocks.Contains(n) && !fixedBlocks.Contains(n) && !chain.Contains(n) && !StickInbetween(last, n))
					{
						next = n;
						break;
					}
				}
				if (next == null)
				{
					break;
				}
				chain.Add(next);
			}
			if (chain.Count == 3)
			{
				return chain;
			}
		}
		return new List<BlockManager>();
	}

	/// <summary>
	/// For a shuffle with a two-colour candy on twoColour: five blocks in a chain, two for the
	/// first colour, the two-colour candy in the middle, two for the second colour; fewer when
	/// there is no room.
	/// </summary>
	public List<BlockManager> findBlockPlaceTwoColor(List<BlockManager> blocks, BlockManager twoColour, List<GameObject> firstColour, List<GameObject> secondColour)
	{
		List<BlockManager> around = addCrossAdjacentBlocks(twoColour, twoColour._AdjacentBlocks);
		foreach (BlockManager a1 in around)
		{
			if (!blocks.Contains(a1) || StickInbetween(twoColour, a1))
			{
				continue;
			}
			foreach (BlockManager a2 in addCrossAdjacentBlocks(a1, a1._AdjacentBlocks))
			{
				if (!blocks.Contains(a2) || a2 == twoColour || StickInbetween(a1, a2))
				{
					continue;
				}
				foreach (BlockManager b1 in around)
				{
					if (!blocks.Contains(b1) || b1 == a1 || b1 == a2 || StickInbetween(twoColour, b1))
					{
						continue;
					}
					foreach (BlockManager b2 in addCrossAdjacentBlocks(b1, b1._AdjacentBlocks))
					{
						if (blocks.Contains(b2) && b2 != twoColour && b2 != a1 && b2 != a2 && !StickInbetween(b1, b2))
						{
							return new List<BlockManager>() { a2, a1, twoColour, b1, b2 };
						}
					}
				}
			}
		}
		return new List<BlockManager>();
	}

	/// <summary>
	/// The candy a boss attacks: a plain candy on the current board, picked at random; null when
	/// there is none.
	/// </summary>
	public IEnumerator getProperInlineObjectForAttack(Action<BlockManager> found)
	{
		List<BlockManager> candidates = PlainCandies();
		yield return null;
		found(candidates.Count > 0 ? candidates[UnityEngine.Random.Range(0, candidates.Count)] : null);
	}

	/// <summary>
	/// The candies a boss attacks at once: a possible chain when there is one, else up to three
	/// plain candies picked at random.
	/// </summary>
	public IEnumerator getProperInlineObjectForAttack(Action<List<BlockManager>> found)
	{
		List<BlockManager> chain = FindPossibleMove();
		yield return null;
		if (chain.Count < 3)
		{
			List<BlockManager> candidates = PlainCandies();
			GamePlay.instance.ShuffleGenericList(candidates);
			chain = candidates.GetRange(0, System.Math.Min(3, candidates.Count));
		}
		found(chain);
	}

	List<BlockManager> PlainCandies()
	{
		return GamePlay.instance.totalUsebleBlockList.FindAll(b => Playable(b) && b._Candy.tag == "0");
	}
}
