/*
 * Runs the end-of-level sequence after a win. SugerCrush registers the next level, plays the
 * completion music and board waves, and detonates every power candy through TriggerAllPower. It
 * then turns leftover moves (Moves mode) or remaining time (other modes) into thrown animations or
 * power candies before the victory animation. Each stage first writes its name into the shared
 * SugerCrushState string; CallSugerCrushSkip reads that string to stop whatever is still running
 * and to grant a score bonus. Board access goes through _BlockList[row][column], and power scans
 * cover rows from Departure up to but not including Boarding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LannoLin;
using LannoLin.Controllers;
using System;

public partial class GamePlay : MonoBehaviour
{
    #region Suger Crush

    /// <summary>
    /// Collects every block in column colId, across all TotalRowCount rows, whose _BlockType is
    /// above 1. It shuffles them and takes the first. If there is one, it waits a second and
    /// restarts itself by name for the same column, so it keeps rescheduling while the column holds
    /// such a block.
    /// </summary>
    private IEnumerator airBlowCol(int colId)
    {
        BlockManager b = null;
        List<BlockManager> available = new List<BlockManager>();
        for (int i = 0; i < TotalRowCount; i++)
        {
            if (_BlockList[i][colId]._BlockType > 1)
            {
                available.Add(_BlockList[i][colId]);
            }
        }
        if (available.Count > 0)
        {
            ShuffleGenericList(available);
            b = available[0];
        }
        if (b != null)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine("airBlowCol", colId);
        }
    }

    /// <summary>
    /// Returns true at the first candy in the active rows whose tag parses to 1–4, 27, 37 or 38.
    /// The Clamp comparison matches only values already inside 1..4: 3 clamps to 3 and matches,
    /// while 5 clamps to 4 and does not. int.Parse throws if a candy's tag is not an integer
    /// string.
    /// </summary>
    private bool isPowerFound()
    {
        bool found = false;
        for (int row = Departure; row < Boarding; row++)
        {
            for (int col = 0; col < TotalColumnCount; col++)
            {
                BlockManager currentBlock = _BlockList[row][col];
                if (currentBlock._Candy != null)
                {
                    int candyType = int.Parse(currentBlock._Candy.tag);
                    if (candyType == Mathf.Clamp(candyType, 1, 4) || candyType == 27 ||
                            candyType == 37 || candyType == 38)
                    {
                        found = true;

                        // This break leaves only the column loop; the found check below then
                        // leaves the row loop.
                        break;
                    }
                }
            }
            if (found)
            {
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// Disables input, then repeats passes while isPowerFound still reports a power candy. Each
    /// pass collects every power candy with the same tag test and adds their columns to
    /// affectedColumns without duplicates. It hands the candies to addToMatchedBlock and waits for
    /// both follow-up coroutines, so powers created by a detonation are picked up by the next scan.
    /// Input is re-enabled only when isGamePaused is false at the end.
    /// </summary>
    public IEnumerator TriggerAllPower()
    {
        InputController.Instance.DisableInput();
        bool foundPower = false;
        foundPower = isPowerFound();
        if (foundPower)
        {
            // These two lists are cleared once before the first pass, not on every pass.
            LastCandyBlocks.Clear();
            isCandyPowerCaseBlock.Clear();
            while (isPowerFound())
            {
                List<BlockManager> Blocks = new List<BlockManager>();
                for (int row = Departure; row < Boarding; row++)
                {
                    for (int col = 0; col < TotalColumnCount; col++)
                    {
                        BlockManager currentBlock = _BlockList[row][col];
                        if (currentBlock._Candy != null)
                        {
                            int candyType = int.Parse(currentBlock._Candy.tag);
                            if (candyType == Mathf.Clamp(candyType, 1, 4) || candyType == 27 ||
                                    candyType == 37 || candyType == 38)
                            {
                                if (!affectedColumns.Contains(currentBlock._ColumnID))
                                {
                                    affectedColumns.Add(currentBlock._ColumnID);
                                }
                                Blocks.Add(currentBlock);
                            }
                        }
                    }
                }

                if (Blocks.Count > 0)
                {
                    addToMatchedBlock(Blocks, false);
                    // Waits for the matched blocks to be processed and then for the affected
                    // columns to settle, so the next isPowerFound call sees the board after the
                    // detonations.
                    yield return StartCoroutine(UpdateMatchBlocks(0, false, 0, 0, false, true, false));
                    yield return StartCoroutine(CheckAllAffectedColumns());
                }
                Blocks.Clear();
            }

            // While the game is flagged as paused, input is left disabled on exit.
            if (!GamePlayUI.instance.isGamePaused)
            {
                InputController.Instance.EnableInput();
                InputController.Instance.EnableInput();
            }
        }
        else
        {
            if (!GamePlayUI.instance.isGamePaused)
            {
                InputController.Instance.EnableInput();
                InputController.Instance.EnableInput();
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// First returns the block whose _Candy is exactly the given object, scanning rows in order. If
    /// no block holds it, falls back to the first block with _BlockType from 42 to 51 that holds
    /// any candy. Returns null only when both scans fail, so a caller can get back a block that
    /// does not hold the candy it passed.
    /// </summary>
    public BlockManager GetBlockFromCandy(GameObject candy)
    {
        BlockManager block = null;

        foreach (List<BlockManager> blockRow in _BlockList)
        {
            foreach (BlockManager blockMg in blockRow)
            {
                if (blockMg._Candy == candy)
                {
                    block = blockMg;
                    break;
                }
            }
            if (block != null)
            {
                break;
            }
        }

        if (block == null)
        {
            foreach (List<BlockManager> blockRow in _BlockList)
            {
                foreach (BlockManager blockMg in blockRow)
                {
                    if (blockMg._BlockType > 41 && blockMg._BlockType < 52 && blockMg._Candy != null)
                    {
                        block = blockMg;
                        break;
                    }
                }
                if (block != null)
                {
                    break;
                }
            }
        }
        return block;
    }

    /// <summary>
    /// Stops the background source and yields once. If music is enabled, it creates the loop prefab
    /// as a child named "levelCompleteLoop", which lets endLevelCompleteLoop find it by name, and
    /// hands it over to be played.
    /// </summary>
    private IEnumerator startLevelCompleteLoop()
    {
        GamePlayUI.instance.gameplayBG.Stop();
        yield return new WaitForSeconds(0f);
        if (AudioManager.isMusicEnabled == true)
        {
            GameObject levelCompleteLoop = Instantiate(GamePlayUI.instance.PrefablevelCompleteLoop);
            levelCompleteLoop.name = "levelCompleteLoop";
            levelCompleteLoop.transform.SetParent(transform);
            StartLevelCompelteLoopSound(levelCompleteLoop);
        }

    }

    /// <summary>
    /// Puts the prefab's AudioSource clip on gameplayBG and restarts it. iTween fades the volume
    /// from 0 and to 1, each over 2.5 seconds, on the GamePlayUI object.
    /// </summary>
    public void StartLevelCompelteLoopSound(GameObject levelComLoop)
    {
        iTween.AudioFrom(GamePlayUI.instance.gameObject, iTween.Hash("audiosource", GamePlayUI.instance.gameplayBG, "volume", 0f, "time", 2.5f, "easetype", iTween.EaseType.linear));
        GamePlayUI.instance.gameplayBG.clip = levelComLoop.GetComponent<AudioSource>().clip;
        GamePlayUI.instance.gameplayBG.Play();
        iTween.AudioTo(GamePlayUI.instance.gameObject, iTween.Hash("audiosource", GamePlayUI.instance.gameplayBG, "volume", 1f, "time", 2.5f, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Destroys the child created by startLevelCompleteLoop; if music was off and no such child
    /// exists, nothing happens.
    /// </summary>
    public void endLevelCompleteLoop()
    {
        Transform levelCompleteLoop = transform.Find("levelCompleteLoop");
        if (levelCompleteLoop != null)
        {
            Destroy(levelCompleteLoop.gameObject);
        }
    }

    /// <summary>
    /// Splits _GarbageList into runs of garbageCount/7 items (at least 1) and gives each run a
    /// rising colour index j. For example, 21 items give runs of 3: indices 0–2 get j=1 and indices
    /// 18–20 get j=7. With 22 items, index 21 would make j=8, so the loop stops and j never passes
    /// 7. With 8 items the run length is 1, so the eighth item is left unchanged.
    /// </summary>
    private void resetGarbage()
    {
        int garbageCount = _GarbageList.Count;
        int tempCount = Mathf.Max(1, garbageCount / 7);
        int j = 0;
        for (int i = 0; i < _GarbageList.Count; i++)
        {
            if (i % tempCount == 0)
            {
                j++;
            }
            if (j > 7)
            {
                break;
            }
            changeCandyColor(_GarbageList[i], j, true);
        }
    }

    /// <summary>
    /// Falls back to moveCount when toatalRemainingMoves is zero or below, then adds 150 per move.
    /// For each move it also picks a random active row and adds 25 per block there with _BlockType
    /// above 1; Random.Range with ints excludes Boarding, and rows may repeat. For example, 4 moves
    /// give 600 plus 25 per qualifying block over four random rows.
    /// </summary>
    private void LevelCompleteSkipScore()
    {

        if (toatalRemainingMoves <= 0)
        {
            toatalRemainingMoves = GamePlayUI.instance.moveCount;
        }
        AddScore(150 * toatalRemainingMoves, Vector3.zero);
        for (int i = 0; i < toatalRemainingMoves; i++)
        {
            int row = UnityEngine.Random.Range(Departure, Boarding);
            for (int col = 0; col < instance.TotalColumnCount; col++)
            {
                if (_BlockList[row][col] != null)
                {
                    if (_BlockList[row][col]._BlockType > 1)
                    {
                        AddScore(25, Vector3.zero);
                    }
                }
            }
        }
    }

    public void CallSugerCrushSkip()
    {
        // Runs at most once, because LevelCompleteCalled is set first. It requires a started
        // sequence (a non-empty state) and isFairySpawned. StopCoroutine with a string stops only
        // coroutines that were started with that same string.
        if (!LevelCompleteCalled && SugerCrushState != string.Empty && isFairySpawned)
        {
            LevelCompleteCalled = true;
            StopCoroutine("SugerCrush");
            sugerCrushComplete = true;
            // Each case stops what its stage left running. Cases up to "StartMovesThrowAnimation"
            // also add LevelCompleteSkipScore; the cases from "MovesThrowAnimation" onward do not.
            // The final "sugerCrushComplete" state matches no case, so only the shared cleanup
            // below runs.
            switch (SugerCrushState)
            {
                case "startLevelCompleteLoop":
                    LevelCompleteSkipScore();
                    StopCoroutine("startLevelCompleteLoop");
                    break;
                case "bossShakePositionFlag":
                    LevelCompleteSkipScore();
                    bossShakePositionFlag = false;
                    break;
                case "PrefabJellyTime":
                    LevelCompleteSkipScore();
                    // Cancels the pending 3-second Invoke and runs jelly_timeDeactivate at once.
                    CancelInvoke("jelly_timeDeactivate");
                    jelly_timeDeactivate();
                    break;
                case "WaveEffect":
                    LevelCompleteSkipScore();
                    sugerCrushComplete = true;
                    break;
                case "TriggerAllPower":
                    LevelCompleteSkipScore();
                    StopCoroutine("TriggerAllPower");
                    break;
                case "RabbitCharacter":
                    LevelCompleteSkipScore();
                    // Cancels the delayed call and puts the clouds back under TopPanel immediately
                    // instead of after 2 seconds.
                    CancelInvoke("SetCloudParent");
                    SetCloudParent();
                    break;
                case "FairyAnim":
                    LevelCompleteSkipScore();
                    break;
                case "StartMovesCollectAnimation1":
                case "StartMovesCollectAnimation2":

                    LevelCompleteSkipScore();

                    // The fairy's collect coroutine was started by name on
                    // FairyAnimationController, so it is stopped by name on that same object.
                    iTween.Stop(GamePlayUI.instance.FairyCharacter.gameObject);
                    FairyAnimationController.instance.StopCoroutine("StartMovesCollectAnimation");
                    break;
                case "MovesCollectAnimation":
                    LevelCompleteSkipScore();
                    sugerCrushComplete = true;
                    StopCoroutine("finalAnimSugerCrush");
                    break;
                case "StartMovesThrowAnimation":
                    LevelCompleteSkipScore();
                    StopCoroutine("StartMovesThrowAnimation");
                    break;
                case "MovesThrowAnimation":
                case "MovesThrowAnimation2":
                    StopCoroutine("StartMovesThrowAnimation");
                    break;
                case "AddPowerEffectToCandy":
                    StopCoroutine("AddPowerEffectToCandy");
                    break;
                case "TriggerAllPower2":
                    StopCoroutine("TriggerAllPower");
                    break;
                case "VictoryAnim":
                    StopCoroutine("VictoryAnim");
                    CancelInvoke("LevelComplete_Deactivate");
                    LevelComplete_Deactivate();
                    break;
            }
            // Shared cleanup that runs whichever stage was interrupted.
            InputController.Instance.EnableInput();

            if (transform.Find("fairy_collect_moves") != null)
            {
                Destroy(transform.Find("fairy_collect_moves").gameObject);

            }

            // Fades out the dim background that the moves stage turns on.
            if (GamePlayUI.instance.BlackBG.activeSelf)
            {
                iTween.Stop(GamePlayUI.instance.BlackBG);
                GamePlayUI.instance.BlackBG.FadeOutAlpha(0.1f, 0f);
            }

            OrientationDetector.Instance.LockOrientation(true);
        }
    }

    /// <summary>
    /// Runs the stages in a fixed order, writing SugerCrushState before each one so a skip knows
    /// which stage is in progress. The order is: sync the next level, pay the moves bonus, wait for
    /// the boss, show the popup and waves, detonate powers, convert moves or time, detonate powers
    /// again, then play the victory animation. Stages that must be skippable are started by name.
    /// </summary>
    private IEnumerator SugerCrush()
    {

        // Lets CallSugerCrushSkip act straight away when a fairy already exists; the moves stage
        // sets the flag again once a fairy is on screen.
        isFairySpawned = (FairyAnimationController.instance == null) ? false : true;

        GamePlayUI.instance.isGamePaused = true;
        GamePlayUI.instance.isPowerInUse = true;
        GamePlayUI.instance.HidePowerPanel();
        // On every level but the last, this creates default data for the next level. The player's
        // own entry is added to lstFriendsLevelData only when none exists for that level, and all
        // syncing below happens inside that check. Winning the same level again therefore syncs
        // nothing here.
        if (UserProfile.CurrentLevel != UserProfile.TotalLevels)
        {
            UserProfile.instance.CreatenodeWithDefaultValue(UserProfile.CurrentLevel + 1);
            LevelData data = new LevelData();
            data.EpisodeNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.CurrentLevel + 1);
            data.Unique_Id = UserProfile.uniqueId;
            data.FB_Id = FacebookManager.Instance.MeId;
            data.LevelNo = UserProfile.CurrentLevel + 1;
            data.TotalCoins = UserProfile.CurrencyBalance;
            data.TotalGems = UserProfile.GemsBalance;

            int index = FacebookManager.Instance.lstFriendsLevelData.FindIndex(f => { return f.FB_Id == FacebookManager.Instance.MeId && f.LevelNo == data.LevelNo; });
            if (index == -1)
            {
                FacebookManager.Instance.lstFriendsLevelData.Add(new FriendsLevelData(FacebookManager.Instance.MeId, UserProfile.CurrentLevel + 1, 0, UserProfile.uniqueId));
                int temp = UserProfile.CurrentLevel + 1;
                // Caps the level number stored in a new PlayingFriendsData entry at TotalLevels.
                temp = (temp >= UserProfile.TotalLevels) ? UserProfile.TotalLevels : temp;
                if (Constants.AWSSync)
                {
                    DataBaseManager.Instance.UpdateUserLevelData(data);
                    DataBaseManager.Instance.UpdateUserProfileData(false, null, true);
                    OneSignalController.Instance.SetTag("LastLevelTotalRetry", data.TotalLevelRetry.ToString());
                    OneSignalController.Instance.SetTag("UserLastLevel", data.LevelNo.ToString());
                }

                if (FacebookManager.Instance.isUserLoggedIn())
                {
                    index = FacebookManager.Instance.lstPlayingFriendsData.FindIndex(f => { return f.id == FacebookManager.Instance.MeId; });

                    // An existing entry is updated with LastUnlokedLevel; otherwise a new entry is
                    // added with the capped next level.
                    if (index > -1)
                    {
                        FacebookManager.Instance.lstPlayingFriendsData[index].LastUnlockedLevel = UserProfile.LastUnlokedLevel;
                    }
                    else
                    {
                        FacebookManager.Instance.lstPlayingFriendsData.Add(new PlayingFriendsData(FacebookManager.Instance.MeId, FacebookManager.Instance.MeName, temp));
                    }
                }
            }
        }

        GamePlayUI.instance.HidePauseButton();

        resetGarbage();
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(1);
        InputController.Instance.DisableInputForDelay(0.5f);
        if (handParentAnim.instance != null)
        {
            handParentAnim.instance.StartCoroutine("RemoveHandAnim", 0f);
        }

        // Started by name so the "startLevelCompleteLoop" skip case can stop it.
        StartCoroutine("startLevelCompleteLoop");
        SugerCrushRunning = true;
        SugerCrushState = "startLevelCompleteLoop";

        if (mode.Equals("Time"))
        {
        }
        else
        {
            // The bonus is 5000 × (1+2+…+moveCount). For example, 4 moves give 10 × 5000 = 50000.
            // The Time branch adds nothing here.
            int temp = 0;
            for (int play = 1; play <= GamePlayUI.instance.moveCount; play++)
            {
                temp = temp + play;
            }

            int tempScore = temp * 5000;
            AddScore(tempScore, new Vector3());
        }
        InputController.Instance.DisableInput();

        // With a boss, the sequence holds until bossShakePositionFlag turns false; the matching
        // skip case clears it.
        if (bossNo > 0)
        {
            SugerCrushState = "bossShakePositionFlag";

            yield return new WaitUntil(() => !bossShakePositionFlag);
        }

        SugerCrushState = "PrefabJellyTime";
        // Uses the existing PrefabJellyTime object directly rather than a copy. It is placed under
        // GamePlayUI and shown, then jelly_timeDeactivate is invoked 3 seconds later.
        GameObject mouthwateringAnim = GamePlayUI.instance.PrefabJellyTime;
        mouthwateringAnim.transform.SetParent(GamePlayUI.instance.transform);
        mouthwateringAnim.transform.localPosition = new Vector3(0, 0, -5f);
        mouthwateringAnim.transform.localScale = new Vector3(1, 1, 1);
        mouthwateringAnim.gameObject.SetActive(true);
        StartCoroutine(PlayClip(GamePlaySounds.instance.congoPopUpIn));
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(PlayClip(GamePlaySounds.instance.CongoDisplayTime, 0.4f));
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(PlayClip(GamePlaySounds.instance.congoPopUpOut, 0.2f));

        if (FairyAnimationController.instance != null)
        {
            FairyAnimationController.instance.FairyLevelComplete();
        }

        Invoke("jelly_timeDeactivate", 3f);
        // All waves start from block [0][0]. Sixteen coroutines are started in pairs with the
        // second argument 1 through 8, and each pair is delayed 0.07 s more than the last;
        // argument 5, for example, starts at 0.28 s.
        BlockManager wH = _BlockList[0][0];
        StartCoroutine(PlayClip(GamePlaySounds.instance.waveOnLevelCompSound));
        StartCoroutine(columnWaveEffect(wH, 1));
        StartCoroutine(rowWaveEffect(wH, 1));
        StartCoroutine(columnWaveEffect(wH, 2, 0.07f));
        StartCoroutine(rowWaveEffect(wH, 2, 0.07f));
        StartCoroutine(columnWaveEffect(wH, 3, 0.14f));
        StartCoroutine(rowWaveEffect(wH, 3, 0.14f));
        StartCoroutine(columnWaveEffect(wH, 4, 0.21f));
        StartCoroutine(rowWaveEffect(wH, 4, 0.21f));
        StartCoroutine(columnWaveEffect(wH, 5, 0.28f));
        StartCoroutine(rowWaveEffect(wH, 5, 0.28f));
        StartCoroutine(columnWaveEffect(wH, 6, 0.35f));
        StartCoroutine(rowWaveEffect(wH, 6, 0.35f));
        StartCoroutine(columnWaveEffect(wH, 7, 0.42f));
        StartCoroutine(rowWaveEffect(wH, 7, 0.42f));
        StartCoroutine(columnWaveEffect(wH, 8, 0.49f));
        StartCoroutine(rowWaveEffect(wH, 8, 0.49f));

        SugerCrushState = "WaveEffect";
        yield return new WaitForSeconds(0.8f);

        yield return new WaitForSeconds(0.8f);
        SugerCrushState = "TriggerAllPower";
        // Started by name so a skip can stop it. Input is disabled again afterwards because
        // TriggerAllPower may have re-enabled it.
        yield return StartCoroutine("TriggerAllPower");
        InputController.Instance.DisableInput();

        if (mode.Equals("Moves"))
        {
            #region Moves Suger Crush

            // Targets are blocks of type 42–51 holding a candy tagged 0. moveCount is capped to
            // their number so each thrown move has its own index into the list. Shuffling
            // randomises which blocks are hit.
            List<BlockManager> totalBlocks = new List<BlockManager>();

            foreach (List<BlockManager> blockRow in _BlockList)
            {
                foreach (BlockManager blockMg in blockRow)
                {
                    if (blockMg._Candy != null && blockMg._BlockType > 41 && blockMg._BlockType < 52 &&
                            int.Parse(blockMg._Candy.tag) == 0)
                    {
                        totalBlocks.Add(blockMg);
                    }
                }
            }

            if (GamePlayUI.instance.moveCount > totalBlocks.Count)
            {
                GamePlayUI.instance.moveCount = totalBlocks.Count;
                GamePlayUI.instance.updateMovesCountText();
            }

            ShuffleGenericList(totalBlocks);

            // Separate countdown for the moves text, so moveCount itself still bounds the collect
            // loop.
            int moveCounterTemp = GamePlayUI.instance.moveCount;

            yield return new WaitForSeconds(0.7f);

            // From level 5 on, the two clouds are re-parented to the rabbit so they move with it.
            // SetCloudParent returns them to TopPanel 2 seconds later. In landscape the rabbit
            // also slides to x = 0.
            if (UserProfile.CurrentLevel > 4 && GamePlayUI.instance.RabbitCharacter != null)
            {
                SugerCrushState = "RabbitCharacter";
                Vector3 startPos = GamePlayUI.instance.RabbitCharacter.transform.position;
                GamePlayUI.instance.TopPanel.transform.Find("cloudBack").SetParent(GamePlayUI.instance.RabbitCharacter.transform);
                GamePlayUI.instance.TopPanel.transform.Find("cloudFront").SetParent(GamePlayUI.instance.RabbitCharacter.transform);

                if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Landscape)
                    GamePlayUI.instance.RabbitCharacter.gameObject.AddComponent<SlerpTest5>().startAnimation(startPos, new Vector3(0, -3.5f, startPos.z), 0);
                else
                    GamePlayUI.instance.RabbitCharacter.gameObject.AddComponent<SlerpTest5>().startAnimation(startPos, new Vector3(startPos.x, -3.5f, startPos.z), 0);
                Invoke("SetCloudParent", 2f);
            }

            // Needs level 5 or higher and moves left; otherwise the else branch only sets the
            // displayed moves to 0.
            if (UserProfile.CurrentLevel > 4 && GamePlayUI.instance.moveCount > 0)
            {
                SugerCrushState = "FairyAnim";
                Transform objCounter = GamePlayUI.instance.ScoreContainer.Find("Moves-Panel");
                GamePlayUI.instance.BlackBG.transform.localPosition = new Vector3(0, 0, 0.21f);
                GamePlayUI.instance.BlackBG.FadeInAlpha(duration: 0.3f, toAlpha: 0.7f);
                GamePlayUI.instance.ScoreContainer.GetComponent<Canvas>().overrideSorting = true;
                // Saved here for the throw loop below and for LevelCompleteSkipScore if the player
                // skips.
                toatalRemainingMoves = GamePlayUI.instance.moveCount;

                bool SpawnFairy = false;
                // Hides the children Path_1 up to Path_(TotalBoard−1), skipping any that are not
                // found.
                for (int i = 1; i < GamePlayUI.instance.TotalBoard; i++)
                {

                    if (GameProcess.instance.transform.Find("Path_" + i) != null)
                    {
                        GameProcess.instance.transform.Find("Path_" + i).gameObject.SetActive(false);
                    }
                }

                // The four masks are hidden during the fairy animation and re-enabled after the
                // throw.
                Transform mask1 = GamePlayUI.instance.GamePlayRootPanel.transform.Find("MaskObject");
                mask1.gameObject.SetActive(false);
                Transform mask2 = GamePlayUI.instance.GamePlayRootPanel.transform.Find("MaskObject (1)");
                mask2.gameObject.SetActive(false);
                Transform mask3 = GamePlayUI.instance.GamePlayRootPanel.transform.Find("MaskObject (2)");
                mask3.gameObject.SetActive(false);
                Transform mask4 = GamePlayUI.instance.GamePlayRootPanel.transform.Find("MaskObject (3)");
                mask4.gameObject.SetActive(false);

                // With no fairy present, one is loaded from Resources and placed off screen. The
                // next lines use FairyAnimationController.instance right after Instantiate, so the
                // Fairy prefab has to provide it.
                if (FairyAnimationController.instance == null)
                {
                    SpawnFairy = true;
                    GamePlayUI.instance.FairyCharacter = (GameObject)Instantiate(Resources.Load("Fairy"));
                    GamePlayUI.instance.FairyCharacter.name = "Fairy";
                    GamePlayUI.instance.FairyCharacter.transform.SetParent(GamePlayUI.instance.TopPanel.transform);
                    GamePlayUI.instance.FairyCharacter.transform.localScale = Vector3.one * 15;
                    GamePlayUI.instance.FairyCharacter.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(1000, -1000, -600);
                    SugerCrushState = "StartMovesCollectAnimation1";
                    FairyAnimationController.instance.StartCoroutine("StartMovesCollectAnimation", true);
                    FairyAnimationController.instance.StartFlyAnim = false;
                }
                else
                {
                    SugerCrushState = "StartMovesCollectAnimation2";
                    FairyAnimationController.instance.StartCoroutine("StartMovesCollectAnimation", false);
                }

                GamePlayUI.instance.FairyCharacter.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-4.3f, 18.01f); ;



                // Waits longer (2.3 s) when the fairy was just spawned than when it already
                // existed (0.6 s).
                yield return new WaitForSeconds(SpawnFairy ? 2.3f : 0.6f);



                int MovesCount = GamePlayUI.instance.moveCount;
                GameObject fairy_collect_moves = null;
                if (GamePlayUI.instance.FairyCharacter != null)
                {
                    isFairySpawned = true;
                    yield return new WaitForSeconds(0.3f);
                    fairy_collect_moves = StackManager.Instance.SpawnPrefabFromResources("GamePlay/fairy_collect_moves");
                    fairy_collect_moves.transform.SetParent(transform);
                    fairy_collect_moves.transform.localScale = Vector3.one;
                    fairy_collect_moves.transform.position = GamePlayUI.instance.FairyCharacter.transform.GetChild(0).transform.position;
                    fairy_collect_moves.transform.localPosition = new Vector3(fairy_collect_moves.transform.localPosition.x, fairy_collect_moves.transform.localPosition.y, -7);
                    fairy_collect_moves.transform.localPosition = new Vector3(fairy_collect_moves.transform.localPosition.x, fairy_collect_moves.transform.localPosition.y, -8);
                    SugerCrushState = "MovesCollectAnimation";

                    // Lifetime is 0.3 s per move up to 10 moves (6 moves → 1.8 s), otherwise 1.6
                    // s. The loop paces itself the same way: 0.3 s per move up to 10 moves, or
                    // 1/MovesCount each above that, about one second in total (20 moves → 0.05 s
                    // each).
                    Destroy(fairy_collect_moves, MovesCount <= 10 ? MovesCount * 0.3f : 1.6f);
                    // After a skip sets sugerCrushComplete, the loop still counts the text down
                    // but starts no animations and does not wait, so it finishes at once.
                    for (int i = 0; i < GamePlayUI.instance.moveCount; i++)
                    {
                        moveCounterTemp--;
                        GamePlayUI.instance.updateMovesCountText(moveCounterTemp);
                        if (!sugerCrushComplete)
                        {

                            StartCoroutine(finalAnimSugerCrush(objCounter, totalBlocks, i));

                            if (MovesCount <= 10)
                            {
                                yield return new WaitForSeconds(0.3f);
                            }
                            else
                            {
                                yield return new WaitForSeconds(1f / MovesCount);
                            }
                        }
                    }

                    GamePlayUI.instance.updateMovesCountText(0);
                }
                yield return new WaitForSeconds(0.5f);

                SugerCrushState = "StartMovesThrowAnimation";

                FairyAnimationController.instance.StartCoroutine("StartMovesThrowAnimation", false);

                yield return new WaitForSeconds(0.5f);

                GamePlayUI.instance.FairyCharacter.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-0.8f, -1.8f); ;


                GameObject fairy_sugar_crush = ParticleSpawner.ParticlePool.Spawn("fairy_sugar_crush").gameObject;
                fairy_sugar_crush.transform.localPosition = new Vector3(GamePlayUI.instance.FairyCharacter.transform.GetChild(0).transform.position.x, GamePlayUI.instance.FairyCharacter.transform.GetChild(0).transform.position.y, -9);
                SugerCrushState = "MovesThrowAnimation";
                // Starts every throw coroutine in the same frame, one per saved move, each with
                // its own index into totalBlocks.
                for (int i = 0; i < toatalRemainingMoves; i++)
                {
                    if (!sugerCrushComplete)
                    {
                        StartCoroutine(finalAnim(GamePlayUI.instance.FairyCharacter.transform.GetChild(0).transform, totalBlocks, i));
                    }
                }
                GamePlayUI.instance.BlackBG.FadeOutAlpha(0.2f, 0.3f);
                yield return new WaitForSeconds(0.5f);
                SugerCrushState = "MovesThrowAnimation2";
                FairyAnimationController.instance.StartCoroutine("StartMovesThrowAnimation", true);
                GamePlayUI.instance.ScoreContainer.GetComponent<Canvas>().overrideSorting = false;

                mask1.gameObject.SetActive(true);
                mask2.gameObject.SetActive(true);
                mask3.gameObject.SetActive(true);
                mask4.gameObject.SetActive(true);

            }
            else
            {
                GamePlayUI.instance.updateMovesCountText(0);
            }
            #endregion Moves Suger Crush
        }

        else
        {
            #region Time Suger Crush
            List<BlockManager> totalBlocks = new List<BlockManager>();

            foreach (List<BlockManager> blockRow in _BlockList)
            {
                foreach (BlockManager blockMg in blockRow)
                {

                    if (blockMg._Candy != null && blockMg._BlockType > 41 && blockMg._BlockType < 52 &&
                            int.Parse(blockMg._Candy.tag) == 0)
                    {
                        totalBlocks.Add(blockMg);
                    }
                }
            }

            // Every 2 units of timeCounter buy one power, capped by the number of target blocks.
            // For example, timeCounter 15 gives 7 powers, and the text counts 13, 11, …, 1 before
            // being set to 0.
            int tempTimeCounter = timeCounter / 2;

            if (tempTimeCounter > totalBlocks.Count)
            {
                tempTimeCounter = totalBlocks.Count;
            }


            ShuffleGenericList(totalBlocks);

            int timeCounterTemp = timeCounter;

            for (int i = 0; i < tempTimeCounter; i++)
            {
                timeCounterTemp = timeCounterTemp - 2;
                GamePlayUI.instance.updateMovesCountText(timeCounterTemp);
                // Powers are added only above level 1, and each is awaited before the next. The
                // index is Random.Range(0, 5), which gives 0–4 because the int maximum is
                // excluded.
                if (UserProfile.CurrentLevel > 1 && !sugerCrushComplete)
                {
                    yield return new WaitForSeconds(0.2f);
                    powerGenerated = false;
                    SugerCrushState = "AddPowerEffectToCandy";
                    yield return StartCoroutine(AddPowerEffectToCandy(totalBlocks[i], PowerCandyWithoutRainbowList[UnityEngine.Random.Range(0, 5)], false));
                }
            }
            GamePlayUI.instance.updateMovesCountText(0);
            #endregion Time Suger Crush
        }

        // The second TriggerAllPower detonates the powers added by the conversion; it and
        // VictoryAnim are started by name so a skip can stop them.
        OrientationDetector.Instance.LockOrientation(true);
        SugerCrushState = "TriggerAllPower2";
        yield return StartCoroutine("TriggerAllPower");
        SugerCrushState = "VictoryAnim";
        yield return StartCoroutine("VictoryAnim");
        SugerCrushState = "sugerCrushComplete";
        sugerCrushComplete = true;

    }

    /// <summary>
    /// Returns both clouds to TopPanel. It is invoked 2 seconds after the rabbit moves, or called
    /// at once from the "RabbitCharacter" skip case.
    /// </summary>
    private void SetCloudParent()
    {
        GamePlayUI.instance.RabbitCharacter.transform.Find("cloudBack").SetParent(GamePlayUI.instance.TopPanel.transform);
        GamePlayUI.instance.RabbitCharacter.transform.Find("cloudFront").SetParent(GamePlayUI.instance.TopPanel.transform);

    }

    /// <summary>
    /// Waits for delay and then destroys obj. Unity's null comparison is also true for an object
    /// already destroyed during the wait, so that case is skipped.
    /// </summary>
    private IEnumerator DestroyGameObject(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (obj != null)
        {
            Destroy(obj);
        }
    }

    #endregion Suger Crush
}
