// The engine's part for the absent prefabs and scene objects that the placeholder rule can't give
// (README.md): screens that the game spawns or loads by a name that is not their class's, carrying the
// classes that the code which spawns them reads, with the children, blank art lists by count, labels
// and inactive objects that their code looks up; and MainScene's camera, particle spawner and the main
// menu's quit dialogue. Made once, when MainScene is built; loaded assets stay until EngineLoop.Reset,
// as the engine keeps them. The ScriptableObject assets themselves ship in src/Resources.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    static void MakePrefabs()
    {
        var screens = Resources.Load<PrefabContainer>("Scriptables/UIScreensContainer");

        // The map: its manager and helpers beside EpisodeScreen, the level button sprites and text
        // colours (normal, hard); for each episode of the shipped table a content prefab, its level
        // buttons labelled with their level, its chest holding the episode rewards, each tier's box
        // idle until its opening clip, whose event shows the reward, and its start gate; and a path
        // on the map of the player's progress.
        var map = Prefab(screens, "EpisodeScreen", typeof(EpisodeScreen), typeof(EpisodeScreenManager), typeof(SetHardLevelData), typeof(FacebookEpisodeFriendsData)).GetComponent<EpisodeScreenManager>();
        // Its settings drop-down and its side panel (the settings, map and inbox buttons).
        map.GetComponent<EpisodeScreen>().SettingsPanel.AddComponent<SettingsPanel>();
        map.transform.Find("right-side-panel-main").gameObject.AddComponent<RightSide_Panel>();
        map._container_episodeContent = null;
        foreach (var list in new[] { map.UnlockLevelSprites, map.LastUnlockLevelSprites, map.LockLevelSprites, map.HardLevelSprites, map.LevelButtonSprites })
            Blanks(list, 2);
        map.LevelTextColors.AddRange(new[] { Color.white, Color.black });
        var episodes = Resources.Load<PrefabContainer>("Scriptables/EpisodePrefabContainer");
        var rewards = Resources.Load<EpisodeCompleteReward>("Scriptables/EpisodeCompleteReward");
        var progress = new[] { "MapProgress", "Map-screen-content" }.Select(name => Prefab(screens, name, typeof(MapProgress)).GetComponent<MapProgress>()).ToList();
        RuntimeAnimatorController boxClips = Clips(new AnimationClip { name = "Idle" }, AnimationClip.WithEvent("CallReward", "ShowReward"));
        foreach (EpisodeLevels episode in Resources.Load<EpisodeLastLevels>("EpisodeLastLevels").EpisodeLevels)
        {
            foreach (MapProgress paths in progress)
                paths.splineList.Add(paths.transform.Find("MapContainer/map-" + episode._episodeNumber + "/spline").gameObject.AddComponent<BezierSpline>());
            Transform levels = Prefab(episodes, "EpisodeScreen-Content-" + episode._episodeNumber).transform.Find("EpisodeContainer/LevelContainer");
            for (int i = 1; i <= episode._totalLevelsInEpisode; i++)
                levels.Find("Level-" + i + "/txt-level-" + i).GetComponent<Text>().text = (episode._lastLevelNumber - episode._totalLevelsInEpisode + i).ToString();
            Transform chest = levels.Find("TreasureBox");
            foreach (string tier in new[] { "Gold", "Silver", "Wood" })
            {
                chest.Find(tier + "/btn-Claim");
                GameObject box = chest.Find(tier + "/Treasure_Box").gameObject;
                box.AddComponent<treasureBoxAnim>();
                box.GetComponent<Animator>().runtimeAnimatorController = boxClips;
            }
            chest.gameObject.AddComponent<EpisodeTreasureDetails>().AllRewardsForEpisodes = rewards;
            // Its start gate, where the ship lands on the episode's first level: the gate's lock
            // under its gate_lock, and the ship in its own container, hidden until it lands,
            // holding each boss it can carry, hidden too.
            var gate = levels.Find("StartGate").gameObject.AddComponent<gate_Animations>();
            gate.Gate_Lock.transform.SetParent(gate.transform.Find("gate_lock"), false);
            gate.ship.SetParent(gate.transform.Find("Ship"), false);
            gate.ship.parent.gameObject.SetActive(false);
            for (int boss = 1; boss <= 3; boss++) gate.ship.Find("boss" + boss + "/boss").gameObject.SetActive(false);
        }

        // A level: the GamePlay screen carries GamePlayUI with the board's sounds, and its root panel
        // (where the level adds GamePlay and its tutorials) the board's input; the
        // candies (plain objects with the tutorials' highlight animation, under a hidden holder),
        // the board's block (its collider inside its cell, as cells are 0.7017 apart, so that a
        // drag to a diagonal neighbour passes between the side ones), the art lists they read by
        // position (a chain line and a bomb preview per candy colour, the sugar crush stars, the
        // butterflies, a clip per chain length up to 11), the video tutorial, hidden until a level
        // opens it, with its own chain lines and the coin machine video's rabbit, which carries its
        // controller on its skeleton, the tutorials' own prefabs (overlay, its dark sprite
        // and image its first children, as its last steps read them by index, help box, OK and
        // skip buttons on the board's layer 8, hand hint), and the panel of the four in-level
        // powers; its
        // canvas renders through the UI camera and holds the background and the clouds that the
        // level complete slide moves. The characters are spawned by the level. The striped candies'
        // idle effects hold their sprite, the bombs' (one a colour) an animated sprite over a
        // particle; the fairy that ends a level carries its controller; the
        // level complete screen's stars wait hidden until they fly in.
        GameObject play = Prefab(screens, "GamePlay", typeof(GamePlayUI), typeof(GamePlaySounds));
        GamePlayUI ui = play.GetComponent<GamePlayUI>();
        GamePlayInput input = ui.GamePlayRootPanel.AddComponent<GamePlayInput>();
        var candies = new GameObject("Candies");
        candies.SetActive(false);
        for (int i = 1; i <= 7; i++)
        {
            var candy = new GameObject("Candy_" + i);
            candy.transform.SetParent(candies.transform);
            candy.AddComponent<tk2dSprite>();
            candy.AddComponent<MeshRenderer>();
            candy.AddComponent<Animation>();
            ui.PrefabCandy.Add(candy);
            input.PowerIndicate.Add(play.transform.Find("PowerIndicate-" + i));
            Transform soda = Resources.Load<GameObject>("GamePlay/soda idle_" + i).transform.Find("soda");
            soda.gameObject.AddComponent<SpriteRenderer>();
            soda.gameObject.AddComponent<Animator>();
            new GameObject("bubbles").transform.SetParent(soda);
        }
        ui.PrefabBlock = new GameObject("Block");
        ui.PrefabBlock.transform.SetParent(candies.transform);
        ui.PrefabBlock.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.3f, -0.3f), new Vector2(-0.3f, 0.3f), new Vector2(0.3f, 0.3f), new Vector2(0.3f, -0.3f) };
        var root = new GameObject("root");
        root.transform.SetParent(ui.PrefabBlock.transform);
        foreach (string sprite in new[] { "Jelly_Outer", "Jelly_Inner" })
            new GameObject(sprite, typeof(tk2dSprite), typeof(MeshRenderer)).transform.SetParent(root.transform);
        foreach (string part in new[] { "hand1", "hand2", "onfire_area_effect-1", "onfire_area_effect-2" })
        {
            var child = new GameObject(part);
            child.transform.SetParent(ui.PrefabBlock.transform);
            child.SetActive(part.StartsWith("hand"));
        }
        Blanks(ui.DragSprite, 7);
        // The rock candies' sprites: one a colour, by its number, and one a pair of colours, by name.
        Blanks(ui.RockImages, 8);
        for (int a = 1; a <= 7; a++)
            for (int b = 1; b <= 7; b++)
                if (a != b) ui.RockImages.Add(Resources.Load<Sprite>("Art/Collectible_" + a + "_" + b));
        ui.videoHelp.SetActive(false);
        Help video = ui.videoHelp.AddComponent<Help>();
        Blanks(video.DragSprite, 7);
        GameObject rabbit = video.RabbitContainer.Find("RabbitForHelp").gameObject;
        rabbit.AddComponent<SkeletonAnimation>();
        rabbit.AddComponent<RabbitHelpAnimationController>();
        ui.PrefabBgBox = Resources.Load<GameObject>("Prefabs/BgBox");
        ui.PrefabBlackBgBlock = Resources.Load<GameObject>("Prefabs/BlackBgBlock");
        ui.PrefabBlackBgHelp = Resources.Load<GameObject>("Prefabs/BlackBgHelp");
        foreach (var part in new[] { new GameObject("BlackBgImage", typeof(Image)), new GameObject("BlackBg", typeof(SpriteRenderer)) })
        {
            part.transform.SetParent(ui.PrefabBlackBgHelp.transform);
            part.transform.SetAsFirstSibling();
        }
        ui.PrefabHelpBox1 = Resources.Load<GameObject>("Prefabs/HelpBox1");
        ui.PrefabbtnPurple = Resources.Load<GameObject>("Prefabs/btnPurple");
        ui.PrefabbtnPurple.layer = 8;
        ui.PrefabbtnPurple.AddComponent<BoxCollider2D>();
        ui.PrefabbtnSkip = Resources.Load<GameObject>("Prefabs/btnSkip");
        ui.PrefabbtnSkip.layer = 8;
        ui.PrefabbtnSkip.AddComponent<BoxCollider2D>();
        ui.PrefabhandParent = Resources.Load<GameObject>("Prefabs/handParent");
        ui.PrefabhandParent.AddComponent<handParentAnim>();
        ui.PowerPanel.AddComponent<PowerPanel>();
        for (int id = 1; id <= 4; id++) ui.PowerPanel.transform.Find("Power-" + id + "/icon");
        Blanks(ui.sugarCrushStars, 8);
        Blanks(ui.butterFlySprites, 3);
        Blanks(play.GetComponent<GamePlaySounds>().CandyCountSounds, 11);
        ui.FairyCharacter = ui.RabbitCharacter = ui.Rabbit_Cat_Character = ui.CatCharacter = ui.BossCharacter = ui.ParrotCharacter = null;
        // A boss level's: the bosses, spawned by the names boss1 to boss3, carrying their
        // controllers on their skeletons, which hold the crystal ball's slots and the events that
        // show the dark background behind the boss (BlackBgOnOff's, hidden until then) once it has
        // wound up an attack and hide it once the attack is thrown; the boss's health bar, full
        // (142 wide, 100 %); the boss objective panel's three goals, each with its icon, which the
        // boss's help highlights.
        foreach (var (name, boss, windUp, thrown) in new[]
        {
            ("boss1", typeof(Boss1AnimationController), "Boss_Blue_Take_Power_From_Back_Side", "Boss_Blue_Power_Throw_Up_Side"),
            ("boss2", typeof(Boss2AnimationController), "Boss_Orange_Take_Power_From_Back_Side", "Boss_Orange_Power_Throw_Up_Side"),
            ("boss3", typeof(Boss3AnimationController), "Boss_Pink_Throw_Parrot_Up_Side", "Boss_Pink_Parrot_Order_Down_Side"),
        })
        {
            GameObject prefab = Resources.Load<GameObject>(name);
            var skeleton = prefab.AddComponent<SkeletonAnimation>();
            skeleton.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            skeleton.skeletonDataAsset.skeletonData = new Spine.SkeletonData(new[] { "Ball_Front", "Ball_Center", "Ball_Back" }, (windUp, "Boss_On"), (thrown, "Boss_Off"));
            boss.GetField("skeletonAnimation").SetValue(prefab.AddComponent(boss), skeleton);
            prefab.AddComponent<BlackBgOnOff>().BlackBg.SetActive(false);
        }
        // The top panel holds the characters' places (the boss's ship on its own canvas), its clouds
        // (the front one on its own canvas), the level number and the rescue's marker; the level
        // adds its boss's health bar, the fairy and the cage to it, which its code looks up only
        // once added.
        Transform top = ui.TopPanel.transform;
        foreach (string child in new[] { "BossContainer", "RabbitContainer", "cloudBack", "cloudFront", "fairy_clouds", "txt-LevelNo", "RescuePositionObj" })
            new GameObject(child, typeof(RectTransform)).transform.SetParent(top, false);
        new GameObject("BossShip", typeof(RectTransform), typeof(Canvas)).transform.SetParent(top.Find("BossContainer"), false);
        top.Find("cloudFront").gameObject.AddComponent<Canvas>();
        EngineLoop.Made(ui.TopPanel);
        ui.PrefabBossObj.transform.Find("HealthBar").GetComponent<RectTransform>().sizeDelta = new Vector2(142, 17);
        ui.PrefabBossObj.transform.Find("HealthBarText").GetComponent<Text>().text = "100 %";
        for (int i = 1; i <= 3; i++)
        {
            var goal = new GameObject("objective-" + i, typeof(RectTransform));
            goal.transform.SetParent(ui.BossObjectiveContainer, false);
            new GameObject("img-objective", typeof(RectTransform), typeof(Image), typeof(Animation)).transform.SetParent(goal.transform, false);
        }
        Transform canvas = play.transform.Find("Canvas");
        canvas.gameObject.AddComponent<PopupCanvasManager>().Rendermode = RenderMode.ScreenSpaceCamera;
        canvas.Find("Background").gameObject.AddComponent<Canvas>();
        canvas.Find("cloudsContainer");
        foreach (int id in new[] { 1, 2, 37, 38 })
            Resources.Load<GameObject>("GamePlay/stripe_idle_" + id).transform.Find("stripe").gameObject.AddComponent<SpriteRenderer>();
        Resources.Load<GameObject>("Fairy").AddComponent<FairyAnimationController>();
        LevelComplete complete = Resources.Load<GameObject>("Prefabs/LevelComplete").GetComponent<LevelComplete>();
        foreach (Transform star in new[] { complete.star1, complete.star2, complete.star3 })
            star.Find("star-active").gameObject.SetActive(false);

        // The boost screen's objective slots, empty until it fills them with the level's objectives.
        Transform slots = Resources.Load<GameObject>("Prefabs/BoostScreen").GetComponent<BoostScreen>().ObjectiveRootContainer;
        for (int i = 1; i <= 5; i++)
            slots.Find("objective-" + i).gameObject.SetActive(false);

        // The objective popups and rescue screens, one an objective mode; the pause screen's objective
        // panel is saved inactive, so it wakes only once the pause screen has taken it in.
        foreach (int mode in Enum.GetValues(typeof(ObjectiveMode)))
        {
            Prefab(Resources.Load<PrefabContainer>("Scriptables/LevelObjectivePrefabContainer"), "Level-Objective-" + mode.ToString("00"), typeof(LevelObjective));
            Prefab(Resources.Load<PrefabContainer>("Scriptables/LevelObjectivePausePrefabContainer"), "Level-Objective-Pause-" + mode.ToString("00"), typeof(LevelObjective)).SetActive(false);
            Prefab(Resources.Load<PrefabContainer>("Scriptables/RescuePrefabContainer"), "Rescue-Objective-" + mode.ToString("00"), typeof(RescueScreen));
        }

        // The screens spawned by a name that is not their class's; the ones whose code looks up
        // more: the hearts of the lives displays, the booster unlock offer (which sells nothing),
        // the episode reward popup (saved inactive), the chests of the episode reward screens, and
        // the story boards' helper whose last clip closes them, two levels below the root.
        foreach (var (name, screen) in new (string, Type)[]
        {
            ("Life-Refill-Full", typeof(FullLifeScreen)), ("Life-Refill-Full-FB", typeof(FullLifeScreen)),
            ("ShopScreen_Coin_0", typeof(ShopScreen_Coins)), ("ShopScreen_Coin_1", typeof(ShopScreen_Coins)),
            ("GamePauseScreen", typeof(GamePaused)), ("settings-screen-content", typeof(SettingsScreen)),
            ("Settings_google", typeof(SettingsScreen)), ("ReviewGame", typeof(ReviewScreen)),
            ("ReviewFeedback", typeof(ReviewFeedbackScreen)), ("Facebook-Connection", typeof(LoginToFacebook)),
            ("Facebook-Inbox", typeof(FacebookInbox)), ("Facebook-InviteFriends", typeof(FacebookInviteFriends)),
            ("Facebook-AheadOfFriends", typeof(FacebookAheadFriend)), ("WatchVideo_Boost", typeof(BoostScreen_WatchVideo)),
            ("ThemeSale_nonPaying_1", typeof(ThemeSale_Single)), ("EpisodeUnlockPopup", typeof(EpisodeUnlock)),
            ("CommonPopup_episodeclaim", typeof(CommonPopup_episodeClaim)), ("CommonPopup_rescue", typeof(rescue_connectionError)),
            ("DailyRewardSuccess", typeof(DailyBonusSuccess)), ("languageSelection", typeof(languageSelectionForLaunch)),
            ("OnfireHelp", typeof(OnFireHelp)), ("CageModeHelp", typeof(cageModeEpsiodeHelp)),
            ("LevelTournament_Closed", typeof(LevelTournament_closed)), ("LevelTournament_5_Start", typeof(LevelTournament_Status)),
            ("LevelTournament_10_Start", typeof(LevelTournament_Status)),
        })
            Prefab(screens, name, screen);
        // The pause screen's closing tween (id "1", played by its close), which waits for it and
        // whose end closes the screen as a tap outside it does.
        GameObject pause = Resources.Load<GameObject>("Prefabs/GamePauseScreen");
        DOTweenAnimation closing = pause.AddComponent<DOTweenAnimation>();
        closing.id = "1";
        closing.animationType = DOTweenAnimationType.Move;
        closing.duration = 0.6f;
        closing.autoPlay = false;
        closing.onComplete.AddListener(pause.GetComponent<GamePaused>().OnOtherPlaceClicked);
        // The coin shops' packs in their content, one a coin pack of the shipped GoldsData, in its
        // order, named with its number after a dash, each with its buy button.
        int packs = XMLParser.ParseXML("DataFiles/GoldsData", XMLParser.FileLocation.ApplicationResource).Descendants("skudetail").Count();
        foreach (string name in new[] { "ShopScreen_Coin_0", "ShopScreen_Coin_1" })
        {
            var shop = Resources.Load<GameObject>("Prefabs/" + name).GetComponent<ShopScreen_Coins>();
            for (int i = 1; i <= packs; i++)
            {
                shop.lstShopTransforms.Add(shop.ShopContentRoot.Find("Pack-" + i));
                shop.ShopContentRoot.Find("Pack-" + i + "/btn-buy").gameObject.AddComponent<Button>();
            }
        }
        // The gem shop's buy buttons, one a product of the shipped InAppData, in its order.
        var gems = Resources.Load<GameObject>("Prefabs/ShopScreen").GetComponent<ShopScreen>();
        int products = XMLParser.ParseXML("DataFiles/InAppData", XMLParser.FileLocation.ApplicationResource).Descendants("skudetail").Count();
        for (int i = 1; i <= products; i++)
        {
            GameObject buy = gems.transform.Find("Content/btn-buy-" + i).gameObject;
            buy.AddComponent<Button>();
            gems.buyButtons.Add(buy.AddComponent<StoreSKU>());
        }
        foreach (string name in new[] { "Life-Refill", "Life-Refill-Zero", "QuitConfirm-Level" })
        {
            Transform hearts = Prefab(screens, name, name == "QuitConfirm-Level" ? typeof(QuitConfirmLevel) : typeof(LifeScreen)).transform.Find("MainContent/Content/Image-Hearts");
            for (int i = 1; i <= 5; i++) hearts.Find("heart-" + i);
        }
        // The buttons whose handler takes the tapped one: the life refills' reload, the language
        // list's entry (the template each is cloned from), the in-level power purchase's buy
        // button of each bundle (its layer, one a bundle of the shipped powers).
        foreach (string name in new[] { "Life-Refill", "Life-Refill-Zero" })
            Resources.Load<GameObject>("Prefabs/" + name).GetComponent<LifeScreen>().btnReload.AddComponent<Button>();
        Resources.Load<GameObject>("Prefabs/SelectLanguage").GetComponent<SelectLanguage>().langaugeButtonTemplate.gameObject.AddComponent<Button>();
        var powers = Resources.Load<GameObject>("Prefabs/PowerPurchase_Gameplay").GetComponent<PowerPurchase_Gameplay>();
        foreach (int layer in powers.powerData.SelectMany(p => p.powerDetails).Select(d => d.LevelId).Distinct())
            powers.PowerContainer.Find("layer-" + layer + "/btn-buy").gameObject.AddComponent<Button>();
        Prefab(screens, "PowerUnlock", typeof(PowerPurchase)).GetComponent<PowerPurchase>().isPowerPurchase = false;
        Prefab(screens, "EpisodeUnlockReward_Final", typeof(EpisodeRewardsCollect)).SetActive(false);
        foreach (string name in new[] { "EpisodeUnlockRewards", "EpisodeUnlockRewards_text" })
        {
            var unlock = Prefab(screens, name, typeof(EpisodeRewardManager)).GetComponent<EpisodeRewardManager>();
            unlock.RewardsDetails = rewards;
            foreach (string tier in new[] { "gold", "silver", "wood" }) unlock.TreasureContainer.Find("reward-" + tier + "/chest");
        }
        Prefab(screens, "Tournament_Winner", typeof(Tournament_winner), typeof(AudioSource));
        for (int i = 1; i <= 5; i++)
        {
            GameObject story = Prefab(screens, "StoryBoard" + i, typeof(StoryBoard)).transform.Find("Content/story").gameObject;
            story.AddComponent<Boss1story>();
            story.GetComponent<Animator>().runtimeAnimatorController = Clips(AnimationClip.WithEvent("Story", "CallParentmethod"));
        }
        // The rainbow candy's idle effect holds its sprite, as the other special candies' do; its
        // blast shows the rainbow art of a candy colour, whole and broken.
        Resources.Load<GameObject>("GamePlay/rainbow_power").transform.Find("rainbow").gameObject.AddComponent<SpriteRenderer>();
        Blanks(ui.RainbowSprites, 7);
        Blanks(ui.RainbowBreakSprites, 7);
        ElementPrefabs();
    }

    // The board elements' prefabs whose children their code reaches through objects it made itself
    // (where a missing child is not made) or by index: the coin with its trail, the coin machine
    // with its seven balls (the ones an order has not asked for are taken out), the collected
    // ingredient's sprite; the cat that walks the level's path and the video tutorial's cat, each
    // carrying its controller; cage mode's: the caged rabbit and cat, the boss levels' pair (its
    // cat the first child), the fairy that opens the cage and the rescue's fairy (of the boss
    // levels too), each with its controller, and the portal, whose fairy rewards popup waits
    // hidden until the portal opens.
    static void ElementPrefabs()
    {
        Transform coin = Resources.Load<GameObject>("GamePlay/strawberry").transform;
        new GameObject("coin_trail_sprite").transform.SetParent(coin);
        coin.Find("coin_anim_f").gameObject.AddComponent<Animator>();
        Transform balls = Resources.Load<GameObject>("GamePlay/gumball_machine").transform.Find("gumball_machine");
        balls.gameObject.AddComponent<Animator>();
        for (int i = 1; i <= 7; i++)
            balls.Find("ball-" + i).gameObject.AddComponent<SpriteRenderer>();
        Resources.Load<GameObject>("Prefabs/GamePlay/FishIngradient").transform.Find("fish").gameObject.AddComponent<Animator>();
        Resources.Load<GameObject>("Cat").AddComponent<CatAnimationController>();
        Resources.Load<GameObject>("CatForHelp").AddComponent<CatForHelpAnimationController>();
        Resources.Load<GameObject>("Rabbit_cat_cage").AddComponent<RabbitCat_Cage_AnimationController>();
        GameObject pair = Resources.Load<GameObject>("Rabbit_cat_rect");
        pair.AddComponent<RabbitCatAnimationController>();
        pair.transform.Find("Cat_Rect").gameObject.AddComponent<SkeletonAnimation>();
        Resources.Load<GameObject>("Fairy_cage").AddComponent<FairyAnimationController>();
        GameObject rescue = Resources.Load<GameObject>("Fairy_rescue");
        rescue.AddComponent<SkeletonAnimation>();
        rescue.AddComponent<Rescue_character>();
        GameObject rewards = Resources.Load<GameObject>("GamePlay/PortalObject").transform.Find("CageModeRewardsPopup").gameObject;
        rewards.AddComponent<EpisodeRewardsCollect>();
        rewards.SetActive(false);
    }

    // The objects of MainScene beside its roots: the camera the board is seen through (the main
    // camera), the particle spawner, and the main menu's quit dialogue, hidden until the back key.
    static void MainSceneObjects()
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        EngineLoop.Placeholder("ParticleSpawner", typeof(ParticleSpawner));
        GameObject quit = Object.FindObjectOfType<MainScene>().quitConfirmDialogue;
        quit.AddComponent<QuitConfirmPreload>();
        quit.SetActive(false);
        UserProfile.instance.rewardimageslist = Resources.Load<RewardImagesScriptable>("Scriptables/RewardImagesScriptable");
    }

    // Lists in the container, under the name the game spawns it by, the prefab the absent asset
    // would be: the stand-in's blank prefab carrying these classes. Where a class of that name is
    // not the one it carries (the GamePlay screen), the blank is the one of its first class.
    static GameObject Prefab(PrefabContainer container, string name, params Type[] classes)
    {
        Type own = typeof(GamePlay).Assembly.GetType(name);
        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + (own != null && own != classes[0] ? classes[0].Name : name));
        prefab.name = name;
        foreach (Type c in classes)
            if (prefab.GetComponents<Component>().All(x => x.GetType() != c)) prefab.AddComponent(c);
        container.prefabs.Add(prefab);
        return prefab;
    }

    // The controller of an absent animator, its first clip the default state.
    static RuntimeAnimatorController Clips(params AnimationClip[] clips) => new RuntimeAnimatorController { animationClips = clips };

    // Fills an art list of an absent prefab with `count` blank assets.
    static void Blanks<T>(List<T> list, int count) where T : Object
    {
        for (int i = 1; i <= count; i++) list.Add(Resources.Load<T>("Art/" + typeof(T).Name + i));
    }
}
