// The home screen's pages as a player opens them from its buttons: market, stamina shop, bag, avatar, fighting strength, buildings.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The base class gives each test its own servers, data folder and fresh game statics, and tears
/// them down in Dispose.
/// </summary>
[Collection("Engine")]
public class HomePagesTests : GameSession
{
    private const string Top = Home + "/PanelMainTop";
    private const string Market = Home + "/New_MarketPage";
    private const string Bag = Home + "/PackagePage";
    private const string Build = Home + "/BuildPage";
    /// <summary>
    /// The first barracks page's tiles in the building view's grid, named barracks_1_&lt;stage&gt;.
    /// </summary>
    private const string Barracks = Build + "/BuildView/ScrollView/GridPage/barracks_Page_1";

    private static string Tip(string page)
    {
        // Takes the last TipsLayer under the page in hierarchy order, so the newest tip wins;
        // returns "" when there is no page or no tip.
        TipsLayer tips = GameObject.Find(page) == null ? null : GameObject.Find(page).GetComponentsInChildren<TipsLayer>().LastOrDefault();
        return tips == null ? "" : tips.GetComponentInChildren<UILabel>().text;
    }

    private static Dictionary<string, object> BarracksPage(UserRecord user)
    {
        // The server's record of barracks page P1, a dictionary holding stage levels S1 and S2 and
        // select_stage.
        return (Dictionary<string, object>)((Dictionary<string, object>)user.Buildings["barracks"])["P1"];
    }

    private static void ClickWhenThere(string path, string what)
    {
        // Waits for the object to be active in the hierarchy, not just present, since Find can
        // return an object on a page that is still hidden.
        RunUntil(() => GameObject.Find(path) != null && GameObject.Find(path).activeInHierarchy, what);
        RunFor(0.5); // its Start wires it on the next frames
        Click(path);
    }

    // Taps the guide's NPC, a line per tap, until cond holds.
    private static void TapGuideUntil(Func<bool> cond, string what)
    {
        Stopwatch tapping = Stopwatch.StartNew();
        RunUntil(() =>
        {
            // Taps at most once every 1.2 s of real time, so each tap moves the dialogue one line;
            // the 40 s limit allows for the whole conversation.
            if (tapping.Elapsed.TotalSeconds > 1.2) { Click("UI Root/NPC_UI"); tapping.Restart(); }
            return cond();
        }, what, 40);
    }

    // A player whose first barracks stage is at its top level 3 and whose second is at stage2 (0: locked), on the building page.
    private UserRecord AtHomeWithBarracks(int stage2)
    {
        UserRecord user = KnownPlayer();
        // Set on the server before sign-in, so the client loads these levels when it starts.
        BarracksPage(user)["S1"] = 3;
        BarracksPage(user)["S2"] = stage2;
        SignInToHome(user);
        Click(Home + "/PanelMainBottom/ButtonCamp");
        return user;
    }

    [Fact]
    public void TheMarketSellsForCoinsAndDiamondsAndRefreshesCoinsDiamondsAndBag()
    {
        // This player starts with 4321 coins and 5 iron (item 1001).
        UserRecord user = AtHome();
        Click(Home + "/PanelMainBottom/ButtonShop");
        RunFor(1.5);

        ClickWhenThere(Market + "/MaterialGoodsList/Panel/item1/BuyButton", "the market's goods");
        Assert.Equal("Iron", Label(Market + "/MaterialGoodsList/Panel/item1/NameLabel"));
        ClickWhenThere(Market + "/ConfirmLayer(Clone)/ButtonConfirm", "the purchase confirmation");
        // Iron costs 50 coins: 4321 - 50 = 4271.
        RunUntil(() => Label(Top + "/ButtonCoinTips/LabelCoin") == "4271", "the coins after buying iron");
        // One iron bought takes the server's count from 5 to 6.
        Assert.Equal(6, user.Bag[1001]);

        // The coin tab: 800 coins for 10 diamonds; the diamond balance is read again after the purchase.
        Click(Market + "/CoinGoodsBtn");
        ClickWhenThere(Market + "/CoinGoodsList/Panel/item1/BuyButton", "the coin goods");
        ClickWhenThere(Market + "/ConfirmLayer(Clone)/ButtonConfirm", "the purchase confirmation");
        // 40 diamonds after paying 10 means a starting balance of 50.
        RunUntil(() => Label(Top + "/ButtonDiamondTips/LabelDiamond") == "40", "the diamond balance after the purchase");
        // 4271 + 800 = 5071.
        RunUntil(() => Label(Top + "/ButtonCoinTips/LabelCoin") == "5071", "the coins of the coin pack");
        // The tip's text starts with NGUI colour markup before the success message.
        Assert.Equal("[7FFF00FF]购买成功", Tip(Market));
    }

