/*
 * Reads and writes several ServerIPC messages in protocol buffer wire format, as static overloads
 * on SockSerializer, a protobuf-net TypeModel. Each Read loops over field headers until the reader
 * reports zero. It creates its target object lazily when the first field arrives, or at the end if
 * the message is empty, and registers that object with NoteObject. Fields it does not recognise
 * are stored as extension data. Each Write first checks that the object is exactly the declared
 * type, then emits fields in ascending number order, leaving some out when they hold a default,
 * and ends by re-emitting stored extension data. Nested messages and list items go through paired
 * StartSubItem/EndSubItem calls, and the enum fields use fixed wire numbers that the Read and
 * Write methods must agree on.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class SockSerializer : TypeModel
{
    /// <summary>
    /// Fills the passed instance, or a new ReplyGameScore when it is null, from the current
    /// message. Field 1 is GameSessionID (int64), 2 is repeated Scores, 3 is GameType, 4 is Mode
    /// and 5 is OverTime; every other number is kept as extension data. A field that is absent from
    /// the stream leaves its property at whatever value the instance already had. The result is
    /// never null, because an empty message still produces a new object.
    /// </summary>
    private static ServerIPC.ReplyGameScore Read(ServerIPC.ReplyGameScore instance, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the message, or at the end of the current
        // sub-item when this is a nested read, and that ends the loop. Each branch below consumes
        // exactly one field value, or one run of repeated values, before looping back.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (field != 2)
                {
                    if (field != 3)
                    {
                        if (field != 4)
                        {
                            if (field != 5)
                            {
                                // Unknown field number, for example 6. The object is created first
                                // if needed, because the raw field is stored on the instance as
                                // extension data instead of being skipped.
                                if (instance == null)
                                {
                                    ServerIPC.ReplyGameScore obj = new ServerIPC.ReplyGameScore();
                                    instance = obj;
                                    // NoteObject records the new object with the reader before any
                                    // field is set on it. The same create-and-note step repeats in
                                    // every branch because whichever field arrives first has to
                                    // create the object.
                                    ProtoReader.NoteObject(instance, reader);
                                }
                                reader.AppendExtensionData(instance);
                                continue;
                            }
                            else
                            {
                                if (instance == null)
                                {
                                    ServerIPC.ReplyGameScore obj = new ServerIPC.ReplyGameScore();
                                    instance = obj;
                                    ProtoReader.NoteObject(instance, reader);
                                }
                                // OverTime is a plain int32 varint, stored as read with no range
                                // check.
                                instance.OverTime = reader.ReadInt32();
                                continue;
                            }
                        }
                        else
                        {
                            if (instance == null)
                            {
                                ServerIPC.ReplyGameScore obj = new ServerIPC.ReplyGameScore();
                                instance = obj;
                                ProtoReader.NoteObject(instance, reader);
                            }
                            ServerIPC.ReplyGameScore modeTarget = instance;
                            // Field 4 holds the wire number for Login.GameMode. The numbers map as
                            // 0 Random, 1 Normal, 2 Seize and 4 Score. Number 3 is not
                            // accepted.
                            int modeValue = reader.ReadInt32();
                            if (modeValue == 0)
                            {
                                modeTarget.Mode = Login.GameMode.Random;
                                continue;
                            }
                            else
                            {
                                if (modeValue == 1)
                                {
                                    modeTarget.Mode = Login.GameMode.Normal;
                                    continue;
                                }
                                else
                                {
                                    if (modeValue == 2)
                                    {
                                        modeTarget.Mode = Login.GameMode.Seize;
                                        continue;
                                    }
                                    else
                                    {
                                        if (modeValue != 4)
                                        {
                                            // ThrowEnumException raises an exception naming
                                            // Login.GameMode and the rejected number, so the read
                                            // fails and Mode is not changed.
                                            reader.ThrowEnumException(typeof(Login.GameMode), modeValue);
                                            continue;
                                        }
                                        else
                                        {
                                            modeTarget.Mode = Login.GameMode.Score;
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore obj = new ServerIPC.ReplyGameScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        ServerIPC.ReplyGameScore typeTarget = instance;
                        // Field 3 holds the wire number for Login.TeamMode. The numbers map as 1
                        // TM1VN, 2 TM2V2 and 3 TM1V1. Zero is not one of the accepted numbers.
                        int typeValue = reader.ReadInt32();
                        // Example: a wire value of 2 sets GameType to TM2V2, while a value of 4
                        // falls through to ThrowEnumException and fails the read.
                        if (typeValue == 1)
                        {
                            typeTarget.GameType = Login.TeamMode.TM1VN;
                            continue;
                        }
                        else
                        {
                            if (typeValue == 2)
                            {
                                typeTarget.GameType = Login.TeamMode.TM2V2;
                                continue;
                            }
                            else
                            {
                                if (typeValue != 3)
                                {
                                    reader.ThrowEnumException(typeof(Login.TeamMode), typeValue);
                                    continue;
                                }
                                else
                                {
                                    typeTarget.GameType = Login.TeamMode.TM1V1;
                                    continue;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (instance == null)
                    {
                        ServerIPC.ReplyGameScore obj = new ServerIPC.ReplyGameScore();
                        instance = obj;
                        ProtoReader.NoteObject(instance, reader);
                    }
                    // Field 2 is a repeated UserScore message. The items are collected into the
                    // instance's Scores list, or into a new list when that property is null.
                    List<ServerIPC.ReplyGameScore.UserScore> scores = instance.Scores;
                    if (scores == null)
                    {
                        scores = new List<ServerIPC.ReplyGameScore.UserScore>();
                    }
                    // The current field number is remembered so that the do-while keeps reading
                    // while the next header repeats it. TryReadFieldHeader consumes a header only
                    // when it matches, so for headers 2, 2, 2, 5 this loop reads three items and
                    // leaves field 5 for the outer loop.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        List<ServerIPC.ReplyGameScore.UserScore> list = scores;
                        // StartSubItem reads the length prefix and limits the reader to that many
                        // bytes, so the nested Read's header loop stops with 0 at the end of this
                        // one UserScore. EndSubItem then restores the outer limit. Passing
                        // default, which is null for this class, makes the nested Read create a
                        // fresh UserScore for each item.
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        ServerIPC.ReplyGameScore.UserScore item = SockSerializer.Read(default(ServerIPC.ReplyGameScore.UserScore), reader);
                        ProtoReader.EndSubItem(token, reader);
                        list.Add(item);
                    }
                    while (reader.TryReadFieldHeader(fieldNumber));
                    continue;
                }
            }
            else
            {
                if (instance == null)
                {
                    ServerIPC.ReplyGameScore obj = new ServerIPC.ReplyGameScore();
                    instance = obj;
                    ProtoReader.NoteObject(instance, reader);
                }
                // GameSessionID is read as a 64-bit varint, matching the WriteInt64 used for
                // session ids in the Write methods below.
                instance.GameSessionID = reader.ReadInt64();
            }
        }
        // Reached only when the message had no fields and no instance was passed in, so callers
        // always get an object back.
        if (instance == null)
        {
            ServerIPC.ReplyGameScore obj = new ServerIPC.ReplyGameScore();
            instance = obj;
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Writes a UserScore as fields 1 to 9. The seven int fields 1 to 7 are always written, even
    /// when zero. Winner is written only when it is non-zero, and Stuff is written once for each
    /// item it holds. A reader that meets no field 8 therefore leaves Winner at its existing value.
    /// </summary>
    private static void Write(ServerIPC.ReplyGameScore.UserScore instance, ProtoWriter writer)
    {
        // Only the exact UserScore type is accepted. For a derived object, ThrowUnexpectedSubtype
        // throws, because this method would write only the fields it knows.
        if (instance.GetType() != typeof(ServerIPC.ReplyGameScore.UserScore))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.ReplyGameScore.UserScore), instance.GetType());
        }
        int userID = instance.UserID;
        // The tag for field 1 with wire type Variant is (1 << 3) | 0 = 8. The value is a varint,
        // and a negative int such as -1 takes ten bytes because it is sign-extended to 64 bits.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(userID, writer);
        int preScore = instance.PreScore;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(preScore, writer);
        int curScore = instance.CurScore;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
        ProtoWriter.WriteInt32(curScore, writer);
        int preRanking = instance.PreRanking;
        ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
        ProtoWriter.WriteInt32(preRanking, writer);
        int curRanking = instance.CurRanking;
        ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
        ProtoWriter.WriteInt32(curRanking, writer);
        int preFragment = instance.PreFragment;
        ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
        ProtoWriter.WriteInt32(preFragment, writer);
        int curFragment = instance.CurFragment;
        ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
        ProtoWriter.WriteInt32(curFragment, writer);
        int winner = instance.Winner;
        // Winner is left out when zero, so a reader sees no field 8 at all rather than an explicit
        // 0.
        if (winner != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
            ProtoWriter.WriteInt32(winner, writer);
        }
        // Each LoseStuff item gets its own field 9 header of wire type String, with tag (9 << 3) |
        // 2 = 74, so the list is repeated and not packed. An empty or null list writes nothing.
        List<ServerIPC.LoseStuff> stuff = instance.Stuff;
        if (stuff != null)
        {
            global::System.Collections.Generic.List<ServerIPC.LoseStuff>.Enumerator enumerator = stuff.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ServerIPC.LoseStuff lostItem = enumerator.Current;
                    ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
                    // StartSubItem reserves room for the length prefix, and EndSubItem fills it in
                    // once the nested Write has produced the item's bytes. The two calls must stay
                    // paired around that nested Write.
                    SubItemToken token = ProtoWriter.StartSubItem(lostItem, writer);
                    SockSerializer.Write(lostItem, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            finally
            {
                // Disposing the enumerator in finally runs even when a nested Write throws partway
                // through the list.
                enumerator.Dispose();
            }
        }
        // Re-emits, after all known fields, any unknown fields that a Read stored on this instance
        // as extension data.
        ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a UserScore. The field number is tested by range first (up to 4, then up to 2 or up to
    /// 6), so each known field is reached in a few comparisons. Known fields 1 to 9 each end with
    /// continue, so only other numbers, such as 10, fall through to the extension-data step at the
    /// bottom of the loop.
    /// </summary>
    private static ServerIPC.ReplyGameScore.UserScore Read(ServerIPC.ReplyGameScore.UserScore instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field <= 4)
            {
                if (field <= 2)
                {
                    if (field == 1)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Fields 1 to 8 are all plain int32 varints and map one-to-one onto the
                        // properties that Write reads them from.
                        instance.UserID = reader.ReadInt32();
                        continue;
                    }
                    if (field == 2)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.PreScore = reader.ReadInt32();
                        continue;
                    }
                }
                else
                {
                    if (field == 3)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.CurScore = reader.ReadInt32();
                        continue;
                    }
                    if (field == 4)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.PreRanking = reader.ReadInt32();
                        continue;
                    }
                }
            }
            else
            {
                if (field <= 6)
                {
                    if (field == 5)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.CurRanking = reader.ReadInt32();
                        continue;
                    }
                    if (field == 6)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.PreFragment = reader.ReadInt32();
                        continue;
                    }
                }
                else
                {
                    if (field == 7)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.CurFragment = reader.ReadInt32();
                        continue;
                    }
                    if (field == 8)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Winner is only present when the writer saw a non-zero value, so this
                        // assignment never runs for a winner of zero produced by the Write above.
                        instance.Winner = reader.ReadInt32();
                        continue;
                    }
                    // Field 9 is repeated LoseStuff. Each item is framed by its own length prefix
                    // and decoded by the LoseStuff Read overload.
                    if (field == 9)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // The items are collected into the instance's Stuff list, or into a new
                        // list when that property is null.
                        List<ServerIPC.LoseStuff> stuff = instance.Stuff;
                        if (stuff == null)
                        {
                            stuff = new List<ServerIPC.LoseStuff>();
                        }
                        // As with Scores, a run of consecutive field 9 headers is read in one
                        // pass, and the first header with a different number is left for the outer
                        // loop.
                        int fieldNumber = reader.FieldNumber;
                        do
                        {
                            List<ServerIPC.LoseStuff> list = stuff;
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            ServerIPC.LoseStuff item = SockSerializer.Read(default(ServerIPC.LoseStuff), reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));
                        continue;
                    }
                }
            }
            // Only field numbers outside 1 to 9 reach this point. Their raw bytes are kept on the
            // instance so that Write can re-emit them.
            if (instance == null)
            {
                ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
                instance = obj;
                ProtoReader.NoteObject(instance, reader);
            }
            reader.AppendExtensionData(instance);
        }
        if (instance == null)
        {
            ServerIPC.ReplyGameScore.UserScore obj = new ServerIPC.ReplyGameScore.UserScore();
            instance = obj;
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Writes GameSessionID, MapServerID and CreateUserID unconditionally and MemberUsers as
    /// repeated field 4 sub-messages. Mode and GameTeamMode are written as enum wire numbers only
    /// when they differ from Normal and TM1VN, and MapID only when it is non-zero.
    /// </summary>
    private static void Write(ServerIPC.RespondCreateGame instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(ServerIPC.RespondCreateGame))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.RespondCreateGame), instance.GetType());
        }
        long gameSessionID = instance.GameSessionID;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt64(gameSessionID, writer);
        long mapServerID = instance.MapServerID;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt64(mapServerID, writer);
        int createUserID = instance.CreateUserID;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
        ProtoWriter.WriteInt32(createUserID, writer);
        // Each MemberUser is written under its own field 4 header with a length prefix, and the
        // item body comes from the MemberUser Write overload further down.
        List<ServerIPC.RespondCreateGame.MemberUser> memberUsers = instance.MemberUsers;
        if (memberUsers != null)
        {
            global::System.Collections.Generic.List<ServerIPC.RespondCreateGame.MemberUser>.Enumerator enumerator = memberUsers.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ServerIPC.RespondCreateGame.MemberUser member = enumerator.Current;
                    ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(member, writer);
                    SockSerializer.Write(member, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            finally
            {
                enumerator.Dispose();
            }
        }
        Login.GameMode mode = instance.Mode;
        // When Mode is Normal, field 5 is left out entirely. Every other mode is written as a wire
        // number.
        if (mode != Login.GameMode.Normal)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
            // The wire numbers here must match the ones the Read methods accept: 0 Random, 1 Normal,
            // 2 Seize and 4 Score.
            if (mode == Login.GameMode.Random)
            {
                ProtoWriter.WriteInt32(0, writer);
            }
            else
            {
                if (mode == Login.GameMode.Normal)
                {
                    ProtoWriter.WriteInt32(1, writer);
                }
                else
                {
                    if (mode == Login.GameMode.Seize)
                    {
                        ProtoWriter.WriteInt32(2, writer);
                    }
                    else
                    {
                        // Example: Score writes the header tag (5 << 3) | 0 = 40 followed by the
                        // value 4. A GameMode outside the four listed makes ThrowEnumException
                        // fail the write.
                        if (mode != Login.GameMode.Score)
                        {
                            ProtoWriter.ThrowEnumException(writer, mode);
                        }
                        else
                        {
                            ProtoWriter.WriteInt32(4, writer);
                        }
                    }
                }
            }
        }
        Login.TeamMode gameTeamMode = instance.GameTeamMode;
        // When GameTeamMode is TM1VN, field 6 is left out. The other modes are written as 2
        // for TM2V2 and 3 for TM1V1.
        if (gameTeamMode != Login.TeamMode.TM1VN)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
            if (gameTeamMode == Login.TeamMode.TM1VN)
            {
                ProtoWriter.WriteInt32(1, writer);
            }
            else
            {
                if (gameTeamMode == Login.TeamMode.TM2V2)
                {
                    ProtoWriter.WriteInt32(2, writer);
                }
                else
                {
                    // A TeamMode that is neither TM1VN, TM2V2 nor TM1V1 makes ThrowEnumException
                    // fail the write.
                    if (gameTeamMode != Login.TeamMode.TM1V1)
                    {
                        ProtoWriter.ThrowEnumException(writer, gameTeamMode);
                    }
                    else
                    {
                        ProtoWriter.WriteInt32(3, writer);
                    }
                }
            }
        }
        int mapID = instance.MapID;
        // MapID is written only when non-zero, so a map id of 0 and an absent field look the same
        // to a reader.
        if (mapID != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
            ProtoWriter.WriteInt32(mapID, writer);
        }
        ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads the fields that the Write above emits: 1 GameSessionID, 2 MapServerID, 3 CreateUserID,
    /// 4 repeated MemberUsers, 5 Mode, 6 GameTeamMode and 7 MapID. Write leaves out Mode when it is
    /// Normal, GameTeamMode when it is TM1VN and MapID when it is zero. Those properties are
    /// therefore set here only when their field is present, and otherwise keep the value the
    /// instance already had.
    /// </summary>
    private static ServerIPC.RespondCreateGame Read(ServerIPC.RespondCreateGame instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (field != 2)
                {
                    if (field != 3)
                    {
                        if (field != 4)
                        {
                            if (field != 5)
                            {
                                if (field != 6)
                                {
                                    if (field != 7)
                                    {
                                        if (instance == null)
                                        {
                                            ServerIPC.RespondCreateGame obj = new ServerIPC.RespondCreateGame();
                                            instance = obj;
                                            ProtoReader.NoteObject(instance, reader);
                                        }
                                        reader.AppendExtensionData(instance);
                                        continue;
                                    }
                                    else
                                    {
                                        if (instance == null)
                                        {
                                            ServerIPC.RespondCreateGame obj = new ServerIPC.RespondCreateGame();
                                            instance = obj;
                                            ProtoReader.NoteObject(instance, reader);
                                        }
                                        instance.MapID = reader.ReadInt32();
                                        continue;
                                    }
                                }
                                else
                                {
                                    if (instance == null)
                                    {
                                        ServerIPC.RespondCreateGame obj = new ServerIPC.RespondCreateGame();
                                        instance = obj;
                                        ProtoReader.NoteObject(instance, reader);
                                    }
                                    ServerIPC.RespondCreateGame teamModeTarget = instance;
                                    int teamModeValue = reader.ReadInt32();
                                    // The decoded value is built in a local and assigned once
                                    // after the checks. The mapping is 1 to TM1VN, 2 to TM2V2 and
                                    // 3 to TM1V1. Any other number, such as 0, throws through
                                    // ThrowEnumException before the assignment is reached.
                                    Login.TeamMode gameTeamMode = default(Login.TeamMode);
                                    if (teamModeValue != 1)
                                    {
                                        if (teamModeValue != 2)
                                        {
                                            if (teamModeValue != 3)
                                            {
                                                reader.ThrowEnumException(typeof(Login.TeamMode), teamModeValue);
                                            }
                                            else
                                            {
                                                gameTeamMode = Login.TeamMode.TM1V1;
                                            }
                                        }
                                        else
                                        {
                                            gameTeamMode = Login.TeamMode.TM2V2;
                                        }
                                    }
                                    else
                                    {
                                        gameTeamMode = Login.TeamMode.TM1VN;
                                    }
                                    teamModeTarget.GameTeamMode = gameTeamMode;
                                    continue;
                                }
                            }
                            else
                            {
                                if (instance == null)
                                {
                                    ServerIPC.RespondCreateGame obj = new ServerIPC.RespondCreateGame();
                                    instance = obj;
                                    ProtoReader.NoteObject(instance, reader);
                                }
                                ServerIPC.RespondCreateGame modeTarget = instance;
                                int modeValue = reader.ReadInt32();
                                // Same pattern for Mode: wire values 0, 1, 2 and 4 decode to
                                // Random, Normal, Seize and Score, the same numbers Write emits. A
                                // value of 3, or any other number, throws before Mode is assigned.
                                Login.GameMode mode = default(Login.GameMode);
                                if (modeValue == 0)
                                {
                                    mode = Login.GameMode.Random;
                                }
                                else
                                {
                                    if (modeValue == 1)
                                    {
                                        mode = Login.GameMode.Normal;
                                    }
                                    else
                                    {
                                        if (modeValue == 2)
                                        {
                                            mode = Login.GameMode.Seize;
                                        }
                                        else
                                        {
                                            if (modeValue != 4)
                                            {
                                                reader.ThrowEnumException(typeof(Login.GameMode), modeValue);
                                            }
                                            else
                                            {
                                                mode = Login.GameMode.Score;
                                            }
                                        }
                                    }
                                }
                                modeTarget.Mode = mode;
                                continue;
                            }
                        }
                        else
                        {
                            if (instance == null)
                            {
                                ServerIPC.RespondCreateGame obj = new ServerIPC.RespondCreateGame();
                                instance = obj;
                                ProtoReader.NoteObject(instance, reader);
                            }
                            // Field 4 items are collected into the instance's MemberUsers list, or
                            // into a new list when that property is null.
                            List<ServerIPC.RespondCreateGame.MemberUser> memberUsers = instance.MemberUsers;
                            if (memberUsers == null)
                            {
                                memberUsers = new List<ServerIPC.RespondCreateGame.MemberUser>();
                            }
                            // A run of consecutive field 4 headers is read in one pass. Each item
                            // is framed by StartSubItem/EndSubItem and decoded by the MemberUser
                            // Read overload.
                            int fieldNumber = reader.FieldNumber;
                            do
                            {
                                List<ServerIPC.RespondCreateGame.MemberUser> list = memberUsers;
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                ServerIPC.RespondCreateGame.MemberUser item = SockSerializer.Read(default(ServerIPC.RespondCreateGame.MemberUser), reader);
                                ProtoReader.EndSubItem(token, reader);
                                list.Add(item);
                            }
                            while (reader.TryReadFieldHeader(fieldNumber));
                            continue;
                        }
                    }
                    else
                    {
                        if (instance == null)
                        {
                            ServerIPC.RespondCreateGame obj = new ServerIPC.RespondCreateGame();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // CreateUserID is an int32 varint; fields 1 and 2 next to it are int64.
                        instance.CreateUserID = reader.ReadInt32();
                    }
                }
                else
                {
                    if (instance == null)
                    {
                        ServerIPC.RespondCreateGame obj = new ServerIPC.RespondCreateGame();
                        instance = obj;
                        ProtoReader.NoteObject(instance, reader);
                    }
                    instance.MapServerID = reader.ReadInt64();
                }
            }
            else
            {
                if (instance == null)
                {
                    ServerIPC.RespondCreateGame obj = new ServerIPC.RespondCreateGame();
                    instance = obj;
                    ProtoReader.NoteObject(instance, reader);
                }
                instance.GameSessionID = reader.ReadInt64();
            }
        }
        if (instance == null)
        {
            ServerIPC.RespondCreateGame obj = new ServerIPC.RespondCreateGame();
            instance = obj;
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// UserID and GateID are always written. UserName is written only when it is non-null and
    /// non-empty, and GroupID, LevelAI and avatarID only when they are non-zero. Building (field 5)
    /// and buffs (field 7) are written as one length-prefixed sub-message per item.
    /// </summary>
    private static void Write(ServerIPC.RespondCreateGame.MemberUser instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(ServerIPC.RespondCreateGame.MemberUser))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.RespondCreateGame.MemberUser), instance.GetType());
        }
        int userID = instance.UserID;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(userID, writer);
        long gateID = instance.GateID;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt64(gateID, writer);
        string userName = instance.UserName;
        // A name that is null or empty writes no field 3. Otherwise the string goes out with wire
        // type String, as a length prefix followed by its UTF-8 bytes.
        if (!string.IsNullOrEmpty(userName))
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(userName, writer);
        }
        int groupID = instance.GroupID;
        if (groupID != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteInt32(groupID, writer);
        }
        // Each UserBuilding gets its own field 5 header, tag (5 << 3) | 2 = 42, and its body comes
        // from the UserBuilding Write overload.
        List<User.UserBuilding> building = instance.Building;
        if (building != null)
        {
            global::System.Collections.Generic.List<User.UserBuilding>.Enumerator enumerator = building.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    User.UserBuilding buildingItem = enumerator.Current;
                    ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(buildingItem, writer);
                    SockSerializer.Write(buildingItem, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            finally
            {
                enumerator.Dispose();
            }
        }
        int levelAI = instance.LevelAI;
        if (levelAI != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
            ProtoWriter.WriteInt32(levelAI, writer);
        }
        // Buffs follow the same per-item layout under field 7, written by the PropsItem Write
        // overload.
        List<User.PropsItem> buffs = instance.buffs;
        if (buffs != null)
        {
            global::System.Collections.Generic.List<User.PropsItem>.Enumerator buffEnumerator = buffs.GetEnumerator();
            try
            {
                while (buffEnumerator.MoveNext())
                {
                    User.PropsItem buff = buffEnumerator.Current;
                    ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
                    SubItemToken buffToken = ProtoWriter.StartSubItem(buff, writer);
                    SockSerializer.Write(buff, writer);
                    ProtoWriter.EndSubItem(buffToken, writer);
                }
            }
            finally
            {
                buffEnumerator.Dispose();
            }
        }
        // avatarID is field 8 and, like GroupID and LevelAI, is left out when zero.
        int avatarID = instance.avatarID;
        if (avatarID != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
            ProtoWriter.WriteInt32(avatarID, writer);
        }
        ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a MemberUser: 1 UserID, 2 GateID (int64), 3 UserName, 4 GroupID, 5 repeated Building,
    /// 6 LevelAI, 7 repeated buffs and 8 avatarID. Any other number is stored as extension data.
    /// Properties whose fields are absent keep the value the instance already had.
    /// </summary>
    private static ServerIPC.RespondCreateGame.MemberUser Read(ServerIPC.RespondCreateGame.MemberUser instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (field != 2)
                {
                    if (field != 3)
                    {
                        if (field != 4)
                        {
                            if (field != 5)
                            {
                                if (field != 6)
                                {
                                    if (field != 7)
                                    {
                                        if (field != 8)
                                        {
                                            if (instance == null)
                                            {
                                                ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
                                                instance = obj;
                                                ProtoReader.NoteObject(instance, reader);
                                            }
                                            reader.AppendExtensionData(instance);
                                            continue;
                                        }
                                        else
                                        {
                                            if (instance == null)
                                            {
                                                ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
                                                instance = obj;
                                                ProtoReader.NoteObject(instance, reader);
                                            }
                                            instance.avatarID = reader.ReadInt32();
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        if (instance == null)
                                        {
                                            ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
                                            instance = obj;
                                            ProtoReader.NoteObject(instance, reader);
                                        }
                                        // Buff items are collected into the instance's buffs list,
                                        // or into a new list when that property is null, one
                                        // PropsItem per length-prefixed sub-message.
                                        List<User.PropsItem> buffs = instance.buffs;
                                        if (buffs == null)
                                        {
                                            buffs = new List<User.PropsItem>();
                                        }
                                        // A run of consecutive field 7 headers is read in one
                                        // pass, and a header with a different number goes back to
                                        // the outer loop.
                                        int fieldNumber = reader.FieldNumber;
                                        do
                                        {
                                            List<User.PropsItem> list = buffs;
                                            SubItemToken token = ProtoReader.StartSubItem(reader);
                                            User.PropsItem item = SockSerializer.Read(default(User.PropsItem), reader);
                                            ProtoReader.EndSubItem(token, reader);
                                            list.Add(item);
                                        }
                                        while (reader.TryReadFieldHeader(fieldNumber));
                                        continue;
                                    }
                                }
                                else
                                {
                                    if (instance == null)
                                    {
                                        ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
                                        instance = obj;
                                        ProtoReader.NoteObject(instance, reader);
                                    }
                                    instance.LevelAI = reader.ReadInt32();
                                    continue;
                                }
                            }
                            else
                            {
                                if (instance == null)
                                {
                                    ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
                                    instance = obj;
                                    ProtoReader.NoteObject(instance, reader);
                                }
                                // Building items are collected into the instance's Building list,
                                // or into a new list when that property is null.
                                List<User.UserBuilding> building = instance.Building;
                                if (building == null)
                                {
                                    building = new List<User.UserBuilding>();
                                }
                                // The branch needs no continue because nothing follows it in the
                                // loop body, so control returns to ReadFieldHeader after the run
                                // of field 5 items.
                                int buildingFieldNumber = reader.FieldNumber;
                                do
                                {
                                    List<User.UserBuilding> buildingList = building;
                                    SubItemToken buildingToken = ProtoReader.StartSubItem(reader);
                                    User.UserBuilding buildingItem = SockSerializer.Read(default(User.UserBuilding), reader);
                                    ProtoReader.EndSubItem(buildingToken, reader);
                                    buildingList.Add(buildingItem);
                                }
                                while (reader.TryReadFieldHeader(buildingFieldNumber));
                            }
                        }
                        else
                        {
                            if (instance == null)
                            {
                                ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
                                instance = obj;
                                ProtoReader.NoteObject(instance, reader);
                            }
                            instance.GroupID = reader.ReadInt32();
                        }
                    }
                    else
                    {
                        if (instance == null)
                        {
                            ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // A null result from ReadString does not overwrite UserName. Because Write
                        // leaves out null and empty names, a MemberUser round-tripped with an
                        // empty name comes back with whatever UserName the new instance starts
                        // with.
                        string userName = reader.ReadString();
                        if (userName != null)
                        {
                            instance.UserName = userName;
                        }
                    }
                }
                else
                {
                    if (instance == null)
                    {
                        ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
                        instance = obj;
                        ProtoReader.NoteObject(instance, reader);
                    }
                    // GateID is read as a 64-bit varint, matching the WriteInt64 in the MemberUser
                    // Write.
                    instance.GateID = reader.ReadInt64();
                }
            }
            else
            {
                if (instance == null)
                {
                    ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
                    instance = obj;
                    ProtoReader.NoteObject(instance, reader);
                }
                instance.UserID = reader.ReadInt32();
            }
        }
        if (instance == null)
        {
            ServerIPC.RespondCreateGame.MemberUser obj = new ServerIPC.RespondCreateGame.MemberUser();
            instance = obj;
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Writes EventID and GameSessionID always and UserID only when it is non-zero. Example:
    /// EventID 3, UserID 0 and GameSessionID 10 produce the bytes 08 03 18 0A. Here 8 is the tag
    /// for field 1, 3 is the value, 0x18 = (3 &lt;&lt; 3) | 0 is the tag for field 3, and 0x0A is
    /// 10. Any stored extension data follows.
    /// </summary>
    private static void Write(ServerIPC.ServerEvent instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(ServerIPC.ServerEvent))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ServerIPC.ServerEvent), instance.GetType());
        }
        int eventID = instance.EventID;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(eventID, writer);
        int userID = instance.UserID;
        if (userID != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(userID, writer);
        }
        long gameSessionID = instance.GameSessionID;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
        ProtoWriter.WriteInt64(gameSessionID, writer);
        ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads field 1 EventID, 2 UserID and 3 GameSessionID, and keeps any other number as extension
    /// data. Field 2 is absent whenever the Write above saw a UserID of zero, and then UserID keeps
    /// the instance's existing value.
    /// </summary>
    private static ServerIPC.ServerEvent Read(ServerIPC.ServerEvent instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (field != 2)
                {
                    if (field != 3)
                    {
                        if (instance == null)
                        {
                            ServerIPC.ServerEvent obj = new ServerIPC.ServerEvent();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // No continue is needed here or in the other branches, because each one is
                        // the last statement of the loop body.
                        reader.AppendExtensionData(instance);
                    }
                    else
                    {
                        if (instance == null)
                        {
                            ServerIPC.ServerEvent obj = new ServerIPC.ServerEvent();
                            instance = obj;
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.GameSessionID = reader.ReadInt64();
                    }
                }
                else
                {
                    if (instance == null)
                    {
                        ServerIPC.ServerEvent obj = new ServerIPC.ServerEvent();
                        instance = obj;
                        ProtoReader.NoteObject(instance, reader);
                    }
                    instance.UserID = reader.ReadInt32();
                }
            }
            else
            {
                if (instance == null)
                {
                    ServerIPC.ServerEvent obj = new ServerIPC.ServerEvent();
                    instance = obj;
                    ProtoReader.NoteObject(instance, reader);
                }
                instance.EventID = reader.ReadInt32();
            }
        }
        // Reached only for an empty message with no instance passed in, so callers still receive
        // an object.
        if (instance == null)
        {
            ServerIPC.ServerEvent obj = new ServerIPC.ServerEvent();
            instance = obj;
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }
}
