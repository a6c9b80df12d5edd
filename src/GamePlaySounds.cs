/*
 * Holds the audio clips used during gameplay as Inspector-assigned fields and publishes the first
 * awakened copy through a static reference. No playback happens here; the component only stores
 * clips. Awake fills the static slot once, and any later copy destroys its whole GameObject, so
 * exactly one set of clip assignments stays reachable. Code that reads the clips must run after
 * this object's Awake, or it sees the slot still null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each public AudioClip field is serialized by Unity and filled in the Inspector. A field left
/// unassigned holds no clip, and code using that field gets nothing to play.
/// </summary>
public class GamePlaySounds : MonoBehaviour
{
    /// <summary>
    /// Shared by all callers. It stays null until some GamePlaySounds runs Awake, so reading it
    /// from another script's Awake may find it empty, depending on script execution order.
    /// </summary>
    public static GamePlaySounds instance;
    
    /// <summary>
    /// The field names describe the sound; nothing in this class ties a clip to the event that
    /// plays it.
    /// </summary>
    public AudioClip StripePowerGenerateClip;
    
    public AudioClip StripePowerGenerateClipRainbow;
    public AudioClip WrapperPowerGenerateClip;
    public AudioClip ChocolatePowerGenerateClip;

    //Rainbow...
    public AudioClip RainbowMakePower;
    public AudioClip RainbowTapSound;
    public AudioClip RainbowPowerCombSound;
    public AudioClip WrapBlastClip;
    public AudioClip MatchClip;
    public AudioClip TwoStarDrag;
    public AudioClip StarNormalDrag;
    public AudioClip WhooshTwoStarDrag;

    //Striped White Chocolate Booster...

    public AudioClip DoubleBlast;
    public AudioClip PopcornBlast;
    public AudioClip PopcornChocolatedrops;

    //Surprise Bomb Tile...
    public AudioClip SurprisePowerBoxOpen;

    //Multi Colored Lollypop Candy
    public AudioClip MultiColorStickBreak;
    public AudioClip RainbowTrailEffect;

    //Cage Break Sound.
    public AudioClip CageBreak;

    public AudioClip MatchClipFiveRemain;

    public AudioClip StripeBlastClip5;
    public AudioClip ShuffleClip;

    //Level Start....

    public AudioClip collectPunch1;

    public AudioClip collectableJellyObject;
    public AudioClip CandyHintSound;

    /// <summary>
    /// A list, so its length is set in the Inspector rather than fixed in code; any index used on
    /// it must lie between zero and Count minus one.
    /// </summary>
    public List<AudioClip> CandyCountSounds;

    //BirdLevel
    public AudioClip BirdCollect;
    public AudioClip BirdGoingUp;
    public AudioClip BirdPlasticBoxBreak;
    public AudioClip BirdHappyVoice1;
    public AudioClip BirdHappyVoice2;
    public AudioClip BirdHappyVoice3;

    //FruitSkewerLevel
    public AudioClip FruitSkewerDip;

    //NewChocolateStick
    public AudioClip NewChocolateStickTrailEffect;

    //Fairy Sounds
    public AudioClip FairyCollectMoves;
    public AudioClip FairyThrowMoves;
    public AudioClip FairyEntry;
    public AudioClip FairyThrowButterFlySound;
    public AudioClip Fairy4810HappySound;
    public AudioClip FairyLevelFailed;
    public AudioClip FairyFlyRound;
    public AudioClip FairySweetSound;
    public AudioClip FairyGoingToUp;
    public AudioClip FairyLaughSound;

    //GumballMachine
    public AudioClip CoinGoToGumMachine;
    public AudioClip CoinJumpNRotation;
    public AudioClip GumBallCollectUp;
    public AudioClip GumBallMachinBlast;

    //Honeycomb
    public AudioClip honeyCombBlastSound;
    public AudioClip LidOpenSound;
    /// <summary>
    /// Five numbered fields rather than an array, so code choosing among them has to name each one;
    /// adding a sixth means a new field and a new Inspector slot.
    /// </summary>
    public AudioClip honeyCombCandyCollect1;
    public AudioClip honeyCombCandyCollect2;
    public AudioClip honeyCombCandyCollect3;
    public AudioClip honeyCombCandyCollect4;
    public AudioClip honeyCombCandyCollect5;

    //Wallnut
    public AudioClip wallnutBreakFull;

    //StarGloves
    public AudioClip starApear;

    //New Order UI
    public AudioClip checkedd;

    //Wire_Candies/
    public AudioClip wireCandyBreak;

    public AudioClip congoPopUpIn;
    public AudioClip congoPopUpOut;
    public AudioClip CongoDisplayTime;
    public AudioClip objPopUpGoDown;

    public AudioClip swapPower;

    public AudioClip scoopPower;
    public AudioClip sweetSound;
    public AudioClip yummySound;
    public AudioClip deliciousSound;
    public AudioClip textSplashSound;
    public AudioClip crowdCheerSound;
    public AudioClip waveOnLevelCompSound;

	/// <summary>
	/// Like every other clip here, this is only a reference; whether it loops depends on the
	/// AudioSource that plays it, not on this field.
	/// </summary>
	public AudioClip GameplayBgSound;

    public AudioClip powerBgSound1;
    public AudioClip powerBgSound2;
    public AudioClip BossBgSound;
    //Cookieman /Cookieboy Sounds.
    public AudioClip  oneLayerSound;
    public AudioClip  TwoLayerSound;
    public AudioClip  threeLayerSound;
    public AudioClip  Cookieman1Sound;
    public AudioClip  Cookieman2Sound;

    //Cat Chew Toffi Sound.
    public AudioClip[]  CatSounds;

    //Boss Sounds.

    public AudioClip  Boss1_2LevelFail;
    public AudioClip Boss3LevelFail;
    public AudioClip BossFallDown;
    public AudioClip BossHandShaking;

    /// <summary>
    /// Six separate hit clips; as with the honeycomb series, picking one by number needs explicit
    /// branching, since they are not indexable.
    /// </summary>
    public AudioClip ObjectHitToObject1;
    public AudioClip ObjectHitToObject2;
    public AudioClip ObjectHitToObject3;
    public AudioClip ObjectHitToObject4;
    public AudioClip ObjectHitToObject5;
    public AudioClip ObjectHitToObject6;

    public AudioClip  CrystalBallBlast;

    public AudioClip  BossMakePower;
    public AudioClip  ThrowDownSide;
    public AudioClip  ThrowUpSide;

    public AudioClip OderPerrot;
    public AudioClip PerrotEntry;
    public AudioClip PerrotVoice;
    public AudioClip PerrotWingsVoice;
    public AudioClip BossEyeMovement;

    public AudioClip ShipEntry;
    public AudioClip ShipFanVoice;
    public AudioClip ShipVoiceLoop;
    public AudioClip BossJumpOnCloud;

    public AudioClip Boss1_2Laugh;
    public AudioClip Boss3Laugh;
    public AudioClip BossDizzinessPose;
    public AudioClip Boss1_2AfterThrowLaugh;
    public AudioClip BossMouth;

    public AudioClip LicoriceFallDown;
    public AudioClip WoodenTop;
    public AudioClip WoodenBreak;

    public AudioClip LicoriceGrothSound;
    /// <summary>
    /// Three numbered break clips, stored as individual fields like the other numbered series.
    /// </summary>
    public AudioClip RockCandyBreak1;
    public AudioClip RockCandyBreak2;
    public AudioClip RockCandyBreak3;

    public AudioClip ThreeMoveIncreaseSound;

    //Rabbit Sounds.
    //4-8-10-Moves/IngreGoesInsideBox/
    //4-8-10-Moves/CragBreak/CrabsFall/
    public AudioClip RabbitEntry;
    /// <summary>
    /// The comment beside this field is free text; the field holds a single clip.
    /// </summary>
    public AudioClip Rabbit4810Sound;//HappyOrFrightenSounds...
    public AudioClip RabbitAfraid5moveLeft;
    public AudioClip BlowingWhistle;

    public AudioClip Exitedjump;
    public AudioClip HappyJumpLegsClapping;
    public AudioClip JellyTimeLegClaping;
    public AudioClip JellyTimeHappyJump;
    public AudioClip RabbitSad;
    public AudioClip PointingMouth;

    public AudioClip RabbitSwellowSound;
    public AudioClip RabbitEatingSound;
    public AudioClip RabbitMouthOpen;
    public AudioClip RabbitSay;
    public AudioClip RabbitScareSound;
    public AudioClip CatScareSound;
    public AudioClip ChewingGumBall;

    public AudioClip RabbitEarFanSound;
    public AudioClip BlowingAirUp;
    public AudioClip CatEatingSound;
    public AudioClip CatHappyVoice;

    // Cat Sounds..


    public AudioClip FishThrowUpSide;
    public AudioClip FishUp;
    public AudioClip CatMouthOpenBeforeEat;
    public AudioClip CatSwellowSound;

    //Footsteps.
    public AudioClip CatWalkOnPath;
    public AudioClip CatWalkOnPathFull;
       
    public AudioClip JellyTimeEyeBlink;

    public AudioClip CatLevelFailSound;
    public AudioClip CatPointingMouthForFeed;//CatYawing+CatGesture...
    public AudioClip CatYawing;

    //new Cat Life  hint Power
    public AudioClip FishJumpOnPlate;
    public AudioClip CatHintSound;

    public AudioClip OnFireSparkBoss;
    public AudioClip BossShockedSound;

    public AudioClip BarButtonFullVoice;
    public AudioClip ProgressBarShortTime;

    public AudioClip OnBoardMakePower;
    public AudioClip OnFirePower;
    public AudioClip OnFireSparkFairy;
    public AudioClip SparkLoop;

    // Power Generator..
   //PowerUp_Generation/
    public AudioClip LevelstartCandyAnimation;


    // Cage Level...
    public AudioClip CageFallOnFairy;
    public AudioClip FairyAfraidInCage;
    public AudioClip CageBlast;
    public AudioClip CageStickWhooshSound;

    // Portal Level Songs.

    public AudioClip PortalStart;
    public AudioClip PortalLoop;
    public AudioClip PortalEnd;

    //Boss Entry Tada
    public AudioClip BossEntryTada;
    public AudioClip CageStickGenerateSound;

    //Boss Loop...
    public AudioClip BossShocking;

    /// <summary>
    /// Unity calls Awake once per component when its GameObject first becomes active, before Start,
    /// so the static slot is filled as early as this object loads.
    /// </summary>
    void Awake ()
	{
		
		// The first component to wake claims the slot. With two such objects in one scene, which
		// one wins depends on Awake order, not on which has more clips assigned.
		if (instance == null) {
			instance = this;
		}
		else
		{
			// Destroys the entire duplicate GameObject, not just this component, so any other
			// components on that object are removed too. The surviving instance keeps its own clip
			// assignments, and the duplicate's assignments are discarded.
			Destroy (gameObject);
		}
	}
}
