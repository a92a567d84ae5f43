/*
 * Reads and writes several protobuf messages with protobuf-net's ProtoReader and ProtoWriter:
 * CreateGame with its nested MemberUser entries, LoseStuff, RegisterMapServer, RegisterServer and
 * ReplyGameScore, plus bare codecs for three enums. Each message writer first rejects derived
 * runtime types. It then emits its numbered fields in ascending order, wraps each nested message
 * between StartSubItem and EndSubItem, and ends by appending any extension data held on the
 * object. Each message reader loops over field headers until none remain and creates and registers
 * its target lazily on the first field it meets. It maps wire integers back to enum members
 * through explicit tables that throw on unknown numbers, and it keeps unrecognised fields as
 * extension data. The enum tables are fixed integer mappings rather than the members' numeric
 * values, so any change to one direction must be mirrored in the other.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;

public sealed partial class SockSerializer : TypeModel
{
    /// <summary>
    /// Decodes a bare TeamMode varint with the table 1 to TM1VN, 2 to TM2V2 and 3 to TM1V1. The
    /// incoming value a is not consulted. Any other number, including 0, goes to ThrowEnumException
    /// instead of falling back to the default member.
    /// </summary>
    private static Login.TeamMode Read(Login.TeamMode a, ProtoBuf.ProtoReader b)
    {
        Login.TeamMode result = default(Login.TeamMode);
        int num = b.ReadInt32();
        if (num == 1)
        {
            result = Login.TeamMode.TM1VN;
        }
        else if (num == 2)
        {
            result = Login.TeamMode.TM2V2;
        }
        else if (num == 3)
        {
            result = Login.TeamMode.TM1V1;
        }
        else
        {
            b.ThrowEnumException(typeof(Login.TeamMode), num);
        }
        return result;
    }

    /// <summary>
    /// Serializes a CreateGame. Fields 1 and 2 always go out, each member becomes its own
    /// length-prefixed field 3 entry, and fields 4 to 6 are skipped at their default values.
    /// Example: with MapID 0 and GameTeamMode TM1VN, no bytes for field 5 or field 6 are produced
    /// at all.
    /// </summary>
    private static void Write(ServerIPC.CreateGame a, ProtoBuf.ProtoWriter b)
    {
        // Only the exact type is accepted, since only CreateGame's own members are written below.
        // A derived instance is reported through the library's unexpected-subtype error.
        if (a.GetType() != typeof(ServerIPC.CreateGame))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.CreateGame), a.GetType());
        }
        long gameSessionID = a.GameSessionID;
        // GameSessionID is written as a varint even when it is zero, so a message produced here
        // always carries field 1.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(gameSessionID, b);
        int createUserID = a.CreateUserID;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt32(createUserID, b);
        List<ServerIPC.CreateGame.MemberUser> memberUsers = a.MemberUsers;
        // A null list writes nothing, so a null list and an empty list look the same on the wire:
        // no field 3 entries.
        if (memberUsers != null)
        {
            foreach (ServerIPC.CreateGame.MemberUser memberUser in memberUsers)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
                // StartSubItem and EndSubItem must bracket the nested Write so that the member's
                // bytes get a length prefix. The returned token pairs each EndSubItem with its own
                // StartSubItem.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(memberUser, b);
                Write(memberUser, b);
                ProtoBuf.ProtoWriter.EndSubItem(token, b);
            }
        }
        Login.GameMode mode = a.Mode;
        // Mode is left off the wire when it is Normal, so Normal is carried by the field being absent.
        // A reader that finds no field 4 keeps whatever Mode the object already holds, so Normal
        // survives a round trip only if that value is Normal.
        if (mode != Login.GameMode.Normal)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, b);
            // Wire table for GameMode: Random is 0, Normal 1, Seize 2 and Score 4. Number 3 is
            // never produced here, and the readers reject it.
            if (mode == Login.GameMode.Random)
            {
                ProtoBuf.ProtoWriter.WriteInt32(0, b);
            }
            else if (mode == Login.GameMode.Normal)
            {
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
            }
            else if (mode == Login.GameMode.Seize)
            {
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
            }
            else if (mode == Login.GameMode.Score)
            {
                ProtoBuf.ProtoWriter.WriteInt32(4, b);
            }
            else
            {
                // Any GameMode value outside the four listed members stops the write through the
                // library's enum exception, after the field 4 header has already been emitted.
                ProtoBuf.ProtoWriter.ThrowEnumException(b, mode);
            }
        }
        Login.TeamMode gameTeamMode = a.GameTeamMode;
        // TM1VN is left off the wire the same way. Its absence is the only way TM1VN
        // travels, so the reader must start from an object whose GameTeamMode is already TM1VN.
        if (gameTeamMode != Login.TeamMode.TM1VN)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, b);
            // Team mode numbering starts at 1 (TM1VN 1, TM2V2 2, TM1V1 3), the same table the bare
            // TeamMode reader at the top uses.
            if (gameTeamMode == Login.TeamMode.TM1VN)
            {
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
            }
            else if (gameTeamMode == Login.TeamMode.TM2V2)
            {
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
            }
            else if (gameTeamMode == Login.TeamMode.TM1V1)
            {
                ProtoBuf.ProtoWriter.WriteInt32(3, b);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(b, gameTeamMode);
            }
        }
        int mapID = a.MapID;
        // A MapID of 0 is omitted, so on reading, MapID keeps whatever value the target object
        // already holds.
        if (mapID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(mapID, b);
        }
        // Unknown fields captured by an earlier Read into this object are written after the known
        // ones, so a message passed through unchanged keeps them.
        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Deserializes a CreateGame into a, or into a new instance when a is null. It dispatches on
    /// each field header until ReadFieldHeader returns 0 at the end of the message or sub-item.
    /// Fields may arrive in any order. A scalar field that appears twice keeps the last value read.
    /// </summary>
    private static ServerIPC.CreateGame Read(ServerIPC.CreateGame a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            if (num == 1)
            {
                // The object is created only once a field is actually seen. NoteObject registers
                // it with the reader straight after construction, before any field value is stored
                // on it.
                if (a == null)
                {
                    a = new ServerIPC.CreateGame();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.GameSessionID = b.ReadInt64();
                continue;
            }
            if (num == 2)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.CreateUserID = b.ReadInt32();
                continue;
            }
            if (num == 3)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                List<ServerIPC.CreateGame.MemberUser> memberUsers = a.MemberUsers;
                if (memberUsers == null)
                {
                    memberUsers = new List<ServerIPC.CreateGame.MemberUser>();
                }
                // Adjacent field 3 entries are consumed in one pass. TryReadFieldHeader moves on
                // only when the next header has the same field number; otherwise it returns false
                // and the outer loop handles that header.
                int fieldNumber = b.FieldNumber;
                do
                {
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(b);
                    // Each member is read into a fresh target (null), so consecutive entries never
                    // merge into one MemberUser.
                    ServerIPC.CreateGame.MemberUser item = Read((ServerIPC.CreateGame.MemberUser)null, b);
                    ProtoBuf.ProtoReader.EndSubItem(token, b);
                    memberUsers.Add(item);
                }
                while (b.TryReadFieldHeader(fieldNumber));
                continue;
            }
            if (num == 4)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                ServerIPC.CreateGame game = a;
                int num2 = b.ReadInt32();
                // Wire values 0, 1, 2 and 4 map back to Random, Normal, Seize and Score. A value
                // of 3, or any other unlisted number, goes to ThrowEnumException rather than being
                // stored.
                Login.GameMode mode = default(Login.GameMode);
                if (num2 == 0)
                {
                    mode = Login.GameMode.Random;
                }
                else if (num2 == 1)
                {
                    mode = Login.GameMode.Normal;
                }
                else if (num2 == 2)
                {
                    mode = Login.GameMode.Seize;
                }
                else if (num2 == 4)
                {
                    mode = Login.GameMode.Score;
                }
                else
                {
                    b.ThrowEnumException(typeof(Login.GameMode), num2);
                }
                game.Mode = mode;
                continue;
            }
            if (num == 5)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                ServerIPC.CreateGame game = a;
                int num3 = b.ReadInt32();
                // Only 1 to 3 are accepted here. A wire value of 0 goes to ThrowEnumException even
                // though the team mode numbering has no member at 0.
                Login.TeamMode gameTeamMode = default(Login.TeamMode);
                if (num3 == 1)
                {
                    gameTeamMode = Login.TeamMode.TM1VN;
                }
                else if (num3 == 2)
                {
                    gameTeamMode = Login.TeamMode.TM2V2;
                }
                else if (num3 == 3)
                {
                    gameTeamMode = Login.TeamMode.TM1V1;
                }
                else
                {
                    b.ThrowEnumException(typeof(Login.TeamMode), num3);
                }
                game.GameTeamMode = gameTeamMode;
                continue;
            }
            if (num == 6)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.MapID = b.ReadInt32();
                continue;
            }
            // Any field number outside 1 to 6 is kept as extension data on the object rather than
            // dropped, which is what lets Write emit it again later.
            if (a == null)
            {
                a = new ServerIPC.CreateGame();
                ProtoBuf.ProtoReader.NoteObject(a, b);
            }
            b.AppendExtensionData(a);
        }
        // An empty message with no fields still yields a new CreateGame rather than null. A
        // caller-supplied target comes back unchanged in that case.
        if (a == null)
        {
            a = new ServerIPC.CreateGame();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Serializes one member. UserID (field 1) and GateID (field 2) are always written. Name,
    /// group, building, AI level, buffs and avatar are skipped at null, empty or zero. Example: a
    /// member with only UserID 7 and GateID 9 set produces just two varint fields plus any
    /// extension data.
    /// </summary>
    private static void Write(ServerIPC.CreateGame.MemberUser a, ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(ServerIPC.CreateGame.MemberUser))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.CreateGame.MemberUser), a.GetType());
        }
        int userID = a.UserID;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt32(userID, b);
        long gateID = a.GateID;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(gateID, b);
        string userName = a.UserName;
        // Both null and an empty string are skipped. An empty name therefore does not arrive as
        // empty: the reader leaves UserName as the target already has it.
        if (userName != null && !(userName == ""))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(userName, b);
        }
        int groupID = a.GroupID;
        if (groupID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(groupID, b);
        }
        // The building is a nested message in field 5, written through the UserBuilding overload
        // of Write inside its own length prefix. It is left out when null.
        User.UserBuilding building = a.Building;
        if (building != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, b);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(building, b);
            Write(building, b);
            ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
        int levelAI = a.LevelAI;
        if (levelAI != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(levelAI, b);
        }
        List<User.PropsItem> buffs = a.buffs;
        if (buffs != null)
        {
            // Each buff is a separate length-prefixed field 7 entry written by the PropsItem
            // overload. A null list writes no field 7 at all.
            foreach (User.PropsItem buff in buffs)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, b);
                ProtoBuf.SubItemToken buffToken = ProtoBuf.ProtoWriter.StartSubItem(buff, b);
                Write(buff, b);
                ProtoBuf.ProtoWriter.EndSubItem(buffToken, b);
            }
        }
        int avatarID = a.avatarID;
        if (avatarID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(avatarID, b);
        }
        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Decodes one MemberUser using the same header loop and lazy creation as CreateGame.
    /// CreateGame's reader calls it with a null target for each field 3 entry, so this method
    /// builds the object that gets added there.
    /// </summary>
    private static ServerIPC.CreateGame.MemberUser Read(ServerIPC.CreateGame.MemberUser a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            if (num == 1)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame.MemberUser();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.UserID = b.ReadInt32();
                continue;
            }
            if (num == 2)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame.MemberUser();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.GateID = b.ReadInt64();
                continue;
            }
            if (num == 3)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame.MemberUser();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                ServerIPC.CreateGame.MemberUser memberUser = a;
                string text = b.ReadString();
                // A null string from the reader is not stored, so UserName keeps its previous
                // value in that case.
                if (text != null)
                {
                    memberUser.UserName = text;
                }
                continue;
            }
            if (num == 4)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame.MemberUser();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.GroupID = b.ReadInt32();
                continue;
            }
            if (num == 5)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame.MemberUser();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                ServerIPC.CreateGame.MemberUser memberUser = a;
                // The current Building is handed to the UserBuilding reader as its target.
                // Whatever that reader returns is assigned only when it is not null.
                User.UserBuilding building = a.Building;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(b);
                User.UserBuilding userBuilding = Read(building, b);
                ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (userBuilding != null)
                {
                    memberUser.Building = userBuilding;
                }
                continue;
            }
            if (num == 6)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame.MemberUser();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.LevelAI = b.ReadInt32();
                continue;
            }
            if (num == 7)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame.MemberUser();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                List<User.PropsItem> buffs = a.buffs;
                if (buffs == null)
                {
                    buffs = new List<User.PropsItem>();
                }
                // Adjacent field 7 entries are read in one run, as with CreateGame's members, each
                // into a fresh PropsItem.
                int fieldNumber = b.FieldNumber;
                do
                {
                    ProtoBuf.SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(b);
                    User.PropsItem item = Read((User.PropsItem)null, b);
                    ProtoBuf.ProtoReader.EndSubItem(token2, b);
                    buffs.Add(item);
                }
                while (b.TryReadFieldHeader(fieldNumber));
                continue;
            }
            if (num == 8)
            {
                if (a == null)
                {
                    a = new ServerIPC.CreateGame.MemberUser();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.avatarID = b.ReadInt32();
                continue;
            }
            if (a == null)
            {
                a = new ServerIPC.CreateGame.MemberUser();
                ProtoBuf.ProtoReader.NoteObject(a, b);
            }
            b.AppendExtensionData(a);
        }
        if (a == null)
        {
            a = new ServerIPC.CreateGame.MemberUser();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Serializes a LoseStuff. Id (field 1) and Number (field 3) are written even when zero, but
    /// WinOrLose (field 2) is left out at 0. Example: Id 5, WinOrLose 0, Number 3 puts only fields
    /// 1 and 3 on the wire, and the reader then leaves WinOrLose untouched.
    /// </summary>
    private static void Write(ServerIPC.LoseStuff a, ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(ServerIPC.LoseStuff))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.LoseStuff), a.GetType());
        }
        int id = a.Id;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt32(id, b);
        int winOrLose = a.WinOrLose;
        if (winOrLose != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(winOrLose, b);
        }
        int number = a.Number;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt32(number, b);
        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Decodes a LoseStuff with the same header loop as the other readers. Fields 1 to 3 are plain
    /// ints, and anything else becomes extension data.
    /// </summary>
    private static ServerIPC.LoseStuff Read(ServerIPC.LoseStuff a, ProtoBuf.ProtoReader b)
    {
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            if (num == 1)
            {
                if (a == null)
                {
                    a = new ServerIPC.LoseStuff();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.Id = b.ReadInt32();
                continue;
            }
            if (num == 2)
            {
                if (a == null)
                {
                    a = new ServerIPC.LoseStuff();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.WinOrLose = b.ReadInt32();
                continue;
            }
            if (num == 3)
            {
                if (a == null)
                {
                    a = new ServerIPC.LoseStuff();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.Number = b.ReadInt32();
                continue;
            }
            if (a == null)
            {
                a = new ServerIPC.LoseStuff();
                ProtoBuf.ProtoReader.NoteObject(a, b);
            }
            b.AppendExtensionData(a);
        }
        if (a == null)
        {
            a = new ServerIPC.LoseStuff();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Operate is always written, so Connect (wire 0) still shows up as field 1. Map server IDs go
    /// out unpacked, with one field 2 header per ID.
    /// </summary>
    private static void Write(ServerIPC.RegisterMapServer a, ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(ServerIPC.RegisterMapServer))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.RegisterMapServer), a.GetType());
        }
        ServerIPC.RegisterMapServer.OperateType operate = a.Operate;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        // OperateType table: Connect is 0 and DisConnect is 1. Any other value reaches
        // ThrowEnumException after the header has been written.
        if (operate == ServerIPC.RegisterMapServer.OperateType.Connect)
        {
            ProtoBuf.ProtoWriter.WriteInt32(0, b);
        }
        else if (operate == ServerIPC.RegisterMapServer.OperateType.DisConnect)
        {
            ProtoBuf.ProtoWriter.WriteInt32(1, b);
        }
        else
        {
            ProtoBuf.ProtoWriter.ThrowEnumException(b, operate);
        }
        List<long> mapServerIDs = a.MapServerIDs;
        if (mapServerIDs != null)
        {
            foreach (long current in mapServerIDs)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
                ProtoBuf.ProtoWriter.WriteInt64(current, b);
            }
        }
        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Decodes a RegisterMapServer. The operate local is kept across loop passes and written to the
    /// object each time field 1 is seen, so the last field 1 wins.
    /// </summary>
    private static ServerIPC.RegisterMapServer Read(ServerIPC.RegisterMapServer a, ProtoBuf.ProtoReader b)
    {
        ServerIPC.RegisterMapServer.OperateType operate = default(ServerIPC.RegisterMapServer.OperateType);
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            if (num == 1)
            {
                if (a == null)
                {
                    a = new ServerIPC.RegisterMapServer();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                ServerIPC.RegisterMapServer registerMapServer = a;
                int num2 = b.ReadInt32();
                if (num2 == 0)
                {
                    operate = ServerIPC.RegisterMapServer.OperateType.Connect;
                }
                else if (num2 == 1)
                {
                    operate = ServerIPC.RegisterMapServer.OperateType.DisConnect;
                }
                else
                {
                    b.ThrowEnumException(typeof(ServerIPC.RegisterMapServer.OperateType), num2);
                }
                registerMapServer.Operate = operate;
                continue;
            }
            if (num == 2)
            {
                if (a == null)
                {
                    a = new ServerIPC.RegisterMapServer();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                List<long> mapServerIDs = a.MapServerIDs;
                if (mapServerIDs == null)
                {
                    mapServerIDs = new List<long>();
                }
                // Field 2 is accepted in two encodings. Unpacked varints, each with its own
                // header, are read as a run. A length-delimited packed block is opened as a
                // sub-item and read until no varints are left. The writer above emits only the
                // unpacked form.
                if (b.WireType != ProtoBuf.WireType.String)
                {
                    int fieldNumber = b.FieldNumber;
                    do
                    {
                        mapServerIDs.Add(b.ReadInt64());
                    }
                    while (b.TryReadFieldHeader(fieldNumber));
                }
                else
                {
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(b);
                    // HasSubValue reports whether the sub-item still holds a varint, so the loop
                    // stops exactly at the block's end and EndSubItem can then close it.
                    while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, b))
                    {
                        mapServerIDs.Add(b.ReadInt64());
                    }
                    ProtoBuf.ProtoReader.EndSubItem(token, b);
                }
                continue;
            }
            if (a == null)
            {
                a = new ServerIPC.RegisterMapServer();
                ProtoBuf.ProtoReader.NoteObject(a, b);
            }
            b.AppendExtensionData(a);
        }
        if (a == null)
        {
            a = new ServerIPC.RegisterMapServer();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Writes a bare OperateType as field 1 using the same 0 and 1 table as the message writer.
    /// Unlike the message writers, nothing is appended after the value.
    /// </summary>
    private static void Write(ServerIPC.RegisterMapServer.OperateType a, ProtoBuf.ProtoWriter b)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        if (a == ServerIPC.RegisterMapServer.OperateType.Connect)
        {
            ProtoBuf.ProtoWriter.WriteInt32(0, b);
        }
        else if (a == ServerIPC.RegisterMapServer.OperateType.DisConnect)
        {
            ProtoBuf.ProtoWriter.WriteInt32(1, b);
        }
        else
        {
            ProtoBuf.ProtoWriter.ThrowEnumException(b, a);
        }
    }

    /// <summary>
    /// Reads a bare OperateType: 0 is Connect, 1 is DisConnect, and anything else goes to
    /// ThrowEnumException. The a parameter is not consulted.
    /// </summary>
    private static ServerIPC.RegisterMapServer.OperateType Read(ServerIPC.RegisterMapServer.OperateType a, ProtoBuf.ProtoReader b)
    {
        ServerIPC.RegisterMapServer.OperateType result = default(ServerIPC.RegisterMapServer.OperateType);
        int num = b.ReadInt32();
        if (num == 0)
        {
            result = ServerIPC.RegisterMapServer.OperateType.Connect;
        }
        else if (num == 1)
        {
            result = ServerIPC.RegisterMapServer.OperateType.DisConnect;
        }
        else
        {
            b.ThrowEnumException(typeof(ServerIPC.RegisterMapServer.OperateType), num);
        }
        return result;
    }

    /// <summary>
    /// Serializes a RegisterServer. The server type table is GateServerType 0 and ScoreServerType
    /// 1; any other value stops the write through the enum exception.
    /// </summary>
    private static void Write(ServerIPC.RegisterServer a, ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(ServerIPC.RegisterServer))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.RegisterServer), a.GetType());
        }
        // GateID and SvrType are always written. GateServerType goes out as an explicit 0 rather
        // than being left off.
        long gateID = a.GateID;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(gateID, b);
        ServerIPC.RegisterServer.ServerType svrType = a.SvrType;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
        if (svrType == ServerIPC.RegisterServer.ServerType.GateServerType)
        {
            ProtoBuf.ProtoWriter.WriteInt32(0, b);
        }
        else if (svrType == ServerIPC.RegisterServer.ServerType.ScoreServerType)
        {
            ProtoBuf.ProtoWriter.WriteInt32(1, b);
        }
        else
        {
            ProtoBuf.ProtoWriter.ThrowEnumException(b, svrType);
        }
        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Decodes a RegisterServer. A message that carries only field 1 leaves SvrType as the target
    /// already holds it. Unknown fields are kept as extension data as in the other readers.
    /// </summary>
    private static ServerIPC.RegisterServer Read(ServerIPC.RegisterServer a, ProtoBuf.ProtoReader b)
    {
        ServerIPC.RegisterServer.ServerType svrType = default(ServerIPC.RegisterServer.ServerType);
        int num;
        while ((num = b.ReadFieldHeader()) > 0)
        {
            if (num == 1)
            {
                if (a == null)
                {
                    a = new ServerIPC.RegisterServer();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                a.GateID = b.ReadInt64();
                continue;
            }
            if (num == 2)
            {
                if (a == null)
                {
                    a = new ServerIPC.RegisterServer();
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                ServerIPC.RegisterServer registerServer = a;
                // Only 0 and 1 are valid here. Any other wire number goes to ThrowEnumException
                // instead of being stored in SvrType.
                int num2 = b.ReadInt32();
                if (num2 == 0)
                {
                    svrType = ServerIPC.RegisterServer.ServerType.GateServerType;
                }
                else if (num2 == 1)
                {
                    svrType = ServerIPC.RegisterServer.ServerType.ScoreServerType;
                }
                else
                {
                    b.ThrowEnumException(typeof(ServerIPC.RegisterServer.ServerType), num2);
                }
                registerServer.SvrType = svrType;
                continue;
            }
            if (a == null)
            {
                a = new ServerIPC.RegisterServer();
                ProtoBuf.ProtoReader.NoteObject(a, b);
            }
            b.AppendExtensionData(a);
        }
        if (a == null)
        {
            a = new ServerIPC.RegisterServer();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Writes a bare ServerType as field 1 with the same 0 and 1 table as the RegisterServer
    /// writer, and no extension data.
    /// </summary>
    private static void Write(ServerIPC.RegisterServer.ServerType a, ProtoBuf.ProtoWriter b)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        if (a == ServerIPC.RegisterServer.ServerType.GateServerType)
        {
            ProtoBuf.ProtoWriter.WriteInt32(0, b);
        }
        else if (a == ServerIPC.RegisterServer.ServerType.ScoreServerType)
        {
            ProtoBuf.ProtoWriter.WriteInt32(1, b);
        }
        else
        {
            ProtoBuf.ProtoWriter.ThrowEnumException(b, a);
        }
    }

    /// <summary>
    /// Reads a bare ServerType: 0 is GateServerType, 1 is ScoreServerType, and anything else goes
    /// to ThrowEnumException. The incoming a is ignored.
    /// </summary>
    private static ServerIPC.RegisterServer.ServerType Read(ServerIPC.RegisterServer.ServerType a, ProtoBuf.ProtoReader b)
    {
        ServerIPC.RegisterServer.ServerType result = default(ServerIPC.RegisterServer.ServerType);
        int num = b.ReadInt32();
        if (num == 0)
        {
            result = ServerIPC.RegisterServer.ServerType.GateServerType;
        }
        else if (num == 1)
        {
            result = ServerIPC.RegisterServer.ServerType.ScoreServerType;
        }
        else
        {
            b.ThrowEnumException(typeof(ServerIPC.RegisterServer.ServerType), num);
        }
        return result;
    }

    /// <summary>
    /// Serializes a ReplyGameScore. GameSessionID in field 1 is always written, each score is a
    /// length-prefixed field 2 entry, and game type, mode and overtime in fields 3 to 5 are left
    /// out at their defaults.
    /// </summary>
    private static void Write(ServerIPC.ReplyGameScore a, ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(ServerIPC.ReplyGameScore))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.ReplyGameScore), a.GetType());
        }
        long gameSessionID = a.GameSessionID;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(gameSessionID, b);
        List<ServerIPC.ReplyGameScore.UserScore> scores = a.Scores;
        // A null Scores list writes no field 2, just as an empty list does. Each UserScore is
        // written by its own overload between StartSubItem and EndSubItem.
        if (scores != null)
        {
            foreach (ServerIPC.ReplyGameScore.UserScore score in scores)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(score, b);
                Write(score, b);
                ProtoBuf.ProtoWriter.EndSubItem(token, b);
            }
        }
        // GameType uses the TeamMode numbering as field 3 and is skipped when TM1VN. In
        // CreateGame, by contrast, team mode is field 5 and mode is field 4, so field numbers must
        // not be copied from one message to the other.
        Login.TeamMode gameType = a.GameType;
        if (gameType != Login.TeamMode.TM1VN)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
            // The team mode table here is the same as in CreateGame: TM1VN 1, TM2V2 2, TM1V1 3.
            if (gameType == Login.TeamMode.TM1VN)
            {
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
            }
            else if (gameType == Login.TeamMode.TM2V2)
            {
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
            }
            else if (gameType == Login.TeamMode.TM1V1)
            {
                ProtoBuf.ProtoWriter.WriteInt32(3, b);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(b, gameType);
            }
        }
        // Mode is field 4 here as in CreateGame, with the same table, and is omitted when Normal.
        Login.GameMode mode = a.Mode;
        if (mode != Login.GameMode.Normal)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, b);
            if (mode == Login.GameMode.Random)
            {
                ProtoBuf.ProtoWriter.WriteInt32(0, b);
            }
            else if (mode == Login.GameMode.Normal)
            {
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
            }
            else if (mode == Login.GameMode.Seize)
            {
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
            }
            else if (mode == Login.GameMode.Score)
            {
                ProtoBuf.ProtoWriter.WriteInt32(4, b);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(b, mode);
            }
        }
        int overTime = a.OverTime;
        // An OverTime of 0 is omitted, so zero and absence cannot be told apart on the wire.
        if (overTime != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(overTime, b);
        }
        // Extension data retained on the object is appended last, after field 5.
        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }
}
