// Pets: the egg's 24 hours, the pet page, feeding, exploring and collecting, talents and the fighting pet, through FWPetLogic as the pet page drives it.
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PetTests : GameSession
{
    private const string PetButton = Home + "/PanelBattleEntrance/ButtonPet";
    private const string Page = Home + "/PetPage";

    private static Dictionary<string, object> ServerPet(UserRecord user)
    {
        return (Dictionary<string, object>)user.Pets["p1"];
    }

    // The map tile's pet icon, shown while a pet explores there (the tile may sit on the hidden exploration tab).
    private static bool Exploring()
    {
        return GameObject.Find(Page).transform.Find("ExplorePage/map_1/PetIcon").gameObject.activeSelf;
    }

    // A player whose account is older than a day, on the home screen with the pet page open.
    private UserRecord AtPetPage(Action<UserRecord> setUp = null)
    {
        UserRecord user = KnownPlayer();
        user.Profile["ctime"] = ServerState.Now() - 86400 - 60;
        if (setUp != null) setUp(user);
        SignInToHome(user);
        Click(PetButton);
        RunUntil(() => Label(Page + "/PetInfoPage/LevelLabel") == "Lv." + ServerPet(user)["level"], "the pet page with the pet");
        return user;
    }

    [Fact]
    public void TheEggHatchesADayAfterTheAccountWasMade()
    {
        PrepareNewUser("ctime", ServerState.Now() - 86400 + 5);
        UserRecord user = KnownPlayer();
        PlayerPrefs.SetString("FWNewbieGuideEventType.Guide_Unlock_Pet", "true"); // the newbie guide that starts at hatching is not under test here
        StartAndSignIn();
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the home screen");
        RunFor(1.5); // the login page goes after 1 s

        // Before: the egg's remark tells the time left and the page stays shut.
        Click(PetButton);
        RunFor(0.2);
        GameObject remark = GameObject.Find(PetButton + "/RemarkLayerDown(Clone)");
        Assert.True(remark != null, "no remark on the egg");
        Assert.Matches(@"^\[b\]神秘的龙蛋\[/b\]\n0:0:[1-5]后孵化$", remark.transform.Find("Label").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find(Page));

        // After: the login reward that pops up over the home screen meanwhile is taken. Then, as a player does, its page
        // is closed whenever it shows (a late get_activity reply still holding the reward pops it up again), and the same
        // button is tapped again while no pet page has opened and nothing covers it, until the page opens.
        string rewards = Home + "/ActivePanel/Background";
        RunUntil(() => GameObject.Find(rewards + "/ContentBg/LoginRewardView/Monday/SelectedMark") != null, "the login reward popping up");
        Click(rewards + "/ContentBg/LoginRewardView/Monday");
        RunUntil(() => GameObject.Find(rewards + "/ContentBg/LoginRewardView/Monday/CompleteMark") != null, "the reward received");
        System.Diagnostics.Stopwatch sinceTap = null;
        RunUntil(() =>
        {
            if (GameObject.Find(Page) != null) return true;
            if (GameObject.Find(rewards) != null) Click(rewards + "/CloseButton");
            else if ((sinceTap == null || sinceTap.Elapsed.TotalSeconds > 1) && UICamera.CoveredBy(GameObject.Find(PetButton)) == null)
            {
                Click(PetButton);
                sinceTap = System.Diagnostics.Stopwatch.StartNew();
            }
            return false;
        }, "the pet page", 30);
        Assert.Contains("get_pet_info", servers.Http.ActionsReceived);
    }

    [Fact]
    public void FeedingThePetRaisesItsLevelAndItEvolves()
    {
        UserRecord user = AtPetPage();
        Click(Page + "/PetInfoPage/ButtonFeed");
        RunUntil(() => GameObject.Find(Page + "/FoodView(Clone)") != null, "the feeding view");
        string view = Page + "/FoodView(Clone)/BkgSprite/";
        string feedButton = view + "RightContainer/ContentBkgSprite/FoodContainer/FeedButton";

        // With no food in the feeding slots the button sends nothing.
        Click(feedButton);
        RunFor(0.3);
        Assert.DoesNotContain("feed_the_pet", servers.Http.ActionsReceived);

        // Both dragon fruits from the bag into the slots (50 experience each; level 1 needs 100), then feed.
        Click(view + "RightContainer/ContentBkgSprite/ScrollView/GridView/item_0");
        Click(view + "RightContainer/ContentBkgSprite/ScrollView/GridView/item_0");
        Assert.Equal(FoodItem.State.STATE_SPRITE, GameObject.Find(view + "RightContainer/ContentBkgSprite/FoodContainer/FoodItem_2").GetComponent<FoodItem>().getCurrentState());
        Click(feedButton);
        RunUntil(() => Label(view + "LeftContainer/PetTexturePage/Level/Label") == "Lv.2", "the fed pet at level 2");
        Assert.Equal("3", Label(view + "LeftContainer/PetTexturePage/Attributes/fire/Label"));
        Assert.False(user.Bag.ContainsKey(3001));
        Assert.Equal(2, FWPetLogic.Instance.GetUnlockedGridCountToFeedPet(1)); // each fruit's 30 s of digestion holds a slot

        // The level-up window; closing it plays the evolution into the level-2 skill's form.
        RunUntil(() => GameObject.Find(Page + "/FoodView(Clone)/PetUpgradeWindow(Clone)") != null, "the level-up window");
        Assert.Equal("Lv.1 → Lv.2", Label(Page + "/FoodView(Clone)/PetUpgradeWindow(Clone)/LevelLabel"));
        Click(Page + "/FoodView(Clone)/PetUpgradeWindow(Clone)/ButtonClose");
        RunFor(0.1);
        Assert.NotNull(GameObject.Find("UIPetSpineRender/EvolutionFX"));
        RunFor(0.6);
        Assert.Equal("skeleton_SkeletonData_ID_1_Level_2", GameObject.Find("UIPetSpineRender/Skeleton").GetComponent<SkeletonAnimation>().skeletonDataAsset.name);
        Assert.Equal("Lv.2", Label(Page + "/PetInfoPage/LevelLabel"));
    }

    [Fact]
    public void APetSentExploringPaysTheCostAndShowsItsTimerOnTheMap()
    {
        UserRecord user = AtPetPage();
        Click(Page + "/Tabs/TabExploration");
        Click(Page + "/ExplorePage/map_1");
        string preview = Page + "/ExplorePage/PetExplorePreViewPage(Clone)";
        RunUntil(() => GameObject.Find(preview) != null, "the explore preview");
        RunFor(0.2);
        Assert.Equal("10", Label(preview + "/exploreButton/CostLabel"));
        Assert.Equal("Lv.1 Fire dragon", Label(preview + "/PetNameLabel"));
        Assert.Equal("Treasure in woods +10%", GameObject.Find(preview + "/ExploreSkillGrid").GetComponentInChildren<ExplorePageSkillItem>().des.text);
        Assert.Equal(2, GameObject.Find(preview + "/BaseRewardGrid").transform.childCount + GameObject.Find(preview + "/ExtraRewardGrid").transform.childCount);

        Transform slots = GameObject.Find(Page + "/ExplorePage/map_1/SlotsGrid").transform;
        Assert.Equal(1, slots.childCount); // m1's one basic award
        ConfigurationManager.Instance.PetConfig.Map[1].CircleTime = 5; // m1 takes 60 s; 5 s for the test

        Click(preview + "/exploreButton");
        RunUntil(() => Exploring(), "the exploring pet on the map");
        Assert.Equal("m1", ServerPet(user)["explore_location"]);
        // The exploring tile no longer opens the send preview.
        RunFor(0.2);
        Click(Page + "/ExplorePage/map_1");
        RunFor(0.5);
        Assert.Null(GameObject.Find(preview));
        Assert.Equal(4311, Convert.ToInt32(user.Profile["coin"]));
        RunFor(1.2);
        Assert.Matches("^0:0:[34]$", Label(Page + "/ExplorePage/map_1/TimeLabel"));

        // Back from the trip, the tile shows its award slot again, once.
        ServerPet(user)["explore_begin_time"] = ServerState.Now() - 60;
        RunUntil(() => GameObject.Find(Page + "/PetExploreResultPage(Clone)") != null, "the explore result", 10);
        Click(Page + "/PetExploreResultPage(Clone)/ConfirmButton");
        RunUntil(() => !Exploring(), "the map free again");
        Assert.Equal(1, slots.childCount);
    }

    [Fact]
    public void AnExploreResultIsCollectedWhenItsTimerEnds()
    {
        UserRecord user = AtPetPage(u =>
        {
            var pet = (Dictionary<string, object>)u.Pets["p1"];
            pet["explore_location"] = "m1";
            pet["explore_begin_time"] = ServerState.Now() - 56; // m1 takes 60 s
        });
        Assert.True(Exploring());
        RunFor(2);
        Assert.DoesNotContain("get_pet_explore_result", servers.Http.ActionsReceived);

        // 3 s after the timer's last second the result is asked for and shown.
        string result = Page + "/PetExploreResultPage(Clone)";
        RunUntil(() => GameObject.Find(result) != null, "the explore result", 10);
        Assert.Equal(6, user.Bag[1001]);
        Assert.Equal(3, user.Bag[3001]);
        Assert.Equal(1, GameObject.Find(result + "/BasicRewardGrid").transform.childCount);
        Assert.Equal(1, GameObject.Find(result + "/ExtraRewardGrid").transform.childCount);

        Click(result + "/ConfirmButton");
        RunUntil(() => !Exploring(), "the map free again");
        Assert.Null(GameObject.Find(result));
    }

    [Fact]
    public void ATalentIsUnlockedForCoinsAndThenEquipped()
    {
        UserRecord user = AtPetPage(u => ServerPet(u)["level"] = 10); // the first talents open at level 10
        Click(Page + "/PetInfoPage/ButtonGenius");
        string view = Page + "/GeniusView(Clone)";
        string bottom = view + "/BkgSprite/BkgTexture/RightContainer/BottomContainer/";
        RunUntil(() => Label(view + "/BkgSprite/BkgTexture/RightContainer/TitleBkg/TitleLabel") == "Fire scales", "the talents with the first one chosen");
        Assert.NotNull(GameObject.Find(bottom + "LockState"));
        Assert.Null(GameObject.Find(bottom + "UnequipedState"));
        Assert.Equal("100", Label(bottom + "LockState/ContentBkgSprite/UnlockButton/NumLabel"));

        Click(bottom + "LockState/ContentBkgSprite/UnlockButton");
        RunUntil(() => GameObject.Find(view + "/ConfirmLayer(Clone)/ButtonConfirm") != null, "the unlock confirmation");
        RunFor(0.1); // its buttons take their handlers in Start
        Click(view + "/ConfirmLayer(Clone)/ButtonConfirm");
        RunUntil(() => GameObject.Find(bottom + "UnequipedState/EquipButton") != null && GameObject.Find(bottom + "LockState") == null, "the unlocked talent");
        Assert.Equal(4221, Convert.ToInt32(user.Profile["coin"]));
        Assert.Equal(new List<object> { "e1" }, ((Dictionary<string, object>)ServerPet(user)["efficiency_unlocked"])["elementary"]);

        Click(bottom + "UnequipedState/EquipButton");
        RunUntil(() => GameObject.Find(bottom + "EquipedState") != null && GameObject.Find(bottom + "UnequipedState") == null, "the equipped talent");
        Assert.Equal("e1", ((Dictionary<string, object>)ServerPet(user)["efficiency_addition"])["elementary"]);
        Assert.NotNull(GameObject.Find(view + "/BkgSprite/BkgTexture/LeftContainer/ContentView/ScrollView/GridView/GeniusItem0/RightView/ItemBkgSprite_1/ItemButton/ItemEquiped"));
    }

    [Fact]
    public void ThePetChosenToFightIsMarked()
    {
        UserRecord user = AtPetPage(u => ((Dictionary<string, object>)u.Profile["pets"])["fighted"] = "");
        Assert.False(GameObject.Find(Page).transform.Find("PetInfoPage/FightingSprite").gameObject.activeSelf);

        Click(Page + "/PetInfoPage/ButtonFight");
        RunUntil(() => GameObject.Find(Page + "/PetInfoPage/FightingSprite") != null, "the fighting mark");
        Assert.Equal("p1", ((Dictionary<string, object>)user.Profile["pets"])["fighted"]);
        Assert.Equal(1, FWUserManager.GetInstance().SelfData.petInfo.FightingPetId);
    }
}