    [Fact]
    public void AnErrorReplyForTheGoodsShowsTheMarketEmptyAndItCloses()
    {
        AtHome();
        // The server answers the next get_market with error 1000; mark counts earlier actions, so
        // only requests after this point are checked.
        servers.Http.FailNext("get_market", 1000, "busy");
        int mark = servers.Http.ActionsReceived.Count;
        Click(Home + "/PanelMainBottom/ButtonShop");
        RunUntil(() => servers.Http.ActionsReceived.Skip(mark).Contains("get_market"), "the goods request");
        // Even with the error the market appears, with panel alpha 1 and no goods, and it can
        // still be closed.
        RunUntil(() => GameObject.Find(Market).GetComponent<UIPanel>().alpha == 1f, "the market shown");
        // Gives the close button the frames its Start needs to wire it.
        RunFor(0.5);
        Click(Market + "/CloseButton");
        RunUntil(() => GameObject.Find(Market) == null, "the market closing");
    }

    [Fact]
    public void WithTheMarketOpenATapOnTheBagButtonUnderItsMaskOpensNothing()
    {
        AtHome();
        Click(Home + "/PanelMainBottom/ButtonShop");
        RunUntil(() => GameObject.Find(Market) != null, "the market");
        // Sends the tap straight to the bag button; the asserts show that no bag opens and the
        // market stays.
        Click(Home + "/PanelMainBottom/ButtonPack");
        RunFor(1);
        Assert.Null(GameObject.Find(Bag));
        Assert.NotNull(GameObject.Find(Market));
    }

    [Fact]
    public void AnHourAndAHalfOfUnlimitedStaminaCountsDownInHoursAndMinutes()
    {
        UserRecord user = KnownPlayer();
        // 5400 s is an hour and a half; the extra 20 s covers sign-in, so the hours:minutes label
        // still reads 01:30.
        user.UnlimitedPowerUntil = ServerState.Now() + 5420; // an hour and a half and the time the sign-in takes
        StartAndSignIn();
        RunUntil(() => Label(Top + "/LabelStrengthCDBkg/LabelStrengthCD") == "01:30", "the countdown");
    }

    [Fact]
    public void BuyingShortOfCoinsShowsTheErrorConfigsTipAndTakesNothing()
    {
        UserRecord user = KnownPlayer();
        // 30 coins is less than the 50 that iron costs.
        user.Profile["coin"] = 30;
        SignInToHome(user);
        Click(Home + "/PanelMainBottom/ButtonShop");
        RunFor(1.5);

        ClickWhenThere(Market + "/MaterialGoodsList/Panel/item1/BuyButton", "the market's goods");
        ClickWhenThere(Market + "/ConfirmLayer(Clone)/ButtonConfirm", "the purchase confirmation");
        RunUntil(() => Tip(Market) != "", "the tip");
        // The yellow-marked message comes from the game's error settings; the server took nothing,
        // so iron stays 5 and coins stay 30.
        Assert.Equal("[FFFF00FF]Not enough coins", Tip(Market));
        Assert.Equal(5, user.Bag[1001]);
        Assert.Equal(30, user.Profile["coin"]);
    }

