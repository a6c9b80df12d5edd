 /*
  * Sets up a level once play begins. SetGamePlay is a coroutine that first waits for any on-fire
  * help screen to close. It then sets the row bounds, binds each active objective's count label to
  * a Text field, places the star markers, builds the first board and picks a tutorial by level
  * number. Last, it unlocks input, unpauses the game, starts the music and starts a repeating
  * cat-path animation. The flags helpLevel, isHelpOnScreen and isGamePaused tie the flow to the
  * help components it adds. onGameplayBgSound waits until any video help is hidden, then fades in
  * looped background music.
  */
 using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using LannoLin;
using LannoLin.Controllers;
using Firebase;
using Firebase.Analytics;


public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Sets the game play.
    /// </summary>
    /// <returns>The game play.</returns>
    public IEnumerator SetGamePlay()
	{
        // These flags are set fresh on each run, so state left over from an earlier level cannot
        // carry into this one.
        helpMatchBoss3_2Show = true;
        CallPlacePowerFlag = true;
        LevelScoreTxt = GamePlayUI.instance.ScoreContainer.Find("txt-score").GetComponent<Text>();

        // If the on-fire help view is up, setup pauses until it closes. Otherwise levels not in
        // HelpLevelNoList wait one second. Help levels with no on-fire view go straight on.
        if (GamePlayUI.instance.onFireHelpViewFlag)
        {
            yield return new WaitUntil(() => GamePlayUI.instance.onFireHelpViewFlag == false);
        }
        else if (!GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
        {
            yield return new WaitForSeconds(1f);
        }

        // Set true here by default. Some help branches below set it back to false for the tutorial
        // levels that need it off.
        helpMatchPowerCombFlag = true;
        // Emptied at each level start, so edge blocks from an earlier board are not kept.
        PreEdgeBlockList.Clear();

        // Quest mode takes its row range from TakeBoundry. Normal mode works it out from the
        // current board number.
        if (LevelReader.instance.CheckQuestMode)
        {
            Departure = TakeBoundry.HigherBoundry;
            Boarding = TakeBoundry.LowerBoundry;
        }
        else
        {   
         // Example: with CurrentBoard = 2 and TotalRowCount = 9, Departure = 9 and Boarding = 9 +
         // 9 = 18. With board 1 the range starts at 0.
         Departure = (GamePlayUI.instance.CurrentBoard - 1) * 9;
         Boarding = TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9;
        }

        // variable initialisation and assignment
        GamePlayUI.instance.onFireContainer.Find("img-score-back").GetComponent<Button>().onClick.RemoveAllListeners();
        // Both boss on-fire images start hidden for every level.
        GamePlayUI.instance.onFireContainer.Find("boss_onfire0").gameObject.SetActive(false);
        GamePlayUI.instance.onFireContainer.Find("boss_onfire1").gameObject.SetActive(false);
        // Help counts as on screen until it is shown that no tutorial runs. It is cleared later
        // only on the non-help path.
        GamePlayUI.instance.isHelpOnScreen = true;
        GamePlayUI.instance.isPowerInUse = false;
        ObjectiveRootContainer = GamePlayUI.instance.ObjectiveRoot;
        TableObjectiveContainer = GamePlayUI.instance.TableObjectiveContainer;

        // Each objective flag whose panel exists gets its txt-Count label cached, so counts can be
        // updated later without a lookup. The Length checks on indexes 3, 4, 5 and 7 let a shorter
        // objectives array skip those objectives.
        if (objectives[1])
        {
            Transform t = ObjectiveRootContainer.Find("ObjJelly");         //container of Jelly Objective(The panel shows the Jelly image, number and eye icon)
            if (t != null)
            {
                jellyTxt = t.Find("txt-Count").GetComponent<Text>();
            }
        }
        if (objectives.Length > 3 && objectives[3])
        {
            Transform t = ObjectiveRootContainer.Find("ObjStone");        //container of Stone Objective(The panel shows the Stone image, number and eye icon)
            if (t != null)
            {
                stoneTxt = t.Find("txt-Count").GetComponent<Text>();
            }
        }
        if (objectives.Length > 5 && objectives[5])
        {
            Transform t = ObjectiveRootContainer.Find("ObjIng");           //container of Cherry Objective(The panel shows the Cherry image, number and eye icon)
            if (t != null)
            {
                ingTxt = t.Find("txt-Count").GetComponent<Text>();
            }
        }
        if (objectives.Length > 4 && objectives[4])
        {
            Transform t = ObjectiveRootContainer.Find("ObjPrincess");      //container of Marzipan Thief Objective(The panel shows the Marzipan Thief image, number and eye icon)
            if (t != null)
            {
                princessTxt = t.Find("txt-Count").GetComponent<Text>();
            }
        }

        if(LevelReader.instance.CheckQuestMode == false)
        {
           // Only non-quest mode calls SetForCreator on the pause button.
           GamePlayUI.instance.btnPause.GetComponent<PauseButton>().SetForCreator();
        }

        // Each entry in orderNo is an objective id. Its panel is found by the name
        // "img-gameobjective-" plus the id, and its label is stored in the matching Text field.
        if (objectives[2])
        {
            Transform t = null;
            // Ids with no branch below, such as 35 to 38, find their panel but bind nothing. If an
            // id appears twice, the later lookup overwrites the same field.
            for (int order = 0; order < orderNo.Count; order++)
            {

                // Ids 33, 40 and 41 are looked up under TableObjectiveContainer. All other ids are
                // looked up under ObjectiveRootContainer.
                if (orderNo[order] == 33 || orderNo[order] == 41 || orderNo[order] == 40)  // this card is part of others
                {
                    t = TableObjectiveContainer.Find("img-gameobjective-" + orderNo[order]);
                }
                else
                {
                    t = ObjectiveRootContainer.Find("img-gameobjective-" + orderNo[order]);
                }

                // A missing panel is skipped without error. The Text field for that id then keeps
                // whatever value it had before.
                if (t != null)
                {
                    if (orderNo[order] == 0)
                    {
                        candy1Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 1)
                    {
                        candy2Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 2)
                    {
                        candy3Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 3)
                    {
                        candy4Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 4)
                    {
                        candy5Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 5)
                    {
                        candy6Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 6)
                    {
                        candy7Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 7)
                    {
                        stripeStripeTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 8)
                    {
                        stripeWrapTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 9)
                    {
                        stripeChocTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 10)
                    {
                        stripeSpecTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 11)
                    {
                        wrapWrapTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 12)
                    {
                        wrapChocTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 13)
                    {
                        wrapSpecTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 14)
                    {
                        chocChocTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 15)
                    {
                        chocSpecTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 16)
                    {
                        specSpecTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 17)
                    {
                        stripeTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 18)
                    {
                        wrapTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 19)
                    {
                        chocTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 20)
                    {
                        surPowTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 21)
                    {
                        #region json collectible level
                        objBreakTxt = t.Find("txt-Count").GetComponent<Text>();
                        #endregion
                    }
                    else if (orderNo[order] == 22)
                    {
                        colBlastTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 23)
                    {
                        keyTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 24)
                    {
                        lockTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 25)
                    {
                        specTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 26)
                    {
                        bugPosTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 27)
                    {
                        bugNegTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 28)
                    {
                        eggPosTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 29)
                    {
                        eggNegTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 30)
                    {
                        #region json collectible level
                        objBTxt = t.Find("txt-Count").GetComponent<Text>();
                        #endregion
                    }
                    else if (orderNo[order] == 31)
                    {
                        #region json collectible level
                        objATxt = t.Find("txt-Count").GetComponent<Text>();
                        #endregion
                    }
                    else if (orderNo[order] == 32)
                    {

                        CherryTxt = t.Find("txt-Count").GetComponent<Text>();
                    }

                    else if (orderNo[order] == 33)
                    {
                        #region json collectible level
                        ringTxt = t.Find("txt-Count").GetComponent<Text>();
                        #endregion
                    }

                    else if (orderNo[order] == 34)
                    {
                        sixLayerTxt = t.Find("txt-Count").GetComponent<Text>();

                    }
                    else if (orderNo[order] == 41)
                    {
                        coneTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 39)
                    {
                        partypackTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 40)
                    {
                        colDiamondTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 42 || orderNo[order] == 54)
                    {
                        collectibleTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 43)
                    {
                        jamTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 44)
                    {
                        goalTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 45)
                    {
                        boss1Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 46)
                    {
                        boss2Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 47)
                    {
                        boss3Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 48)
                    {
                        boss4Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 49)
                    {
                        boss5Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 50)
                    {
                        boss6Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 51)
                    {
                        boss7Txt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 52)
                    {
                        strawberryTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                    else if (orderNo[order] == 53)
                    {
                        parachuteTxt = t.Find("txt-Count").GetComponent<Text>();
                    }
                }
            }
        }
        // The SpaceShip objective is handled apart from the orderNo loop, and only when the array
        // has at least eight entries.
        if (objectives.Length > 7 && objectives[7])
        {
            Transform t = ObjectiveRootContainer.Find("spObj");          //container of SpaceShip Objective(The panel shows the SpaceShip image, number and eye icon)
            if (t != null)
            {
                spObjText = t.Find("txt-Count").GetComponent<Text>();
            }
        }

        // Input stays off through board building and help selection. On the non-help path this
        // method turns it back on after the column check. On the help path this method never turns
        // it back on.
        Singleton<InputController>.Instance.DisableInput();
        // The star bar spans 114 degrees. Star positions below are set as fractions of that span.
        int TotalStarBarAngle = 114;

        // Each zero star target is replaced with 1, 2 or 3. This keeps the divisor starTarget[2]
        // from being zero and keeps the three targets in rising order when none are set.
        starTarget[0] = starTarget[0] == 0 ? 1 : starTarget[0];
        starTarget[1] = starTarget[1] == 0 ? 2 : starTarget[1];
        starTarget[2] = starTarget[2] == 0 ? 3 : starTarget[2];

        Transform OnfireBar = GamePlayUI.instance.onFireContainer.Find("Onfire-Bar");
        // The on-fire bar starts empty at every level start.
        OnfireBar.Find("barfill").GetComponent<Image>().fillAmount = 0f;
        // Levels with bosses show the bear image in place of the default icon.
        if (totalBoss > 0)
        {
            GamePlayUI.instance.onFireContainer.Find("img-icon").gameObject.SetActive(false);
            GamePlayUI.instance.onFireContainer.Find("img-bear").gameObject.SetActive(true);
        }
        else
        {
            GamePlayUI.instance.onFireContainer.Find("img-icon").gameObject.SetActive(true);
            GamePlayUI.instance.onFireContainer.Find("img-bear").gameObject.SetActive(false);
        }

        Transform starBar = GamePlayUI.instance.ScoreContainer.Find("Star-Bar");

        // The star's angle is its share of the top target, scaled to 114. Example: targets 1000,
        // 2000 and 3000 give 1000 * 114 / 3000 = 38, so star 1 sits at z = 318 + 38 = 356.
        float firstStarPosX = (starTarget[0] * TotalStarBarAngle) / starTarget[2];
        Transform star1 = starBar.Find("star-panel-1");
        star1.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 318 + firstStarPosX);

        // Same example: 2000 * 114 / 3000 = 76, so z = 318 + 76 = 394, which is the same as 34
        // degrees.
        float secondStarPosX = (starTarget[1] * TotalStarBarAngle) / starTarget[2];
        Transform star2 = starBar.Find("star-panel-2");
        star2.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 318 + secondStarPosX);

        starBar.gameObject.SetActive(true);
        GamePlayUI.instance.ScoreContainer.Find("Moves-Panel").gameObject.SetActive(true);

        // The coroutine is run with yield, so setup waits until the whole board exists before it
        // reads _BlockList.
        yield return StartCoroutine(UpdateMatchBlocks(0, false, 0, 0, false, true, false));   //generate the initial board
        // Every block on the new board is added to affectedBlock, so the CheckAllAffectedColumns
        // pass below covers the whole board.
        foreach (List<BlockManager> lbm in _BlockList)
        {
            affectedBlock.AddRange(lbm);
        }
        ObjectiveRootContainer.gameObject.SetActive(true);
        // Set only after the board is built and the objective panel is visible.
        GameProcess.instance.introDone = true;

        // Saved and flushed to disk straight away, so the value stays even if the app closes
        // during play.
        PlayerPrefs.SetString("lastPlayedLevel", UserProfile.CurrentLevel.ToString());
        PlayerPrefs.Save();

        //Left bottom cat-guardian character assign of local positions
        if (GamePlayUI.instance.CatCharacter != null)
        {
            // Resets the cat to a fixed local position at each level start.
            GamePlayUI.instance.CatCharacter.transform.localPosition = new Vector3(0, -0.35f, -1);
        }

        // Reset to false so that only a matching help branch below can mark this level as a
        // tutorial. isStorystep stays false in this method.
        helpLevel = false;
        bool isStorystep = false;

        // Help Match For Checking Help For Level
        if (Constants.showHelp && !LevelReader.instance.CheckQuestMode)
        {
            if (UserProfile.CurrentLevel.ToString().Equals("1"))                          //start help for level 1 "Please Match 4 Candies"
            {
                helpMatchPowerCombFlag = false;
                helpLevel = true;
                GamePlayUI.instance.videoHelp.SetActive(true);
                // A zero-second wait still yields for a frame, so videoHelp is active before
                // VideoMatch4 is added to it.
                yield return new WaitForSeconds(0);
                GamePlayUI.instance.videoHelp.AddComponent<VideoMatch4>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("2"))
            {
                helpMatchPowerCombFlag = false;
                // Level 2 shows the cat-path video only when GetLevelSequence() returns 2.
                // Otherwise it plays with no tutorial.
                if (UserProfile.GetLevelSequence() == 2)  //start help for level 2 "GuardianCat and Trolley Cat Path"
                {
                    helpLevel = true;
                    GamePlayUI.instance.videoHelp.SetActive(true);
                    yield return new WaitForSeconds(0.3f);
                    GamePlayUI.instance.videoHelp.AddComponent<VideoMatchCatPath>();
                }
                else
                {
                    helpLevel = false;
                }
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("4"))
            {
                helpMatchPowerCombFlag = false;
                // Level 4 is the reverse of level 2: sequence 2 means no help, and any other
                // sequence shows VideoMatch10.
                if (UserProfile.GetLevelSequence() == 2)
                {
                    helpLevel = false;
                }
                else
                {
                    helpLevel = true;
                    GamePlayUI.instance.videoHelp.SetActive(true);
                    yield return new WaitForSeconds(0.3f);
                    GamePlayUI.instance.videoHelp.AddComponent<VideoMatch10>();
                }
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("5"))
            {
                helpMatchPowerCombFlag = false;
                // Level 5 always shows help. The sequence only decides between VideoMatch10 and
                // VideoMatchCatPath.
                if (UserProfile.GetLevelSequence() == 2)  //start help for level 5 "Stripe and warp Mix match"
                {
                    helpLevel = true;
                    GamePlayUI.instance.videoHelp.SetActive(true);
                    yield return new WaitForSeconds(0.3f);
                    GamePlayUI.instance.videoHelp.AddComponent<VideoMatch10>();
                }
                else
                {
                    helpLevel = true;
                    GamePlayUI.instance.videoHelp.SetActive(true);
                    yield return new WaitForSeconds(0.3f);
                    GamePlayUI.instance.videoHelp.AddComponent<VideoMatchCatPath>();
                }
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("7"))
            {                                        //start help for level 7 "Swap Power"
                helpMatchPowerCombFlag = false;
                helpLevel = true;
                helpSwapPowerStage = 1;
                yield return new WaitForSeconds(0.3f);
                // gameObject.transform.gameObject is the same object as gameObject, so the help
                // component is added to this GamePlay object.
                gameObject.transform.gameObject.AddComponent<HelpSwapPower>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("9"))
            {
                helpMatchPowerCombFlag = false;
                helpLevel = true;
                helpMatchOnfireStage = 1;
                yield return new WaitForSeconds(0.3f);
                gameObject.transform.gameObject.AddComponent<HelpMatchOnfire>();  //start help for level 9 "Onfire Help"
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("11"))            //start help for level 11 "Boss"
            {
                // From level 11 on, the branches leave helpMatchPowerCombFlag at the true value
                // set earlier.
                helpMatchBossStage = 1;
                helpLevel = true;
                GamePlayUI.instance.videoHelp.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                GamePlayUI.instance.videoHelp.AddComponent<VideoMatchBoss>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("17"))            //start help for level 17 "Swap"
            {
                helpLevel = true;
                helpSwapPowerStage = 1;
                yield return new WaitForSeconds(0.3f);
                gameObject.transform.gameObject.AddComponent<HelpSwapPower>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("20"))           //start help for level 20 "Surprise Power"
            {
                helpLevel = true;
                helpSurprisePowerStage = 1;
                yield return new WaitForSeconds(0.3f);
                gameObject.transform.gameObject.AddComponent<HelpSurprisePower>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("23"))          //start help for level 23 "Help for Gummy Rabbit"
            {
                helpLevel = true;
                helpGummyRabbitStage = 1;
                yield return new WaitForSeconds(0.5f);
                gameObject.transform.gameObject.AddComponent<HelpGummyRabbit>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("28"))          //start help for level 28 "Help for Gift candy"
            {
                helpLevel = true;
                helpMatchWrapperStage = 1;
                yield return new WaitForSeconds(0.3f);
                gameObject.transform.gameObject.AddComponent<HelpMatchWrapper>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("41"))         //start help for level 41 "Box coin Level"
            {
                helpLevel = true;
                GamePlayUI.instance.videoHelp.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                GamePlayUI.instance.videoHelp.AddComponent<VideoMatchBoxCoin>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("56"))        //start help for level 56 "Chocky Rabit active"
            {
                helpLevel = true;
                helpMatchRabbitStage = 1;
                // Level 56 waits 1.3 seconds before its help is added. The boss levels 81 and 161
                // wait 3.5 and 5 seconds.
                yield return new WaitForSeconds(1.3f);
                gameObject.transform.gameObject.AddComponent<HelpMatchRabbit>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("65"))       //start help for level 65 "chocky Bird active"
            {
                helpLevel = true;
                helpMatchBirdStage = 1;
                yield return new WaitForSeconds(0.3f);
                gameObject.transform.gameObject.AddComponent<HelpMatchBird>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("81"))       //start help for level 81 " Boss 2 "
            {
                helpLevel = true;
                helpMatchBoss2Stage = 1;
                yield return new WaitForSeconds(3.5f);
                gameObject.transform.gameObject.AddComponent<HelpMatchBoss2>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("101"))      //start help for level 101 "cokie jar "
            {
                helpLevel = true;
                helpMatchJamStage = 1;
                yield return new WaitForSeconds(0.3f);
                gameObject.transform.gameObject.AddComponent<HelpMatchJam>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("121"))            //start help for level 121 "Mixed Rock Candy"
            {
                helpLevel = true;
                helpMatchRokCandyStage = 1;
                yield return new WaitForSeconds(0.3f);
                gameObject.transform.gameObject.AddComponent<HelpMatchRokCandy>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("145"))    //start help for level 145 "Two Rock Candy"
            {
                helpLevel = true;
                helpMatchTwoRokCandyStage = 1;
                yield return new WaitForSeconds(0.3f);
                gameObject.transform.gameObject.AddComponent<HelpMatchTwoRokCandy>();
            }
            else if (UserProfile.CurrentLevel.ToString().Equals("161"))      //start help for level 161 "boss 3"
            {
                helpLevel = true;
                helpMatchBoss3Stage = 1;
                yield return new WaitForSeconds(5f);
                gameObject.transform.gameObject.AddComponent<HelpMatchBoss3>();
            }
        }
        else if (Constants.showHelp && LevelReader.instance.CheckQuestMode && PlayerPrefs.GetInt("CageModeHelpshow", 0) == 0)
        {     // help of Fairy mode
            PlayerPrefs.SetInt("CageModeHelpshow", 1);
            helpLevel = true;
            helpMatchFairyModeStage = 1;
            yield return new WaitForSeconds(2f);
            // Also waits for fairymodeStartAnimComp to become true, so the help does not overlap
            // the start animation.
            yield return new WaitUntil(() => fairymodeStartAnimComp == true);
            gameObject.transform.gameObject.AddComponent<HelpMatchFairyMode>();
        }// end of help  match for help level

        // Runs after help is chosen but before input returns, so the player cannot touch the board
        // during this first pass over all columns.
        yield return StartCoroutine(CheckAllAffectedColumns(true));

        // Level Which don't need help
        if (!helpLevel)
        {
            // For levels with no tutorial the help flag is cleared and input comes back here.
            GamePlayUI.instance.isHelpOnScreen = false;
            Singleton<InputController>.Instance.EnableInput();
            // Since isStorystep is false in this method, the game unpauses unless objectives[8] is
            // set.
            if (!isStorystep && !objectives[8])
            {
                GamePlayUI.instance.isGamePaused = false;
            }

            bool isPowerSelectedFromBoost = false;
            // The loop sets the flag if any power entry is used or was given free. It does not
            // stop at the first match, but the result is the same.
            foreach (PowerDetails ch in GameProcess.instance.powerDetails)
            {
               if(ch.isUsed || ch.isGetFreePower)
               {
                    isPowerSelectedFromBoost = true;
               }
            }
            if(isPowerSelectedFromBoost)
            {
             // Started by name and waited on, so boost powers are placed before the 1.5-second
             // delay below.
             yield return StartCoroutine("PlaceSelectedBoostPowers");
            }
        }

        // This delay comes before the help-level unpause and before isGameLoadedSuccessfully is
        // set.
        yield return new WaitForSeconds(1.5f);

        // Tutorial levels unpause here, after the delay. The level 161 boss help keeps the game
        // paused while its stage is 1.
        if (helpLevel && !isStorystep && helpMatchBoss3Stage != 1)
        {
            GamePlayUI.instance.isGamePaused = false;
        }
        // Set on every path once setup reaches this point, whether or not a tutorial runs.
        GamePlayUI.instance.isGameLoadedSuccessfully = true;

        if (instance != null)
        {
            // Started by name and not waited on. The music waits on its own for any video help to
            // close.
            StartCoroutine("onGameplayBgSound");      // BG sounds
        }

        GamePlayInput.instance.InvokeDeleteAnimatorEvent();

        if (GamePlayUI.instance.CatCharacter != null)
        {
            // Any cat-path object from an earlier run is destroyed before a new one is made, so
            // only one is kept under this GameObject.
            if (cat_path != null)
            {
                Destroy(cat_path);
                cat_path = null;
            }
            // Loaded from Resources and made a child of this object at unit scale. It starts
            // inactive, and catPathAnimation runs first after 10 seconds and then every 15
            // seconds.
            cat_path = (GameObject)Instantiate(Resources.Load("GamePlay/cat_path_demo"));
            cat_path.transform.SetParent(gameObject.transform);
            cat_path.transform.localScale = Vector3.one;
            cat_path.SetActive(false);
            InvokeRepeating("catPathAnimation", 10, 15);
        }

    }

    /// <summary>
    /// Ons the game play background sound.
    /// </summary>
    /// <returns>The game play background sound.</returns>
    private IEnumerator onGameplayBgSound()        //Play the BG-Music in Loop for gameplay
    {
        // Runs only while the static instance exists.
        if (instance != null)
        {
            // Waits only when help is on screen and the video help is active. Non-video help does
            // not hold back the music.
            if (GamePlayUI.instance.isHelpOnScreen && GamePlayUI.instance.videoHelp.activeInHierarchy)        // video help
            {
                yield return new WaitUntil(() => GamePlayUI.instance.videoHelp.activeInHierarchy == false);
            }

            // With music turned off, no clip is set and nothing plays.
            if (AudioManager.isMusicEnabled)
            {
                // Cancels any pending Invoke of "fun" on this object before gameplay music starts.
                CancelInvoke("fun");
                // A boss level uses the boss track. All other levels use the normal gameplay
                // track.
                if (GamePlayUI.instance.BossCharacter != null)                     // boss and rest cases
                {
                    GamePlayUI.instance.gameplayBG.clip = GamePlaySounds.instance.BossBgSound;
                    GamePlayUI.instance.gameplayBG.PlayDelayed(1);
                }
                else
                {
                    GamePlayUI.instance.gameplayBG.clip = GamePlaySounds.instance.GameplayBgSound;
                }
                // Starts at 0.3 volume, and iTween fades it up to full volume over 2.5 seconds at
                // a linear rate.
                GamePlayUI.instance.gameplayBG.volume = 0.3f;                   // sounds
                iTween.AudioTo(GamePlayUI.instance.gameObject, iTween.Hash("audiosource", GamePlayUI.instance.gameplayBG, "volume", 1f, "time", 2.5f, "easetype", iTween.EaseType.linear));
                // Looping is set before Play(), so the track repeats for the rest of the level.
                GamePlayUI.instance.gameplayBG.loop = true;
                GamePlayUI.instance.gameplayBG.Play();
            }
        }
    }
} 
