using System;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Boosters. Before a level the BoostScreen lets the player pick the boosters he holds (ids 7 to 12 in
// the profile); play starts the level with the picked ones placed on the board and one of each taken.
// In the level the power panel arms a power (1 hammer, 2 swap, 3 bomb, 4 horizontal stripe) that the
// next tap on a candy sets off, using one up. The tests play as a player who has reached level 40, so
// boosters 7, 9, 11 and 12 are unlocked: the boosters on level 8's boost screen (the map skips the
// boost screen up to level 6), the powers on level 3 (plain 8x8 board), also as the day's fairy level.
public class BoosterTests : IDisposable
{
    // The next test finds a new install.
    public void Dispose()
    {
        Start.NewInstall();
    }

    // Opens the BoostScreen of level 8 by its button on the map, for a player online who has
    // reached level `lastUnlocked` and holds `owned` of booster `powerId`.
    static BoostScreen OpenBoostScreen(int powerId, int owned, int lastUnlocked = 40)
    {
        Start.MapAt(lastUnlocked);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UserProfile.instance.SetPowerCount(powerId, owned);
        Transform boost = Start.LevelButton(8);
        Assert.Equal("BoostScreen", boost.name);
        return boost.GetComponent<BoostScreen>();
    }

    // Level 3 started from the map, the player holding `owned` of in-game power `powerId`
    // (unlocked); the board painted so that nothing matches.
    static GamePlay StartLevel(int powerId, int owned)
    {
        GamePlay play = Start.Level(3, 40);
        UserProfile.instance.SetPowerCount(powerId, owned);
        PlayerPrefs.SetInt("Power_" + powerId + "_Status", 1);
        foreach (var b in play.totalUsebleBlockList)
            b._Candy.name = "Candy_" + (2 + (b._RowID + 2 * b._ColumnID) % 3);
        return play;
    }

    static void PressPower(int powerId)
    {
        GamePlayUI.instance.OnPowerSelected(GamePlayUI.instance.PowerPanel.transform.Find("Power-" + powerId));
        EngineLoop.Run(0.6f);
    }

    static void Tap(BlockManager b)
    {
        Vector3 point = Start.ScreenPoint(b._Block.position);
        Input.SetMouse(point, true);
        EngineLoop.Tick(1 / 30f);
        Input.SetMouse(point, false);
        EngineLoop.Tick(1 / 30f);
        EngineLoop.Run(5f);
    }

    // Marks a candy so the test sees whether the board removed it: a removed candy is put away
    // (deactivated) in the pool the board refills from, and may come back from there as a new one.
    class Removal : MonoBehaviour
    {
        public bool removed;
        void OnDisable() => removed = true;
    }

    static Removal Watch(BlockManager b) => b._Candy.AddComponent<Removal>();

    [Fact]
    public void PickedBoosterIsPlacedOnTheBoardAndUsedUp()
    {
        BoostScreen boost = OpenBoostScreen(7, 2);

        boost.OnPowerClick(7);
        GamePlay play = Start.PlayButton(boost.transform);

        Assert.Single(play.totalUsebleBlockList, b => b._Candy != null && b._Candy.tag == "4");
        Assert.Equal(1, UserProfile.instance.GetPowerCount(7));
    }

    [Fact]
    public void HammerRemovesTheTappedCandyAndUsesOneUp()
    {
        GamePlay play = StartLevel(1, 2);
        BlockManager target = play._BlockList[7][3];
        var others = play.totalUsebleBlockList.Where(b => b != target).Select(Watch).ToList();
        Removal hit = Watch(target);

        PressPower(1);
        Tap(target);

        Assert.True(hit.removed);
        Assert.All(others, c => Assert.False(c.removed));
        Assert.Equal(1, UserProfile.instance.GetPowerCount(1));
        Assert.Equal(25, GamePlayUI.instance.moveCount);
    }

    // A second tap on a picked booster puts it back: nothing is placed and the player keeps it.
    [Fact]
    public void BoosterTappedTwiceIsNeitherPlacedNorUsed()
    {
        BoostScreen boost = OpenBoostScreen(7, 2);

        boost.OnPowerClick(7);
        boost.OnPowerClick(7);
        GamePlay play = Start.PlayButton(boost.transform);

        Assert.All(play.totalUsebleBlockList, b => Assert.Equal("0", b._Candy.tag));
        Assert.Equal(2, UserProfile.instance.GetPowerCount(7));
    }

    // A booster the player holds none of opens its purchase screen (which stays unpaid); a booster
    // not yet unlocked (before level 25 for booster 7) does nothing, however many he holds. Neither
    // is picked.
    [Theory]
    [InlineData(40, 0, "PowerPurchase")]
    [InlineData(20, 2, "BoostScreen")]
    public void BoosterThatCannotBePickedStaysUnpicked(int lastUnlocked, int owned, string screen)
    {
        BoostScreen boost = OpenBoostScreen(7, owned, lastUnlocked);

        boost.OnPowerClick(7);
        EngineLoop.Run(1f);

        Assert.Equal(screen, StackManager.Instance.PeekScreen().name);
        Assert.False(boost.powerDetails.Find(o => o.power_id == 7).isUsed);
        Assert.Equal(owned, UserProfile.instance.GetPowerCount(7));
    }

    // Booster 12 acts on the level, not on a candy: three more moves.
    [Fact]
    public void MovesBoosterAddsThreeMoves()
    {
        BoostScreen boost = OpenBoostScreen(12, 1);

        boost.OnPowerClick(12);
        Start.PlayButton(boost.transform);
        EngineLoop.Run(3f);

        Assert.Equal(28, GamePlayUI.instance.moveCount);
        Assert.Equal(0, UserProfile.instance.GetPowerCount(12));
    }

    // With none of a power, its button opens the power's purchase screen and arms nothing: a tap on
    // the board then removes nothing. Its first bundle's buy button (3 for 10 gems) takes the gems
    // once, online past the wait for the server, and gives the three; with too few gems the gem
    // shop opens in its place and nothing is taken or given.
    [Theory]
    [InlineData(25, 15, 3)]
    [InlineData(9, 9, 0)]
    public void PowerNoneOwnedIsBoughtOnItsPurchaseScreen(int gems, int gemsLeft, int bought)
    {
        GamePlay play = StartLevel(1, 0);
        var candies = play.totalUsebleBlockList.Select(Watch).ToList();

        PressPower(1);

        GameObject top = StackManager.Instance.PeekScreen();
        Assert.Equal("PowerPurchase_Gameplay", top.name);
        PowerPurchase_Gameplay screen = top.GetComponent<PowerPurchase_Gameplay>();
        Assert.Equal(1, screen.Power_Id);
        Assert.False(GameProcess.instance.hammerPower);
        Tap(play._BlockList[7][3]);
        Assert.All(candies, c => Assert.False(c.removed));
        Assert.Equal(0, UserProfile.instance.GetPowerCount(1));

        UserProfile.ResetGems(gems);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        screen.OnBuyButtonClick(screen.PowerContainer.Find("layer-1/btn-buy").GetComponents<Button>().Single());
        EngineLoop.Run(UserProfile.DefaultThresoldTime + 1f);

        Assert.Equal((gemsLeft, bought), (UserProfile.GemsBalance, UserProfile.instance.GetPowerCount(1)));
        Assert.Equal(bought > 0 ? "GamePlay" : "ShopScreen", StackManager.Instance.PeekScreen().name);
    }

    // The bomb clears the tapped candy's column, the horizontal stripe its row; each uses one up,
    // and once it has gone off the board takes the next chain.
    [Theory]
    [InlineData(3, true)]
    [InlineData(4, false)]
    public void LinePowerClearsItsLine(int powerId, bool column)
    {
        GamePlay play = StartLevel(powerId, 1);
        BlockManager target = play._BlockList[7][3];
        var line = play.totalUsebleBlockList.Where(b => column ? b._ColumnID == 3 : b._RowID == 7).ToList();
        var inLine = line.Select(Watch).ToList();
        var others = play.totalUsebleBlockList.Except(line).Select(Watch).ToList();

        PressPower(powerId);
        Tap(target);

        Assert.All(inLine, c => Assert.True(c.removed));
        Assert.All(others, c => Assert.False(c.removed));
        Assert.Equal(0, UserProfile.instance.GetPowerCount(powerId));

        LevelEndTests.PlayChain(play);
        EngineLoop.Run(2f);
        Assert.Equal(24, GamePlayUI.instance.moveCount);
    }

    // In the day's fairy level (cage mode, started from the map's daily reward button) the bomb's
    // use is counted in the day's cage record, as "stock_used".
    [Fact]
    public void APowerUsedInTheDailyFairyLevelIsCountedInTheDaysCageRecord()
    {
        GamePlay play = Start.FairyLevel(3, 4);
        UserProfile.instance.SetPowerCount(3, 1);
        PlayerPrefs.SetInt("Power_3_Status", 1);

        PressPower(3);
        Tap(play._BlockList[5][1]);

        CageModeLevelData day = UserProfile.instance.GetCageModeLeveldata(DateTime.UtcNow.ToString("yyyy-MM-dd"));
        Assert.Equal(("0_1", 1), (day.VerticleStripe, day.InGamePowerUsed));
    }
}
