using System;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The in-game purchases: a booster bought with coins (PowerPurchase, opened by the boost screen),
// lives refilled with gems (LifeScreen), a coin pack bought with gems (ShopScreen_Coins). The price
// is taken, the item granted; short of the price the player is sent to the shop and nothing is
// granted. The gem shop (ShopScreen) sells the store's products, which the store leaves unpaid.
public class ShopTests : IDisposable
{
    // The screen a test opened: EngineLoop.Reset runs no OnDisable, so a screen left open would
    // stay subscribed to DataBaseManager.OnUserGoldDetailFetched and buy again in later tests.
    Behaviour opened;

    // The next test finds the default settings.
    public void Dispose()
    {
        if (opened != null) opened.gameObject.SetActive(false);
        Start.NewInstall();
        Constants.AWSSync = true;
        UserProfile.allowToUseGoldDirectly = false;
        UserProfile.uniqueId = string.Empty;
    }

    // The booster offer as the boost screen opens it: on the map of a player who has reached level
    // 40 (booster 7 unlocked; a new install owns none) and holds `coins`, with or without server
    // sync as the game is set (UserProfile decides on Awake whether gold may be spent without
    // asking the server), level 8's boost screen is opened online and booster 7 tapped; the
    // offer's buy is then offline.
    PowerPurchase OpenBoosterOffer(bool awsSync, int coins)
    {
        Constants.AWSSync = awsSync;
        Start.MapAt(40);
        UserProfile.ResetCurrency(coins);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Start.LevelButton(8).GetComponent<BoostScreen>().OnPowerClick(7);
        EngineLoop.Run(1f);
        Assert.Equal("PowerPurchase", StackManager.Instance.PeekScreen().name);
        PowerPurchase offer = StackManager.Instance.PeekScreen().GetComponent<PowerPurchase>();
        opened = offer;
        Application.internetReachability = NetworkReachability.NotReachable;
        return offer;
    }

    static string MessageOnTop()
    {
        CommonPopup popup = StackManager.Instance.PeekScreen().GetComponent<CommonPopup>();
        return popup == null ? null : popup.txtContent.GetComponent<LocaleText_uGUI>().txtID;
    }

    static Button BuyButton(Component screen)
    {
        return screen.transform.Find("btn-buy").GetComponent<Button>();
    }

    // Offline game (no server sync): the rainbow booster (7) costs 150 coins for a single one; a
    // balance of exactly the price is enough, taken and granted at once, and the offer closes.
    [Fact]
    public void BoosterIsBoughtWithCoins()
    {
        PowerPurchase offer = OpenBoosterOffer(false, 150);
        Assert.Equal("150", offer.CoinTex.text);

        offer.OnBuyButtonClick(BuyButton(offer));
        EngineLoop.Run(1.5f);

        Assert.Equal(0, UserProfile.CurrencyBalance);
        Assert.Equal(1, UserProfile.instance.GetPowerCount(7));
        Assert.True(offer == null);
    }

    // Short of the price: nothing is taken or granted, the coin shop takes the offer's place and
    // knows why it opened; closing it brings the booster offer back while the player has none.
    [Fact]
    public void TooFewCoinsOpenTheCoinShopAndGrantNothing()
    {
        PowerPurchase offer = OpenBoosterOffer(false, 149);

        offer.OnBuyButtonClick(BuyButton(offer));
        EngineLoop.Run(1f);

        Assert.Equal(149, UserProfile.CurrencyBalance);
        Assert.Equal(0, UserProfile.instance.GetPowerCount(7));
        Assert.True(offer == null);
        ShopScreen_Coins shop = StackManager.Instance.PeekScreen().GetComponent<ShopScreen_Coins>();
        Assert.NotNull(shop);
        Assert.Equal(1, PlayerPrefs.GetInt("NotEnoughConditionTriggerd", 0));

        shop.OnCloseButtonPressed(shop.transform.Find("btn-close"));
        EngineLoop.Run(1f);

        PowerPurchase again = StackManager.Instance.PeekScreen().GetComponent<PowerPurchase>();
        opened = again;
        Assert.NotNull(again);
        Assert.Equal(7, again.Power_Id);
    }

