/*
 * Places the boosters chosen for a level onto the board, as a coroutine on the partial GamePlay
 * class. It gathers blocks of type 42 to 51 whose candy carries tag "0", shuffles them, then walks
 * GameProcess.instance.powerDetails and, for each paid or free use, spends stock, records the use
 * in the saved level stats, spawns a particle and starts an effect on the next shuffled block.
 * Boosters 11 and 12 use no block: they run onFireClick and MoveIncrease and wait for each to
 * finish. Input stays disabled until the user XML has been saved, and bossNo adds waits before the
 * first placement on boss levels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using LannoLin.Controllers;
using DG.Tweening;
using System;
using Firebase.Analytics;
using Random = UnityEngine.Random;
public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Boss setting read by PlaceSelectedBoostPowers: any value above 0 adds a single 3 second wait
    /// before the first placement, and the value 3 adds a further 4 second wait before booster 11
    /// starts. Both waits are skipped when the current level is in
    /// GamePlayUI.instance.HelpLevelNoList.
    /// </summary>
    [HideInInspector]
    public int bossNo = 0;
    /// <summary>
    /// Runs as a coroutine, so each yield hands control back for a frame or a timed wait. Effects
    /// on candies are started with StartCoroutine and not awaited, so they overlap later
    /// placements. Only onFireClick and MoveIncrease are awaited. Input is enabled again only at
    /// the very end, so an exception partway through leaves input disabled.
    /// </summary>
    IEnumerator PlaceSelectedBoostPowers()
    {
        // Cleared before the first yield, so code that reads this flag sees it false for the whole
        // placement run.
        CallPlacePowerFlag = false;
        InputController.Instance.DisableInput();

        yield return new WaitForSeconds(0.3f);
        // Disabled a second time after the wait, so input is off again when placement starts even
        // if something turned it back on during the 0.3 seconds.
        InputController.Instance.DisableInput();
        // Candidate target blocks for boosters 7 to 10, filled once here. Later board changes
        // during placement do not refresh this list.
        List<BlockManager> NormalBlocks = new List<BlockManager>();
        foreach (BlockManager item in totalUsebleBlockList)
        {
            // The bounds are exclusive, so block types 42 through 51 qualify and 41 and 52 do not.
            // The null checks run before _BlockType and the tag are read.
            if ((item != null && item._Candy != null) && ((item._BlockType > 41 && item._BlockType < 52 && item._Candy.tag == "0")))
            {
                NormalBlocks.Add(item);
            }
        }

        // This only ever sets the flag to true. So when it is false below, this scan found at
        // least five candidates, and five paid or free uses of boosters 7 to 10 can each get their
        // own block.
        if (NormalBlocks.Count < 5)
        {
            shouldCallBoostPowers = true;
        }

        if (NormalBlocks.Count > 0)
        {
            // The shuffle spreads placements across random blocks. The count check skips it on an
            // empty list.
            this.ShuffleGenericList<BlockManager>(NormalBlocks);
        }
        // Index of the next shuffled block to use. It advances once for every granted placement of
        // any booster, including 11, 12 and skipped boosters 7 to 10.
        int BlockIndex = 0;
        // Counts the boss waits already spent in this run. It is shared across all boosters so the
        // 3 second wait happens once, and for booster 11 on boss 3 it can reach 2.
        int bosslevelDelay = 0;
        foreach (PowerDetails power_id in GameProcess.instance.powerDetails)
        {
            // A booster is handled if it was bought for this level (isUsed), granted for free
            // (isGetFreePower), or both.
            if (power_id.isUsed || power_id.isGetFreePower)
            {
                // Reset on every pass, so each placement is charged against stock unless the free
                // branch below clears it.
                bool isNotFreePower = true;
                bool isAssingReward = false;
                // Pass 0 stands for the paid use and passes 1 to GetFreePowerCount stand for free
                // uses. The bound is read again on every pass, so decrementing GetFreePowerCount
                // inside the loop shortens it. For example, booster 12 with isUsed, isGetFreePower
                // and a free count of 2 runs pass 0 (paid), then pass 1 (free, count drops to 1),
                // and stops because 2 <= 1 is false.
                for (int CountData = 0; CountData <= power_id.GetFreePowerCount; CountData++)
                {
                    isNotFreePower = true;
                    // Pass 0 grants a placement only when the booster was actually used. If it was
                    // only free, pass 0 grants nothing.
                    if (CountData == 0 && power_id.isUsed)
                    {
                        isAssingReward = true;
                        // For 11 and 12 the used flag is consumed here. For 7 to 10 the flags are
                        // left unchanged by this method.
                        if (power_id.power_id == 11 || power_id.power_id == 12)
                        {
                            power_id.isUsed = false;
                        }
                    }
                    else
                    {
                        // Free passes need the free flag and a positive remaining count. For 11
                        // and 12, clearing isGetFreePower means at most one free placement per
                        // call.
                        if (CountData > 0 && power_id.isGetFreePower && power_id.GetFreePowerCount > 0)
                        {
                            if (power_id.power_id == 11 || power_id.power_id == 12)
                            {
                                power_id.isGetFreePower = false;
                                power_id.GetFreePowerCount--;
                            }
                            isNotFreePower = false;
                            isAssingReward = true;
                        }
                    }
                    // Every granted placement updates the stats of the current level, or of
                    // today's cage level, and saves them after the booster is applied.
                    if (isAssingReward)
                    {
                        LevelData levelDataNormal = null;
                        CageModeLevelData levelData = null;
                        // Outside Cage mode the stats belong to the current level number. In Cage
                        // mode they are keyed by today's UTC date, for example "2024-03-05" style
                        // text, and may be absent, which is why only the cage path is
                        // null-checked.
                        if (UserProfile.instance.levelmode != UserProfile.LevelMode.Cage)
                        {
                            levelDataNormal = UserProfile.instance.GetLevelData(UserProfile.CurrentLevel, false);
                            levelDataNormal.BoostPowerUsed++;
                        }
                        else
                        {
                            levelData = UserProfile.instance.GetCageModeLeveldata(System.DateTime.UtcNow.ToString("yyyy-MM-dd"));
                            if (levelData != null)
                            {
                                levelData.BoostPowerUsed++;
                            }
                        }
                        // Boosters 7 to 10 are skipped once fewer than five normal candies were
                        // found; AfterMoveFlow places them once the board holds five.
                        if (power_id.power_id == 7 && !shouldCallBoostPowers)
                        {
                            // The 3 second boss wait happens only before the first granted
                            // placement in the run. Once bosslevelDelay is 1, later boosters skip
                            // it.
                            if (bossNo > 0 && bosslevelDelay == 0  && !GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
                            {
                                bosslevelDelay++;
                                yield return new WaitForSeconds(3);
                            }
                            // The candy's colour number is read from the single character at index
                            // 6 of its GameObject name. int.Parse throws if that character is not
                            // a digit or the name is shorter than 7 characters.
                            int candyNo = int.Parse(NormalBlocks[BlockIndex]._Candy.name.Substring(6, 1));
                            // Paid placements take one from the stored stock. Free ones leave
                            // stock untouched but still count in the stats below.
                            if (isNotFreePower)
                            {
                                int count = UserProfile.instance.GetPowerCount(7);
                                UserProfile.instance.SetPowerCount(7, (count - 1));
                            }
                            if (levelDataNormal != null)
                            {
                                // The stats string holds "stock_total". The part after '_' is
                                // parsed as the running total, defaulting to 0 if it cannot be
                                // parsed, and then incremented. For example, "4_2" becomes "3_3"
                                // once stock has dropped to 3. A string with no '_' throws on
                                // index 1.
                                int totalCount = ExtentionMenthods.TryParseInt(levelDataNormal.RainbowPower.Split('_')[1], 0);
                                totalCount++;
                                levelDataNormal.RainbowPower = UserProfile.instance.GetPowerCount(7).ToString() + "_" + totalCount.ToString();
                                UserProfile.instance.UpdatePowerCount(7);
                            }
                            if (levelData != null)
                            {
                                int totalCount = ExtentionMenthods.TryParseInt(levelData.RainbowPower.Split('_')[1], 0);
                                totalCount++;
                                levelData.RainbowPower = UserProfile.instance.GetPowerCount(7).ToString() + "_" + totalCount.ToString();
                                UserProfile.instance.UpdatePowerCount(7);
                            }
                            // Particles come from a pool by prefab name. The spawn is placed 6
                            // units lower on z than the target block, and the wait below lets it
                            // play before the candy changes.
                            Transform powerAnim = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                            powerAnim.position = new Vector3(NormalBlocks[BlockIndex]._Block.position.x, NormalBlocks[BlockIndex]._Block.position.y, NormalBlocks[BlockIndex]._Block.position.z - 6f);
                            yield return new WaitForSeconds(0.3f);
                            int dst = 2500;
                            // Fixed score for this booster, added with an empty position and the
                            // "-1" marker.
                            AddScore(dst, new Vector3(), "-1");
                            // Effect kind 4 on the chosen candy with direction "R". It is started,
                            // not awaited, so the loop moves on while it plays.
                            StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex], 4, false, false, false, false, candyNo, "R"));
                        }
                        else if (power_id.power_id == 8 && !shouldCallBoostPowers)
                        {
                            if (bossNo > 0 && bosslevelDelay == 0 && !GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
                            {
                                bosslevelDelay++;
                                yield return new WaitForSeconds(3);
                            }
                            int candyNo = int.Parse(NormalBlocks[BlockIndex]._Candy.name.Substring(6, 1));
                            if (isNotFreePower)
                            {
                                int count = UserProfile.instance.GetPowerCount(8);
                                UserProfile.instance.SetPowerCount(8, (count - 1));
                            }
                            Transform powerAnim = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                            powerAnim.position = new Vector3(NormalBlocks[BlockIndex]._Block.position.x, NormalBlocks[BlockIndex]._Block.position.y, NormalBlocks[BlockIndex]._Block.position.z - 6f);
                            yield return new WaitForSeconds(0.2f);

                            // Kind 2 with the fifth argument true goes on the chosen block. A
                            // second candy next to it then receives kind 1.
                            StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex], 2, false, false, true, false, candyNo, "R"));
                            // Tracks whether a neighbour was found in the first search. The
                            // fallback search and the score depend on it.
                            bool isPowerGenerated = false;
                            // First search: neighbours are tried in the order right, left, down,
                            // up, and only a candy tagged "0" qualifies. Only the first match is
                            // used. The right-hand branch waits but spawns no particle.
                            if (NormalBlocks[BlockIndex]._RightAdjacentBlock != null && NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy != null && NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy.tag == "0")
                            {
                                int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy.name.Substring(6, 1));
                                yield return new WaitForSeconds(0.2f);
                                isPowerGenerated = true;
                                StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._RightAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                            }
                            else if (NormalBlocks[BlockIndex]._LeftAdjacentBlock != null && NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy != null && NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy.tag == "0")
                            {
                                int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy.name.Substring(6, 1));
                                Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.z - 6f);
                                yield return new WaitForSeconds(0.2f);
                                isPowerGenerated = true;
                                StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._LeftAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                            }
                            else if (NormalBlocks[BlockIndex]._DownAdjacentBlock != null && NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy != null && NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy.tag == "0")
                            {
                                int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy.name.Substring(6, 1));
                                Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.z - 6f);
                                yield return new WaitForSeconds(0.2f);
                                isPowerGenerated = true;
                                StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._DownAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                            }
                            else if (NormalBlocks[BlockIndex]._UpAdjacentBlock != null && NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy != null && NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy.tag == "0")
                            {
                                int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy.name.Substring(6, 1));
                                Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.z - 6f);
                                yield return new WaitForSeconds(0.2f);
                                isPowerGenerated = true;
                                StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._UpAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                            }
                            // Fallback when no neighbour holds a tag "0" candy: the same order is
                            // tried with any candy. If there are no neighbours at all, only the
                            // chosen block gets an effect. The score for this booster is added
                            // only on this path.
                            if (isPowerGenerated == false)
                            {
                                if (NormalBlocks[BlockIndex]._RightAdjacentBlock != null && NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy != null)
                                {
                                    int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy.name.Substring(6, 1));
                                    Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                    powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._RightAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._RightAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._RightAdjacentBlock._Block.position.z - 6f);
                                    yield return new WaitForSeconds(0.2f);
                                    isPowerGenerated = true;
                                    StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._RightAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                                }
                                else if (NormalBlocks[BlockIndex]._LeftAdjacentBlock != null && NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy != null)
                                {
                                    int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy.name.Substring(6, 1));
                                    Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                    powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.z - 6f);
                                    yield return new WaitForSeconds(0.2f);
                                    isPowerGenerated = true;
                                    StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._LeftAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                                }
                                else if (NormalBlocks[BlockIndex]._DownAdjacentBlock != null && NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy != null)
                                {
                                    int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy.name.Substring(6, 1));
                                    Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                    powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.z - 6f);
                                    yield return new WaitForSeconds(0.2f);
                                    isPowerGenerated = true;
                                    StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._DownAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                                }
                                else if (NormalBlocks[BlockIndex]._UpAdjacentBlock != null && NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy != null)
                                {
                                    int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy.name.Substring(6, 1));
                                    Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                    powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.z - 6f);
                                    yield return new WaitForSeconds(0.2f);
                                    isPowerGenerated = true;
                                    StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._UpAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                                }
                                // Placed after the fallback search, so it is added even when no
                                // neighbour was found. It is not added when the first search
                                // succeeded.
                                int jsz = 2500;
                                AddScore(jsz, new Vector3(), "-1");
                            }
                        }
                        else if (power_id.power_id == 9 && !shouldCallBoostPowers)
                        {
                            if (bossNo > 0 && bosslevelDelay == 0 && !GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
                            {
                                bosslevelDelay++;
                                yield return new WaitForSeconds(3);
                            }
                            // Booster 9 follows the same path as booster 7, apart from its stats
                            // field, score and effect kind.
                            int candyNo = int.Parse(NormalBlocks[BlockIndex]._Candy.name.Substring(6, 1));
                            if (isNotFreePower)
                            {
                                int count = UserProfile.instance.GetPowerCount(9);
                                UserProfile.instance.SetPowerCount(9, (count - 1));
                            }
                            // BombPower uses the same "stock_total" format as RainbowPower.
                            if (levelDataNormal != null)
                            {
                                int totalCount = ExtentionMenthods.TryParseInt(levelDataNormal.BombPower.Split('_')[1], 0);
                                totalCount++;
                                levelDataNormal.BombPower = UserProfile.instance.GetPowerCount(9).ToString() + "_" + totalCount.ToString();
                                UserProfile.instance.UpdatePowerCount(9);
                            }
                            if (levelData != null)
                            {
                                int totalCount = ExtentionMenthods.TryParseInt(levelData.BombPower.Split('_')[1], 0);
                                totalCount++;
                                levelData.BombPower = UserProfile.instance.GetPowerCount(9).ToString() + "_" + totalCount.ToString();
                                UserProfile.instance.UpdatePowerCount(9);
                            }
                            Transform powerAnim = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                            powerAnim.position = new Vector3(NormalBlocks[BlockIndex]._Block.position.x, NormalBlocks[BlockIndex]._Block.position.y, NormalBlocks[BlockIndex]._Block.position.z - 6f);
                            yield return new WaitForSeconds(0.3f);
                            int jtg = 1500;
                            AddScore(jtg, new Vector3(), "-1");
                            // Kind 3 with direction "R" on the chosen candy, started without
                            // waiting.
                            StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex], 3, false, false, false, false, candyNo, "R"));
                        }
                        else if (power_id.power_id == 10 && !shouldCallBoostPowers)
                        {
                            if (bossNo > 0 && bosslevelDelay == 0 && !GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
                            {
                                bosslevelDelay++;
                                yield return new WaitForSeconds(3);
                            }
                            int candyNo = int.Parse(NormalBlocks[BlockIndex]._Candy.name.Substring(6, 1));
                            if (isNotFreePower)
                            {
                                int count = UserProfile.instance.GetPowerCount(10);
                                UserProfile.instance.SetPowerCount(10, (count - 1));
                            }
                            Transform powerAnim = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                            powerAnim.position = new Vector3(NormalBlocks[BlockIndex]._Block.position.x, NormalBlocks[BlockIndex]._Block.position.y, NormalBlocks[BlockIndex]._Block.position.z - 6f);
                            yield return new WaitForSeconds(0.2f);

                            // Booster 10 uses kind 3 with the fifth argument true and direction
                            // "L" on the chosen candy. Its neighbour search below matches booster
                            // 8's, including the right-hand branch without a particle.
                            StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex], 3, false, false, true, false, candyNo, "L"));
                            bool isPowerGenerated = false;
                            if (NormalBlocks[BlockIndex]._RightAdjacentBlock != null && NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy != null && NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy.tag == "0")
                            {
                                int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy.name.Substring(6, 1));
                                yield return new WaitForSeconds(0.2f);
                                isPowerGenerated = true;
                                StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._RightAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                            }
                            else if (NormalBlocks[BlockIndex]._LeftAdjacentBlock != null && NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy != null && NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy.tag == "0")
                            {
                                int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy.name.Substring(6, 1));
                                Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.z - 6f);
                                yield return new WaitForSeconds(0.2f);
                                isPowerGenerated = true;
                                StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._LeftAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                            }
                            else if (NormalBlocks[BlockIndex]._DownAdjacentBlock != null && NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy != null && NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy.tag == "0")
                            {
                                int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy.name.Substring(6, 1));
                                Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.z - 6f);
                                yield return new WaitForSeconds(0.2f);
                                isPowerGenerated = true;
                                StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._DownAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                            }
                            else if (NormalBlocks[BlockIndex]._UpAdjacentBlock != null && NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy != null && NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy.tag == "0")
                            {
                                int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy.name.Substring(6, 1));
                                Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.z - 6f);
                                yield return new WaitForSeconds(0.2f);
                                isPowerGenerated = true;
                                StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._UpAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                            }
                            // The same any-candy fallback as booster 8, with a larger score added
                            // only when the first search found nothing.
                            if (isPowerGenerated == false)
                            {
                                if (NormalBlocks[BlockIndex]._RightAdjacentBlock != null && NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy != null)
                                {
                                    int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._RightAdjacentBlock._Candy.name.Substring(6, 1));
                                    Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                    powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._RightAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._RightAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._RightAdjacentBlock._Block.position.z - 6f);
                                    yield return new WaitForSeconds(0.2f);
                                    isPowerGenerated = true;
                                    StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._RightAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));

                                }
                                else if (NormalBlocks[BlockIndex]._LeftAdjacentBlock != null && NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy != null)
                                {
                                    int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._LeftAdjacentBlock._Candy.name.Substring(6, 1));
                                    Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                    powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._LeftAdjacentBlock._Block.position.z - 6f);
                                    yield return new WaitForSeconds(0.2f);
                                    isPowerGenerated = true;
                                    StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._LeftAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                                }
                                else if (NormalBlocks[BlockIndex]._DownAdjacentBlock != null && NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy != null)
                                {
                                    int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._DownAdjacentBlock._Candy.name.Substring(6, 1));
                                    Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                    powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._DownAdjacentBlock._Block.position.z - 6f);
                                    yield return new WaitForSeconds(0.2f);
                                    isPowerGenerated = true;
                                    StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._DownAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                                }
                                else if (NormalBlocks[BlockIndex]._UpAdjacentBlock != null && NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy != null)
                                {
                                    int candyNo1 = int.Parse(NormalBlocks[BlockIndex]._UpAdjacentBlock._Candy.name.Substring(6, 1));
                                    Transform powerAnim1 = ParticleSpawner.ParticlePool.Spawn("jelly_bean_generate (1)");
                                    powerAnim1.position = new Vector3(NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.x, NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.y, NormalBlocks[BlockIndex]._UpAdjacentBlock._Block.position.z - 6f);
                                    yield return new WaitForSeconds(0.2f);
                                    isPowerGenerated = true;
                                    StartCoroutine(AddPowerEffectToCandy(NormalBlocks[BlockIndex]._UpAdjacentBlock, 1, false, false, false, false, candyNo1, "R"));
                                }
                                AddScore(3500, new Vector3(), "-1");
                            }
                        }
                        else if (power_id.power_id == 11)
                        {
                            // Booster 11 does not check shouldCallBoostPowers, so it is placed
                            // even when fewer than five candidates were found.
                            if (isNotFreePower)
                            {
                                int count = UserProfile.instance.GetPowerCount(11);
                                UserProfile.instance.SetPowerCount(11, (count - 1));
                            }
                            if (levelDataNormal != null)
                            {
                                int add = ExtentionMenthods.TryParseInt(levelDataNormal.OnFirePower.Split('_')[1], 0);
                                add++;
                                levelDataNormal.OnFirePower = UserProfile.instance.GetPowerCount(11).ToString() + "_" + add.ToString();
                                UserProfile.instance.UpdatePowerCount(11);
                            }
                            if (levelData != null)
                            {
                                int add = ExtentionMenthods.TryParseInt(levelData.OnFirePower.Split('_')[1], 0);
                                add++;
                                levelData.OnFirePower = UserProfile.instance.GetPowerCount(11).ToString() + "_" + add.ToString();
                                UserProfile.instance.UpdatePowerCount(11);
                            }
                            // Unlike 7 to 10, booster 11 records its stats before any boss wait.
                            if (bossNo > 0 && bosslevelDelay == 0 && !GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
                            {
                                bosslevelDelay++;
                                yield return new WaitForSeconds(3);
                            }
                            // Extra wait for boss 3. If this booster takes the 3 second wait just
                            // above, bosslevelDelay becomes 1 and then 2 here, for 7 seconds in
                            // total. If an earlier booster already took the 3 second wait, only
                            // these 4 seconds apply. Once bosslevelDelay is 2, it never runs
                            // again.
                            if (bossNo == 3 && bosslevelDelay < 2 && !GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
                            {
                                bosslevelDelay++;
                                yield return new WaitForSeconds(4);
                            }
                            yield return new WaitForSeconds(0.3f);

                            AddScore(3000, new Vector3(), "-1");
                            // Started by method name with true and awaited, so the next booster
                            // waits until onFireClick finishes.
                            yield return StartCoroutine("onFireClick", true);
                        }
                        else if (power_id.power_id == 12)
                        {
                            // Booster 12 also ignores shouldCallBoostPowers and uses no board
                            // block. Its boss wait comes before its stock and stats updates.
                            if (bossNo > 0 && bosslevelDelay == 0 && !GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
                            {
                                bosslevelDelay++;
                                yield return new WaitForSeconds(3);
                            }
                            if (isNotFreePower)
                            {
                                int count = UserProfile.instance.GetPowerCount(12);
                                UserProfile.instance.SetPowerCount(12, (count - 1));
                            }
                            if (levelDataNormal != null)
                            {
                                int add = ExtentionMenthods.TryParseInt(levelDataNormal.MovesPlusPower.Split('_')[1], 0);
                                add++;
                                levelDataNormal.MovesPlusPower = UserProfile.instance.GetPowerCount(12).ToString() + "_" + add.ToString();
                                UserProfile.instance.UpdatePowerCount(12);
                            }
                            if (levelData != null)
                            {
                                int add = ExtentionMenthods.TryParseInt(levelData.MovesPlusPower.Split('_')[1], 0);
                                add++;
                                levelData.MovesPlusPower = UserProfile.instance.GetPowerCount(12).ToString() + "_" + add.ToString();
                                UserProfile.instance.UpdatePowerCount(12);
                            }
                            // Awaits MoveIncrease started by name with 3, so later boosters begin
                            // only after it completes.
                            yield return StartCoroutine("MoveIncrease", 3);
                        }
                        // Advances even for boosters that used no block or were skipped because
                        // shouldCallBoostPowers is true. Each later placement of 7 to 10 therefore
                        // lands on a different shuffled block.
                        BlockIndex++;

                        // Saved after every placement with the first flag true. The last argument
                        // is true only when an episode screen exists and its episode is marked
                        // special.
                        if (levelDataNormal != null)
                        {
                            UserProfile.instance.UpdateLevelData(levelDataNormal, true, EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData._isSpecialEpisode);
                        }
                        if(levelData != null)
                        {
                            UserProfile.instance.UpdateCageModeLevelData(levelData, true);
                        }
                    }
                }
            }
        }

        // The stock and stats changes made above are written to the user XML file in a single save
        // after every booster has been handled.
        XMLParser.SaveXML(UserProfile.instance.xdoc_userData, UserProfile.instance.userData_XML_Name, true, true);
        // Input is enabled only after all awaited booster coroutines and the save have finished.
        // Effects started without waiting may still be playing.
        InputController.Instance.EnableInput();
    }
}
