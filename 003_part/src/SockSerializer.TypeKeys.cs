/*
 * Builds a fixed map from message and enum types to small integer keys and holds enum-reading
 * helpers for a protobuf-net TypeModel subclass. The static constructor fills a Dictionary<Type,
 * int> with 78 types numbered 0 to 77 in a single run and stores it in knownTypes. Each helper
 * named _N is tied to the entry whose key is N. For example, _9 reads
 * FWProtoPackage.GameEventType, which has key 9, and _17 reads PETEventType, which has key 0x11
 * (17). Each helper takes a boxed current value and a ProtoReader, passes a typed value to the
 * matching Read overload, and returns the result boxed as object.
 */
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
public sealed partial class SockSerializer : TypeModel
{
    /// <summary>
    /// Has no body of its own. The static constructor still runs before the first instance is
    /// created, so knownTypes is already filled when any instance exists.
    /// </summary>
    public SockSerializer()
    {
    }

    /// <summary>
    /// Helpers share one shape, so each can be called through an (object, ProtoReader) signature.
    /// The incoming object is unboxed to the concrete enum, and the Read result comes back boxed.
    /// The helper's number matches the type's key, here 9.
    /// </summary>
    internal static object _9(object value, ProtoBuf.ProtoReader reader)
    {
        // A boxed value of an unrelated type makes the unboxing cast below throw
        // InvalidCastException. A null value never reaches the cast.
        if (value != null)
        {
            return SockSerializer.Read((FWProtoPackage.GameEventType) value, reader);
        }
        // With no current value, the enum's default is passed, which is the member with numeric
        // value 0.
        return SockSerializer.Read(default(FWProtoPackage.GameEventType), reader);
    }

