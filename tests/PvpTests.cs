// PVP: the panel, queueing over the gate, invitations, a match to its result, surrender, robot mode.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class PvpTests : GameSession
{
    private const string PvpButton = Home + "/PanelBattleEntrance/ButtonPVP";
    private const string Panel = Home + "/PanelMainPVP";

    [Fact]
    public void Scratch()
    {
        UserRecord user = AtHome();
        Click(PvpButton);
        RunFor(3);
        Console.WriteLine(Program.Dump(Home));
    }
}
