// Tests of the TCP gate protocol: SockSerializer bodies inside FWPackage frames, as FWTcpClient and FWNetworkManager use them.
using System;
using Xunit;

/// <summary>
/// Each test builds a message by hand, sends it through ThroughFrame and compares the decoded
/// fields. Unlike the page tests, the class carries no Engine collection attribute and creates no
/// GameObjects.
/// </summary>
public class ProtocolTests
{
    // Frames the message as the client sends it, splits the frame as the client receives it, and decodes the body.
    static T ThroughFrame<T>(uint protocolId, T message)
    {
        // Package writes the fixed-length header, which carries the protocol ID, and then the
        // serialized message body.
        byte[] frame = FWPackage.Package(protocolId, message);
        // The offset is 0 because the frame starts at the first byte of its own array.
        FWPackage.LogicPackage package = FWPackage.SplitLogicPackage(frame, 0);
        // The ID is read back from the header alone, so a mismatch here means the header was
        // written or read wrongly.
        Assert.Equal(protocolId, package.ProtocolID);
        // The frame must be exactly header plus body, with no trailing bytes, so byteContent holds
        // the whole body and nothing else.
        Assert.Equal(frame.Length, FWPackage.PROTOCOL_HEADER_LENGTH + package.byteContent.Length);
        // Only the body is decoded. The generic type, not the protocol ID, picks the message
        // class.
        return FWPackage.UnPackage<T>(package.byteContent);
    }

    [Fact]
    public void TowerEventRoundTripsWithNestedArmiesAndEnumDefaults()
    {
        // TowerEvent has enum fields, a 64-bit field and lists nested three deep, so one message
        // covers most of the serializer's cases.
        FWProtoPackage.TowerEvent sent = new FWProtoPackage.TowerEvent();
        sent.userId = 7;
        sent.towerId = 3;
        // This is above 0xFFFF, so the unsigned field has to survive more than two bytes. It is
        // read back as 0x10004u.
        sent.eventType = 0x10004;
        sent.towerType = FWProtoPackage.TowerType.TechnologyTower;
        sent.towerLevel = FWProtoPackage.TowerLevel.TowerLevel_3;
        sent.towerFaction = FWProtoPackage.FactionColor.Blue;
        // 1L << 40 is 1099511627776, which is past the 32-bit range, so gameSessionID only
        // round-trips if it is written as a 64-bit value.
        sent.gameSessionID = 1L << 40;
        // The nesting is army, then row, then soldier; the asserts below reach through all three
        // lists.
        FWProtoPackage.Row row = new FWProtoPackage.Row();
        row.id = 2;
        FWProtoPackage.Soldier soldier = new FWProtoPackage.Soldier();
        soldier.id = 9;
        soldier.bDisable = true;
        row.soldiers.Add(soldier);
        FWProtoPackage.BasicArmy army = new FWProtoPackage.BasicArmy();
        army.id = 11;
        army.rows.Add(row);
        sent.basicArmys.Add(army);
        // DispatchTowerInfo is a class nested in TowerEvent and goes into a second list of the
        // same message.
        FWProtoPackage.TowerEvent.DispatchTowerInfo dispatch = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
        dispatch.armyId = 11;
        dispatch.armyFaction = FWProtoPackage.FactionColor.Yellow;
        sent.dispatchInfos.Add(dispatch);

        // T is inferred from sent, so the decoded object is a TowerEvent.
        FWProtoPackage.TowerEvent got = ThroughFrame(FWProtocol.FW_P_TOWER_EVENT, sent);

        Assert.Equal(0x10004u, got.eventType);
        Assert.Equal(FWProtoPackage.TowerType.TechnologyTower, got.towerType);
        Assert.Equal(FWProtoPackage.TowerLevel.TowerLevel_3, got.towerLevel);
        Assert.Equal(FWProtoPackage.FactionColor.Blue, got.towerFaction);
        Assert.Equal(1L << 40, got.gameSessionID);
        // The chain of index lookups fails if any list level comes back empty.
        Assert.Equal(9, got.basicArmys[0].rows[0].soldiers[0].id);
        Assert.True(got.basicArmys[0].rows[0].soldiers[0].bDisable);
        Assert.Equal(FWProtoPackage.FactionColor.Yellow, got.dispatchInfos[0].armyFaction);
        // toTowerLevel was left at TowerLevel_1, which is not written and must come back as TowerLevel_1, not 0.
        Assert.Equal(FWProtoPackage.TowerLevel.TowerLevel_1, got.toTowerLevel);
    }

