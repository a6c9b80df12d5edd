/*
 * Fires the diagonal stripe blasts on the match board and gathers the blocks that matching
 * touches. The right, left and cross line methods each spawn at most one pooled particle per
 * diagonal, tracked in RightWithRays and LeftWithRays. Each then walks the board from the source
 * block both ways along that diagonal, calling checkForPrincess on each cell, and clips the
 * particle's TopMask or BottomMask where a walk stops before starting the splash coroutine. The
 * shared shownBlackBg flag lets only the first blast per reset dim the screen. The list helpers
 * share checkedForAdding, GetEntireLineBlockList and matchedBlock so a block is examined once and
 * only some block types enter matchedBlock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;
using DG.Tweening;
using Firebase.Analytics;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Slides g left by movepos in local x over animTime minus 0.1 seconds with the easeString2
    /// curve; the null check skips objects that are gone by the time this callback runs.
    /// </summary>
    private void OnTransitionComplete3(GameObject g)
    {
        if (g != null)
            iTween.MoveTo(g, iTween.Hash("isLocal", true, "x", g.transform.localPosition.x - movepos, "time", animTime - .1f, "easetype", easeString2));
    }
    /// <summary>
    /// Mirror of OnTransitionComplete3: slides g right by movepos in local x with the same duration
    /// and easing.
    /// </summary>
    private void OnTransitionComplete4(GameObject g)
    {
        if (g != null)
            iTween.MoveTo(g, iTween.Hash("isLocal", true, "x", g.transform.localPosition.x + movepos, "time", animTime - .1f, "easetype", easeString2));
    }
    /// <summary>
    /// Handles a stripe ray on the "/" diagonal, where the column rises as the row falls. It spawns
    /// at most one particle per diagonal, walks up-right and then down-left from b until
    /// checkForPrincess reports a stop, and pins the particle's masks at the stop cells. The splash
    /// coroutine starts only when this call spawned a new ray.
    /// </summary>
    void getRightLines(BlockManager b, List<BlockManager> MatchFoundBlocks)
    {
        var blockType = 0;
        Transform particle = null;
        // Rearranged, the test is o.col + o.row == b.col + b.row, so any earlier ray on the same
        // "/" diagonal blocks a second particle. Example: b at row 5, column 2 gives 7; a stored
        // block at row 4, column 3 also gives 7, so no new particle and blockType stays 0.
        if (!RightWithRays.Exists(o => o._ColumnID == (b._ColumnID + (b._RowID - o._RowID))))
        {
            RightWithRays.Add(b);
            if (b._Candy != null)
            {
                // Reads the seventh character of the candy's name as a single digit and uses it as
                // the colour index for both the particle prefab name and the splash; a name
                // shorter than seven characters or without a digit there makes this throw.
                blockType = int.Parse(b._Candy.name.Substring(6, 1));
                particle = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + blockType);
                // The masks start 15 units above and below the centre, well past the board, and
                // are pulled in later only when a walk stops; the BottomMask lookup assumes it
                // exists whenever TopMask does.
                if (particle.Find("TopMask"))
                {
                    particle.Find("TopMask").localPosition = new Vector3(0, 15, -1.8f);
                    particle.Find("BottomMask").localPosition = new Vector3(0, -15, -1.8f);
                }
            }
            else
            {
                // With no candy on the block, a random entry of ColorComb supplies the colour
                // instead.
                blockType = GameProcess.instance.ColorComb[Random.Range(0, GameProcess.instance.ColorComb.Count)];
                particle = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + blockType);
                if (particle.Find("TopMask"))
                {
                    particle.Find("TopMask").localPosition = new Vector3(0, 15, -1.8f);
                    particle.Find("BottomMask").localPosition = new Vector3(0, -15, -1.8f);
                }
            }
            // x and y are scaled by aspectDiff to line up with the board, and z is pulled 0.55
            // towards the camera so the beam draws in front of the blocks.
            particle.transform.position = new Vector3(b._Block.transform.position.x * aspectDiff, b._Block.transform.position.y * aspectDiff, b._Block.transform.position.z - .55f);
            // The -45 degree roll lays the beam along the "/" diagonal, and the child stripe gets
            // +45 so its own rotation is undone relative to the world.
            particle.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
            particle.transform.Find("stripe_parent/Candy_5_Stripe_Up").localRotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
            // BlackBgAnim itself checks shownBlackBg, so several rays started together dim the
            // screen only once.
            StartCoroutine(BlackBgAnim());
        }
        // Quest mode bounds the walk by the TakeBoundry rows; other modes bound it by the rows of
        // the current board, offset by 9 rows per board.
        if (LevelReader.instance.CheckQuestMode)
        {
            int colm = 0, row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // The walk starts at b itself, so b's own cell is passed to checkForPrincess first; it
            // stops at the board edge or at the first cell where checkForPrincess returns true.
            while (colm < TotalColumnCount && row >= TakeBoundry.HigherBoundry)
            {
                // The "/" argument tells checkForPrincess which diagonal is being walked; a true
                // result marks where the ray ends.
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "/"))
                {
                    if (particle != null)
                    {
                        if (particle.Find("TopMask") != null)
                        {
                            particle.Find("TopMask").position = _BlockList[row][colm]._Block.position;
                            // After moving the mask onto the stop cell in world space, it is
                            // nudged up by half of ObjectBaseScale in local space so the beam is
                            // cut at the cell's edge, not its centre.
                            particle.Find("TopMask").localPosition = new Vector3(particle.Find("TopMask").localPosition.x, particle.Find("TopMask").localPosition.y + ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm++;
                row--;
            }

            // The second walk restarts from b and goes down-left; passing 1 to checkForPrincess
            // marks it as the lower half of the ray.
            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // Quest mode keeps the row strictly below TakeBoundry.LowerBoundry and the column at
            // or above 0.
            while (colm >= 0 && row < TakeBoundry.LowerBoundry)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "/", 1))
                {
                    if (particle != null)
                    {
                        if (particle.Find("BottomMask") != null)
                        {
                            particle.Find("BottomMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("BottomMask").localPosition = new Vector3(particle.Find("BottomMask").localPosition.x, particle.Find("BottomMask").localPosition.y - ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm--;
                row++;
            }
        }
        else
        {
            // Same two walks as the quest branch, but the limits come from
            // GamePlayUI.instance.CurrentBoard.
            int colm = 0, row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // Example: on board 2 the lowest allowed row is (2 - 1) * 9 = 9, so the up-right walk
            // ends at row 9 even if more rows exist above it in _BlockList.
            while (colm < TotalColumnCount && row >= (GamePlayUI.instance.CurrentBoard - 1) * 9)
            {

                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "/"))
                {
                    if (particle != null)
                    {
                        if (particle.Find("TopMask") != null)
                        {
                            particle.Find("TopMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("TopMask").localPosition = new Vector3(particle.Find("TopMask").localPosition.x, particle.Find("TopMask").localPosition.y + ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm++;
                row--;
            }

            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // The down-left walk stops before TotalRowCount + (CurrentBoard - 1) * 9; on board 2
            // with 9 rows that is row 18, so rows 9 to 17 are reachable.
            while (colm >= 0 && row < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "/", 1))
                {
                    if (particle != null)
                    {
                        if (particle.Find("BottomMask") != null)
                        {
                            particle.Find("BottomMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("BottomMask").localPosition = new Vector3(particle.Find("BottomMask").localPosition.x, particle.Find("BottomMask").localPosition.y - ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm--;
                row++;
            }
        }
        // blockType is still 0 when the ray already existed, so only the call that spawned the
        // particle starts the splash; a colour index of 0 also skips it.
        if (blockType > 0)
        {
            StartCoroutine(callSmallSplahAnim(MatchFoundBlocks, blockType));
        }
    }

    /// <summary>
    /// Handles a stripe ray on the "\" diagonal, where column and row rise or fall together. It
    /// mirrors getRightLines: one particle per diagonal, a walk up-left and one down-right from b,
    /// masks pinned where checkForPrincess stops the walk.
    /// </summary>
    void getLeftLines(BlockManager b, List<BlockManager> MatchFoundBlocks)
    {
        var blockType = 0;
        Transform particle = null;
        // Rearranged, the test is o.col - o.row == b.col - b.row. Example: b at row 5, column 2
        // gives -3; a stored block at row 3, column 0 also gives -3, so this diagonal already has
        // a ray.
        if (!LeftWithRays.Exists(o => o._ColumnID == (b._ColumnID - (b._RowID - o._RowID))))
        {
            LeftWithRays.Add(b);
            if (b._Candy != null)
            {
                blockType = int.Parse(b._Candy.name.Substring(6, 1));
                particle = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + blockType);
                if (particle.Find("TopMask"))
                {
                    particle.Find("TopMask").localPosition = new Vector3(0, 15, -1.8f);
                    particle.Find("BottomMask").localPosition = new Vector3(0, -15, -1.8f);
                }
            }
            else
            {
                blockType = GameProcess.instance.ColorComb[Random.Range(0, GameProcess.instance.ColorComb.Count)];
                particle = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + blockType);
                if (particle.Find("TopMask"))
                {
                    particle.Find("TopMask").localPosition = new Vector3(0, 15, -1.8f);
                    particle.Find("BottomMask").localPosition = new Vector3(0, -15, -1.8f);
                }
            }
            particle.transform.position = new Vector3(b._Block.transform.position.x * aspectDiff, b._Block.transform.position.y * aspectDiff, b._Block.transform.position.z - .55f);
            // The +45 degree roll lays the beam along the "\" diagonal; the child stripe gets -45
            // to cancel it.
            particle.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
            particle.transform.Find("stripe_parent/Candy_5_Stripe_Up").localRotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
            StartCoroutine(BlackBgAnim());
        }
        if (LevelReader.instance.CheckQuestMode)
        {
            int colm = 0, row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // Up-left walk: both column and row fall, so the column must stay at or above 0 and
            // the row at or above HigherBoundry.
            while (colm >= 0 && row >= TakeBoundry.HigherBoundry)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "\\"))
                {
                    if (particle != null)
                    {
                        if (particle.Find("TopMask") != null)
                        {
                            particle.Find("TopMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("TopMask").localPosition = new Vector3(particle.Find("TopMask").localPosition.x, particle.Find("TopMask").localPosition.y + ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm--;
                row--;
            }

            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // Down-right walk: both rise, bounded by TotalColumnCount and LowerBoundry; 1 marks
            // the lower half for checkForPrincess.
            while (colm < TotalColumnCount && row < TakeBoundry.LowerBoundry)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "\\", 1))
                {
                    if (particle != null)
                    {
                        if (particle.Find("BottomMask") != null)
                        {
                            particle.Find("BottomMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("BottomMask").localPosition = new Vector3(particle.Find("BottomMask").localPosition.x, particle.Find("BottomMask").localPosition.y - ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm++;
                row++;
            }
        }
        else
        {
            int colm = 0, row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // Upper row limit of the current board, as in getRightLines.
            while (colm >= 0 && row >= (GamePlayUI.instance.CurrentBoard - 1) * 9)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "\\"))
                {
                    if (particle != null)
                    {
                        if (particle.Find("TopMask") != null)
                        {
                            particle.Find("TopMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("TopMask").localPosition = new Vector3(particle.Find("TopMask").localPosition.x, particle.Find("TopMask").localPosition.y + ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm--;
                row--;
            }

            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // Lower row limit is TotalRowCount rows past the current board's first row.
            while (colm < TotalColumnCount && row < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "\\", 1))
                {
                    if (particle != null)
                    {
                        if (particle.Find("BottomMask") != null)
                        {
                            particle.Find("BottomMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("BottomMask").localPosition = new Vector3(particle.Find("BottomMask").localPosition.x, particle.Find("BottomMask").localPosition.y - ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm++;
                row++;
            }
        }
        // Splash only when this call spawned the ray.
        if (blockType > 0)
        {
            StartCoroutine(callSmallSplahAnim(MatchFoundBlocks, blockType));
        }
    }

    /// <summary>
    /// Runs both diagonal rays from one block. The first half checks RightWithRays, rolls the
    /// particle +45 degrees and walks the "\" diagonal; the second half checks LeftWithRays, rolls
    /// -45 degrees and walks the "/" diagonal. colm and row are declared once and reset before each
    /// walk.
    /// </summary>
    void getCrossLines(BlockManager b, List<BlockManager> MatchFoundBlocks)
    {
        var colm = 0;
        var row = 0;
        var blockType = 0;
        Transform particle = null;
        // Same-diagonal test as getRightLines; a match skips only the particle for this half, the
        // walks below still run.
        if (!RightWithRays.Exists(o => o._ColumnID == (b._ColumnID + (b._RowID - o._RowID))))
        {
            RightWithRays.Add(b);
            if (b._Candy != null)
            {
                blockType = int.Parse(b._Candy.name.Substring(6, 1));
                particle = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + blockType);
                if (particle.Find("TopMask"))
                {
                    particle.Find("TopMask").localPosition = new Vector3(0, 15, -1.8f);
                    particle.Find("BottomMask").localPosition = new Vector3(0, -15, -1.8f);
                }
            }
            else
            {
                blockType = GameProcess.instance.ColorComb[Random.Range(0, GameProcess.instance.ColorComb.Count)];
                particle = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + blockType);
                if (particle.Find("TopMask"))
                {
                    particle.Find("TopMask").localPosition = new Vector3(0, 15, -1.8f);
                    particle.Find("BottomMask").localPosition = new Vector3(0, -15, -1.8f);
                }
            }
            particle.transform.position = new Vector3(b._Block.transform.position.x * aspectDiff, b._Block.transform.position.y * aspectDiff, b._Block.transform.position.z - .55f);
            // The +45 roll matches the "\" walks that follow in this half.
            particle.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
            particle.transform.Find("stripe_parent/Candy_5_Stripe_Up").localRotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
            StartCoroutine(BlackBgAnim());
        }
        if (LevelReader.instance.CheckQuestMode)
        {
            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // Up-left walk bounded by column 0 and HigherBoundry.
            while (colm >= 0 && row >= TakeBoundry.HigherBoundry)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "\\"))
                {
                    if (particle != null)
                    {
                        if (particle.Find("TopMask") != null)
                        {
                            particle.Find("TopMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("TopMask").localPosition = new Vector3(particle.Find("TopMask").localPosition.x, particle.Find("TopMask").localPosition.y + ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm--;
                row--;
            }

            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            while (colm < TotalColumnCount && row < TakeBoundry.LowerBoundry)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "\\", 1))
                {
                    if (particle != null)
                    {
                        if (particle.Find("BottomMask") != null)
                        {
                            particle.Find("BottomMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("BottomMask").localPosition = new Vector3(particle.Find("BottomMask").localPosition.x, particle.Find("BottomMask").localPosition.y - ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm++;
                row++;
            }
        }
        else
        {
            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            while (colm >= 0 && row >= (GamePlayUI.instance.CurrentBoard - 1) * 9)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "\\"))
                {
                    if (particle != null)
                    {
                        if (particle.Find("TopMask") != null)
                        {
                            particle.Find("TopMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("TopMask").localPosition = new Vector3(particle.Find("TopMask").localPosition.x, particle.Find("TopMask").localPosition.y + ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm--;
                row--;
            }

            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            while (colm < TotalColumnCount && row < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "\\", 1))
                {
                    if (particle != null)
                    {
                        if (particle.Find("BottomMask") != null)
                        {
                            particle.Find("BottomMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("BottomMask").localPosition = new Vector3(particle.Find("BottomMask").localPosition.x, particle.Find("BottomMask").localPosition.y - ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm++;
                row++;
            }
        }
        // Splash for the first ray, started before blockType is reset.
        if (blockType > 0)
        {
            StartCoroutine(callSmallSplahAnim(MatchFoundBlocks, blockType));
        }
        // Reset so the second splash fires only if the second half spawns its own particle;
        // particle is not reset, so when no new one spawns the walks below move the masks of the
        // earlier particle.
        blockType = 0;
        // Same-diagonal test as getLeftLines.
        if (!LeftWithRays.Exists(o => o._ColumnID == (b._ColumnID - (b._RowID - o._RowID))))
        {
            LeftWithRays.Add(b);
            if (b._Candy != null)
            {
                blockType = int.Parse(b._Candy.name.Substring(6, 1));
                particle = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + blockType);
                if (particle.Find("TopMask"))
                {
                    particle.Find("TopMask").localPosition = new Vector3(0, 15, -1.8f);
                    particle.Find("BottomMask").localPosition = new Vector3(0, -15, -1.8f);
                }
            }
            else
            {
                blockType = GameProcess.instance.ColorComb[Random.Range(0, GameProcess.instance.ColorComb.Count)];
                particle = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + blockType);
                if (particle.Find("TopMask"))
                {
                    particle.Find("TopMask").localPosition = new Vector3(0, 15, -1.8f);
                    particle.Find("BottomMask").localPosition = new Vector3(0, -15, -1.8f);
                }
            }
            particle.transform.position = new Vector3(b._Block.transform.position.x * aspectDiff, b._Block.transform.position.y * aspectDiff, b._Block.transform.position.z - .55f);
            // The -45 roll matches the "/" walks that follow in this half.
            particle.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
            particle.transform.Find("stripe_parent/Candy_5_Stripe_Up").localRotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
            StartCoroutine(BlackBgAnim());
        }
        if (LevelReader.instance.CheckQuestMode)
        {
            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            // Up-right walk bounded by TotalColumnCount and HigherBoundry.
            while (colm < TotalColumnCount && row >= TakeBoundry.HigherBoundry)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "/"))
                {
                    if (particle != null)
                    {
                        if (particle.Find("TopMask") != null)
                        {
                            particle.Find("TopMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("TopMask").localPosition = new Vector3(particle.Find("TopMask").localPosition.x, particle.Find("TopMask").localPosition.y + ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm++;
                row--;
            }

            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            while (colm >= 0 && row < TakeBoundry.LowerBoundry)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "/", 1))
                {
                    if (particle != null)
                    {
                        if (particle.Find("BottomMask") != null)
                        {
                            particle.Find("BottomMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("BottomMask").localPosition = new Vector3(particle.Find("BottomMask").localPosition.x, particle.Find("BottomMask").localPosition.y - ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm--;
                row++;
            }
        }
        else
        {
            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            while (colm < TotalColumnCount && row >= (GamePlayUI.instance.CurrentBoard - 1) * 9)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "/"))
                {
                    if (particle != null)
                    {
                        if (particle.Find("TopMask") != null)
                        {
                            particle.Find("TopMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("TopMask").localPosition = new Vector3(particle.Find("TopMask").localPosition.x, particle.Find("TopMask").localPosition.y + ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm++;
                row--;
            }

            colm = 0;
            row = 0;
            colm = b._ColumnID;
            row = b._RowID;
            while (colm >= 0 && row < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9)
            {
                if (checkForPrincess(_BlockList[row][colm], MatchFoundBlocks, "/", 1))
                {
                    if (particle != null)
                    {
                        if (particle.Find("BottomMask") != null)
                        {
                            particle.Find("BottomMask").position = _BlockList[row][colm]._Block.position;
                            particle.Find("BottomMask").localPosition = new Vector3(particle.Find("BottomMask").localPosition.x, particle.Find("BottomMask").localPosition.y - ObjectBaseScale / 2, -1.8f);
                        }
                    }
                    break;
                }
                colm--;
                row++;
            }
        }
        if (blockType > 0)
        {
            StartCoroutine(callSmallSplahAnim(MatchFoundBlocks, blockType));
        }
    }
    /// <summary>
    /// Dims the screen once per reset of shownBlackBg: the flag is set before the fade and nothing
    /// here clears it, so later rays skip the dimming until other code resets it.
    /// </summary>
    IEnumerator BlackBgAnim()
    {
        if (!shownBlackBg)
        {
            shownBlackBg = true;
            GamePlayUI.instance.BlackBG.transform.localPosition = new Vector3(0, 0, 1f);
            // The background sits at local z 1 and fades in with the arguments 0.2 and 0.7, then
            // waits 0.4 seconds before fading back out with 0.3 and 0.
            GamePlayUI.instance.BlackBG.FadeInAlpha(.2f, .7f);
            yield return new WaitForSeconds(.4f);
            GamePlayUI.instance.BlackBG.FadeOutAlpha(.3f, 0);
        }
    }
    /// <summary>
    /// Identical to BlackBgAnim, sharing the same shownBlackBg flag, so whichever of them runs
    /// first blocks the other.
    /// </summary>
    IEnumerator BlackBgAnimForSurprise()
    {
        if (!shownBlackBg)
        {
            shownBlackBg = true;
            GamePlayUI.instance.BlackBG.transform.localPosition = new Vector3(0, 0, 1f);
            GamePlayUI.instance.BlackBG.FadeInAlpha(.2f, .7f);
            yield return new WaitForSeconds(.4f);
            GamePlayUI.instance.BlackBG.FadeOutAlpha(.3f, 0);
        }
    }
    /// <summary>
    /// Same gate and fades as BlackBgAnim, but holds the dim for 0.8 seconds instead of 0.4.
    /// </summary>
    IEnumerator BlackBgAnimForBlast()
    {
        if (!shownBlackBg)
        {
            shownBlackBg = true;
            GamePlayUI.instance.BlackBG.transform.localPosition = new Vector3(0, 0, 1f);
            GamePlayUI.instance.BlackBG.FadeInAlpha(.2f, .7f);
            yield return new WaitForSeconds(.8f);
            GamePlayUI.instance.BlackBG.FadeOutAlpha(.3f, 0);
        }
    }

    /// <summary>
    /// Unlike the other dimming coroutines this one ignores shownBlackBg and always runs. It shows
    /// Power_Active_Sky, dims, waits 2.5 seconds and then a mode-dependent time before hiding and
    /// fading out.
    /// </summary>
    IEnumerator BlackBgAnimForButterfly(int mode,string color1="0", string color2="0")
    {
        GamePlayUI.instance.Power_Active_Sky.SetActive(true);
        // Local z 0.21 places the background nearer than the 1 used by the other dimming
        // coroutines.
        GamePlayUI.instance.BlackBG.transform.localPosition = new Vector3(0, 0, 0.21f);
        GamePlayUI.instance.BlackBG.FadeInAlpha(.3f, .7f);
        yield return new WaitForSeconds(2.5f);
        // Total hold is 2.5 + 1.5 = 4 seconds when mode is 3, and 2.5 + 3 = 5.5 seconds for any
        // other mode.
        if (mode == 3)
            yield return new WaitForSeconds(1.5f);
        else
            yield return new WaitForSeconds(3f);
        GamePlayUI.instance.Power_Active_Sky.SetActive(false);
        GamePlayUI.instance.BlackBG.FadeOutAlpha(.3f, 0);
    }
    

    

    /// <summary>
    /// Examines a block once per clearing of checkedForAdding. A candy block of type 42 to 51 whose
    /// tag is in the mode's list goes into CurrentList, if not already there and either not yet
    /// matched or onfireStartForScore is set. Every examined block is also recorded in
    /// GetEntireLineBlockList when that list is already non-empty, and its energy is downgraded
    /// unless it is in LastCandyBlocks.
    /// </summary>
    void AddToListIfValid(BlockManager block, List<BlockManager> CurrentList,int mode = 0)
    {
        // checkedForAdding makes repeat visits cheap: a block seen before is only recorded in
        // GetEntireLineBlockList and is not downgraded a second time.
        if (!checkedForAdding.Contains(block))
        {
            checkedForAdding.Add(block);
            bool isSpecial = false;
            // isSpecial marks types 39, 40 and 41; the candy test below already needs a type above
            // 41, so these never reach CurrentList through it.
            if (block._BlockType == 39 || block._BlockType == 40 || block._BlockType == 41)
            {
                isSpecial = true;
            }
            // Callers pass mode 0 or 1; with any other value the list stays null and the Contains
            // call below throws for a candy block of type 42 to 51.
            List<int> blockstoCheckAndAdd = null;
            if (mode == 0)
            {
                // Mode 0 accepts candy tags 21 and 33, which mode 1 leaves out; the two lists are
                // otherwise the same.
                blockstoCheckAndAdd = new List<int>() { 0,1,2,3,4,5,6,7,8,23,14,17,18,19,20,21,33,36,37,38,39,12,13,16,35 };
            }
            else if (mode == 1)
            {
                blockstoCheckAndAdd = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 23, 14, 17, 18, 19, 20, 36, 37, 38, 39, 12, 13,16,35};
            }
            // The candy's tag must parse as an integer, since int.Parse throws on anything else.
            if (block._Candy != null)
            {
                // Example: type 45 with tag "3" passes in both modes; type 45 with tag "21" passes
                // only in mode 0; type 52 fails at once because the range is 42 to 51.
                if ((block._BlockType > 41 && block._BlockType < 52) && blockstoCheckAndAdd.Contains(int.Parse(block._Candy.tag)) && !isSpecial)
                {
                    if (!CurrentList.Contains(block))
                    {
                        // Blocks already in matchedBlock are kept out unless onfireStartForScore
                        // is set, so the same block is not counted twice in ordinary play.
                        if (!matchedBlock.Contains(block) || onfireStartForScore)
                        {
                            // GetEntireLineBlockList only grows once something else has put a
                            // first entry in it; while it is empty, none of these branches add to
                            // it.
                            if (GetEntireLineBlockList.Count > 0 && !GetEntireLineBlockList.Contains(block))
                            {
                                GetEntireLineBlockList.Add(block);
                            }
                            CurrentList.Add(block);
                        }
                    }
                }
                else
                {
                    if (GetEntireLineBlockList.Count > 0 && !GetEntireLineBlockList.Contains(block))
                    {
                        GetEntireLineBlockList.Add(block);
                    }
                }
            }
            else
            {
                // Without a candy only types 46 and 47 enter CurrentList; other candy-less blocks
                // are only recorded in GetEntireLineBlockList.
                if (block._BlockType == 47 || block._BlockType == 46)
                {
                    if (block._Candy == null)
                    {
                        CurrentList.Add(block);

                        if (GetEntireLineBlockList.Count > 0 && !GetEntireLineBlockList.Contains(block))
                        {
                            GetEntireLineBlockList.Add(block);
                        }
                    }
                    else
                    {
                        if (GetEntireLineBlockList.Count > 0 && !GetEntireLineBlockList.Contains(block))
                        {
                            GetEntireLineBlockList.Add(block);
                        }
                    }
                }
                else
                {
                    if (GetEntireLineBlockList.Count > 0 && !GetEntireLineBlockList.Contains(block))
                    {
                        GetEntireLineBlockList.Add(block);
                    }
                }
            }
            // The downgrade runs whether or not the block entered CurrentList; mode 1 passes false
            // and true as the extra arguments, mode 0 uses the defaults.
            if (!LastCandyBlocks.Contains(block))
            {
                if (mode == 1)
                {
                    DowngradeBlockEnergy(block, false, true);
                }
                else
                {
                    DowngradeBlockEnergy(block);
                }
            }
        }
        else if (GetEntireLineBlockList.Count > 0 && !GetEntireLineBlockList.Contains(block))
        {
            GetEntireLineBlockList.Add(block);
        }
    }

    /// <summary>
    /// Returns true only when the block's candy name equals CompareString, its numeric tag is in
    /// the mode's list, and its type is 39 to 51 or 91 to 93; it changes no state.
    /// </summary>
    bool AddToListIfValidAndMatch(BlockManager block, string CompareString, int mode = 0)
    {
        // Null candy or a different name returns false before any list is built or any tag is
        // parsed.
        if (block._Candy != null && block._Candy.name == CompareString)
        {
            List<int> CandiesToBeMatched = null;
            if (mode == 0)
            {
                CandiesToBeMatched = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 14, 17, 20, 21, 31 ,33, 37, 38 };
            }
            else if(mode == 1)
            {
                CandiesToBeMatched = new List<int>(){ 0, 1, 2, 3, 4, 5, 6, 7, 8, 14, 17, 20, 37, 38 };
            }
            // Mode 1 drops tags 21, 31 and 33 from mode 0's list; a mode other than 0 or 1 leaves
            // the list null and this call throws.
            if (CandiesToBeMatched.Contains(int.Parse(block._Candy.tag)))
            {
                // The Clamp comparison holds only when the type lies in 91 to 93: type 92 clamps
                // to 92 and matches, type 95 clamps to 93 and does not.
                if ((block._BlockType > 38 && block._BlockType < 52) || block._BlockType == Mathf.Clamp(block._BlockType, 91, 93))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Adds each given block to matchedBlock unless its type is in 9 to 17, 27 to 35, 39 to 41 or
    /// 52 to 57, then downgrades its energy unless bombTap is set. An empty list does nothing.
    /// </summary>
    public void addToMatchedBlock(List<BlockManager> blockToAdd, bool checkForAdjacent = false, int matchFromSwiped = 0, bool bombTap = false)
    {
        if (blockToAdd.Count > 0)
        {
            foreach (BlockManager b in blockToAdd)
            {
                // Only blocks not yet in matchedBlock are handled; the excluded types never get
                // added, so each later call downgrades them again.
                if (!matchedBlock.Contains(b))
                {
                    // Excluded ranges, written out one by one: 9 to 17, 27 to 35, 39 to 41 and 52
                    // to 57.
                    if (b._BlockType != 39 && b._BlockType != 40 && b._BlockType != 41 && b._BlockType != 9 && b._BlockType != 10 && b._BlockType != 11 && b._BlockType != 12 && b._BlockType != 13 && b._BlockType != 14 && b._BlockType != 27 && b._BlockType != 28 && b._BlockType != 29 && b._BlockType != 30 && b._BlockType != 31 && b._BlockType != 32 && b._BlockType != 15 && b._BlockType != 16 && b._BlockType != 17 && b._BlockType != 33 && b._BlockType != 34 && b._BlockType != 35 && b._BlockType != 52 && b._BlockType != 53 && b._BlockType != 54 && b._BlockType != 55 && b._BlockType != 56 && b._BlockType != 57)
                        matchedBlock.Add(b);
                    // bombTap skips the downgrade entirely, though eligible blocks still enter
                    // matchedBlock.
                    if (!bombTap)
                    {
                        // A positive matchFromSwiped passes true and true, -1 passes false and
                        // false, and 0 or any other negative passes only true after
                        // checkForAdjacent.
                        if (matchFromSwiped > 0)
                            DowngradeBlockEnergy(b, checkForAdjacent, true, true);
                        else if (matchFromSwiped == -1)
                            DowngradeBlockEnergy(b, checkForAdjacent, false, false);
                        else
                            DowngradeBlockEnergy(b, checkForAdjacent, true);
                    }
                }
            }
        }
    }
}
