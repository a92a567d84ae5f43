// Pets: the egg's 24 hours, the pet page, feeding, exploring and collecting, talents and the fighting pet, through FWPetLogic as the pet page drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PetTests : GameSession
{
    private const string PetButton = Home + "/PanelBattleEntrance/ButtonPet";
    private const string Page = Home + "/PetPage";

    private Dictionary<string, object> ServerPet(UserRecord user)
    {
        return (Dictionary<string, object>)user.Pets["p1"];
    }

    // A player whose account is older than a day, on the home screen with the pet page open.
    private UserRecord AtPetPage(Action<UserRecord> setUp = null)
    {
        UserRecord user = KnownPlayer();
        user.Profile["ctime"] = ServerState.Now() - 86400 - 60;
        if (setUp != null) setUp(user);
        StartAndSignIn();
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the home screen");
        RunFor(1.5);
        Click(PetButton);
        RunUntil(() => Label(Page + "/PetInfoPage/LevelLabel") == "Lv." + ServerPet(user)["level"], "the pet page with the pet");
        return user;
    }

    [Fact]
    public void TheEggHatchesADayAfterTheAccountWasMade()
    {
        UserRecord user = KnownPlayer();
        user.Profile["ctime"] = ServerState.Now() - 86400 + 3;
        StartAndSignIn();
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the home screen");

        // Before: the egg's remark tells the time left and the page stays shut.
        Click(PetButton);
        RunFor(0.2);
        GameObject remark = GameObject.Find(PetButton + "/RemarkLayerDown(Clone)");
        Assert.True(remark != null, "no remark on the egg");
        Assert.Matches(@"^\[b\]神秘的龙蛋\[/b\]\n00:00:0[0-3]后孵化$", remark.transform.Find("Label").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find(Page));

        // After: the same button opens the page.
        RunFor(4);
        Click(PetButton);
        RunUntil(() => GameObject.Find(Page) != null, "the pet page");
        Assert.Contains("get_pet_info", servers.Http.ActionsReceived);
    }
}