    [Fact]
    public void StartGameRoundTripsWithItsUserMembers()
    {
        // StartGame mixes plain fields with a list of user messages that themselves hold a nested
        // state and a list.
        Login.StartGame sent = new Login.StartGame();
        sent.UserID = 5;
        sent.Side = FWProtoPackage.FactionColor.Red;
        sent.GameSessionID = 77;
        sent.MapID = 4;
        // 1234567890123 is past Int32.MaxValue (2147483647), so StartTime checks 64-bit encoding.
        sent.StartTime = 1234567890123L;
        sent.Mode = Login.GameMode.Seize;
        sent.GameTeamMode = Login.TeamMode.TM2V2;
        User.UserInformation member = new User.UserInformation();
        member.userID = 5;
        member.name = "Ann";
        member.userState = new User.UserGameState();
        member.userState.faction = FWProtoPackage.FactionColor.Green;
        member.userState.isMainClient = true;
        User.PropsItem buff = new User.PropsItem();
        // Props is an int field, so the enum is stored through a cast.
        buff.Props = (int)User.PropsType.WinToken;
        buff.Count = 2;
        member.Buffs.Add(buff);
        sent.Members.Add(member);

        Login.StartGame got = ThroughFrame(FWProtocol.FW_SC_START_GAME, sent);

        Assert.Equal(FWProtoPackage.FactionColor.Red, got.Side);
        Assert.Equal(Login.GameMode.Seize, got.Mode);
        Assert.Equal(Login.TeamMode.TM2V2, got.GameTeamMode);
        Assert.Equal(1234567890123L, got.StartTime);
        Assert.Equal("Ann", got.Members[0].name);
        Assert.Equal(FWProtoPackage.FactionColor.Green, got.Members[0].userState.faction);
        Assert.True(got.Members[0].userState.isMainClient);
        // Props was set from (int)User.PropsType.WinToken, so this assert also pins that enum
        // member's numeric value to 108.
        Assert.Equal(108, got.Members[0].Buffs[0].Props);
    }

    [Fact]
    public void RespondUserStatesRoundTrips()
    {
        User.RespondUserStates sent = new User.RespondUserStates();
        sent.UserID = 1;
        User.RespondUserStates.UserState state = new User.RespondUserStates.UserState();
        state.UserID = 42;
        // 3L << 33 is 25769803776, past 32 bits, checking the 64-bit State field inside a nested
        // list item.
        state.State = 3L << 33;
        sent.States.Add(state);

        // The protocol ID only travels in the header. The body type still comes from the generic
        // parameter.
        User.RespondUserStates got = ThroughFrame(FWProtocol.FW_CS_GET_USER_STATE, sent);

        // Assert.Single fails if the list decoding drops the item or repeats it.
        Assert.Single(got.States);
        Assert.Equal(42, got.States[0].UserID);
        Assert.Equal(3L << 33, got.States[0].State);
    }

    [Fact]
    public void RespondCreateGameRoundTripsWithMembersAndModes()
    {
        // RespondCreateGame nests MemberUser, which in turn holds a list of UserBuilding from
        // another message namespace.
        ServerIPC.RespondCreateGame sent = new ServerIPC.RespondCreateGame();
        sent.GameSessionID = 99;
        sent.MapServerID = 8;
        sent.CreateUserID = 5;
        sent.Mode = Login.GameMode.Random;
        sent.GameTeamMode = Login.TeamMode.TM1V1;
        ServerIPC.RespondCreateGame.MemberUser user = new ServerIPC.RespondCreateGame.MemberUser();
        user.UserID = 5;
        user.GateID = 6;
        User.UserBuilding building = new User.UserBuilding();
        building.buildingType = 2;
        building.level = 3;
        user.Building.Add(building);
        sent.MemberUsers.Add(user);

        ServerIPC.RespondCreateGame got = ThroughFrame(FWProtocol.FW_CS_CREATE_GAME, sent);

        Assert.Equal(Login.GameMode.Random, got.Mode);
        Assert.Equal(Login.TeamMode.TM1V1, got.GameTeamMode);
        Assert.Equal(6, got.MemberUsers[0].GateID);
        Assert.Equal(3, got.MemberUsers[0].Building[0].level);
    }

    [Fact]
    public void ReaderRefusesFramesThatAreNotWhole()
    {
        // A small DelaySynch message gives a short real frame to damage in three ways.
        Login.DelaySynch ping = new Login.DelaySynch();
        ping.UserID = 3;
        byte[] frame = FWPackage.Package(FWProtocol.FW_PING, ping);

        // This copies only the header, so the body the header announces is missing.
        byte[] headerOnly = new byte[FWPackage.PROTOCOL_HEADER_LENGTH];
        Array.Copy(frame, headerOnly, headerOnly.Length);
        // A ProtocolID of 0 is how SplitLogicPackage reports a frame it will not split, as all
        // three asserts here expect.
        Assert.Equal(0u, FWPackage.SplitLogicPackage(headerOnly, 0).ProtocolID);

        // This frame is one byte short of its declared length.
        byte[] cut = new byte[frame.Length - 1];
        Array.Copy(frame, cut, cut.Length);
        Assert.Equal(0u, FWPackage.SplitLogicPackage(cut, 0).ProtocolID);

        // The whole frame is copied, and then the four bytes from offset 4, the ones the
        // variable's name marks as the length, are zeroed; that frame is refused as well.
        byte[] zeroLength = (byte[])frame.Clone();
        Array.Clear(zeroLength, 4, 4);
        Assert.Equal(0u, FWPackage.SplitLogicPackage(zeroLength, 0).ProtocolID);
    }
}