    // With server sync on, gold is not spent directly: with no network the buy stops at the
    // connection message, and nothing is taken or granted.
    [Fact]
    public void WithSyncOnAndNoNetworkTheBuyStopsAtTheConnectionMessage()
    {
        PowerPurchase offer = OpenBoosterOffer(true, 200);
        Assert.False(UserProfile.allowToUseGoldDirectly);

        offer.OnBuyButtonClick(BuyButton(offer));
        EngineLoop.Run(1.5f);

        Assert.Equal("msg_internet", MessageOnTop());
        Assert.Equal(200, UserProfile.CurrencyBalance);
        Assert.Equal(0, UserProfile.instance.GetPowerCount(7));
        Assert.True(offer != null);
    }

    // With sync on and a connection, the buy first reads the balance from the server (coins got
    // on another device count), then spends, and grants once the server has the new balance.
    [Fact]
    public void WithSyncOnTheServerBalanceIsReadBeforeTheSpend()
    {
        PowerPurchase offer = OpenBoosterOffer(true, 200);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        DataBaseManager.Instance.UpdateUserProfileData(false);
        UserProfile.ResetCurrency(10);

        offer.OnBuyButtonClick(BuyButton(offer));
        EngineLoop.Run(1.5f);

        Assert.Equal(50, UserProfile.CurrencyBalance);
        Assert.Equal(1, UserProfile.instance.GetPowerCount(7));
        int serverGold = -1;
        DataBaseManager.Instance.Context.LoadAsync<UsersProfileData>(UserProfile.uniqueId, r => serverGold = r.Result.Gold);
        Assert.Equal(50, serverGold);
    }

    // The map's lives button, no lives left: the refill opens, and its reload is tapped.
    LifeScreen ReloadFromTheMap()
    {
        EpisodeScreen.instance.OnLifeButtonPressed(EpisodeScreen.instance.transform);
        EngineLoop.Run(1f);
        Assert.True(EngineLoop.RunUntil(() => InputController.canInput, 5f));
        LifeScreen screen = StackManager.Instance.PeekScreen().GetComponent<LifeScreen>();
        opened = screen;
        screen.OnReloadClick(screen.btnReload.GetComponents<Button>().Single());
        return screen;
    }

    // A full refill costs 15 gems (the game offline, without server sync): with 15 the gems are
    // taken and all lives given; with 14 nothing is taken or given and the gem shop opens in the
    // refill screen's place.
    [Theory]
    [InlineData(15, 0, true)]
    [InlineData(14, 14, false)]
    public void LivesAreRefilledForFifteenGemsElseTheGemShopOpens(int gems, int gemsLeft, bool refilled)
    {
        Constants.AWSSync = false;
        Start.Map();
        Application.internetReachability = NetworkReachability.NotReachable;
        UserProfile.ResetGems(gems);
        LifeController.Instance.ReduceLife(LifeController.Instance.maxLivesCount);

        LifeScreen screen = ReloadFromTheMap();
        EngineLoop.Run(1.5f);

        Assert.Equal(gemsLeft, UserProfile.GemsBalance);
        Assert.Equal(refilled ? LifeController.Instance.maxLivesCount : 0, LifeController.Instance.livesCount);
        Assert.True(screen == null);
        if (!refilled)
        {
            Assert.Equal("ShopScreen", StackManager.Instance.PeekScreen().name);
            Assert.Equal("LifeScreen", ShopScreen_Coins.lastScreen);
        }
    }

    // A player who has played before, with no lives and `gems` gems, saw the map (which then shows
    // the cage mode's help, once) and closed the game; on a later launch (the third: the map of the
    // second checks the package name) play opens the map, where nothing has been played yet. The
    // game is as it ships: synced with the server, online.
    static EpisodeScreen MapOfALaterLaunch(int gems)
    {
        MainScene menu = Start.Game();
        PlayerPrefs.SetInt("FirstLevelOnLaunch", 2);
        UserProfile.ResetGems(gems);
        LifeController.Instance.ReduceLife(LifeController.Instance.maxLivesCount);
        Assert.Equal("CageModeHelp", Start.Play(menu).name);
        Start.Relaunch();
        Assert.Equal("EpisodeScreen", Start.Play(Start.Relaunch()).name);
        return EpisodeScreen.instance;
    }