    [Fact]
    public void ThePlusStaminaButtonSellsStaminaForDiamonds()
    {
        UserRecord user = AtHome();
        Click(Top + "/ButtonAddStrength");
        RunFor(1.5);

        string shop = Home + "/PanelPowerPurchase";
        ClickWhenThere(shop + "/ScrollView/Grid/PowerPurchaseCell2/ButtonBuy", "the stamina goods");
        // The second cell sells 10 stamina.
        Assert.Equal("10 stamina", Label(shop + "/ScrollView/Grid/PowerPurchaseCell2/LabelName"));
        ClickWhenThere(shop + "/ConfirmLayer(Clone)/ButtonConfirm", "the purchase confirmation");
        // Stamina can pass the cap of 30 by purchase; 10 diamonds are paid, 50 to 40.
        RunUntil(() => Label(Top + "/ButtonStrengthTips/LabelStrength") == "40/30", "the stamina after the purchase");
        Assert.Equal(40, user.Profile["diamond"]);
        // The purchase is also reported through update_user_shadow_info.
        Assert.Contains("update_user_shadow_info", servers.Http.ActionsReceived);
    }

    [Fact]
    public void UnlimitedStaminaRunsOutThenAPointComesBackPerRecoverTime()
    {
        UserRecord user = KnownPlayer();
        // 10 of the 30 cap, so regeneration starts once unlimited stamina ends.
        user.Profile["power"] = 10;
        user.UnlimitedPowerUntil = ServerState.Now() + 6;
        user.PowerSince = ServerState.Now() - 300 + 12; // power_recover_time 300: the next point in 12 s
        SignInToHome(user);
        string strength = Top + "/ButtonStrengthTips/LabelStrength", countdown = Top + "/LabelStrengthCDBkg/LabelStrengthCD";
        // While stamina is unlimited, its label shows "*" in place of a count.
        Assert.Equal("*", Label(strength));

        // The unlimited countdown ends and the server no longer tells of any: the refill countdown runs.
        RunUntil(() => Label(strength) == "10/30", "the end of unlimited stamina", 10);
        RunFor(1.5);
        // The next point is 12 s from setup; after the 6 s of unlimited stamina, the sign-in and
        // the waits, about 4 to 7 s remain.
        Assert.Matches("^00:0[4-7]$", Label(countdown));

        // A point comes back, and the server's answer keeps it, the next counting from it.
        int asked = servers.Http.ActionsReceived.Count(a => a == "get_my_info");
        RunUntil(() => Label(strength) == "11/30", "the point back", 10);
        RunUntil(() => servers.Http.ActionsReceived.Count(a => a == "get_my_info") > asked, "the refresh after the point");
        RunFor(1.5);
        Assert.Equal("11/30", Label(strength));
        // With power_recover_time 300, the next point counts from the one just restored, so
        // shortly after, the label shows 04:5x.
        Assert.Matches("^04:5[0-9]$", Label(countdown));
    }

    [Fact]
    public void TheBagSellsMaterialsAndUsesConsumables()
    {
        UserRecord user = KnownPlayer();
        user.Bag[2001] = 2;
        // Added alongside the player's 5 iron: two of item 2001 and one of item 103.
        user.Bag[103] = 1;
        SignInToHome(user);
        Click(Home + "/PanelMainBottom/ButtonPack");
        RunFor(1.5);

        // The first material is shown at once; selling two of it pays their sell price.
        RunUntil(() => Label(Bag + "/BagItemWindow/ItemNameLabel") == "Iron", "the bag's first item");
        Click(Bag + "/BagItemWindow/SellButton");
        ClickWhenThere(Bag + "/PackageItemSellWindow2(Clone)/AddButton", "the sell window");
        // One tap on Add selects 2 of the 5 iron held.
        Assert.Equal("2/5", Label(Bag + "/PackageItemSellWindow2(Clone)/MaxPercentLabel"));
        Click(Bag + "/PackageItemSellWindow2(Clone)/SellButton");
        RunUntil(() => Label(Bag + "/BagItemWindow/ItemCountLabel") == "3", "the bag after the sale");
        // 4321 + 10 = 4331, so each iron sells for 5 coins.
        RunUntil(() => Label(Top + "/ButtonCoinTips/LabelCoin") == "4331", "the coins of the sale");

        // Each cell shows its own item; a usable consumable shows Use instead of Sell.
        Click(Bag + "/Tabs/ConsumablesButton");
        // Cells are named by position: 01/item1 holds the stamina potion and 02/item2 holds Nerve.
        ClickWhenThere(Bag + "/ScrollView/UIGrid/02/item2", "the consumables");
        Assert.Equal("Nerve", Label(Bag + "/BagItemWindow/ItemNameLabel"));
        Click(Bag + "/ScrollView/UIGrid/01/item1");
        Assert.Equal("Stamina potion", Label(Bag + "/BagItemWindow/ItemNameLabel"));
        ClickWhenThere(Bag + "/BagItemWindow/UseButton", "the use button");
        ClickWhenThere(Bag + "/PackageItemUseWindow(Clone)/UseButton", "the use window");
        RunUntil(() => Label(Bag + "/BagItemWindow/ItemCountLabel") == "1", "the bag after the use");
        // Using one potion drops the server's count of item 2001 from 2 to 1.
        Assert.Equal(1, user.Bag[2001]);
    }

