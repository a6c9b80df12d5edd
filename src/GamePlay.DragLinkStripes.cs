/*
 * Draws and clears the link effects shown while the player drags across blocks, and lights fire
 * effects on blasted tiles. Each call to SetStripeBetweenCandies looks only at the last two
 * entries of the dragged line. It creates one rotated stripe that grows out from the earlier block
 * toward the newer one, and records it in candyStripesBlocks. StripeRemoveAll destroys everything
 * recorded there and empties the list. A coroutine sets WrapBlastSoundCheck two seconds after it
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GamePlay : MonoBehaviour
{
    // Plays the fire area animation on blasted tiles
    private void onfire_area_effectAnim(BlockManager b1)
    {
        if ((b1._BlockType != BlockManager.BlockType.VASE) && (b1._BlockType != BlockManager.BlockType.STAR))
        {
            // The int overload of Random.Range excludes its upper bound, so effectIndex is 1 or 2
            // and one of two fire children is picked at random.
            int effectIndex = Random.Range(1, 3);
            b1._Block.Find("onfire_area_effect-" + effectIndex).gameObject.SetActive(true);
        }
    }
    // Sounds for on fire
    void OnFireAreaBlastSound(int mode)
    {
        if (mode == 0)
        {
        }
        else if (mode == 1)
        {
            // Mode 1 only turns off looping on this object's AudioSource, so the current clip ends
            // after one play.
            GetComponent<AudioSource>().loop = false;
        }
    }
    // Adding stripe between the 2 candies
    void SetStripeBetweenCandies(List<BlockManager> InLine, int candyNo = 0)
    {
        if (InLine != null)
        {
            if (InLine.Count > 1)
            {
                // The stripe's name is used as a key in the form "newerName|earlierName", so a
                // pair already linked in this direction gets no second stripe. The reverse pair
                // builds a different key and is not caught here.
                if (this.candyStripesBlocks.FindIndex(o => o.name == InLine[InLine.Count - 1]._Block.name + "|" + InLine[InLine.Count - 2]._Block.name) == -1)
                {
                    GameObject STripeGO = Instantiate(GamePlayUI.instance.PrefabCandyStripe_joint) as GameObject;
                    STripeGO.transform.Find("link_rainbow").gameObject.SetActive(false);
                    // candyNo counts from 1, so candyNo 1 picks DragSprite[0].
                    STripeGO.transform.Find("stripe_test_joint").GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.DragSprite[candyNo-1];
                    STripeGO.transform.SetParent(GameProcess.instance.gameBoard.transform.Find("candyPathContainer").transform);
                    // The stripe is anchored at the earlier block and rotated to point toward the
                    // newer block.
                    Vector3 pos = InLine[InLine.Count - 2]._Block.transform.localPosition;
                    STripeGO.name = InLine[InLine.Count - 1]._Block.name + "|" + InLine[InLine.Count - 2]._Block.name + "";
                    this.candyStripesBlocks.Add(STripeGO.transform);
                    // The angle comes from the row and column step. A higher row with a higher
                    // column gives -45, the same row with a higher column gives 0, and the same
                    // row with a lower column gives 180. If both row and column match, no angle is
                    // set.
                    if (InLine[InLine.Count - 1]._RowID > InLine[InLine.Count - 2]._RowID)
                    {
                        if (InLine[InLine.Count - 1]._ColumnID > InLine[InLine.Count - 2]._ColumnID)
                        {
                            STripeGO.transform.eulerAngles = new Vector3(0, 0, -45);

                        }
                        else if (InLine[InLine.Count - 1]._ColumnID < InLine[InLine.Count - 2]._ColumnID)
                        {
                            STripeGO.transform.eulerAngles = new Vector3(0, 0, -135);
                        }
                        else
                        {
                            STripeGO.transform.eulerAngles = new Vector3(0, 0, -90);
                        }

                    }
                    else if (InLine[InLine.Count - 1]._RowID < InLine[InLine.Count - 2]._RowID)
                    {
                        if (InLine[InLine.Count - 1]._ColumnID > InLine[InLine.Count - 2]._ColumnID)
                        {

                            STripeGO.transform.eulerAngles = new Vector3(0, 0, 45);
                        }
                        else if (InLine[InLine.Count - 1]._ColumnID < InLine[InLine.Count - 2]._ColumnID)
                        {
                            STripeGO.transform.eulerAngles = new Vector3(0, 0, 135);
                        }
                        else
                        {
                            STripeGO.transform.eulerAngles = new Vector3(0, 0, 90);
                        }

                    }
                    else if (InLine[InLine.Count - 1]._RowID == InLine[InLine.Count - 2]._RowID)
                    {
                        if (InLine[InLine.Count - 1]._ColumnID > InLine[InLine.Count - 2]._ColumnID)
                        {
                            STripeGO.transform.eulerAngles = new Vector3(0, 0, 0);

                        }
                        else if (InLine[InLine.Count - 1]._ColumnID < InLine[InLine.Count - 2]._ColumnID)
                        {
                            STripeGO.transform.eulerAngles = new Vector3(0, 0, 180);
                        }
                    }
                    STripeGO.SetActive(true);
                    STripeGO.transform.localPosition = new Vector3(pos.x, pos.y, 0);
                    // The Y scale starts at 0 and the tween raises it to 1 over 0.7 seconds, so
                    // the stripe grows out along its length while X stays at 0.9.
                    STripeGO.transform.localScale = new Vector3(0.9f, 0, 1);
                    iTween.ScaleTo(STripeGO, iTween.Hash("y", 1f, "time", 0.7f));

                }
            }
        }
    }

    void StripeRemoveAll()
    {
        foreach (Transform t in candyStripesBlocks)
        {
            Destroy(t.gameObject);
        }
        // Emptying the list after destroying the stripes resets the duplicate check, so a later
        // drag can link the same pairs again.
        candyStripesBlocks.Clear();
    }


    IEnumerator EnableWrapBlastSound(){
		// WaitForSeconds runs on scaled time, so pausing or slowing the game delays the flag.
		yield return new WaitForSeconds (2);
		WrapBlastSoundCheck = true;
	}
}
