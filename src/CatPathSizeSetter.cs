/*
 * Sizes and places the sprites of a straight path strip joining the two blocks BlockLeft and
 * BlockRight, running along y when isVerticle is true and along x otherwise. SetPathValues turns
 * the gap held in difference into sprite dimensions, scaled by the x scale of the GamePlay object,
 * and moves the four corner transforms next to the blocks. SetPathValuesWithAdjacentBlocks then
 * lengthens the two borders and hides corners according to the blocks beside each end. It adds
 * onto the current border widths, so it belongs after SetPathValues, and it runs again each time
 * GameProcess raises UpdateGoalPath while this component is enabled. DisablePath flashes a sprite
 * and then hides the path.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class CatPathSizeSetter : MonoBehaviour
{
	[SerializeField]
	tk2dTiledSprite Path, Border1, Border2, BottomBorder, pathImg;

    [SerializeField]
    tk2dSlicedSprite flash;

    /// <summary>
    /// Gap between the two blocks in world units; SetPathValues replaces it with its absolute
    /// value, so a negative gap gives the same sizes as a positive one.
    /// </summary>
    public float difference;
    public LevelReader.GoalPathDirectionDetais LastBoardDirection;
	public float UpperOrLeftDifference, BottomOrRightDifference;
	/// <summary>
	/// Chooses which axis of each sprite takes the computed length, which way the corners move and
	/// which neighbours of the end blocks are checked.
	/// </summary>
	public bool isVerticle;
    [SerializeField]
    Transform corner_topLeft, corner_topRight,
   corner_bottomLeft, corner_bottomRight;

    /// <summary>
    /// Ends of the path; for a vertical path the corner placement treats BlockRight as the upper
    /// end and BlockLeft as the lower end.
    /// </summary>
    public BlockManager BlockRight, BlockLeft;
    /// <summary>
    /// World size of one tile, rewritten in SetPathValues as unscaledTileValue times the GamePlay
    /// scale.
    /// </summary>
    private float basicTileValue = 0.72f;
    private readonly float unscaledTileValue = 0.72f;

    public void StartAnimation()
    {
		// Fades flash from alpha 0 to 1 over 0.3 seconds, forcing its RGB to white; endAnimation,
		// invoked at 0.3 seconds, fades it back to 0, so the whole flash lasts 0.6 seconds.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.3f, "easetype", "linear", "onupdate",
               (Action<object>)((newVal) =>
               {
				   flash.color = new Color(1, 1, 1, (float)newVal);
               })));
        // Invoke finds the method by name, so this string must match endAnimation exactly.
        Invoke("endAnimation", 0.3f);
	}
    void endAnimation()
    {
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0f, "time", 0.3f, "easetype", "linear", "onupdate",
               (Action<object>)((newVal) =>
               {
				   flash.color = new Color(1, 1, 1, (float)newVal);
               })));
	}

	public void SetPathValues()
	{
        // Needs GamePlayUI.instance to have a child named GamePlay; Find returns null otherwise
        // and reading its transform throws.
        float ScaleFactor = GamePlayUI.instance.transform.Find("GamePlay").transform.localScale.x;
        // basicTileValue is recomputed from the unscaled tile value on each call, so repeat calls
        // use only the current scale factor.
        basicTileValue = unscaledTileValue * ScaleFactor;
        difference = Mathf.Abs(difference);
        // Length along the path axis in sprite units, 75 per world unit of gap divided by the tile
        // size, plus 15. Example at scale 1: basicTileValue 0.72 and difference 1.44 give 1.44 *
        // 75 / 0.72 + 15 = 165.
        float a = difference * 75 / basicTileValue + 15;
        // Same example: 1.44 * 50 / 0.72 = 100 for a horizontal path, 1.44 * 43 / 0.72 = 86 for a
        // vertical one.
        float borderDimention = difference * ((isVerticle) ? 43 : 50) / basicTileValue;
        Path.dimensions = new Vector2((isVerticle) ? 66 : a, (isVerticle) ? a : 66);
        // pathImg is 120 shorter than Path along the path axis, 45 in the example; across the axis
        // it is 66 when vertical but 72 when horizontal.
        pathImg.dimensions = new Vector2((isVerticle) ? 66 : a - 120, (isVerticle) ? a - 120 : 72);
        Border1.dimensions = new Vector2(borderDimention, 8);
        Border2.dimensions = new Vector2(borderDimention, 8);
        // BottomBorder is optional and is sized only when assigned; its length is 55 per tile of
        // gap, plus 5 when vertical and minus 5 when horizontal, so 115 or 105 in the example.
        if (BottomBorder != null)
        {
            float bottomBorderValue = difference * 55 / basicTileValue + ((isVerticle) ? 5 : -5);
            BottomBorder.dimensions = new Vector2((isVerticle) ?20: bottomBorderValue, (isVerticle) ? bottomBorderValue : 20);
        }
        // Corners sit 0.56 world units in from each block centre at scale 1, and the offset scales
        // with the board.
        float CornerAdjustValue = .56f * ScaleFactor;
        // Horizontal path: only the x of each corner changes; the left corners go to the right of
        // BlockLeft, the right corners go to the left of BlockRight, and y and z are kept.
        if (!isVerticle)
        {
            corner_topLeft.transform.position = new Vector3(BlockLeft._Block.transform.position.x + CornerAdjustValue, corner_topLeft.transform.position.y, corner_topLeft.transform.position.z);
            corner_bottomLeft.transform.position = new Vector3(BlockLeft._Block.transform.position.x + CornerAdjustValue, corner_bottomLeft.transform.position.y, corner_bottomLeft.transform.position.z);

            corner_topRight.transform.position = new Vector3(BlockRight._Block.transform.position.x - CornerAdjustValue , corner_topRight.transform.position.y, corner_topRight.transform.position.z);
            corner_bottomRight.transform.position = new Vector3(BlockRight._Block.transform.position.x - CornerAdjustValue, corner_bottomRight.transform.position.y, corner_bottomRight.transform.position.z);
        }
        // Vertical path: only the y changes; the top corners go below BlockRight and the bottom
        // corners go above BlockLeft.
        if (isVerticle)
        {
            corner_topLeft.transform.position = new Vector3(corner_topLeft.transform.position.x, BlockRight._Block.transform.position.y - CornerAdjustValue, corner_topLeft.transform.position.z);
            corner_bottomRight.transform.position = new Vector3(corner_bottomRight.transform.position.x, BlockLeft._Block.transform.position.y + CornerAdjustValue, corner_bottomRight.transform.position.z);

            corner_bottomLeft.transform.position = new Vector3(corner_bottomLeft.transform.position.x, BlockLeft._Block.transform.position.y + CornerAdjustValue, corner_bottomLeft.transform.position.z);
            corner_topRight.transform.position = new Vector3(corner_topRight.transform.position.x, BlockRight._Block.transform.position.y - CornerAdjustValue, corner_topRight.transform.position.z);
        }
    }

    /// <summary>
    /// Coroutine, so it runs through StartCoroutine. After the delay it starts the 0.6 second
    /// flash, and 0.4 seconds later, while the flash is fading back out, it hides Path and sets the
    /// local z of pathImg to -0.3.
    /// </summary>
    public IEnumerator DisablePath(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartAnimation();
        yield return new WaitForSeconds(0.4f);
        Path.gameObject.SetActive(false);
        pathImg.transform.localPosition = new Vector3(pathImg.transform.localPosition.x, pathImg.transform.localPosition.y, -.3f);
    }

    void OnEnable()
    {
        // Subscribes only while enabled; OnDisable removes the handler, so a disabled or destroyed
        // path gets no more callbacks.
        GameProcess.UpdateGoalPath += GameProcess_UpdateGoalPath;
    }

    void GameProcess_UpdateGoalPath()
    {
        SetPathValuesWithAdjacentBlocks();
    }

    void OnDisable()
    {
        GameProcess.UpdateGoalPath -= GameProcess_UpdateGoalPath;
    }

    /// <summary>
    /// Each end block has two neighbours checked. When a neighbour is missing (null or without a
    /// _Block) or is Normal or Selected, the matching border grows by 20 for a horizontal path or
    /// 25 for a vertical one, and its corner is deactivated. Any other block type leaves both
    /// unchanged. Example: a horizontal path with all four neighbours missing adds 40 to each
    /// border, so 100 becomes 140. A second call without SetPathValues in between adds the lengths
    /// again.
    /// </summary>
    public void SetPathValuesWithAdjacentBlocks()
    {
        // Horizontal path: the up neighbours feed Border1 and the top corners, and the down
        // neighbours feed Border2 and the bottom corners.
        if (!isVerticle)
        {
            //Check for Block Left Adjacent Blocks
            //Vertical Left Adjacent Check for Corners
            if (BlockLeft._UpAdjacentBlock != null && BlockLeft._UpAdjacentBlock._Block != null)
            {
                if (BlockLeft._UpAdjacentBlock._BlockType == BlockType.Normal || BlockLeft._UpAdjacentBlock._BlockType == BlockType.Selected)
                {
                    Border1.dimensions = new Vector2(Border1.dimensions.x + 20f, 8);
                    DeactivateCornerObj(corner_topLeft);
                }
            }
            else
            {
                Border1.dimensions = new Vector2(Border1.dimensions.x + 20f, 8);
                corner_topLeft.gameObject.SetActive(false);
                DeactivateCornerObj(corner_topLeft);
            }

            if (BlockLeft._DownAdjacentBlock != null && BlockLeft._DownAdjacentBlock._Block != null)
            {
                if (BlockLeft._DownAdjacentBlock._BlockType == BlockType.Normal || BlockLeft._DownAdjacentBlock._BlockType == BlockType.Selected)
                {
                    Border2.dimensions = new Vector2(Border2.dimensions.x + 20f, 8);
                    DeactivateCornerObj(corner_bottomLeft);
                }
            }
            else
            {
                Border2.dimensions = new Vector2(Border2.dimensions.x + 20f, 8);
                DeactivateCornerObj(corner_bottomLeft);
            }

            //Check for Block Right Adjacent Blocks
            if (BlockRight._UpAdjacentBlock != null && BlockRight._UpAdjacentBlock._Block != null)
            {
                if (BlockRight._UpAdjacentBlock._BlockType == BlockType.Normal || BlockRight._UpAdjacentBlock._BlockType == BlockType.Selected)
                {
                    Border1.dimensions = new Vector2(Border1.dimensions.x + 20f, 8);
                    DeactivateCornerObj(corner_topRight);
                }
            }
            else
            {
                Border1.dimensions = new Vector2(Border1.dimensions.x + 20f, 8);
                DeactivateCornerObj(corner_topRight);
            }

            if (BlockRight._DownAdjacentBlock != null && BlockRight._DownAdjacentBlock._Block != null)
            {
                if (BlockRight._DownAdjacentBlock._BlockType == BlockType.Normal || BlockRight._DownAdjacentBlock._BlockType == BlockType.Selected)
                {
                    Border2.dimensions = new Vector2(Border2.dimensions.x + 20f, 8);
                    DeactivateCornerObj(corner_bottomRight);
                }
            }
            else
            {
                Border2.dimensions = new Vector2(Border2.dimensions.x + 20f, 8);
                DeactivateCornerObj(corner_bottomRight);
            }
        }
        else //For Verticle Path
        {
            //Check for Block Left Adjacent Blocks
            //Vertical Left Adjacent Check for Corners
            if (BlockLeft._RightAdjacentBlock != null && BlockLeft._RightAdjacentBlock._Block != null)
            {
                // Vertical path: the right neighbours feed Border1 and the right corners
                // (bottomRight for BlockLeft, topRight for BlockRight), and the left neighbours
                // feed Border2 and the left corners.
                if (BlockLeft._RightAdjacentBlock._BlockType == BlockType.Normal || BlockLeft._RightAdjacentBlock._BlockType == BlockType.Selected)
                {
                    Border1.dimensions = new Vector2(Border1.dimensions.x + 25, 8);
                    DeactivateCornerObj(corner_bottomRight);
                } 
            }
            else
            {
                Border1.dimensions = new Vector2(Border1.dimensions.x + 25, 8);
                DeactivateCornerObj(corner_bottomRight);
            } 

            if (BlockLeft._LeftAdjacentBlock != null && BlockLeft._LeftAdjacentBlock._Block != null)
            {
                if (BlockLeft._LeftAdjacentBlock._BlockType == BlockType.Normal || BlockLeft._LeftAdjacentBlock._BlockType == BlockType.Selected)
                {
                    Border2.dimensions = new Vector2(Border2.dimensions.x + 25, 8);
                    DeactivateCornerObj(corner_bottomLeft);
                }
            }
            else
            {
                Border2.dimensions = new Vector2(Border2.dimensions.x + 25, 8);
                DeactivateCornerObj(corner_bottomLeft);
            }

            //Check for Block Right Adjacent Blocks
            if (BlockRight._RightAdjacentBlock != null && BlockRight._RightAdjacentBlock._Block != null)
            {
                if (BlockRight._RightAdjacentBlock._BlockType == BlockType.Normal || BlockRight._RightAdjacentBlock._BlockType == BlockType.Selected)
                {
                    Border1.dimensions = new Vector2(Border1.dimensions.x + 25, 8);
                    DeactivateCornerObj(corner_topRight);
                }
            }
            else
            {
                Border1.dimensions = new Vector2(Border1.dimensions.x + 25, 8);
                DeactivateCornerObj(corner_topRight);
            }

            if (BlockRight._LeftAdjacentBlock != null && BlockRight._LeftAdjacentBlock._Block != null)
            {
                if (BlockRight._LeftAdjacentBlock._BlockType == BlockType.Normal || BlockRight._LeftAdjacentBlock._BlockType == BlockType.Selected)
                {
                    Border2.dimensions = new Vector2(Border2.dimensions.x + 25, 8);
                    DeactivateCornerObj(corner_topLeft);
                }
            }
            else
            {
                Border2.dimensions = new Vector2(Border2.dimensions.x + 25, 8);
                DeactivateCornerObj(corner_topLeft);
            }
        }
    }

    /// <summary>
    /// If the corner has children, its first child is activated and reparented to this object
    /// before the corner is hidden, so that child stays visible. Only one child moves per call;
    /// calling it again on the same corner moves the next one.
    /// </summary>
    public void DeactivateCornerObj(Transform CornerObj)
    {
        if (CornerObj.childCount > 0)
        {
            CornerObj.GetChild(0).gameObject.SetActive(true);
            CornerObj.GetChild(0).SetParent(this.transform);
        }

        CornerObj.gameObject.SetActive(false);
    }
}
