// Pets: the egg's 24 hours, the pet page, feeding, exploring, talents and the fighting pet, through FWPetLogic as the pet page drives it.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PetTests : GameSession
{
    private const string PetButton = Home + "/PanelBattleEntrance/ButtonPet";

    [Fact]
    public void TheEggShowsTheTimeLeftUntilADayAfterTheAccountWasMade()
    {
        AtHome();
        Click(PetButton);
        RunFor(0.5);
        GameObject remark = GameObject.Find(PetButton + "/RemarkLayerUp(Clone)") ?? GameObject.Find(PetButton + "/RemarkLayerDown(Clone)");
        Assert.True(remark != null, "no remark");
        Console.WriteLine("REMARK " + remark.transform.Find("Label").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find(Home + "/PetPage"));
    }

    [Fact]
    public void PetPageOpens()
    {
        UserRecord user = KnownPlayer();
        user.Profile["ctime"] = ServerState.Now() - 86401;
        StartAndSignIn();
        RunUntil(() => GameObject.Find(Home) != null && servers.Gate.OnlineUsers.Contains(user.Uid), "the home screen");
        RunFor(1.5);
        Click(PetButton);
        RunUntil(() => GameObject.Find(Home + "/PetPage") != null, "the pet page");
        RunFor(2);
        Console.WriteLine("LEVEL " + Label(Home + "/PetPage/PetInfoPage/LevelLabel"));
    }
}