    /// <summary>
    /// Reads MapType, whose key is 12.
    /// </summary>
    internal static object _12(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((FWProtoPackage.MapType) value, reader);
        }
        return SockSerializer.Read(default(FWProtoPackage.MapType), reader);
    }

    /// <summary>
    /// Reads PETEventType, whose key is 0x11, which is 17.
    /// </summary>
    internal static object _17(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((FWProtoPackage.PETEventType) value, reader);
        }
        return SockSerializer.Read(default(FWProtoPackage.PETEventType), reader);
    }

    /// <summary>
    /// Reads RuneEventType, whose key is 0x17, which is 23.
    /// </summary>
    internal static object _23(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((FWProtoPackage.RuneEventType) value, reader);
        }
        return SockSerializer.Read(default(FWProtoPackage.RuneEventType), reader);
    }

    /// <summary>
    /// Reads SoldierLevel, whose key is 0x19, which is 25.
    /// </summary>
    internal static object _25(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((FWProtoPackage.SoldierLevel) value, reader);
        }
        return SockSerializer.Read(default(FWProtoPackage.SoldierLevel), reader);
    }

    /// <summary>
    /// Reads TowerEventType, whose key is 0x1d, which is 29.
    /// </summary>
    internal static object _29(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((FWProtoPackage.TowerEventType) value, reader);
        }
        return SockSerializer.Read(default(FWProtoPackage.TowerEventType), reader);
    }

    /// <summary>
    /// Reads TowerLevel, whose key is 30.
    /// </summary>
    internal static object _30(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((FWProtoPackage.TowerLevel) value, reader);
        }
        return SockSerializer.Read(default(FWProtoPackage.TowerLevel), reader);
    }

    /// <summary>
    /// Reads TowerState, whose key is 0x20, which is 32.
    /// </summary>
    internal static object _32(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((FWProtoPackage.TowerState) value, reader);
        }
        return SockSerializer.Read(default(FWProtoPackage.TowerState), reader);
    }

    /// <summary>
    /// Reads TowerType, whose key is 0x21, which is 33.
    /// </summary>
    internal static object _33(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((FWProtoPackage.TowerType) value, reader);
        }
        return SockSerializer.Read(default(FWProtoPackage.TowerType), reader);
    }

    /// <summary>
    /// Reads Login.GameMode, whose key is 0x26, which is 38.
    /// </summary>
    internal static object _38(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((Login.GameMode) value, reader);
        }
        return SockSerializer.Read(default(Login.GameMode), reader);
    }

    /// <summary>
    /// Reads the nested JoinGame.JoinType, whose key is 0x29, which is 41.
    /// </summary>
    internal static object _41(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((Login.JoinGame.JoinType) value, reader);
        }
        return SockSerializer.Read(default(Login.JoinGame.JoinType), reader);
    }

    /// <summary>
    /// Reads NotifyUserInviteState.NotifyType, whose key is 0x2c, which is 44.
    /// </summary>
    internal static object _44(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((Login.NotifyUserInviteState.NotifyType) value, reader);
        }
        return SockSerializer.Read(default(Login.NotifyUserInviteState.NotifyType), reader);
    }

    /// <summary>
    /// Reads ReplyCancelCreateGame.CancelType, whose key is 0x2e, which is 46.
    /// </summary>
    internal static object _46(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((Login.ReplyCancelCreateGame.CancelType) value, reader);
        }
        return SockSerializer.Read(default(Login.ReplyCancelCreateGame.CancelType), reader);
    }

    /// <summary>
    /// Reads Login.TeamMode, whose key is 0x33, which is 51.
    /// </summary>
    internal static object _51(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((Login.TeamMode) value, reader);
        }
        return SockSerializer.Read(default(Login.TeamMode), reader);
    }

    /// <summary>
    /// Reads RegisterMapServer.OperateType, whose key is 0x38, which is 56.
    /// </summary>
    internal static object _56(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((ServerIPC.RegisterMapServer.OperateType) value, reader);
        }
        return SockSerializer.Read(default(ServerIPC.RegisterMapServer.OperateType), reader);
    }

    /// <summary>
    /// Reads RegisterServer.ServerType, whose key is 0x3a, which is 58.
    /// </summary>
    internal static object _58(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((ServerIPC.RegisterServer.ServerType) value, reader);
        }
        return SockSerializer.Read(default(ServerIPC.RegisterServer.ServerType), reader);
    }

    /// <summary>
    /// Reads User.OSType, whose key is 0x43, which is 67.
    /// </summary>
    internal static object _67(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((User.OSType) value, reader);
        }
        return SockSerializer.Read(default(User.OSType), reader);
    }

    /// <summary>
    /// Reads User.PropsType, whose key is 0x45, which is 69.
    /// </summary>
    internal static object _69(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return SockSerializer.Read((User.PropsType) value, reader);
        }
        return SockSerializer.Read(default(User.PropsType), reader);
    }

    /// <summary>
    /// Runs once, before the first instance is created or any static member is used. Dictionary.Add
    /// throws on a repeated type. A duplicate line here would therefore fail type initialization,
    /// and every later use of SockSerializer would throw TypeInitializationException.
    /// </summary>
    static SockSerializer()
    {
        // The initial capacity 0x4e is 78, the exact number of entries added below, so the table
        // never has to resize while it is filled.
        Dictionary<Type, int> dictionary = new Dictionary<Type, int>(0x4e);
        // Keys start at 0 and rise by one per line in the order written. Inserting a type in the
        // middle shifts every later key, and with it the link to the _N helper of the same number.
        dictionary.Add(typeof(FWProtoPackage.Army), 0);
        dictionary.Add(typeof(FWProtoPackage.ArmyEvent), 1);
        dictionary.Add(typeof(FWProtoPackage.ArmyEventType), 2);
        dictionary.Add(typeof(FWProtoPackage.ArmyState), 3);
        dictionary.Add(typeof(FWProtoPackage.BasicArmy), 4);
        dictionary.Add(typeof(FWProtoPackage.Collider), 5);
        dictionary.Add(typeof(FWProtoPackage.ColliderType), 6);
        dictionary.Add(typeof(FWProtoPackage.FactionColor), 7);
        dictionary.Add(typeof(FWProtoPackage.GameEvent), 8);
        dictionary.Add(typeof(FWProtoPackage.GameEventType), 9);
        dictionary.Add(typeof(FWProtoPackage.GameResultUserItem), 10);
        dictionary.Add(typeof(FWProtoPackage.Map), 11);
        dictionary.Add(typeof(FWProtoPackage.MapType), 12);
        dictionary.Add(typeof(FWProtoPackage.PetEvent), 13);
        dictionary.Add(typeof(FWProtoPackage.PetEvent.Fury), 14);
        dictionary.Add(typeof(FWProtoPackage.PetEvent.SkillItem), 15);
        // Hex and decimal literals are mixed, but the sequence stays contiguous. 0x10 is 16 and
        // follows 15, and decimal 20 below sits between 0x13 (19) and 0x15 (21).
        dictionary.Add(typeof(FWProtoPackage.PetEvent.SkillResult), 0x10);
        dictionary.Add(typeof(FWProtoPackage.PETEventType), 0x11);
        dictionary.Add(typeof(FWProtoPackage.PlayBackFile), 0x12);
        dictionary.Add(typeof(FWProtoPackage.PlayBackFile.Command), 0x13);
        dictionary.Add(typeof(FWProtoPackage.PlayBackFile.Result), 20);
        dictionary.Add(typeof(FWProtoPackage.Row), 0x15);
        dictionary.Add(typeof(FWProtoPackage.RuneEvent), 0x16);
        dictionary.Add(typeof(FWProtoPackage.RuneEventType), 0x17);
        dictionary.Add(typeof(FWProtoPackage.Soldier), 0x18);
        dictionary.Add(typeof(FWProtoPackage.SoldierLevel), 0x19);
        dictionary.Add(typeof(FWProtoPackage.TowerData), 0x1a);
        dictionary.Add(typeof(FWProtoPackage.TowerEvent), 0x1b);
        dictionary.Add(typeof(FWProtoPackage.TowerEvent.DispatchTowerInfo), 0x1c);
        dictionary.Add(typeof(FWProtoPackage.TowerEventType), 0x1d);
        dictionary.Add(typeof(FWProtoPackage.TowerLevel), 30);
        dictionary.Add(typeof(FWProtoPackage.TowerRegulation), 0x1f);
        dictionary.Add(typeof(FWProtoPackage.TowerState), 0x20);
        dictionary.Add(typeof(FWProtoPackage.TowerType), 0x21);
        dictionary.Add(typeof(FWProtoPackage.Vector3D), 0x22);
        // The Login types continue the numbering straight after the last FWProtoPackage entry,
        // Vector3D at 0x22 (34).
        dictionary.Add(typeof(Login.CancelCreateGame), 0x23);
        dictionary.Add(typeof(Login.CreateGame), 0x24);
        dictionary.Add(typeof(Login.DelaySynch), 0x25);
        dictionary.Add(typeof(Login.GameMode), 0x26);
        dictionary.Add(typeof(Login.InviteGame), 0x27);
        dictionary.Add(typeof(Login.JoinGame), 40);
        dictionary.Add(typeof(Login.JoinGame.JoinType), 0x29);
        dictionary.Add(typeof(Login.LoginServer), 0x2a);
        dictionary.Add(typeof(Login.NotifyUserInviteState), 0x2b);
        dictionary.Add(typeof(Login.NotifyUserInviteState.NotifyType), 0x2c);
        dictionary.Add(typeof(Login.ReplyCancelCreateGame), 0x2d);
        dictionary.Add(typeof(Login.ReplyCancelCreateGame.CancelType), 0x2e);
        dictionary.Add(typeof(Login.ReplyMessage), 0x2f);
        dictionary.Add(typeof(Login.RequestUserInformation), 0x30);
        dictionary.Add(typeof(Login.RespondUserInformation), 0x31);
        dictionary.Add(typeof(Login.StartGame), 50);
        dictionary.Add(typeof(Login.TeamMode), 0x33);
        // ServerIPC.CreateGame and Login.CreateGame are different types, so each gets its own key,
        // 0x34 and 0x24.
        dictionary.Add(typeof(ServerIPC.CreateGame), 0x34);
        dictionary.Add(typeof(ServerIPC.CreateGame.MemberUser), 0x35);
        dictionary.Add(typeof(ServerIPC.LoseStuff), 0x36);
        dictionary.Add(typeof(ServerIPC.RegisterMapServer), 0x37);
        dictionary.Add(typeof(ServerIPC.RegisterMapServer.OperateType), 0x38);
        dictionary.Add(typeof(ServerIPC.RegisterServer), 0x39);
        dictionary.Add(typeof(ServerIPC.RegisterServer.ServerType), 0x3a);
        dictionary.Add(typeof(ServerIPC.ReplyGameScore), 0x3b);
        dictionary.Add(typeof(ServerIPC.ReplyGameScore.UserScore), 60);
        dictionary.Add(typeof(ServerIPC.RespondCreateGame), 0x3d);
        dictionary.Add(typeof(ServerIPC.RespondCreateGame.MemberUser), 0x3e);
        dictionary.Add(typeof(ServerIPC.ServerEvent), 0x3f);
        dictionary.Add(typeof(ServerIPC.StoreGameScore), 0x40);
        dictionary.Add(typeof(ServerIPC.StoreGameScore.UserScore), 0x41);
        // The User types take the remaining range, 0x42 through 0x4d, which is 66 to 77.
        dictionary.Add(typeof(User.GetUserStates), 0x42);
        dictionary.Add(typeof(User.OSType), 0x43);
        dictionary.Add(typeof(User.PropsItem), 0x44);
        dictionary.Add(typeof(User.PropsType), 0x45);
        dictionary.Add(typeof(User.RespondUserStates), 70);
        dictionary.Add(typeof(User.RespondUserStates.UserState), 0x47);
        dictionary.Add(typeof(User.UserBuilding), 0x48);
        dictionary.Add(typeof(User.UserGameState), 0x49);
        dictionary.Add(typeof(User.UserInformation), 0x4a);
        dictionary.Add(typeof(User.UserPet), 0x4b);
        dictionary.Add(typeof(User.UserPet.ActiveCombatSkill), 0x4c);
        // This is the last key, 0x4d (77), so the map holds 78 types, matching the capacity above.
        dictionary.Add(typeof(User.UserPet.PassiveSkill), 0x4d);
        // The dictionary is published to knownTypes only after every Add has succeeded, so code
        // reading knownTypes never sees a partly filled map.
        knownTypes = dictionary;
    }
}
