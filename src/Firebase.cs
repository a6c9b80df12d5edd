/*
 * Defines classes that the AWS DynamoDB object persistence attributes map to tables, a plain
 * order-progress holder, and two Unity components for a tutorial step. ChildLayerChange walks a
 * transform hierarchy, saves each particle or sprite renderer's sorting order in a dictionary, and
 * overwrites it with LayerToChange. ResetLayerChange later restores those saved orders and empties
 * the dictionary, so the two calls must alternate. Help5LayerObject builds an overlay canvas when
 * it starts and waits for the "GamePlay" screen. It then highlights four board blocks, shows a
 * localized help box and repeats a candy highlight animation until finish1End tears the overlay
 * down and removes the component.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.DynamoDBv2.DataModel;
using Amazon.Runtime;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.S3;

/// <summary>
/// Unique_Id as hash key and RegisterDate as range key together identify an item, so one Unique_Id
/// can hold several feedback records with different RegisterDate values. Currency-like values such
/// as Gold are strings here while the gem counts are ints, so changing a property's type changes
/// how that attribute is stored.
/// </summary>
[DynamoDBTable("gp_feedbackdata")]
public class FeedbackData
{
    /// <summary>
    /// The object persistence model creates instances through a public parameterless constructor
    /// when it loads items.
    /// </summary>
    public FeedbackData()
    {

    }
    [DynamoDBHashKey]
    public string Unique_Id { get; set; }
    [DynamoDBRangeKey]
    public string RegisterDate { get; set; }
    [DynamoDBProperty]
    public string AppVersion { get; set; }
    [DynamoDBProperty]
    public string OS { get; set; }
    [DynamoDBProperty]
    public string Platform { get; set; }
    [DynamoDBProperty]
    public string Model { get; set; }
    [DynamoDBProperty]
    public string IsPaying { get; set; }
    [DynamoDBProperty]
    public string Comment { get; set; }
    [DynamoDBProperty]
    public string AppsflyerId { get; set; }
    [DynamoDBProperty]
    public string FacebookId { get; set; }
    [DynamoDBProperty]
    public string LastUnlockedLevel { get; set; }
    [DynamoDBProperty]
    public string Gold { get; set; }
    [DynamoDBProperty]
    public string PurchasedGold { get; set; }
    [DynamoDBProperty]
    public string SpentGold { get; set; }
    [DynamoDBProperty]
    public string FreeGold { get; set; }
    [DynamoDBProperty]
    public int Gems { get; set; }
    [DynamoDBProperty]
    public int FreeGems { get; set; }
    [DynamoDBProperty]
    public int PurchasedGems { get; set; }
    [DynamoDBProperty]
    public int SpentGems { get; set; }
    [DynamoDBProperty]
    public string UserName { get; set; }
    [DynamoDBProperty]
    public string AdvertisingId { get; set; }
    [DynamoDBProperty]
    public string UpdatedDate { get; set; }
    [DynamoDBProperty]
    public string UpdatedDateTime { get; set; }
}

/// <summary>
/// Public fields rather than properties carry the attributes here; the DataModel maps both.
/// </summary>
[DynamoDBTable("gp_anticheat_toolkit_data")]
public class AntiCheatToolKitData
{
    [DynamoDBHashKey]
    public string UniqueId;

    [DynamoDBRangeKey]
    public string CheatingDate;

    [DynamoDBProperty]
    public string CheatingType;
}

[DynamoDBTable("gp_user_notification_data")]
public class UserNotificationData
{
    [DynamoDBHashKey]
    public string UniqueId;

    [DynamoDBRangeKey]
    public string NotificationId;

    [DynamoDBProperty]
    public string RewardGiven;

    [DynamoDBProperty]
    public string ClickedTime;

    [DynamoDBProperty]
    public string UpdatedDate;
}

/// <summary>
/// Both keys are ints, so they are stored as number attributes, and each QuestId and Count pair
/// identifies one row.
/// </summary>
[DynamoDBTable("gp_quest_details")]
public class AWSQuestDetails
{
    [DynamoDBHashKey]
    public int QuestId;

    [DynamoDBRangeKey]
    public int Count;

    [DynamoDBProperty]
    public int Hammer;

    [DynamoDBProperty]
    public int Swap;

    [DynamoDBProperty]
    public int Vertical_Stripe;

    [DynamoDBProperty]
    public int Rainbow;

    [DynamoDBProperty]
    public int Horizontal_Stripe;

    [DynamoDBProperty]
    public int Bomb;

    [DynamoDBProperty]
    public int OnFire;

    [DynamoDBProperty]
    public int MovesPlus;

    [DynamoDBProperty]
    public int Coin;
}

[DynamoDBTable("gp_gift_tournament_details")]
public class EpisodeLevelEventDetails
{
    /// <summary>
    /// New instances get empty strings in the four exclude-version fields rather than null.
    /// </summary>
    public EpisodeLevelEventDetails()
    {
        GoogleExcludeVersions = string.Empty;
        IosExcludeVersions = string.Empty;
        AmazonExcludeVersions = string.Empty;
        SamsungExcludeVersions = string.Empty;
    }

    [DynamoDBHashKey]
    public int Id;

    [DynamoDBProperty]
    public int UserLimit;

    [DynamoDBProperty]
    public int TotalUsers;

    [DynamoDBProperty]
    public string StartDate;

    [DynamoDBProperty]
    public string EndDate;

    [DynamoDBProperty]
    public string Level_CapLimit_1;

    [DynamoDBProperty]
    public string Level_CapLimit_2;

    [DynamoDBProperty]
    public string Level_CapLimit_3;

    [DynamoDBProperty]
    public string Rewards;

    [DynamoDBProperty]
    public int Gifts_3_Completed;

    [DynamoDBProperty]
    public int Gifts_2_Completed;

    [DynamoDBProperty]
    public int Gifts_1_Completed;

    [DynamoDBProperty]
    public float Duration;

    [DynamoDBProperty]
    public string GoogleExcludeVersions;

    [DynamoDBProperty]
    public string IosExcludeVersions;

    [DynamoDBProperty]
    public string AmazonExcludeVersions;

    [DynamoDBProperty]
    public string SamsungExcludeVersions;
}

/// <summary>
/// With only a hash key, each Unique_Id identifies at most one slot item, and saving another slot
/// with the same id replaces it.
/// </summary>
[DynamoDBTable("gp_tournament_slots")]
public class TournamentSlots
{
    [DynamoDBHashKey]
    public string Unique_Id;

    [DynamoDBProperty]
    public string Tournament_Id;

    [DynamoDBProperty]
    public string EndTime;

    [DynamoDBProperty]
    public int Score;

    [DynamoDBProperty]
    public int SlotNo;

    [DynamoDBProperty]
    public string StartTime;

    [DynamoDBProperty]
    public string UserName;

    [DynamoDBProperty]
    public int isClaim;

    [DynamoDBProperty]
    public int ButtonClick;
}

[DynamoDBTable("gp_level_tournament")]
public class LevelTournamentDetails
{
    /// <summary>
    /// Same empty-string defaults for the exclude-version fields as the gift tournament class.
    /// </summary>
    public LevelTournamentDetails()
    {
        GoogleExcludeVersions = string.Empty;
        IosExcludeVersions = string.Empty;
        AmazonExcludeVersions = string.Empty;
        SamsungExcludeVersions = string.Empty;
    }

    [DynamoDBHashKey]
    public int Id;

    [DynamoDBProperty]
    public int TotalUsers;

    [DynamoDBProperty]
    public int UserLimit;

    [DynamoDBProperty]
    public string EventType;

    [DynamoDBProperty]
    public string StartDate;

    [DynamoDBProperty]
    public string EndDate;

    [DynamoDBProperty]
    public string Rewards;

    [DynamoDBProperty]
    public string GoogleExcludeVersions;

    [DynamoDBProperty]
    public string IosExcludeVersions;

    [DynamoDBProperty]
    public string AmazonExcludeVersions;

    [DynamoDBProperty]
    public string SamsungExcludeVersions;
}

/// <summary>
/// GameName is the only key; ID is an ordinary attribute and does not identify the item.
/// </summary>
[DynamoDBTable("other_game_banner")]
public class OtherGamesBanner
{
    [DynamoDBHashKey]
    public string GameName;

    [DynamoDBProperty]
    public string PackageName;

    [DynamoDBProperty]
    public string IosAppId;

    [DynamoDBProperty]
    public string IconName;

    [DynamoDBProperty]
    public string BannerName;

    [DynamoDBProperty]
    public string OtherGamePriority;

    [DynamoDBProperty]
    public int ID;
}

/// <summary>
/// One item per UniqueId, holding two int counters.
/// </summary>
[DynamoDBTable("gp_spot_ad_individual_data")]
public class SpotAdIndividualData
{
    [DynamoDBHashKey]
    public string UniqueId;

    [DynamoDBProperty]
    public int PopupViewedFromLC;

    [DynamoDBProperty]
    public int PopupViewedFromEpisode;
}

/// <summary>
/// Carries no table attribute, so it is an in-memory holder only.
/// </summary>
public class OrderManager
{
    public int totalCount;
    /// <summary>
    /// The -1 initializer is always replaced, because the only constructor assigns OrderNo.
    /// </summary>
    public int OrderNo = -1;
    public int CompletedCount;
    public int TotalCompletedCount;
    public Text OrderText;

    public OrderManager(int _OrderNo, int _totalCount, int _CompletedCount = 0, int _TotalCompletedCount = 0, Text _OrderText = null)
    {
        OrderNo = _OrderNo;
        totalCount = _totalCount;
        CompletedCount = _CompletedCount;
        TotalCompletedCount = _TotalCompletedCount;
        OrderText = _OrderText;
    }
}

#region Help5
public class ChildLayerChange : MonoBehaviour
{
    public int LayerToChange;
    /// <summary>
    /// Maps each changed transform to the sorting order it had before the change. Dictionary.Add
    /// throws on a duplicate key, so a second StartlayerChange before ResetLayerChange throws on
    /// the first child it already recorded.
    /// </summary>
    private Dictionary<Transform, int> ChangedObj = new Dictionary<Transform, int>();

    public void StartlayerChange()
    {
        ChangeSortingLayers(transform);
    }
    /// <summary>
    /// Depth-first over descendants only; the transform passed first is never changed itself.
    /// Example: root → A (sprite) → B (particle) records A, then B.
    /// </summary>
    public void ChangeSortingLayers(Transform obj)
    {
        foreach (Transform child in obj)
        {
            // The particle check comes first, so a child with both a ParticleSystem and a
            // SpriteRenderer gets only its ParticleSystemRenderer changed.
            if (child.GetComponent<ParticleSystem>() != null)
            {
                ChangedObj.Add(child, child.GetComponent<ParticleSystemRenderer>().sortingOrder);
                child.GetComponent<ParticleSystemRenderer>().sortingOrder = LayerToChange;
            }
            else if (child.GetComponent<SpriteRenderer>() != null)
            {
                ChangedObj.Add(child, child.GetComponent<SpriteRenderer>().sortingOrder);
                child.GetComponent<SpriteRenderer>().sortingOrder = LayerToChange;
            }

            // Recursion happens whether or not this child had a renderer, so renderers under plain
            // container transforms are still reached.
            if (child.childCount > 0)
            {
                ChangeSortingLayers(child);
            }
        }
    }

    public void ResetLayerChange()
    {
        if (ChangedObj.Count > 0)
        {

            foreach (var item in ChangedObj)
            {
                // Transforms destroyed since they were recorded compare equal to null through
                // Unity's overloaded ==, so they are skipped.
                if (item.Key != null)
                {
                    // The same particle-before-sprite order as ChangeSortingLayers, so the
                    // restored renderer is the one whose order was saved.
                    if (item.Key.GetComponent<ParticleSystem>() != null)
                    {
                        item.Key.GetComponent<ParticleSystemRenderer>().sortingOrder = item.Value;
                    }
                    else if (item.Key.GetComponent<SpriteRenderer>() != null)
                    {
                        item.Key.GetComponent<SpriteRenderer>().sortingOrder = item.Value;
                    }
                }
            }
            // Emptying the dictionary lets the next StartlayerChange Add the same transforms again
            // without throwing.
            ChangedObj.Clear();
        }
    }
}

public class Help5LayerObject : MonoBehaviour
{
    private Transform block1;
    private Transform block2;
    private Transform block;
    private Transform candy;
    private Camera boardCam;

    private GameObject maskBg;

    /// <summary>
    /// Candies whose Animator showMatch triggers repeatedly.
    /// </summary>
    private List<GameObject> candyList = new List<GameObject>();
    private GameObject helpRoot;
    /// <summary>
    /// Runs as a coroutine because Start returns IEnumerator.
    /// </summary>
    private IEnumerator Start()
    {
        GamePlayUI.instance.isHelpCompleted = true;
        boardCam = GameProcess.instance.boardCam;
        helpRoot = new GameObject("Help5LayerObject");
        helpRoot.AddComponent<RectTransform>();
        helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
        helpRoot.transform.localPosition = new Vector3(0, 0, -500);
        helpRoot.transform.localScale = Vector3.one;
        helpRoot.AddComponent<PowerHide>();
        // overrideSorting with sortingOrder 2 lets this canvas sort independently of its parent
        // canvas.
        helpRoot.AddComponent<Canvas>();
        helpRoot.GetComponent<Canvas>().overrideSorting = true;
        helpRoot.GetComponent<Canvas>().sortingOrder = 2;

        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
        blackBg.transform.SetParent(helpRoot.transform);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(true);
        blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = true;
        blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().sortingOrder = 0;
        // Keeps the anchored x and y and only zeroes z.
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0.0f);
        // Polls once per frame until the top screen is named "GamePlay"; the board lookups below
        // run only after that, and the coroutine waits indefinitely if that screen never comes up.
        while (Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen().name != "GamePlay")
        {
            yield return null;
        }
        // Blackbg setup
        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);

        // Find candies
        List<BlockManager> blockViewlist = new List<BlockManager>();
        // The blocks at index 3 of the first four _BlockList entries go to BlackBgBlock,
        // HelpMatchCandyCount and HandAnim, and their candies go to candyList.
        blockViewlist.Add(GamePlay.instance._BlockList[0][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[1][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][3]);

        // The blocks at index 4 of the same entries are passed to ViewCandyBlock instead.
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[0][4]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][4]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[2][4]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][4]);

        BlackBgHelp.instance.BlackBgBlock(blockViewlist);

        candyList.Clear();
        candyList.Add(GamePlay.instance._BlockList[0][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[1][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][3]._Candy);

        // Started by name so that StopCoroutine("showMatch") in finishThisHelp can stop it.
        StartCoroutine("showMatch");

        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        ((RectTransform)helpText.transform).anchoredPosition = new Vector2(0, 0);
        ((RectTransform)helpText.transform).sizeDelta = new Vector2(330, 160);
        // The LocaleText_uGUI component is added before setTextWithID is called.
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        helpText.setTextWithID("txtMystryJellyHelp1");
        BlackBgHelp.instance.PortraitPosition = new Vector2(0, -270);
        BlackBgHelp.instance.LandScapePosition = new Vector2(40, -230);
        BlackBgHelp.instance.PortraitTagPosition = new Vector2(36, -10);
        BlackBgHelp.instance.LandScapeTagPosition = new Vector2(36, -10);
        // Only LandscapeLeft and Portrait reposition the dialog; any other orientation leaves it
        // at the localPosition set above.
        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        }
        else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
        }

        // Both delays scale with TimeDecreaseFactor. With a factor of 1, HandAnim starts 0.2 s
        // after the dialog and input is enabled 0.3 s later; with a factor of 2, input comes back
        // after 1.0 s.
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.2f);

        // Started on BlackBgHelp's instance, so it runs on that object and is not stopped by this
        // component's StopCoroutine.
        BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);

        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.3f);
        Singleton<LannoLin.Controllers.InputController>.Instance.EnableInput();
    }

    public void finish1End()
    {
        candyList.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("finishThisHelp");
    }
    private IEnumerator finishThisHelp()
    {
        StopCoroutine("showMatch");
        // Children other than the cloned black background are destroyed one by one. Destroy only
        // takes effect at the end of the frame, so iterating the children while calling it does
        // not change the loop.
        foreach (Transform child in helpRoot.transform)
        {
            if (child.name != "BlackBgHelp(Clone)")
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        BlackBgHelp.instance.BlackBgBlockDisable();
        GamePlayUI.instance.disablehelpOnScreen();
        Destroy(helpRoot);
        // The help flags are reset only once InputController reports that input is possible again.
        while (!LannoLin.Controllers.InputController.canInput)
        {
            yield return null;
        }
        GamePlay.instance.helpMysteryStage = 0;
        GamePlayUI.instance.isHelpCompleted = false;
        GamePlayUI.instance.isGamePaused = false;
        // Removes only this component; the GameObject it sits on stays.
        Destroy(transform.GetComponent<Help5LayerObject>());
    }
    private IEnumerator showMatch()
    {
        // WaitForSeconds follows Unity's scaled time, but these waits are not multiplied by
        // TimeDecreaseFactor. The first highlight comes after 2 s and later ones every 5 s (2 +
        // 3).
        yield return new WaitForSeconds(2);
        if (candyList.Count > 0)
        {
            foreach (GameObject obj in candyList)
            {
                // The null check uses Unity's overloaded ==, so candies destroyed meanwhile are
                // skipped.
                if (obj != null && obj.GetComponent<Animator>() != null)
                {
                    obj.GetComponent<Animator>().SetTrigger("CandyHightLight");
                }
            }
        }

        yield return new WaitForSeconds(3);
        // Each cycle starts a fresh coroutine under the same name rather than looping, which is
        // why stopping by name still ends the chain.
        StartCoroutine("showMatch");
    }

}
#endregion