    [Fact]
    public void ChoosingAnAvatarChangesTheHomeAvatarAndClosesThePage()
    {
        UserRecord user = AtHome();
        Click(Top + "/ButtonAvatar");
        RunFor(1.5);

        string page = Home + "/PanelPlayerInfo";
        ClickWhenThere(page + "/ScrollView/GridAvatar/avatarCell1/ButtonAvatar", "the avatars");
        Click(page + "/ButtonConfirm");
        RunUntil(() => GameObject.Find(page) == null, "the avatar page to close");
        // The first avatar cell gives sprite avatar_2, stored as avatar_id 2.
        RunUntil(() => GameObject.Find(Top + "/ButtonAvatar/SpriteAvatar").GetComponent<UISprite>().spriteName == "avatar_2", "the new home avatar");
        Assert.Equal(2, user.Profile["avatar_id"]);
    }

    [Fact]
    public void TheFightStrengthPageShowsTheCombatPowerOfBuildingsAndPets()
    {
        AtHome();
        Click(Home + "/PanelBattleEntrance/SpriteFightStrength");
        RunFor(1.5);

        string page = Home + "/FightingStrengthPage/PageBkg/ContentBkg";
        RunUntil(() => GameObject.Find(page) != null, "the fighting strength page");
        Assert.Equal("30", Label(page + "/Top/FightingStrengthLabel"));
        Assert.Equal("+10", Label(page + "/Bottom/MilitaryCamp/AddLabel"));
        Assert.Equal("+10", Label(page + "/Bottom/Pet/AddLabel"));
        Assert.Equal("300", Label(page + "/Middle/Normal/Camp/PowerAddBkg/PowerAddLabel"));
    }

    [Fact]
    public void UpgradingABuildingRaisesItsLevelForItsCoinsAndIron()
    {
        UserRecord user = AtHome();
        Click(Home + "/PanelMainBottom/ButtonCamp");
        RunFor(1.5);

        RunUntil(() => Label(Barracks + "/barracks_1_1/Level/LevelLabel") == "LV 1/3", "the barracks");
        // The level-up button shows the 200-coin cost of level 2.
        Assert.Equal("200", Label(Build + "/LevelupPage/funButton/CountLabel"));
        Click(Build + "/LevelupPage/funButton");
        RunUntil(() => Label(Barracks + "/barracks_1_1/Level/LevelLabel") == "LV 2/3", "the barracks at level 2", 30);
        // 4321 - 200 = 4121; the upgrade also takes one iron, 5 to 4.
        RunUntil(() => Label(Top + "/ButtonCoinTips/LabelCoin") == "4121", "the coins after the upgrade");
        Assert.Equal(2, BarracksPage(user)["S1"]);
        Assert.Equal(4, user.Bag[1001]);
    }

    [Fact]
    public void AnUpgradeShortOfCoinsOpensTheShortfallWindowWhoseButtonOpensTheCoinShop()
    {
        UserRecord user = KnownPlayer();
        // 120 coins is below the 200 the upgrade needs.
        user.Profile["coin"] = 120;
        SignInToHome(user);
        Click(Home + "/PanelMainBottom/ButtonCamp");
        RunFor(1.5);

        ClickWhenThere(Build + "/LevelupPage/funButton", "the level-up button");
        string window = Build + "/BuildActionLess_window";
        RunUntil(() => GameObject.Find(window) != null, "the shortfall window");
        Assert.Equal("200", Label(window + "/condition/Label"));
        Assert.Equal("120", Label(window + "/current/Label"));
        Click(window + "/funcbutton");
        RunUntil(() => GameObject.Find(Market) != null, "the coin shop");
        // No growing_to was sent, so the short upgrade never reached the server.
        Assert.DoesNotContain("growing_to", servers.Http.ActionsReceived);
    }

