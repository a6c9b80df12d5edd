/*
 * Moves the ghost after each player move and then settles the board around it. GetEndBlockOfGhost
 * climbs from the ghost's block one neighbor at a time. At each fork it compares the lengths of
 * the SmartWay walks and appends every chosen step to HardSoftSpaceBlock. CageModeAfterMove then
 * tweens the ghost along that list with MoveGhost, pushes tag "8" candies upward within the
 * boundary rows, and runs the match, column and after-move coroutines if any column was touched.
 * Other methods draw and remove the boundary sprites and arrows, clear rows below the ghost, and
 * fill the stick progress bar. The search keeps its scratch values in the shared fields MaxList,
 * a1–a3, c1, c2 and big, and the branches zero them again before recursing.
 */
using System;
using System.Xml.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Returns the block where the ghost stops. A neighbor counts as open only if its type is 47 or
    /// 46, it holds no candy, and StickInbetween reports no stick between it and the current block.
    /// Up is tried first, then left-upper, then right-upper. Each chosen step is added to
    /// HardSoftSpaceBlock before recursing from it, so the list records the path in order.
    /// </summary>
    BlockManager GetEndBlockOfGhost(BlockManager GhostBlock)
 {
  if (GhostBlock._UpAdjacentBlock != null)
  {
      if ((GhostBlock._UpAdjacentBlock._BlockType == 47 || GhostBlock._UpAdjacentBlock._BlockType == 46) &&
         (GhostBlock._UpAdjacentBlock._Candy == null) &&
         (GhostBlock._UpAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._UpAdjacentBlock))
      {
       if (GhostBlock._LeftUpperAdjacentBlock != null)
       {
           if ((GhostBlock._LeftUpperAdjacentBlock._BlockType == 47 || GhostBlock._LeftUpperAdjacentBlock._BlockType == 46) &&
               (GhostBlock._LeftUpperAdjacentBlock._Candy == null) &&
               (GhostBlock._LeftUpperAdjacentBlock._BlockType > 1) &&
               !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._LeftUpperAdjacentBlock))
           {
            // SmartWayLeft and SmartWayRight return MaxList.Count, so the list must be emptied
            // before each walk or the lengths of earlier walks would be added in.
            MaxList.Clear();
            a1 = SmartWayLeft(GhostBlock._LeftUpperAdjacentBlock);
           }
       }
       if (GhostBlock._RightUpperAdjacentBlock != null)
       {
           if ((GhostBlock._RightUpperAdjacentBlock._BlockType == 47 || GhostBlock._RightUpperAdjacentBlock._BlockType == 46) &&
              (GhostBlock._RightUpperAdjacentBlock._Candy == null) &&
              (GhostBlock._RightUpperAdjacentBlock._BlockType > 1) &&
              !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._RightUpperAdjacentBlock))
           {
            MaxList.Clear();
            a2 = SmartWayRight(GhostBlock._RightUpperAdjacentBlock);
           }
       }
       // Both diagonals are open, so the up walk is scored as well and the longest of the three
       // wins. For example, a1 = 4, a2 = 2 and a3 = 3 give big = 4 and the ghost steps left-upper.
       if (a1 != 0 && a2 != 0)
       {
        MaxList.Clear();
        a3 = SmartWayUp(GhostBlock._UpAdjacentBlock);
        big = a1 > a2 ? (a1 > a3 ? a1 : a3) : (a2 > a3 ? a2 : a3);
        // Ties are broken in a fixed order: a three-way tie or any tie with a3 goes up, and a tie
        // between only a1 and a2 goes left-upper.
        if (big == a1 && big == a2 && big == a3)
        {
         a1 = 0; a2 = 0; a3 = 0; big = 0;
         HardSoftSpaceBlock.Add(GhostBlock._UpAdjacentBlock);
         return GetEndBlockOfGhost(GhostBlock._UpAdjacentBlock);
        }
        else if (big == a3)
        {
           a1 = 0; a2 = 0; a3 = 0; big = 0;
           HardSoftSpaceBlock.Add(GhostBlock._UpAdjacentBlock);
         return GetEndBlockOfGhost(GhostBlock._UpAdjacentBlock);
        }
        else if (big == a1)
        {
           a1 = 0; a2 = 0; a3 = 0; big = 0;
           HardSoftSpaceBlock.Add(GhostBlock._LeftUpperAdjacentBlock);
         return GetEndBlockOfGhost(GhostBlock._LeftUpperAdjacentBlock);
        }
        a1 = 0; a2 = 0; a3 = 0; big = 0;
        HardSoftSpaceBlock.Add(GhostBlock._RightUpperAdjacentBlock);
        return GetEndBlockOfGhost(GhostBlock._RightUpperAdjacentBlock);
       }
       else if (a1 != 0 && a2 == 0)
       {
        MaxList.Clear();
        a3 = SmartWayUp(GhostBlock._UpAdjacentBlock);
        // The diagonal must be strictly longer than the up walk, so equal lengths keep the ghost
        // moving straight up.
        if (a1 > a3)
        {
         a1 = 0; a3 = 0;
         HardSoftSpaceBlock.Add(GhostBlock._LeftUpperAdjacentBlock);
         return GetEndBlockOfGhost(GhostBlock._LeftUpperAdjacentBlock);
        }
        a1 = 0; a3 = 0;
        HardSoftSpaceBlock.Add(GhostBlock._UpAdjacentBlock);
        return GetEndBlockOfGhost(GhostBlock._UpAdjacentBlock);
       }
       else if (a2 != 0 && a1 == 0)
       {
        MaxList.Clear();
        a3 = SmartWayUp(GhostBlock._UpAdjacentBlock);
        if (a2 > a3)
        {
         a2 = 0; a3 = 0;
         HardSoftSpaceBlock.Add(GhostBlock._RightUpperAdjacentBlock);
         return GetEndBlockOfGhost(GhostBlock._RightUpperAdjacentBlock);
        }
        a2 = 0; a3 = 0;
        HardSoftSpaceBlock.Add(GhostBlock._UpAdjacentBlock);
            return GetEndBlockOfGhost(GhostBlock._UpAdjacentBlock);
       }
       // Up is open and neither diagonal is, so the ghost simply climbs.
       HardSoftSpaceBlock.Add(GhostBlock._UpAdjacentBlock);
       return GetEndBlockOfGhost(GhostBlock._UpAdjacentBlock);
      }
  }
  // Up is blocked, so only the two diagonals compete, here scored with c1 for right-upper and c2
  // for left-upper.
  if (GhostBlock._LeftUpperAdjacentBlock != null)
  {
      if ((GhostBlock._LeftUpperAdjacentBlock._BlockType == 47 || GhostBlock._LeftUpperAdjacentBlock._BlockType == 46) &&
         (GhostBlock._LeftUpperAdjacentBlock._Candy == null) &&
         (GhostBlock._LeftUpperAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._LeftUpperAdjacentBlock))
      {
       if (GhostBlock._RightUpperAdjacentBlock != null)
       {
           if ((GhostBlock._RightUpperAdjacentBlock._BlockType == 47 || GhostBlock._RightUpperAdjacentBlock._BlockType == 46) &&
              (GhostBlock._RightUpperAdjacentBlock._Candy == null) &&
              (GhostBlock._RightUpperAdjacentBlock._BlockType > 1) &&
              !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._RightUpperAdjacentBlock))
           {
            MaxList.Clear();
            c1 = SmartWayRight(GhostBlock._RightUpperAdjacentBlock);
           }
       }
       // A SmartWay walk always returns at least 1, so a nonzero c1 means right-upper was open.
       // When c1 stays 0, the test c1 > c2 fails and left-upper is taken without scoring it.
       if (c1 != 0)
       {
        MaxList.Clear();
        c2 = SmartWayLeft(GhostBlock._LeftUpperAdjacentBlock);
       }
       if (c1 > c2)
       {
        MaxList.Clear();
        c1 = 0; c2 = 0;
        HardSoftSpaceBlock.Add(GhostBlock._RightUpperAdjacentBlock);
        return GetEndBlockOfGhost(GhostBlock._RightUpperAdjacentBlock);
       }
       c1 = 0; c2 = 0;
       HardSoftSpaceBlock.Add(GhostBlock._LeftUpperAdjacentBlock);
       return GetEndBlockOfGhost(GhostBlock._LeftUpperAdjacentBlock);
     }
  }
  if (GhostBlock._RightUpperAdjacentBlock != null)
  {
      if ((GhostBlock._RightUpperAdjacentBlock._BlockType == 47 || GhostBlock._RightUpperAdjacentBlock._BlockType == 46) &&
         (GhostBlock._RightUpperAdjacentBlock._Candy == null) &&
         (GhostBlock._RightUpperAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._RightUpperAdjacentBlock))
      {
       HardSoftSpaceBlock.Add(GhostBlock._RightUpperAdjacentBlock);
       return GetEndBlockOfGhost(GhostBlock._RightUpperAdjacentBlock);
      }
  }
  // No neighbor is open. The stopping block is appended once more, so HardSoftSpaceBlock always
  // ends with the returned block and is never empty after a call.
  HardSoftSpaceBlock.Add(GhostBlock);
  return GhostBlock;
 }

 /// <summary>
 /// Greedily walks from the given block, preferring up, then left-upper, then right-upper, and
 /// appends each step to MaxList. It follows one route only and does not search every branch.
 /// </summary>
 int SmartWayUp(BlockManager GhostBlock)
 {
  if (GhostBlock._UpAdjacentBlock != null)
  {
      if ((GhostBlock._UpAdjacentBlock._BlockType == 47 || GhostBlock._UpAdjacentBlock._BlockType == 46) &&
         (GhostBlock._UpAdjacentBlock._Candy == null) &&
         (GhostBlock._UpAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._UpAdjacentBlock))
      {
       MaxList.Add(GhostBlock._UpAdjacentBlock);
       return SmartWayUp(GhostBlock._UpAdjacentBlock);
      }
  }
  if (GhostBlock._LeftUpperAdjacentBlock != null)
  {
      if ((GhostBlock._LeftUpperAdjacentBlock._BlockType == 47 || GhostBlock._LeftUpperAdjacentBlock._BlockType == 46) &&
         (GhostBlock._LeftUpperAdjacentBlock._Candy == null) &&
         (GhostBlock._LeftUpperAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._LeftUpperAdjacentBlock))
      {
       MaxList.Add(GhostBlock._LeftUpperAdjacentBlock);
       return SmartWayUp(GhostBlock._LeftUpperAdjacentBlock);
      }
  }
  if (GhostBlock._RightUpperAdjacentBlock != null)
  {
      if ((GhostBlock._RightUpperAdjacentBlock._BlockType == 47 || GhostBlock._RightUpperAdjacentBlock._BlockType == 46) &&
         (GhostBlock._RightUpperAdjacentBlock._Candy == null) &&
         (GhostBlock._RightUpperAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._RightUpperAdjacentBlock))
      {
       MaxList.Add(GhostBlock._RightUpperAdjacentBlock);
       return SmartWayUp(GhostBlock._RightUpperAdjacentBlock);
      }
  }
  // The last block is appended once more before counting, so a walk that can take no step returns
  // 1. A walk of two steps leaves three entries and returns 3.
  MaxList.Add(GhostBlock);
  return MaxList.Count;
 }

 /// <summary>
 /// Works like SmartWayUp but prefers right-upper, then left-upper, then up, which measures how far
 /// a path starting to the right can reach.
 /// </summary>
 int SmartWayRight(BlockManager GhostBlock)
 {
  if (GhostBlock._RightUpperAdjacentBlock != null)
  {
      if ((GhostBlock._RightUpperAdjacentBlock._BlockType == 47 || GhostBlock._RightUpperAdjacentBlock._BlockType == 46) &&
         (GhostBlock._RightUpperAdjacentBlock._Candy == null) &&
         (GhostBlock._RightUpperAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._RightUpperAdjacentBlock))
      {
       MaxList.Add(GhostBlock._RightUpperAdjacentBlock);
       return SmartWayRight(GhostBlock._RightUpperAdjacentBlock);
      }
  }
  if (GhostBlock._LeftUpperAdjacentBlock != null)
  {
      if ((GhostBlock._LeftUpperAdjacentBlock._BlockType == 47 || GhostBlock._LeftUpperAdjacentBlock._BlockType == 46) &&
         (GhostBlock._LeftUpperAdjacentBlock._Candy == null) &&
         (GhostBlock._LeftUpperAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._LeftUpperAdjacentBlock))
      {
       MaxList.Add(GhostBlock._LeftUpperAdjacentBlock);
       return SmartWayRight(GhostBlock._LeftUpperAdjacentBlock);
      }
  }
  if (GhostBlock._UpAdjacentBlock != null)
  {
      if ((GhostBlock._UpAdjacentBlock._BlockType == 47 || GhostBlock._UpAdjacentBlock._BlockType == 46) &&
         (GhostBlock._UpAdjacentBlock._Candy == null) &&
         (GhostBlock._UpAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._UpAdjacentBlock))
      {
       MaxList.Add(GhostBlock._UpAdjacentBlock);
       return SmartWayRight(GhostBlock._UpAdjacentBlock);
      }
  }
  MaxList.Add(GhostBlock);
  return MaxList.Count;
 }

 /// <summary>
 /// Same walk with the order left-upper, up, right-upper.
 /// </summary>
 int SmartWayLeft(BlockManager GhostBlock)
 {
  if (GhostBlock._LeftUpperAdjacentBlock != null)
  {
      if ((GhostBlock._LeftUpperAdjacentBlock._BlockType == 47 || GhostBlock._LeftUpperAdjacentBlock._BlockType == 46) &&
         (GhostBlock._LeftUpperAdjacentBlock._Candy == null) &&
         (GhostBlock._LeftUpperAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._LeftUpperAdjacentBlock))
      {
       MaxList.Add(GhostBlock._LeftUpperAdjacentBlock);
       return SmartWayLeft(GhostBlock._LeftUpperAdjacentBlock);
      }
  }
  if (GhostBlock._UpAdjacentBlock != null)
  {
      if ((GhostBlock._UpAdjacentBlock._BlockType == 47 || GhostBlock._UpAdjacentBlock._BlockType == 46) &&
         (GhostBlock._UpAdjacentBlock._Candy == null) &&
         (GhostBlock._UpAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._UpAdjacentBlock))
      {
       MaxList.Add(GhostBlock._UpAdjacentBlock);
       return SmartWayLeft(GhostBlock._UpAdjacentBlock);
      }
  }
  if (GhostBlock._RightUpperAdjacentBlock != null)
  {
      if ((GhostBlock._RightUpperAdjacentBlock._BlockType == 47 || GhostBlock._RightUpperAdjacentBlock._BlockType == 46) &&
         (GhostBlock._RightUpperAdjacentBlock._Candy == null) &&
         (GhostBlock._RightUpperAdjacentBlock._BlockType > 1) &&
         !MatchIndicator.instance.StickInbetween(GhostBlock, GhostBlock._RightUpperAdjacentBlock))
      {
       MaxList.Add(GhostBlock._RightUpperAdjacentBlock);
       return SmartWayLeft(GhostBlock._RightUpperAdjacentBlock);
      }
  }
  MaxList.Add(GhostBlock);
  return MaxList.Count;
 }

 /// <summary>
 /// Tweens the ghost through the positions of MoveBlockList and returns only once the tween's
 /// completion callback has cleared CoinTrailAnim. After that it triggers the cage animation when
 /// the ghost has reached one of the first three rows.
 /// </summary>
 IEnumerator MoveGhost(BlockManager EndBlock, List<BlockManager> MoveBlockList)
 {
  // Every waypoint uses z = -1.2, the same depth destroyGhostTrail snaps the ghost to at the end.
  Vector3[] pos = new Vector3[MoveBlockList.Count];
  for (int a = 0; a < MoveBlockList.Count; a++)
  {
   pos[a] = new Vector3(MoveBlockList[a]._Block.transform.position.x,
    MoveBlockList[a]._Block.transform.position.y, -1.2f);
  }
  CoinTrailAnim = true;
  // The Animator and CandyEffect are turned off while the path tween owns the transform and are
  // re-enabled in OnComplete.
  Ghost.GetComponent<Animator>().enabled = false;
  Ghost.GetComponent<CandyEffect>().enabled = false;
  // Because of SetSpeedBased, DOTween reads the 5 as a speed in units per second rather than a
  // duration. Long paths therefore take longer, and the linear ease keeps the speed constant along
  // the Catmull-Rom curve.
  Ghost.transform.DOPath(pos, 5, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase(Ease.Linear).OnComplete(() =>
  {
      destroyGhostTrail(new collectCandyComplete(Ghost, Ghost.transform, MoveBlockList[MoveBlockList.Count -1], 0, null, null));
   Ghost.GetComponent<CandyEffect>().enabled = true;
   Ghost.GetComponent<Animator>().enabled = true;
  }).SetSpeedBased(true);
  // The counter rises on every pass but the coroutine yields only on even values, so the wait ends
  // at most one frame after destroyGhostTrail sets CoinTrailAnim to false.
  while (CoinTrailAnim)
  {
   StrawberrycountFlag++;
   if (StrawberrycountFlag % 2 == 0)
   {
          yield return new WaitForSeconds(0);
   }
  }
  if (GetGhost.ghost._RowID < 3)
  {
   RabbitCat_Cage_AnimationController.instance.RabbitCatHappyAnimation();
  }
 }

        /// <summary>
        /// Snaps the moved object onto the final block's position at z = -1.2 and clears
        /// CoinTrailAnim, which releases the wait loop in MoveGhost. When targetObj is null,
        /// neither happens.
        /// </summary>
        void destroyGhostTrail(collectCandyComplete ccc)
        {
            if(ccc.targetObj!=null) {
                ccc.candySmall.transform.position = new Vector3(ccc.blk._Block.position.x, ccc.blk._Block.position.y, -1.2f);
                CoinTrailAnim = false;
            }
        }

 /// <summary>
 /// Advances the stick progress bar by Difference rows. A Difference of 0 does nothing and returns
 /// without waiting.
 /// </summary>
 IEnumerator OnStickIndicatorFill(int Difference)
 {
  float PreviousValue = 0;
  if (Difference != 0)
  {
   // Each row is worth 1/(TotalRowCount - 1) of the bar, and the float cast avoids integer
   // division. For example, a fill of 0.5 with Difference 2 and TotalRowCount 21 gives 0.6, shown
   // as "60 %".
   PreviousValue =
    GamePlayUI.instance.StickBarContainer.Find("Stick-Bar").Find("barfill").GetComponent<Image>().fillAmount +
    ((float)Difference / (TotalRowCount - 1));
            // The bar is forced to full above 0.99 or when the ghost is on row 0, so the last row
            // always completes it.
            if (PreviousValue > 0.99f || GetGhost.ghost._RowID == 0)
   {
    PreviousValue = 1;
   }
   GamePlayUI.instance.StickBarContainer.Find("Stick-Bar").Find("Text").GetComponent<Text>().text =
    ((int)(PreviousValue * 100)) + " %";
   iTween.ValueTo(this.gameObject, iTween.Hash("from", GamePlayUI.instance.StickBarContainer.Find(
       "Stick-Bar").Find("barfill").GetComponent<Image>().fillAmount, "to",
     PreviousValue,
    "time", 0.1f, "easetype", "linear", "onupdate",
    (Action<object>)((newVal) =>
    {
     GamePlayUI.instance.StickBarContainer.Find("Stick-Bar").Find("barfill").GetComponent<Image>().fillAmount =
      (float)newVal;
     // The indicator rides the fill, moving 160 UI units from empty to full.
     GamePlayUI.instance.StickBarContainer.Find("Stick-Bar").Find("StickIndicator")
      .GetComponent<RectTransform>().anchoredPosition = new Vector2(0, ((float)newVal) * 160);
     // Reaching a full bar ends the level by setting gameComplete and clearing objectives[10].
     if (GamePlayUI.instance.StickBarContainer.Find("Stick-Bar").Find("barfill")
      .GetComponent<Image>().fillAmount == 1)
     {
      gameComplete = true;
      objectives[10] = false;
     }
    })

   ));
   // The wait is slightly longer than the 0.1-second tween, so callers resume after the bar has
   // finished moving.
   yield return new WaitForSeconds(0.11f);
  }
 }

 /// <summary>
 /// Puts an arrow above every block of row Departure and schedules the ghost trail to turn on in
 /// 1.5 seconds.
 /// </summary>
 public void setBottomBoarder()
 {
  fairymodeStartAnimComp = true;
  Invoke("GhostTrail", 1.5f);
        for (int i = 0; i < TotalColumnCount; i++)
  {
   GameObject BoardLine = Instantiate(GamePlayUI.instance.PrefabBorderLine);
   BoardLine.name = "Top-Arrow";
   tk2dSprite BoardLineSprite = BoardLine.GetComponent<tk2dSprite>();
   BoardLineSprite.spriteId = BoardLineSprite.GetSpriteIdByName("top-arrow");
   // Attaching to the block first places the arrow relative to that block. SetParent keeps world
   // position by default, so the arrow stays put when it is moved under Border.
   BoardLine.transform.SetParent(_BlockList[Departure][i]._Block.transform);
   BoardLine.transform.localPosition = new Vector3(0, 0.46f, -5f);
   BoardLine.transform.SetParent(this.transform.Find("Border"));
  }
  // Fixes depth for every child of Border: arrows at z = -0.1 and all other border pieces at 0.
  for (int a = 0; a < this.transform.Find("Border").childCount; a++)
  {
   if (this.transform.Find("Border").GetChild(a).name == "Top-Arrow")
   {
    this.transform.Find("Border").GetChild(a).localPosition = new Vector3(
        this.transform.Find("Border").GetChild(a).localPosition.x,
        this.transform.Find("Border").GetChild(a).localPosition.y, -0.1f);
   }
   else
   {
    this.transform.Find("Border").GetChild(a).localPosition = new Vector3(
        this.transform.Find("Border").GetChild(a).localPosition.x,
        this.transform.Find("Border").GetChild(a).localPosition.y, 0f);
   }
  }
 }

 /// <summary>
 /// Hides, without destroying, the arrows that setBottomBoarder put under Border.
 /// </summary>
 void onArrowRemove()
 {
  for (int a = 0; a < this.transform.Find("Border").childCount; a++)
  {
   if (this.transform.Find("Border").GetChild(a).name == "Top-Arrow")
   {
    this.transform.Find("Border").GetChild(a).gameObject.SetActive(false);
   }
  }
 }

 /// <summary>
 /// Builds the border along row TakeBoundry.HigherBoundry: a corner at each end, straight lines
 /// between, and an arrow on every column. With a single column, only the left corner is drawn.
 /// </summary>
 void PutHighrBoundry()
 {
  for (int a = 0; a < TotalColumnCount; a++)
  {
   if (a == 0)
   {
    GameObject BoardLine = Instantiate(GamePlayUI.instance.PrefabBorderLine);
    BoardLine.name = "BorderAngle3";
    tk2dSprite BoardLineSprite = BoardLine.GetComponent<tk2dSprite>();
    BoardLineSprite.spriteId = BoardLineSprite.GetSpriteIdByName("border-1");
    // The child names set here are the keys DestroyOldBoundry uses with Find, so they must match.
    BoardLine.transform.SetParent(_BlockList[(TakeBoundry.HigherBoundry)][a]._Block.transform);
    BoardLine.transform.localEulerAngles = new Vector3(BoardLine.transform.localEulerAngles.x,
        BoardLine.transform.localEulerAngles.y, 180);
    BoardLine.transform.localScale = Vector3.one;
    BoardLine.transform.localPosition = new Vector3(-0.25f, 0.21f, -0.1f);
    BoardLine.GetComponent<tk2dSprite>().FlipX = true;
    BoardLine.GetComponent<tk2dSprite>().FlipY = true;
   }
   else if (a == TotalColumnCount - 1)
   {
    GameObject BoardLine = Instantiate(GamePlayUI.instance.PrefabBorderLine);
    BoardLine.name = "BorderAngle4";
    tk2dSprite BoardLineSprite = BoardLine.GetComponent<tk2dSprite>();
    BoardLineSprite.spriteId = BoardLineSprite.GetSpriteIdByName("border-1");
    BoardLine.transform.SetParent(_BlockList[(TakeBoundry.HigherBoundry)][a]._Block.transform);
    BoardLine.transform.localEulerAngles = new Vector3(BoardLine.transform.localEulerAngles.x,
        BoardLine.transform.localEulerAngles.y, 180);
    BoardLine.transform.localScale = Vector3.one;
    BoardLine.transform.localPosition = new Vector3(0.252f, 0.21f, -0.1f);
    BoardLine.GetComponent<tk2dSprite>().FlipY = true;
   }
   else
   {
    GameObject BoardLine = Instantiate(GamePlayUI.instance.PrefabBorderLine);
    BoardLine.name = "BorderLineT";
    tk2dSprite BoardLineSprite = BoardLine.GetComponent<tk2dSprite>();
    BoardLineSprite.spriteId = BoardLineSprite.GetSpriteIdByName("border-2");
    BoardLine.transform.SetParent(_BlockList[(TakeBoundry.HigherBoundry)][a]._Block.transform);
    BoardLine.transform.localEulerAngles = new Vector3(BoardLine.transform.localEulerAngles.x,
        BoardLine.transform.localEulerAngles.y, 180);
    BoardLine.transform.localScale = Vector3.one;
    BoardLine.transform.localPosition = new Vector3(0, 0.367f, -0.1f);
   }
   GameObject OBoardLine = Instantiate(GamePlayUI.instance.PrefabBorderLine);
   OBoardLine.name = "Top-Arrow";
   tk2dSprite OBoardLineSprite = OBoardLine.GetComponent<tk2dSprite>();
   OBoardLineSprite.spriteId = OBoardLineSprite.GetSpriteIdByName("top-arrow");
   // Unlike setBottomBoarder, these arrows stay children of the block, so onArrowRemove does not
   // reach them and DestroyOldBoundry removes them instead.
   OBoardLine.transform.SetParent(_BlockList[(TakeBoundry.HigherBoundry)][a]._Block.transform);
   OBoardLine.transform.localPosition = new Vector3(0, 0.46f, -5f);
  }
 }

 /// <summary>
 /// Removes the pieces PutHighrBoundry made on row OldBoundryStatus. Each block must still hold the
 /// named child, because Find returns null otherwise and the .gameObject access throws.
 /// </summary>
 void DestroyOldBoundry(int OldBoundryStatus)
 {
  for (int a = 0; a < TotalColumnCount; a++)
  {
   if (a == 0)
   {
    Destroy(_BlockList[(OldBoundryStatus)][a]._Block.Find("BorderAngle3").gameObject);
   }
   else if (a == TotalColumnCount - 1)
   {
    Destroy(_BlockList[(OldBoundryStatus)][a]._Block.Find("BorderAngle4").gameObject);
   }
   else
   {
    Destroy(_BlockList[(OldBoundryStatus)][a]._Block.Find("BorderLineT").gameObject);
   }

   Destroy(_BlockList[(OldBoundryStatus)][a]._Block.Find("Top-Arrow").gameObject);
  }
 }

 /// <summary>
 /// Empties and disables every row from Constants.RowDiffrenceOfGhost below the ghost up to
 /// TotalRowCount - rowmoveValue, skipping the first Constants.HowManyRowShowOfGhost rows.
 /// </summary>
 void removeBlockAnim()
 {
        Invoke("GhostTrail", 1.5f);
  // BoardNotMove makes the arrow removal happen only once, the first time the upper boundary
  // reaches row 0.
  if (TakeBoundry.HigherBoundry == 0 && !BoardNotMove)
  {
   BoardNotMove = true;
   onArrowRemove();
  }
        for (int r = GetGhost.ghost._RowID + Constants.RowDiffrenceOfGhost; r < TotalRowCount - rowmoveValue; r++)
        {
            if (r > Constants.HowManyRowShowOfGhost - 1 && r < TotalRowCount)
            {
                for (int c = 0; c < TotalColumnCount; c++)
                {
                    if (_BlockList[r][c] != null && _BlockList[r][c]._Candy != null && r > Constants.HowManyRowShowOfGhost-1)
                    {
                        GameObject cdy = _BlockList[r][c]._Candy;
                        // Special candies are removed from their tracking containers before
                        // recycling so they are not found there later.
                        if (cdy.tag == "12")
                        {
                            surprisePowerCandyContainer.Remove(cdy);
                        }
                        if (cdy.tag == "13")
                        {
                            colorBlastContainer.Remove(cdy);
                        }
                        _BlockList[r][c]._Candy = null;
                        if (cdy != null)
                        {
                            StartCoroutine(RecycleThisCandy(cdy, false));
                        }
                        // The column is recorded so FindPopCornForSideFill later runs the column
                        // update and refill coroutines.
                        if (!affectedColumns.Contains(_BlockList[r][c]._ColumnID))
                        {
                            affectedColumns.Add(_BlockList[r][c]._ColumnID);
                        }
                    }

                    if (_BlockList[r][c] != null)
                    {
                        // Type 1 fails both the ghost's "type > 1" test and MovePopcorn's type
                        // test, so cleared cells block the ghost's path and popcorn movement.
                        _BlockList[r][c]._BlockType = 1;
                        _BlockList[r][c]._Block.gameObject.SetActive(false);
                    }
                }
            }
        }
        // The next call's upper row limit is taken from LastStatus.
        rowmoveValue = LastStatus;
 }

 void GhostTrail()
 {
  Ghost.transform.Find("fairy_diamondStick/trail").gameObject.SetActive(true);
 }

 /// <summary>
 /// Runs once after a player move: find the end block, animate the ghost if it moved, then move
 /// popcorn and refill the board, each step waiting for the one before.
 /// </summary>
 IEnumerator CageModeAfterMove()
 {
  BlockManager EndBlock = GetEndBlockOfGhost(GetGhost.ghost);
        
  // GetEndBlockOfGhost returns its argument when no neighbor is open, so the ghost reference
  // changes only on a real move.
  if (EndBlock != GetGhost.ghost)
  {
   GetGhost.ghost = EndBlock;
  }
  EndBlockGhost = GetGhost.ghost;
  // The move is compared with StartBlockGhost, the block where the last animation ended, not with
  // the previous ghost reference.
  if (EndBlock != StartBlockGhost)
  {
            yield return StartCoroutine(MoveGhost(EndBlock, HardSoftSpaceBlock));
            StartBlockGhost = GetGhost.ghost;
  }

  // GetEndBlockOfGhost only appends, so the path must be cleared here or the next search would
  // replay old steps.
  HardSoftSpaceBlock.Clear();
  yield return StartCoroutine("FindPopcorn");
  // FindPopcorn always sets Popcorndelay, so this waits one third of BlockMoveTime, the duration
  // MovePopcorn passes to AddCandyToPosition.
  if (Popcorndelay == true)
  {
   yield return new WaitForSeconds((BlockMoveTime) / 3);
  }

  yield return StartCoroutine("FindPopCornForSideFill");
 }

 /// <summary>
 /// Scans rows HigherBoundry up to, but not including, LowerBoundry for tag "8" candies on block
 /// types 42–51 and pushes each one upward.
 /// </summary>
 IEnumerator FindPopcorn()
 {
  Popcorndelay = true;
  for (int a = TakeBoundry.HigherBoundry; a < TakeBoundry.LowerBoundry; a++)
  {
   for (int b = 0; b < TotalColumnCount; b++)
   {
    if (_BlockList[(a)][b]._Candy != null && _BlockList[(a)][b]._Candy.tag == "8" &&
       _BlockList[a][b]._BlockType > 41 && _BlockList[a][b]._BlockType < 52)
    {
     MovePopcorn(_BlockList[a][b]);
    }
   }
  }

  yield return null;
 }

 /// <summary>
 /// Repeats the same scan for the side-fill move. If any column was touched by these moves or by
 /// removeBlockAnim, it then runs the match update, the column check and afterMove in order.
 /// </summary>
 IEnumerator FindPopCornForSideFill()
 {
  for (int a = TakeBoundry.HigherBoundry; a < TakeBoundry.LowerBoundry; a++)
  {
   for (int b = 0; b < TotalColumnCount; b++)
   {
    if (_BlockList[(a)][b]._Candy != null && _BlockList[(a)][b]._Candy.tag == "8" &&
       _BlockList[a][b]._BlockType > 41 && _BlockList[a][b]._BlockType < 52)
    {
     MovePopCornSideFill(_BlockList[a][b]);
    }
   }
  }

  if (affectedColumns.Count != 0)
  {
   yield return StartCoroutine(UpdateMatchBlocks(0, false, 0, 0, false, true, false));
   yield return StartCoroutine(CheckAllAffectedColumns(false));
   yield return StartCoroutine(afterMove(false, true));
  }
 }

 /// <summary>
 /// Moves the block's candy into the block above if that block exists, has a type other than 0 or
 /// 1, holds no candy and is not the ghost's block. The move then repeats from the block above.
 /// </summary>
 void MovePopcorn(BlockManager b)
 {
  if (b._UpAdjacentBlock != null && b._UpAdjacentBlock._BlockType != 0 && b._UpAdjacentBlock._BlockType != 1 &&
    b._UpAdjacentBlock._Candy == null && b._UpAdjacentBlock != GetGhost.ghost)
  {
   // The move takes one third of BlockMoveTime, which CageModeAfterMove waits out before the
   // side-fill pass.
   AddCandyToPosition(b._Candy, b._UpAdjacentBlock._RowID, b._UpAdjacentBlock._ColumnID, false, (BlockMoveTime / 3));
   b._Candy = null;
   if (!affectedColumns.Contains(b._ColumnID))
   {
    affectedColumns.Add(b._ColumnID);
   }

   MovePopcorn(b._UpAdjacentBlock);
  }
 }
}
