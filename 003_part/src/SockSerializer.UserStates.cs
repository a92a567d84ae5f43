/*
 * Reads and writes protobuf messages for a game-score record, a user-state request and reply, item
 * counts, buildings and per-player game state, plus two enums, as static Write and Read pairs on
 * the serializer. Each message Write checks the object's exact type, writes a field header and
 * value for each member, nests child messages between StartSubItem and EndSubItem, and ends by
 * writing out any unknown fields it stored earlier. Each message Read loops over field headers
 * until ReadFieldHeader returns zero, creates its target object on the first field and registers
 * it with NoteObject, and keeps unknown fields as extension data. Enums are mapped to and from
 * fixed wire numbers on both sides, so a value added to one switch must also be added to its
 * partner.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

public sealed partial class SockSerializer : TypeModel
{
    #region Nodes
    /// <summary>
    /// Writes GameSessionID as field 1, each Scores entry as its own field 2, GameType as field 3,
    /// OverTime as field 4 and Mode as field 5. An instance of a subclass of StoreGameScore is
    /// rejected before any byte is written, because the type check compares exact types rather than
    /// assignability.
    /// </summary>
    private static void Write(global::ServerIPC.StoreGameScore obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::ServerIPC.StoreGameScore)) ThrowUnexpectedSubtype(typeof(global::ServerIPC.StoreGameScore), obj.GetType());
        // value = obj.GameSessionID
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        // GameSessionID is written as a 64-bit varint, so Read must use ReadInt64 for field 1 or
        // large session IDs would not fit.
        var tmp2 = obj.GameSessionID;
        ProtoWriter.WriteInt64(tmp2, dest);
        // value = obj.Scores (Enumerable)
        var tmp5 = obj.Scores;
        // A null Scores list writes no field 2 at all, and an empty list does the same, so a
        // reader cannot tell the two apart. In both cases Read never enters its field-2 case.
        if(tmp5 != null) {
            #region List<UserScore>
            var tmp5b = tmp5;
            foreach (var tmp6 in tmp5b)
            {
                // StoreGameScore.UserScore (Class)
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                var tmp7 = ProtoWriter.StartSubItem(tmp6, dest);
                // Overload resolution picks the UserScore Write below, which writes the element's
                // own fields 1 and 2 inside this sub-item.
                Write(tmp6, dest);
                ProtoWriter.EndSubItem(tmp7, dest);
            }
            #endregion
        }
        // value = obj.GameType (Enum)
        var tmp4 = obj.GameType;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
        // TeamMode has no wire value 0: TM1VN goes out as 1, TM2V2 as 2 and TM1V1 as 3. Any other
        // TeamMode value reaches ThrowEnumException instead of being written.
        switch(tmp4) {
            case Login.TeamMode.TM1VN:
                ProtoWriter.WriteInt32((int)1,dest);
                break;
            case Login.TeamMode.TM2V2:
                ProtoWriter.WriteInt32((int)2,dest);
                break;
            case Login.TeamMode.TM1V1:
                ProtoWriter.WriteInt32((int)3,dest);
                break;
            default:
                ProtoWriter.ThrowEnumException(dest, tmp4);
                break;
        }
        // value = obj.OverTime
        ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
        // OverTime is always written, even when it is 0, so field 4 is present in every encoded
        // StoreGameScore.
        var tmp8 = obj.OverTime;
        ProtoWriter.WriteInt32(tmp8, dest);
        // value = obj.Mode (Enum)
        var tmp12 = obj.Mode;
        ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
        // The wire numbers for Mode skip 3, so Score goes out as 4. Read must use the same
        // numbers, or a replay would come back as a different mode or throw.
        switch(tmp12) {
            case Login.GameMode.Random:
                ProtoWriter.WriteInt32((int)0,dest);
                break;
            case Login.GameMode.Normal:
                ProtoWriter.WriteInt32((int)1,dest);
                break;
            case Login.GameMode.Seize:
                ProtoWriter.WriteInt32((int)2,dest);
                break;
            case Login.GameMode.Score:
                ProtoWriter.WriteInt32((int)4,dest);
                break;
            default:
                ProtoWriter.ThrowEnumException(dest, tmp12);
                break;
        }
        // Writes back the fields that Read kept through AppendExtensionData, so field numbers this
        // code does not know survive a read followed by a write.
        ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Fills obj when the caller passes one in, or else builds a new StoreGameScore when the first
    /// field arrives. A message with no fields still returns a fresh object through the check after
    /// the loop. Fields may arrive in any order, and a repeated scalar field overwrites the value
    /// read before it.
    /// </summary>
    private static global::ServerIPC.StoreGameScore Read(global::ServerIPC.StoreGameScore obj, ProtoReader source)
    {
        // The enum results are declared outside the loop. Each case assigns one before storing it,
        // and if field 3 or field 5 never arrives, GameType and Mode stay as the object already
        // had them.
        Login.TeamMode tmp4 = default(Login.TeamMode);
        Login.GameMode tmp12 = default(Login.GameMode);
        int fieldNumber;
        // ReadFieldHeader returns zero at the end of the message or of the current sub-item, which
        // ends the loop.
        while((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1:
                    // obj.GameSessionID = value
                    if(obj == null) { var tmp1=new global::ServerIPC.StoreGameScore(); ProtoReader.NoteObject(tmp1, source); obj = tmp1; }
                    var tmp2 = source.ReadInt64();
                    obj.GameSessionID = tmp2;
                    break;
                case 2:
                    // obj.Scores = value (Enumerable)
                    if(obj==null) { var tmp5=new global::ServerIPC.StoreGameScore(); ProtoReader.NoteObject(tmp5, source); obj = tmp5; }
                    var tmp5b = obj.Scores ?? new List<global::ServerIPC.StoreGameScore.UserScore>();
                    // The field number is saved so that the do-while keeps reading elements only
                    // while the next header repeats this same number.
                    var tmp5n = source.FieldNumber;
                    do {
                        #region List<UserScore>
                        // StoreGameScore.UserScore (Class)
                        var tmp6v = ProtoReader.StartSubItem(source);
                        // Passing null makes the UserScore Read create a fresh element for each
                        // entry. ReadFieldHeader inside it returns zero at the sub-item's end,
                        // which keeps one element's fields from running into the next.
                        var tmp6 = Read((global::ServerIPC.StoreGameScore.UserScore) null, source);
                        ProtoReader.EndSubItem(tmp6v, source);
                        tmp5b.Add(tmp6);
                        #endregion
                    } while (source.TryReadFieldHeader(tmp5n));
                    break;
                case 3:
                    // obj.GameType = value (Enum)
                    if(obj == null) { var tmp3=new global::ServerIPC.StoreGameScore(); ProtoReader.NoteObject(tmp3, source); obj = tmp3; }
                    // tmp4b keeps a reference to obj so the mapped enum can be stored after the
                    // switch has run.
                    global::ServerIPC.StoreGameScore tmp4b = obj;
                    var tmp3b = source.ReadInt32();
                    // This is the inverse of the GameType switch in Write: 1, 2 and 3 give TM1VN,
                    // TM2V2 and TM1V1. A 0, or any number above 3, goes to ThrowEnumException.
                    switch(tmp3b) {
                        case 1:
                            tmp4 = Login.TeamMode.TM1VN;
                            break;
                        case 2:
                            tmp4 = Login.TeamMode.TM2V2;
                            break;
                        case 3:
                            tmp4 = Login.TeamMode.TM1V1;
                            break;
                        default:
                            source.ThrowEnumException(typeof(Login.TeamMode), tmp3b);
                            break;
                    }
                    tmp4b.GameType = tmp4;
                    break;
                case 4:
                    // obj.OverTime = value
                    if(obj == null) { var tmp7=new global::ServerIPC.StoreGameScore(); ProtoReader.NoteObject(tmp7, source); obj = tmp7; }
                    var tmp8 = source.ReadInt32();
                    obj.OverTime = tmp8;
                    break;
                case 5:
                    // obj.Mode = value (Enum)
                    if(obj == null) { var tmp11=new global::ServerIPC.StoreGameScore(); ProtoReader.NoteObject(tmp11, source); obj = tmp11; }
                    global::ServerIPC.StoreGameScore tmp12b = obj;
                    var tmp11b = source.ReadInt32();
                    // Unlike GameType, wire value 0 is valid here and maps to Random. So a sender
                    // writing Mode 0 and GameType 0 gets a Random mode but an exception on the
                    // team mode.
                    switch(tmp11b) {
                        case 0:
                            tmp12 = Login.GameMode.Random;
                            break;
                        case 1:
                            tmp12 = Login.GameMode.Normal;
                            break;
                        case 2:
                            tmp12 = Login.GameMode.Seize;
                            break;
                        case 4:
                            tmp12 = Login.GameMode.Score;
                            break;
                        default:
                            source.ThrowEnumException(typeof(Login.GameMode), tmp11b);
                            break;
                    }
                    tmp12b.Mode = tmp12;
                    break;
                default:
                    if(obj == null) { var tmp13=new global::ServerIPC.StoreGameScore(); ProtoReader.NoteObject(tmp13, source); obj = tmp13; }
                    // An unknown field number, such as 6, is kept in obj's extension data instead
                    // of being dropped, and the Write above appends it again.
                    source.AppendExtensionData(obj);
                    break;
            }
        }
        // Reached when the input held no fields at all, so callers always get a non-null result.
        if(obj==null) { var tmp0=new global::ServerIPC.StoreGameScore(); ProtoReader.NoteObject(tmp0, source); obj = tmp0; }
        return obj;
    }
    /// <summary>
    /// UserID and Winner are both written as int32 varints with no zero check, so both fields
    /// appear in every encoded score, even for a score whose values are all zero.
    /// </summary>
    private static void Write(global::ServerIPC.StoreGameScore.UserScore obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::ServerIPC.StoreGameScore.UserScore)) ThrowUnexpectedSubtype(typeof(global::ServerIPC.StoreGameScore.UserScore), obj.GetType());
        // value = obj.UserID
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        var tmp2 = obj.UserID;
        ProtoWriter.WriteInt32(tmp2, dest);
        // value = obj.Winner
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        var tmp5 = obj.Winner;
        ProtoWriter.WriteInt32(tmp5, dest);
        ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads one score inside the sub-item that the StoreGameScore Read opened. Field 1 sets UserID
    /// and field 2 sets Winner, and any other field is kept as extension data.
    /// </summary>
    private static global::ServerIPC.StoreGameScore.UserScore Read(global::ServerIPC.StoreGameScore.UserScore obj, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1:
                    // obj.UserID = value
                    if(obj == null) { var tmp1=new global::ServerIPC.StoreGameScore.UserScore(); ProtoReader.NoteObject(tmp1, source); obj = tmp1; }
                    var tmp2 = source.ReadInt32();
                    obj.UserID = tmp2;
                    break;
                case 2:
                    // obj.Winner = value
                    if(obj == null) { var tmp4=new global::ServerIPC.StoreGameScore.UserScore(); ProtoReader.NoteObject(tmp4, source); obj = tmp4; }
                    var tmp5 = source.ReadInt32();
                    obj.Winner = tmp5;
                    break;
                default:
                    if(obj == null) { var tmp7=new global::ServerIPC.StoreGameScore.UserScore(); ProtoReader.NoteObject(tmp7, source); obj = tmp7; }
                    source.AppendExtensionData(obj);
                    break;
            }
        }
        // An empty sub-item still yields an element, so a zero-length score entry adds a default
        // UserScore to the list instead of being skipped.
        if(obj==null) { var tmp0=new global::ServerIPC.StoreGameScore.UserScore(); ProtoReader.NoteObject(tmp0, source); obj = tmp0; }
        return obj;
    }
    /// <summary>
    /// Writes UserID as field 1 and then the target IDs unpacked, with one field-2 header per ID.
    /// The targets 7 and 9 therefore produce two separate field-2 entries rather than one packed
    /// block.
    /// </summary>
    private static void Write(global::User.GetUserStates obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::User.GetUserStates)) ThrowUnexpectedSubtype(typeof(global::User.GetUserStates), obj.GetType());
        // value = obj.UserID
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        var tmp2 = obj.UserID;
        ProtoWriter.WriteInt32(tmp2, dest);
        // value = obj.TargetUserIDs (Enumerable)
        var tmp5 = obj.TargetUserIDs;
        // A null or empty TargetUserIDs list writes no field 2, and the request then carries only
        // UserID.
        if(tmp5 != null) {
            #region List<Int32>
            var tmp5b = tmp5;
            foreach (var tmp6 in tmp5b)
            {
                // TargetUserIDs (Property:Int32)
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(tmp6, dest);
            }
            #endregion
        }
        ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads a user-state request. Field 1 sets UserID, and field 2 may appear as many single IDs
    /// or as packed blocks. Other fields are kept as extension data.
    /// </summary>
    private static global::User.GetUserStates Read(global::User.GetUserStates obj, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1:
                    // obj.UserID = value
                    if(obj == null) { var tmp1=new global::User.GetUserStates(); ProtoReader.NoteObject(tmp1, source); obj = tmp1; }
                    var tmp2 = source.ReadInt32();
                    obj.UserID = tmp2;
                    break;
                case 2:
                    // obj.TargetUserIDs = value (Enumerable)
                    if(obj==null) { var tmp5=new global::User.GetUserStates(); ProtoReader.NoteObject(tmp5, source); obj = tmp5; }
                    var tmp5b = obj.TargetUserIDs ?? new List<System.Int32>();
                    // Accepts both encodings of a repeated int. A varint wire type means one ID
                    // per header, while WireType.String means a packed block whose IDs sit back to
                    // back behind one length prefix. Write only produces the first form, but this
                    // branch lets the reader take packed input from other writers.
                    if(source.WireType != WireType.String) {
                        // Int32 TargetUserIDs (Property:Int32)
                        var tmp7n = source.FieldNumber;
                        do {
                            // Same run-reading pattern as the Scores list: consecutive field-2
                            // headers are consumed here, and any other header is left for the
                            // outer loop.
                            tmp5b.Add(source.ReadInt32());
                        } while (source.TryReadFieldHeader(tmp7n));
                    } else {
                        // Int32 TargetUserIDs (Property:Int32)
                        var tmp7v = ProtoReader.StartSubItem(source);
                        // HasSubValue stays true while bytes remain inside the packed block. The
                        // loop stops at the block's end, and EndSubItem then closes the block.
                        while(ProtoReader.HasSubValue(WireType.Variant,source)) {
                            tmp5b.Add(source.ReadInt32());
                        }
                        ProtoReader.EndSubItem(tmp7v, source);
                    }
                    break;
                default:
                    if(obj == null) { var tmp9=new global::User.GetUserStates(); ProtoReader.NoteObject(tmp9, source); obj = tmp9; }
                    source.AppendExtensionData(obj);
                    break;
            }
        }
        if(obj==null) { var tmp0=new global::User.GetUserStates(); ProtoReader.NoteObject(tmp0, source); obj = tmp0; }
        return obj;
    }
    /// <summary>
    /// Writes the OS value as field 1, with iOS, Android, Mac and Windows mapped to 1 to 4. There
    /// is no wire value 0, so an OSType outside these four throws.
    /// </summary>
    private static void Write(global::User.OSType obj, ProtoWriter dest)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        switch(obj) {
            case User.OSType.OS_IOS:
                ProtoWriter.WriteInt32((int)1,dest);
                break;
            case User.OSType.OS_Android:
                ProtoWriter.WriteInt32((int)2,dest);
                break;
            case User.OSType.OS_MAC:
                ProtoWriter.WriteInt32((int)3,dest);
                break;
            case User.OSType.OS_WIN:
                ProtoWriter.WriteInt32((int)4,dest);
                break;
            default:
                ProtoWriter.ThrowEnumException(dest, obj);
                break;
        }
    }
    /// <summary>
    /// Reads the varint value directly, without reading a field header here, and maps 1 to 4 back
    /// to the same four OSType values that Write uses.
    /// </summary>
    private static global::User.OSType Read(global::User.OSType obj, ProtoReader source)
    {
        var tmp1 = source.ReadInt32();
        switch(tmp1) {
            case 1:
                return User.OSType.OS_IOS;
            case 2:
                return User.OSType.OS_Android;
            case 3:
                return User.OSType.OS_MAC;
            case 4:
                return User.OSType.OS_WIN;
        }
        // Any other number, including 0, reaches ThrowEnumException. The return after it only
        // exists because every path of the method must return a value.
        source.ThrowEnumException(typeof(global::User.OSType), tmp1);
        return default(global::User.OSType);
    }
    /// <summary>
    /// Props and Count are both always written as int32 varints, fields 1 and 2, even when zero.
    /// Props is written as a plain int here, not through the PropsType mapping below.
    /// </summary>
    private static void Write(global::User.PropsItem obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::User.PropsItem)) ThrowUnexpectedSubtype(typeof(global::User.PropsItem), obj.GetType());
        // value = obj.Props
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        var tmp2 = obj.Props;
        ProtoWriter.WriteInt32(tmp2, dest);
        // value = obj.Count
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        var tmp5 = obj.Count;
        ProtoWriter.WriteInt32(tmp5, dest);
        ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads an item entry. A repeated field 1 or field 2 overwrites the earlier value rather than
    /// adding to it.
    /// </summary>
    private static global::User.PropsItem Read(global::User.PropsItem obj, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1:
                    // obj.Props = value
                    if(obj == null) { var tmp1=new global::User.PropsItem(); ProtoReader.NoteObject(tmp1, source); obj = tmp1; }
                    var tmp2 = source.ReadInt32();
                    obj.Props = tmp2;
                    break;
                case 2:
                    // obj.Count = value
                    if(obj == null) { var tmp4=new global::User.PropsItem(); ProtoReader.NoteObject(tmp4, source); obj = tmp4; }
                    var tmp5 = source.ReadInt32();
                    obj.Count = tmp5;
                    break;
                default:
                    if(obj == null) { var tmp7=new global::User.PropsItem(); ProtoReader.NoteObject(tmp7, source); obj = tmp7; }
                    source.AppendExtensionData(obj);
                    break;
            }
        }
        if(obj==null) { var tmp0=new global::User.PropsItem(); ProtoReader.NoteObject(tmp0, source); obj = tmp0; }
        return obj;
    }
    /// <summary>
    /// Wire values run from 103 to 106 and then 108. Nerve is 103 and WinToken is 108, and 107 has
    /// no PropsType, so nothing writes it and Read throws on it.
    /// </summary>
    private static void Write(global::User.PropsType obj, ProtoWriter dest)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        switch(obj) {
            case User.PropsType.Nerve:
                ProtoWriter.WriteInt32((int)103,dest);
                break;
            case User.PropsType.Volition:
                ProtoWriter.WriteInt32((int)104,dest);
                break;
            case User.PropsType.Sprint:
                ProtoWriter.WriteInt32((int)105,dest);
                break;
            case User.PropsType.NoFireToken:
                ProtoWriter.WriteInt32((int)106,dest);
                break;
            case User.PropsType.WinToken:
                ProtoWriter.WriteInt32((int)108,dest);
                break;
            default:
                ProtoWriter.ThrowEnumException(dest, obj);
                break;
        }
    }
    /// <summary>
    /// This is the inverse of the PropsType Write. A stream holding 108 gives WinToken, while 107
    /// or any value below 103 falls through to the exception.
    /// </summary>
    private static global::User.PropsType Read(global::User.PropsType obj, ProtoReader source)
    {
        var tmp1 = source.ReadInt32();
        switch(tmp1) {
            case 103:
                return User.PropsType.Nerve;
            case 104:
                return User.PropsType.Volition;
            case 105:
                return User.PropsType.Sprint;
            case 106:
                return User.PropsType.NoFireToken;
            case 108:
                return User.PropsType.WinToken;
        }
        // Unmapped numbers end here. The default return only satisfies the rule that every path
        // returns a value.
        source.ThrowEnumException(typeof(global::User.PropsType), tmp1);
        return default(global::User.PropsType);
    }
    /// <summary>
    /// Same layout as StoreGameScore's list: UserID goes in field 1, and each UserState is a
    /// separate length-delimited field-2 entry. A null or empty States list writes nothing for
    /// field 2.
    /// </summary>
    private static void Write(global::User.RespondUserStates obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::User.RespondUserStates)) ThrowUnexpectedSubtype(typeof(global::User.RespondUserStates), obj.GetType());
        // value = obj.UserID
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        var tmp2 = obj.UserID;
        ProtoWriter.WriteInt32(tmp2, dest);
        // value = obj.States (Enumerable)
        var tmp5 = obj.States;
        if(tmp5 != null) {
            #region List<UserState>
            var tmp5b = tmp5;
            foreach (var tmp6 in tmp5b)
            {
                // RespondUserStates.UserState (Class)
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                // The token from StartSubItem must be handed to the matching EndSubItem, which
                // writes this element's length prefix.
                var tmp7 = ProtoWriter.StartSubItem(tmp6, dest);
                Write(tmp6, dest);
                ProtoWriter.EndSubItem(tmp7, dest);
            }
            #endregion
        }
        ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads the reply. Consecutive field-2 entries are read in one pass, in the same way as
    /// StoreGameScore.Scores, with each element read through the UserState Read.
    /// </summary>
    private static global::User.RespondUserStates Read(global::User.RespondUserStates obj, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1:
                    // obj.UserID = value
                    if(obj == null) { var tmp1=new global::User.RespondUserStates(); ProtoReader.NoteObject(tmp1, source); obj = tmp1; }
                    var tmp2 = source.ReadInt32();
                    obj.UserID = tmp2;
                    break;
                case 2:
                    // obj.States = value (Enumerable)
                    if(obj==null) { var tmp5=new global::User.RespondUserStates(); ProtoReader.NoteObject(tmp5, source); obj = tmp5; }
                    var tmp5b = obj.States ?? new List<global::User.RespondUserStates.UserState>();
                    var tmp5n = source.FieldNumber;
                    do {
                        #region List<UserState>
                        // RespondUserStates.UserState (Class)
                        var tmp6v = ProtoReader.StartSubItem(source);
                        // Passing null makes the UserState Read create a new element, which is
                        // then added after its sub-item has been closed.
                        var tmp6 = Read((global::User.RespondUserStates.UserState) null, source);
                        ProtoReader.EndSubItem(tmp6v, source);
                        tmp5b.Add(tmp6);
                        #endregion
                    } while (source.TryReadFieldHeader(tmp5n));
                    break;
                default:
                    if(obj == null) { var tmp8=new global::User.RespondUserStates(); ProtoReader.NoteObject(tmp8, source); obj = tmp8; }
                    source.AppendExtensionData(obj);
                    break;
            }
        }
        if(obj==null) { var tmp0=new global::User.RespondUserStates(); ProtoReader.NoteObject(tmp0, source); obj = tmp0; }
        return obj;
    }
    /// <summary>
    /// UserID is written with WriteInt32 and State with WriteInt64, and the reader must match these
    /// widths. Both fields are written even when zero.
    /// </summary>
    private static void Write(global::User.RespondUserStates.UserState obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::User.RespondUserStates.UserState)) ThrowUnexpectedSubtype(typeof(global::User.RespondUserStates.UserState), obj.GetType());
        // value = obj.UserID
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        var tmp2 = obj.UserID;
        ProtoWriter.WriteInt32(tmp2, dest);
        // value = obj.State
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        var tmp5 = obj.State;
        ProtoWriter.WriteInt64(tmp5, dest);
        ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads one state entry inside the reply's sub-item. Field 2 is read as a 64-bit value to
    /// match WriteInt64 in the writer.
    /// </summary>
    private static global::User.RespondUserStates.UserState Read(global::User.RespondUserStates.UserState obj, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1:
                    // obj.UserID = value
                    if(obj == null) { var tmp1=new global::User.RespondUserStates.UserState(); ProtoReader.NoteObject(tmp1, source); obj = tmp1; }
                    var tmp2 = source.ReadInt32();
                    obj.UserID = tmp2;
                    break;
                case 2:
                    // obj.State = value
                    if(obj == null) { var tmp4=new global::User.RespondUserStates.UserState(); ProtoReader.NoteObject(tmp4, source); obj = tmp4; }
                    var tmp5 = source.ReadInt64();
                    obj.State = tmp5;
                    break;
                default:
                    if(obj == null) { var tmp7=new global::User.RespondUserStates.UserState(); ProtoReader.NoteObject(tmp7, source); obj = tmp7; }
                    source.AppendExtensionData(obj);
                    break;
            }
        }
        if(obj==null) { var tmp0=new global::User.RespondUserStates.UserState(); ProtoReader.NoteObject(tmp0, source); obj = tmp0; }
        return obj;
    }
    /// <summary>
    /// buildingType, id and level are always written as fields 1 to 3. page and combatPower are
    /// written only when they are non-zero.
    /// </summary>
    private static void Write(global::User.UserBuilding obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::User.UserBuilding)) ThrowUnexpectedSubtype(typeof(global::User.UserBuilding), obj.GetType());
        // value = obj.buildingType
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        var tmp2 = obj.buildingType;
        ProtoWriter.WriteInt32(tmp2, dest);
        // value = obj.id
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        var tmp5 = obj.id;
        ProtoWriter.WriteInt32(tmp5, dest);
        // value = obj.level
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
        var tmp8 = obj.level;
        ProtoWriter.WriteInt32(tmp8, dest);
        // value = obj.page (Property:Int32)
        var tmp11 = obj.page;
        // A page of 0 is not sent, so on reading, page keeps whatever value the new object was
        // constructed with. A page of 2 is written as header 4 followed by the varint 2.
        if (tmp11 != 0) {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp11, dest);
        }
        // value = obj.combatPower (Property:Int32)
        var tmp14 = obj.combatPower;
        // combatPower follows the same rule: a zero power produces no field 5.
        if (tmp14 != 0) {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp14, dest);
        }

        ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads a building. Fields 4 and 5 may be missing when the writer skipped zero values, and
    /// their cases then never run.
    /// </summary>
    private static global::User.UserBuilding Read(global::User.UserBuilding obj, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1:
                    // obj.buildingType = value
                    if(obj == null) { var tmp1=new global::User.UserBuilding(); ProtoReader.NoteObject(tmp1, source); obj = tmp1; }
                    var tmp2 = source.ReadInt32();
                    obj.buildingType = tmp2;
                    break;
                case 2:
                    // obj.id = value
                    if(obj == null) { var tmp4=new global::User.UserBuilding(); ProtoReader.NoteObject(tmp4, source); obj = tmp4; }
                    var tmp5 = source.ReadInt32();
                    obj.id = tmp5;
                    break;
                case 3:
                    // obj.level = value
                    if(obj == null) { var tmp7=new global::User.UserBuilding(); ProtoReader.NoteObject(tmp7, source); obj = tmp7; }
                    var tmp8 = source.ReadInt32();
                    obj.level = tmp8;
                    break;
                case 4:
                    // obj.page = value (Property:Int32)
                    if(obj == null) { var tmp10=new global::User.UserBuilding(); ProtoReader.NoteObject(tmp10, source); obj = tmp10; }
                    var tmp11 = source.ReadInt32();
                    obj.page = tmp11;
                    break;
                case 5:
                    // obj.combatPower = value (Property:Int32)
                    if(obj == null) { var tmp13=new global::User.UserBuilding(); ProtoReader.NoteObject(tmp13, source); obj = tmp13; }
                    var tmp14 = source.ReadInt32();
                    obj.combatPower = tmp14;
                    break;
                default:
                    if(obj == null) { var tmp16=new global::User.UserBuilding(); ProtoReader.NoteObject(tmp16, source); obj = tmp16; }
                    source.AppendExtensionData(obj);
                    break;
            }
        }
        if(obj==null) { var tmp0=new global::User.UserBuilding(); ProtoReader.NoteObject(tmp0, source); obj = tmp0; }
        return obj;
    }
    /// <summary>
    /// Every member is optional on the wire. Each one is written only when it differs from 0, false
    /// or Colourless, so a state holding all of these encodes to nothing but its extension data.
    /// </summary>
    private static void Write(global::User.UserGameState obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::User.UserGameState)) ThrowUnexpectedSubtype(typeof(global::User.UserGameState), obj.GetType());
        // value = obj.groupId (Property:Int32)
        var tmp2 = obj.groupId;
        if (tmp2 != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp2, dest);
        }
        // value = obj.faction (Property:Enum)
        var tmp5 = obj.faction;
        // Colourless is not sent, so a missing field 2 means the faction is left as the
        // constructed value.
        if (tmp5 != FWProtoPackage.FactionColor.Colourless) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            // Inside this branch the colours map to 1 to 4 for Red, Blue, Green and Yellow. A
            // FactionColor value outside the five listed ones throws.
            switch(tmp5) {
                case FWProtoPackage.FactionColor.Colourless:
                    ProtoWriter.WriteInt32((int)0,dest);
                    break;
                case FWProtoPackage.FactionColor.Red:
                    ProtoWriter.WriteInt32((int)1,dest);
                    break;
                case FWProtoPackage.FactionColor.Blue:
                    ProtoWriter.WriteInt32((int)2,dest);
                    break;
                case FWProtoPackage.FactionColor.Green:
                    ProtoWriter.WriteInt32((int)3,dest);
                    break;
                case FWProtoPackage.FactionColor.Yellow:
                    ProtoWriter.WriteInt32((int)4,dest);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(dest, tmp5);
                    break;
            }
        }
        // value = obj.isMainClient (Property:Boolean)
        var tmp11 = obj.isMainClient;
        // isMainClient is written only when it is true, so false and absent look the same to Read.
        if (tmp11) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(tmp11, dest);
        }
        // value = obj.modeScore (Property:Int32)
        var tmp14 = obj.modeScore;
        // modeScore is skipped when zero. A score of 15 is written as header 4 followed by the
        // varint 15.
        if (tmp14 != 0) {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp14, dest);
        }

        ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads a per-player state. Any field the writer skipped is left untouched, so the object's
    /// constructed values stand in for zero, false or Colourless.
    /// </summary>
    private static global::User.UserGameState Read(global::User.UserGameState obj, ProtoReader source)
    {
        // The faction result is declared outside the loop and assigned by the switch before it is
        // stored.
        FWProtoPackage.FactionColor tmp4 = default(FWProtoPackage.FactionColor);
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1:
                    // obj.groupId = value (Property:Int32)
                    if(obj == null) { var tmp1=new global::User.UserGameState(); ProtoReader.NoteObject(tmp1, source); obj = tmp1; }
                    var tmp2 = source.ReadInt32();
                    obj.groupId = tmp2;
                    break;
                case 2:
                    // obj.faction = value (Property:Enum)
                    if(obj == null) { var tmp3=new global::User.UserGameState(); ProtoReader.NoteObject(tmp3, source); obj = tmp3; }
                    global::User.UserGameState tmp4b = obj;
                    var tmp3b = source.ReadInt32();
                    // Maps 0 to 4 back to the five colours. A 0 can still arrive from other
                    // writers and is read as Colourless, while 5 and above throw.
                    switch(tmp3b) {
                        case 0:
                            tmp4 = FWProtoPackage.FactionColor.Colourless;
                            break;
                        case 1:
                            tmp4 = FWProtoPackage.FactionColor.Red;
                            break;
                        case 2:
                            tmp4 = FWProtoPackage.FactionColor.Blue;
                            break;
                        case 3:
                            tmp4 = FWProtoPackage.FactionColor.Green;
                            break;
                        case 4:
                            tmp4 = FWProtoPackage.FactionColor.Yellow;
                            break;
                        default:
                            source.ThrowEnumException(typeof(FWProtoPackage.FactionColor), tmp3b);
                            break;
                    }
                    tmp4b.faction = tmp4;
                    break;
                case 3:
                    // obj.isMainClient = value (Property:Boolean)
                    if(obj == null) { var tmp8=new global::User.UserGameState(); ProtoReader.NoteObject(tmp8, source); obj = tmp8; }
                    // ReadBoolean takes the varint written by WriteBoolean, so the value only
                    // arrives as true from this writer.
                    var tmp9 = source.ReadBoolean();
                    obj.isMainClient = tmp9;
                    break;
                case 4:
                    // obj.modeScore = value (Property:Int32)
                    if(obj == null) { var tmp11=new global::User.UserGameState(); ProtoReader.NoteObject(tmp11, source); obj = tmp11; }
                    var tmp12 = source.ReadInt32();
                    obj.modeScore = tmp12;
                    break;
                default:
                    if(obj == null) { var tmp14=new global::User.UserGameState(); ProtoReader.NoteObject(tmp14, source); obj = tmp14; }
                    source.AppendExtensionData(obj);
                    break;
            }
        }
        // An empty message, where every member was at its default when written, still returns a
        // new UserGameState.
        if(obj==null) { var tmp0=new global::User.UserGameState(); ProtoReader.NoteObject(tmp0, source); obj = tmp0; }
        return obj;
    }
    #endregion
}