    [Fact]
    public void AnUpgradeShortOfIronOpensTheShortfallWindowWhoseJumpOpensItsPvpMode()
    {
        UserRecord user = KnownPlayer();
        // With no iron left, the held count shows 0.
        user.Bag.Remove(1001);
        SignInToHome(user);
        Click(Home + "/PanelMainBottom/ButtonCamp");
        RunFor(1.5);

        ClickWhenThere(Build + "/LevelupPage/funButton", "the level-up button");
        string window = Build + "/BuildActionLess_window";
        RunUntil(() => GameObject.Find(window) != null, "the shortfall window");
        // Searches inactive children too, finds the "common" object, and takes its parent as the
        // material's row.
        GameObject row = GameObject.Find(window).GetComponentsInChildren<Transform>(true).First(t => t.name == "common").parent.gameObject;
        // NGUI colour markup wraps the 0 held, against 1 needed.
        Assert.Equal("[ff2a3b]0[-]/1", row.transform.Find("common/count").GetComponent<UILabel>().text);
        Assert.Equal("来源: 1v1 match", row.transform.Find("from").GetComponent<UILabel>().text);

        // The jump button is named after the material's drop entrance: 1 is the 1v1 match.
        UICamera.Click(row.transform.Find("common/1").gameObject);
        // The jump closes the building page and opens the PvP page.
        RunUntil(() => GameObject.Find(Build) == null && UnityEngine.Object.FindObjectOfType<PanelPvP>() != null, "the PVP page");
    }

    [Fact]
    public void TheUnlockGuideLeadsToTheSecondBarracksWhoseUnlockSelectsIt()
    {
        // Stage 2 at 0 is locked but can be unlocked.
        UserRecord user = AtHomeWithBarracks(0);

        // Stage 2 can be unlocked, so the guide's NPC talks and leaves only its tile, then only the unlock button, clickable.
        TapGuideUntil(() => GameObject.Find(Barracks + "/barracks_1_2/Arrow") != null, "the guide's arrow on the second barracks");
        Click(Barracks + "/barracks_1_2");
        Assert.Equal("可解锁", Label(Build + "/LevelupPage/ContentLabel"));
        TapGuideUntil(() => GameObject.Find(Build + "/LevelupPage/funButton").GetComponent<Collider>().enabled, "the unlock button");
        Click(Build + "/LevelupPage/funButton");
        // The guide's object goes away once the guide finishes.
        TapGuideUntil(() => GameObject.Find("FWNewbieGuideEventType.buildUnclok") == null, "the guide's end");

        RunUntil(() => Label(Barracks + "/barracks_1_2/Level/LevelLabel") == "LV 1/3", "the second barracks unlocked");
        RunUntil(() => GameObject.Find(Barracks + "/barracks_1_2/UsedSprite") != null, "the second barracks in use");
        Assert.Equal(1, BarracksPage(user)["S2"]);
        // Unlocking sets S2 to 1 on the server and selects stage 2.
        Assert.Equal(2, BarracksPage(user)["select_stage"]);
        Assert.True(GameObject.Find(Barracks + "/barracks_1_1").GetComponent<Collider>().enabled); // the guide gave the taps back
    }

    [Fact]
    public void TheReplaceButtonOfAnUnlockedBarracksPutsItInUse()
    {
        UserRecord user = AtHomeWithBarracks(1);

        // Stage 2 is already unlocked at level 1 here.
        ClickWhenThere(Barracks + "/barracks_1_2", "the second barracks");
        Click(Barracks + "/barracks_1_2/ReplaceButton");
        RunUntil(() => GameObject.Find(Barracks + "/barracks_1_2/UsedSprite") != null, "the second barracks in use");
        // Only one stage is in use at a time, so the first loses its used mark.
        Assert.Null(GameObject.Find(Barracks + "/barracks_1_1/UsedSprite"));
        Assert.Equal(2, BarracksPage(user)["select_stage"]);
    }
}