    // The map's lives button opens the refill (no lives left): with 20 gems the refill's 15 are
    // taken once (past the wait for the server) and all lives given.
    [Fact]
    public void OnALaterLaunchTheMapsLifeRefillIsBoughtWithGemsPastTheWaitForTheServer()
    {
        MapOfALaterLaunch(20);

        LifeScreen screen = ReloadFromTheMap();
        EngineLoop.Run(UserProfile.DefaultThresoldTime + 1f);

        Assert.Equal(5, UserProfile.GemsBalance);
        Assert.Equal(LifeController.Instance.maxLivesCount, LifeController.Instance.livesCount);
        Assert.True(screen == null);
        Assert.Equal("EpisodeScreen", StackManager.Instance.PeekScreen().name);
    }

    // The map's coins button opens the coin shop with the shipped packs: the second, 1,500 coins for
    // 25 gems, gives its coins for its gems (past the wait for the server); with 24 gems nothing is taken or given and the gem shop
    // takes the coin shop's place.
    [Theory]
    [InlineData(30, 5, 1500)]
    [InlineData(24, 24, 0)]
    public void OnALaterLaunchACoinPackIsBoughtWithGemsElseTheGemShopOpens(int gems, int gemsLeft, int coins)
    {
        EpisodeScreen map = MapOfALaterLaunch(gems);
        int balance = UserProfile.CurrencyBalance;
        map.OnCoinsButtonPressed(map.transform);
        EngineLoop.Run(1f);
        ShopScreen_Coins shop = StackManager.Instance.PeekScreen().GetComponent<ShopScreen_Coins>();
        opened = shop;
        Transform pack = shop.lstShopTransforms[1];
        Assert.Equal("1,500", pack.Find("Text").GetComponent<Text>().text);
        Assert.Equal("25", pack.Find("btn-buy/Text").GetComponent<Text>().text);

        shop.OnPurchaseButtonPressed(pack.Find("btn-buy").GetComponent<Button>());
        EngineLoop.Run(UserProfile.DefaultThresoldTime + 1f);

        Assert.Equal(gemsLeft, UserProfile.GemsBalance);
        Assert.Equal(balance + coins, UserProfile.CurrencyBalance);
        if (coins == 0) Assert.Equal("ShopScreen", StackManager.Instance.PeekScreen().name);
    }

    // The map's gems button opens the gem shop, a buy button for each store product; a purchase ends
    // unpaid with the failure message and the balances as they were. The shop's close and the back
    // key go back to the map.
    [Fact]
    public void TheGemShopSellsTheStoreProductsUnpaidAndGoesBackToTheMap()
    {
        GameObject map = Start.Map();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UserProfile.ResetGems(7);
        int coins = UserProfile.CurrencyBalance;
        EpisodeScreen.instance.OnGemsButtonPressed(map.transform);
        EngineLoop.Run(1f);
        ShopScreen shop = StackManager.Instance.PeekScreen().GetComponent<ShopScreen>();
        Assert.Equal(InAppDataManager.Instance.InAppData.Select(p => p.sku), shop.buyButtons.Select(b => b.sku));

        shop.OnBuyButtonPressed(shop.buyButtons[0].transform);
        EngineLoop.Run(1f);
        Assert.Equal("txt_inapp_fail", MessageOnTop());
        Assert.Equal((7, coins), (UserProfile.GemsBalance, UserProfile.CurrencyBalance));
        CommonPopup popup = StackManager.Instance.PeekScreen().GetComponent<CommonPopup>();
        popup.OnClosePressed(popup.btnClose.transform);
        EngineLoop.Run(1f);
        shop.OnClosePressed(shop.transform.Find("btn-close"));
        EngineLoop.Run(1f);
        Assert.Same(map, StackManager.Instance.PeekScreen());

        EpisodeScreen.instance.OnGemsButtonPressed(map.transform);
        EngineLoop.Run(1f);
        Input.SetKey(KeyCode.Escape);
        EngineLoop.Run(1f);
        Assert.Same(map, StackManager.Instance.PeekScreen());
    }
}
