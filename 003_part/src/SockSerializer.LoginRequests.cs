/*
 * Converts login and game messages, and the enums they carry, to and from the protocol-buffers
 * wire format through protobuf-net's ProtoWriter and ProtoReader. Each enum has its own switch
 * that maps members to fixed wire integers. The message readers repeat those mappings inline, so
 * any renumbering must be made in every copy. Message writers check the exact runtime type, emit
 * each field with its number and wire type, then append stored extension data. Message readers
 * loop over field headers until the reader reports zero, create the target on the first field,
 * register it with NoteObject, and store unknown fields as extension data; each message reader
 * returns a fresh instance for an empty message rather than null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class SockSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Decodes one varint into a TowerState. Accepted wire values are the single-bit numbers 1, 2,
    /// 4, 8, 16, 64, 128 and 256, each mapped to exactly one member. Anything else goes to
    /// ThrowEnumException. That includes 0, 32, and a combined value such as 3 (1|2), so this
    /// reader never yields a mix of states.
    /// </summary>
    private static FWProtoPackage.TowerState Read(FWProtoPackage.TowerState value, ProtoBuf.ProtoReader reader)
    {
        FWProtoPackage.TowerState result = default(FWProtoPackage.TowerState);
        // ReadInt32 consumes only the value; the field header must already have been read by the
        // caller, or the reader is positioned on the wrong bytes.
        int raw = reader.ReadInt32();
        switch (raw)
        {
            default:
                {
                    reader.ThrowEnumException(typeof(FWProtoPackage.TowerState), raw);
                    break;
                }

            case 1:
                {
                    result = FWProtoPackage.TowerState.Normal;
                    break;
                }

            case 2:
                {
                    result = FWProtoPackage.TowerState.Upgradable;
                    break;
                }

            case 4:
                {
                    result = FWProtoPackage.TowerState.Upgrading;
                    break;
                }

            case 8:
                {
                    result = FWProtoPackage.TowerState.ChangTyping;
                    break;
                }

            case 16:
                {
                    result = FWProtoPackage.TowerState.Fighting;
                    break;
                }

            case 64:
                {
                    result = FWProtoPackage.TowerState.Firing;
                    break;
                }

            case 128:
                {
                    result = FWProtoPackage.TowerState.Occupying;
                    break;
                }

            case 256:
                {
                    result = FWProtoPackage.TowerState.Attacking;
                    break;
                }
        }

        return result;
    }

    /// <summary>
    /// Writes a TowerType as a one-field message whose only field is numbered 1. Wire values 0 to 3
    /// go, in order, to ProducationTower, AttackTower, TechnologyTower and Rune; for example,
    /// AttackTower becomes tag byte 0x08 followed by 0x01.
    /// </summary>
    private static void Write(FWProtoPackage.TowerType value, ProtoBuf.ProtoWriter writer)
    {
        // The header is written before the switch. A value outside the four cases, such as a cast
        // 7, therefore throws after the header bytes are already in the stream.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch (value)
        {
            case FWProtoPackage.TowerType.ProducationTower:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                    break;
                }

            case FWProtoPackage.TowerType.AttackTower:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                    break;
                }

            case FWProtoPackage.TowerType.TechnologyTower:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                    break;
                }

            case FWProtoPackage.TowerType.Rune:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                    break;
                }

            default:
                {
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
                    break;
                }
        }
    }

    /// <summary>
    /// Reverse of the TowerType writer: raw 0 to 3 map back to the same four members. Any other raw
    /// value, such as 4 or -1, throws through ThrowEnumException.
    /// </summary>
    private static FWProtoPackage.TowerType Read(FWProtoPackage.TowerType value, ProtoBuf.ProtoReader reader)
    {
        FWProtoPackage.TowerType result = default(FWProtoPackage.TowerType);
        int raw = reader.ReadInt32();
        switch (raw)
        {
            case 0:
                {
                    result = FWProtoPackage.TowerType.ProducationTower;
                    break;
                }

            case 1:
                {
                    result = FWProtoPackage.TowerType.AttackTower;
                    break;
                }

            case 2:
                {
                    result = FWProtoPackage.TowerType.TechnologyTower;
                    break;
                }

            case 3:
                {
                    result = FWProtoPackage.TowerType.Rune;
                    break;
                }

            default:
                {
                    reader.ThrowEnumException(typeof(FWProtoPackage.TowerType), raw);
                    break;
                }
        }

        return result;
    }

    private static void Write(FWProtoPackage.Vector3D value, ProtoBuf.ProtoWriter writer)
    {
        // Only an exact Vector3D is accepted; a subclass is rejected by ThrowUnexpectedSubtype. A
        // null value fails at the GetType call before any byte is written.
        if (value.GetType() != typeof(FWProtoPackage.Vector3D))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.Vector3D), value.GetType());
        }

        // All three coordinates are written as fixed 32-bit floats, and 0 is not skipped. Before
        // any extension data, a vector therefore always takes 15 bytes: a one-byte tag (0x0D,
        // 0x15, 0x1D) plus four bytes for each of x, y and z.
        var x = value.x;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(x, writer);
        }

        var y = value.y;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(y, writer);
        }

        var z = value.z;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(z, writer);
        }

        // Writes back any fields that an earlier Read stored on the instance as extension data, so
        // field numbers this code has no case for survive a read-then-write round trip.
        ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
    }

    /// <summary>
    /// Fills the instance passed in, or creates one when value is null. Fields may arrive in any
    /// order, and a repeated field overwrites the earlier value. A message carrying only field 2
    /// sets y and leaves x and z as the instance already holds them.
    /// </summary>
    private static FWProtoPackage.Vector3D Read(FWProtoPackage.Vector3D value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the message or sub-item, which is what ends the
        // loop. Each case must consume its whole field, or the next header is read from the wrong
        // position.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            var instance = new FWProtoPackage.Vector3D();
                            // The new instance is registered with the reader's object tracking as
                            // soon as it exists, before any of its fields are filled.
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        // ReadSingle reads the four-byte Fixed32 value that matches the writer's
                        // WireType.Fixed32 header for x.
                        value.x = reader.ReadSingle();
                        break;
                    }

                case 2:
                    {
                        if (value == null)
                        {
                            var instance = new FWProtoPackage.Vector3D();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.y = reader.ReadSingle();
                        break;
                    }

                case 3:
                    {
                        if (value == null)
                        {
                            var instance = new FWProtoPackage.Vector3D();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.z = reader.ReadSingle();
                        break;
                    }

                default:
                    {
                        if (value == null)
                        {
                            var instance = new FWProtoPackage.Vector3D();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        // An unknown field number is kept as extension data on the instance, not
                        // discarded. The instance must exist first, which is why the default
                        // branch also creates it.
                        reader.AppendExtensionData(value);
                        break;
                    }
            }
        }

        // Value is still null here only when no field was read, such as an empty message with no
        // instance supplied. The caller then gets a new instance instead of null.
        if (value == null)
        {
            var instance = new FWProtoPackage.Vector3D();
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            value = instance;
        }

        return value;
    }

    /// <summary>
    /// Writes UserID as field 1 with no skip value, so a CancelCreateGame always carries it, even
    /// when it is 0.
    /// </summary>
    private static void Write(Login.CancelCreateGame value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(Login.CancelCreateGame))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Login.CancelCreateGame), value.GetType());
        }

        int userID = value.UserID;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        // WriteInt32 sign-extends a negative ID to 64 bits, so a negative UserID takes ten varint
        // bytes; 1 takes a single byte, giving 0x08 0x01.
        ProtoBuf.ProtoWriter.WriteInt32(userID, writer);
        ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
    }

    /// <summary>
    /// Uses the same lazy-creation pattern as the Vector3D reader, with one known field. A message
    /// without field 1 leaves UserID as the instance already holds it.
    /// </summary>
    private static Login.CancelCreateGame Read(Login.CancelCreateGame value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            var instance = new Login.CancelCreateGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.UserID = reader.ReadInt32();
                        break;
                    }

                default:
                    {
                        if (value == null)
                        {
                            var instance = new Login.CancelCreateGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        reader.AppendExtensionData(value);
                        break;
                    }
            }
        }

        if (value == null)
        {
            var instance = new Login.CancelCreateGame();
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            value = instance;
        }

        return value;
    }

    /// <summary>
    /// Field 1 is always written. Fields 2, 3 and 4 are left out at their skip values (TM1VN,
    /// Random, 0).
    /// </summary>
    private static void Write(Login.CreateGame value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(Login.CreateGame))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Login.CreateGame), value.GetType());
        }

        // UserID has no skip value here, so it is written even when 0.
        int userID = value.UserID;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(userID, writer);
        }

        var teamMode = value.GameTeamMode;
        // TM1VN is never put on the wire; field 2 is left out instead. Read then leaves
        // GameTeamMode as the instance already holds it, so both ends must agree on what a missing
        // field 2 means.
        if (teamMode != Login.TeamMode.TM1VN)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            switch (teamMode)
            {
                case Login.TeamMode.TM1VN:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                        break;
                    }

                case Login.TeamMode.TM2V2:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                        break;
                    }

                case Login.TeamMode.TM1V1:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                        break;
                    }

                default:
                    {
                        ProtoBuf.ProtoWriter.ThrowEnumException(writer, teamMode);
                        break;
                    }
            }
        }

        var gameMode = value.Mode;
        // Random (wire 0) is left out the same way. A message without field 3 is read
        // back with Mode untouched.
        if (gameMode != Login.GameMode.Random)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            switch (gameMode)
            {
                case Login.GameMode.Random:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                        break;
                    }

                case Login.GameMode.Normal:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                        break;
                    }

                case Login.GameMode.Seize:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                        break;
                    }

                // Wire value 3 is not assigned and Score is 4. Renumbering any case here
                // without the matching change in Read makes messages throw or decode as a
                // different mode.
                case Login.GameMode.Score:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                        break;
                    }

                default:
                    {
                        ProtoBuf.ProtoWriter.ThrowEnumException(writer, gameMode);
                        break;
                    }
            }
        }

        // For example, MapID 300 is written as tag 0x20 followed by the varint bytes 0xAC 0x02,
        // which hold the low seven bits with the continuation bit and then the remaining value 2.
        var mapID = value.MapID;
        if (mapID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(mapID, writer);
        }

        ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
    }

    /// <summary>
    /// Decodes CreateGame fields in any order. The enum locals live outside the loop and are
    /// overwritten on each occurrence, so a repeated field 2 or 3 leaves the last value on the
    /// instance. A message from the writer never carries field 2 = 1, yet Read still accepts 1 as
    /// TM1VN.
    /// </summary>
    private static Login.CreateGame Read(Login.CreateGame value, ProtoBuf.ProtoReader reader)
    {
        int raw;
        Login.TeamMode teamMode = default(Login.TeamMode);
        Login.GameMode gameMode = default(Login.GameMode);
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            var instance = new Login.CreateGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.UserID = reader.ReadInt32();
                        break;
                    }

                case 2:
                    {
                        if (value == null)
                        {
                            var instance = new Login.CreateGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        // Target holds the instance while the raw number is mapped. The property
                        // is assigned only after the switch, so an unknown raw value throws
                        // without changing GameTeamMode.
                        var target = value;
                        raw = reader.ReadInt32();
                        // The accepted team-mode numbers are 1, 2 and 3; raw 0 and anything above
                        // 3 throw.
                        switch (raw)
                        {
                            case 1:
                                {
                                    teamMode = Login.TeamMode.TM1VN;
                                    break;
                                }

                            case 2:
                                {
                                    teamMode = Login.TeamMode.TM2V2;
                                    break;
                                }

                            case 3:
                                {
                                    teamMode = Login.TeamMode.TM1V1;
                                    break;
                                }

                            default:
                                {
                                    reader.ThrowEnumException(typeof(Login.TeamMode), raw);
                                    break;
                                }
                        }

                        target.GameTeamMode = teamMode;
                        break;
                    }

                case 3:
                    {
                        if (value == null)
                        {
                            var instance = new Login.CreateGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        var target = value;
                        raw = reader.ReadInt32();
                        // Raw 4 becomes Score, while raw 3 falls to the default branch and throws,
                        // even though it lies between assigned values.
                        switch (raw)
                        {
                            case 0:
                                {
                                    gameMode = Login.GameMode.Random;
                                    break;
                                }

                            case 1:
                                {
                                    gameMode = Login.GameMode.Normal;
                                    break;
                                }

                            case 2:
                                {
                                    gameMode = Login.GameMode.Seize;
                                    break;
                                }

                            case 4:
                                {
                                    gameMode = Login.GameMode.Score;
                                    break;
                                }

                            default:
                                {
                                    reader.ThrowEnumException(typeof(Login.GameMode), raw);
                                    break;
                                }
                        }

                        target.Mode = gameMode;
                        break;
                    }

                case 4:
                    {
                        if (value == null)
                        {
                            var instance = new Login.CreateGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        // MapID takes any Int32 read from the wire, including 0 if a sender writes
                        // it explicitly.
                        value.MapID = reader.ReadInt32();
                        break;
                    }

                default:
                    {
                        if (value == null)
                        {
                            var instance = new Login.CreateGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        reader.AppendExtensionData(value);
                        break;
                    }
            }
        }

        if (value == null)
        {
            var instance = new Login.CreateGame();
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            value = instance;
        }

        return value;
    }

    /// <summary>
    /// Both fields are always written, and 0 is not skipped. For example, SynTime 1000 is encoded
    /// as tag 0x10 followed by the varint bytes 0xE8 0x07.
    /// </summary>
    private static void Write(Login.DelaySynch value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(Login.DelaySynch))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Login.DelaySynch), value.GetType());
        }

        int userID = value.UserID;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(userID, writer);
        }

        long synTime = value.SynTime;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
        // SynTime is a 64-bit varint, so values beyond the Int32 range round-trip through the
        // Int64 read in the reader.
        ProtoBuf.ProtoWriter.WriteInt64(synTime, writer);
        ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
    }

    /// <summary>
    /// Reads UserID and SynTime in any order; each field present overwrites its property, and an
    /// absent field leaves the property as the instance holds it.
    /// </summary>
    private static Login.DelaySynch Read(Login.DelaySynch value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            var instance = new Login.DelaySynch();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.UserID = reader.ReadInt32();
                        break;
                    }

                case 2:
                    {
                        if (value == null)
                        {
                            var instance = new Login.DelaySynch();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        // ReadInt64 matches the writer's WriteInt64. Reading this field with
                        // ReadInt32 would reject values outside the 32-bit range.
                        value.SynTime = reader.ReadInt64();
                        break;
                    }

                default:
                    {
                        if (value == null)
                        {
                            var instance = new Login.DelaySynch();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        reader.AppendExtensionData(value);
                        break;
                    }
            }
        }

        if (value == null)
        {
            var instance = new Login.DelaySynch();
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            value = instance;
        }

        return value;
    }

    /// <summary>
    /// Writes GameMode on its own as field 1, using the same numbers as field 3 of CreateGame and
    /// InviteGame: Random 0, Normal 1, Seize 2, Score 4. Unlike those message writers, this one
    /// also writes Random, as 0x08 then 0x00.
    /// </summary>
    private static void Write(Login.GameMode value, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch (value)
        {
            case Login.GameMode.Random:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                    break;
                }

            case Login.GameMode.Normal:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                    break;
                }

            case Login.GameMode.Seize:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                    break;
                }

            case Login.GameMode.Score:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                    break;
                }

            default:
                {
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
                    break;
                }
        }
    }

    /// <summary>
    /// Accepts only the raw values 0, 1, 2 and 4. Raw 3, and any negative value or value above 4,
    /// throws through ThrowEnumException.
    /// </summary>
    private static Login.GameMode Read(Login.GameMode value, ProtoBuf.ProtoReader reader)
    {
        Login.GameMode result = default(Login.GameMode);
        int raw = reader.ReadInt32();
        switch (raw)
        {
            case 0:
                {
                    result = Login.GameMode.Random;
                    break;
                }

            case 1:
                {
                    result = Login.GameMode.Normal;
                    break;
                }

            case 2:
                {
                    result = Login.GameMode.Seize;
                    break;
                }

            case 4:
                {
                    result = Login.GameMode.Score;
                    break;
                }

            default:
                {
                    reader.ThrowEnumException(typeof(Login.GameMode), raw);
                    break;
                }
        }

        return result;
    }

    /// <summary>
    /// Fields 1 to 3 follow the same rules as the CreateGame writer: UserID is always written,
    /// while TM1VN and Random are left out. Field 4 carries the FriendIDs entries.
    /// </summary>
    private static void Write(Login.InviteGame value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(Login.InviteGame))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Login.InviteGame), value.GetType());
        }

        int userID = value.UserID;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(userID, writer);
        }

        var teamMode = value.GameTeamMode;
        if (teamMode != Login.TeamMode.TM1VN)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            switch (teamMode)
            {
                case Login.TeamMode.TM1VN:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                        break;
                    }

                case Login.TeamMode.TM2V2:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                        break;
                    }

                case Login.TeamMode.TM1V1:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                        break;
                    }

                default:
                    {
                        ProtoBuf.ProtoWriter.ThrowEnumException(writer, teamMode);
                        break;
                    }
            }
        }

        var gameMode = value.Mode;
        if (gameMode != Login.GameMode.Random)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            switch (gameMode)
            {
                case Login.GameMode.Random:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                        break;
                    }

                case Login.GameMode.Normal:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                        break;
                    }

                case Login.GameMode.Seize:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                        break;
                    }

                case Login.GameMode.Score:
                    {
                        ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                        break;
                    }

                default:
                    {
                        ProtoBuf.ProtoWriter.ThrowEnumException(writer, gameMode);
                        break;
                    }
            }
        }

        // FriendIDs is written unpacked, with each ID under its own field-4 header, so [5, 9]
        // becomes 0x20 0x05 0x20 0x09. A null list and an empty list both write nothing, so the
        // reader cannot tell them apart.
        var friendIDs = value.FriendIDs;
        if (friendIDs != null)
        {
            var list = friendIDs;
            foreach (var friendID in list)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(friendID, writer);
            }
        }

        ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
    }

    /// <summary>
    /// Decodes InviteGame with the same enum handling as the CreateGame reader. Field 4 may appear
    /// several times, including split across runs separated by other fields, and each occurrence is
    /// handled by the case 4 block.
    /// </summary>
    private static Login.InviteGame Read(Login.InviteGame value, ProtoBuf.ProtoReader reader)
    {
        int raw;
        Login.TeamMode teamMode = default(Login.TeamMode);
        Login.GameMode gameMode = default(Login.GameMode);
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            var instance = new Login.InviteGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.UserID = reader.ReadInt32();
                        break;
                    }

                case 2:
                    {
                        if (value == null)
                        {
                            var instance = new Login.InviteGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        var target = value;
                        raw = reader.ReadInt32();
                        switch (raw)
                        {
                            case 1:
                                {
                                    teamMode = Login.TeamMode.TM1VN;
                                    break;
                                }

                            case 2:
                                {
                                    teamMode = Login.TeamMode.TM2V2;
                                    break;
                                }

                            case 3:
                                {
                                    teamMode = Login.TeamMode.TM1V1;
                                    break;
                                }

                            default:
                                {
                                    reader.ThrowEnumException(typeof(Login.TeamMode), raw);
                                    break;
                                }
                        }

                        target.GameTeamMode = teamMode;
                        break;
                    }

                case 3:
                    {
                        if (value == null)
                        {
                            var instance = new Login.InviteGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        var target = value;
                        raw = reader.ReadInt32();
                        switch (raw)
                        {
                            case 0:
                                {
                                    gameMode = Login.GameMode.Random;
                                    break;
                                }

                            case 1:
                                {
                                    gameMode = Login.GameMode.Normal;
                                    break;
                                }

                            case 2:
                                {
                                    gameMode = Login.GameMode.Seize;
                                    break;
                                }

                            case 4:
                                {
                                    gameMode = Login.GameMode.Score;
                                    break;
                                }

                            default:
                                {
                                    reader.ThrowEnumException(typeof(Login.GameMode), raw);
                                    break;
                                }
                        }

                        target.Mode = gameMode;
                        break;
                    }

                case 4:
                    {
                        if (value == null)
                        {
                            var instance = new Login.InviteGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        // When FriendIDs already holds a list, entries are appended to it, so IDs
                        // from earlier field-4 runs in the same message are kept rather than
                        // replaced.
                        var list = value.FriendIDs;
                        if (list == null)
                        {
                            var newList = new List<int>();
                            list = newList;
                        }

                        // Field 4 is accepted in both encodings. Unpacked entries are plain
                        // varints, and after the first one TryReadFieldHeader consumes the next
                        // header only if it is again field 4, so a run of consecutive entries is
                        // read in one pass. A packed block instead arrives as one length-delimited
                        // item with wire type String.
                        if (reader.WireType != ProtoBuf.WireType.String)
                        {
                            var fieldNumber = reader.FieldNumber;
                            do
                            {
                                list.Add(reader.ReadInt32());
                            }

                            while (reader.TryReadFieldHeader(fieldNumber));
                        }
                        else
                        {
                            // StartSubItem limits reading to the packed block's length.
                            // HasSubValue then yields varints until that length is used up, and
                            // EndSubItem must be called with the same token to return to the outer
                            // message.
                            var token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader))
                            {
                                list.Add(reader.ReadInt32());
                            }

                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        }

                        break;
                    }

                default:
                    {
                        if (value == null)
                        {
                            var instance = new Login.InviteGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        reader.AppendExtensionData(value);
                        break;
                    }
            }
        }

        if (value == null)
        {
            var instance = new Login.InviteGame();
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            value = instance;
        }

        return value;
    }

    /// <summary>
    /// Writes GameSessionID as a 64-bit varint in field 1. UserID, Type and InviteUserID have no
    /// skip value, so every JoinGame that writes successfully carries all four fields.
    /// </summary>
    private static void Write(Login.JoinGame value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(Login.JoinGame))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Login.JoinGame), value.GetType());
        }

        long gameSessionID = value.GameSessionID;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt64(gameSessionID, writer);
        }

        int userID = value.UserID;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(userID, writer);
        // Type is always written and has no fallback. Any value other than JOIN or REFUSE
        // throws during Write, whatever its source.
        var type = value.Type;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
        switch (type)
        {
            case Login.JoinGame.JoinType.JOIN:
                {
                    // JOIN is 1 and REFUSE is 2 on the wire. The reader uses the same numbers, and
                    // 0 is not an accepted value on either side.
                    ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                    break;
                }

            case Login.JoinGame.JoinType.REFUSE:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                    break;
                }

            default:
                {
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, type);
                    break;
                }
        }

        var inviteUserID = value.InviteUserID;
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(inviteUserID, writer);
        ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
    }

    /// <summary>
    /// Field 3 accepts only raw 1 (JOIN) and raw 2 (REFUSE); raw 0 throws. If field 3 is absent,
    /// Type stays as the instance already holds it.
    /// </summary>
    private static Login.JoinGame Read(Login.JoinGame value, ProtoBuf.ProtoReader reader)
    {
        int raw;
        Login.JoinGame.JoinType type = default(Login.JoinGame.JoinType);
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            var instance = new Login.JoinGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.GameSessionID = reader.ReadInt64();
                        break;
                    }

                case 2:
                    {
                        if (value == null)
                        {
                            var instance = new Login.JoinGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.UserID = reader.ReadInt32();
                        break;
                    }

                case 3:
                    {
                        if (value == null)
                        {
                            var instance = new Login.JoinGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        // Type is assigned only after the raw number has been mapped, so an
                        // unknown value throws before the instance is changed.
                        var target = value;
                        raw = reader.ReadInt32();
                        switch (raw)
                        {
                            case 1:
                                {
                                    type = Login.JoinGame.JoinType.JOIN;
                                    break;
                                }

                            case 2:
                                {
                                    type = Login.JoinGame.JoinType.REFUSE;
                                    break;
                                }

                            default:
                                {
                                    reader.ThrowEnumException(typeof(Login.JoinGame.JoinType), raw);
                                    break;
                                }
                        }

                        target.Type = type;
                        break;
                    }

                case 4:
                    {
                        if (value == null)
                        {
                            var instance = new Login.JoinGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.InviteUserID = reader.ReadInt32();
                        break;
                    }

                default:
                    {
                        if (value == null)
                        {
                            var instance = new Login.JoinGame();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        reader.AppendExtensionData(value);
                        break;
                    }
            }
        }

        if (value == null)
        {
            var instance = new Login.JoinGame();
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            value = instance;
        }

        return value;
    }

    /// <summary>
    /// Writes JoinType on its own as field 1: JOIN is written as 0x08 0x01 and REFUSE as 0x08 0x02,
    /// the same numbers JoinGame uses for field 3.
    /// </summary>
    private static void Write(Login.JoinGame.JoinType value, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch (value)
        {
            case Login.JoinGame.JoinType.JOIN:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                    break;
                }

            case Login.JoinGame.JoinType.REFUSE:
                {
                    ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                    break;
                }

            default:
                {
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
                    break;
                }
        }
    }

    /// <summary>
    /// Raw 1 and 2 map to JOIN and REFUSE; every other value, including 0, throws.
    /// </summary>
    private static Login.JoinGame.JoinType Read(Login.JoinGame.JoinType value, ProtoBuf.ProtoReader reader)
    {
        Login.JoinGame.JoinType result = default(Login.JoinGame.JoinType);
        int raw = reader.ReadInt32();
        switch (raw)
        {
            case 1:
                {
                    result = Login.JoinGame.JoinType.JOIN;
                    break;
                }

            case 2:
                {
                    result = Login.JoinGame.JoinType.REFUSE;
                    break;
                }

            default:
                {
                    reader.ThrowEnumException(typeof(Login.JoinGame.JoinType), raw);
                    break;
                }
        }

        return result;
    }

    private static void Write(Login.LoginServer value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(Login.LoginServer))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Login.LoginServer), value.GetType());
        }

        // UserID is written even when 0. The three string fields that follow are optional.
        int userID = value.UserID;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(userID, writer);
        }

        // Null and empty strings are both left out. A NickName of "" therefore reads back as
        // whatever the receiving instance already holds.
        var nickName = value.NickName;
        if (nickName != null)
        {
            if (nickName != "")
            {
                // WriteString emits a length prefix and then the UTF-8 bytes. For example, "abc"
                // becomes tag 0x12, length 0x03, and three bytes.
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(nickName, writer);
            }
        }

        // Token follows the same rule as NickName: it is written as field 3 only when it is
        // neither null nor empty.
        var token = value.Token;
        if (token != null)
        {
            if (token != "")
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(token, writer);
            }
        }

        // ClientVersion is sent as field 4 under the same null-or-empty rule.
        var clientVersion = value.ClientVersion;
        if (clientVersion != null)
        {
            if (clientVersion != "")
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(clientVersion, writer);
            }
        }

        ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
    }

    /// <summary>
    /// Reads the optional strings in any order, and a repeated field keeps the last text read.
    /// Missing fields leave their properties as the instance holds them.
    /// </summary>
    private static Login.LoginServer Read(Login.LoginServer value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            var instance = new Login.LoginServer();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        value.UserID = reader.ReadInt32();
                        break;
                    }

                case 2:
                    {
                        if (value == null)
                        {
                            var instance = new Login.LoginServer();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        var target = value;
                        var text = reader.ReadString();
                        // The property is assigned only when ReadString produced text, so an
                        // existing value is never replaced with null.
                        if (text != null)
                        {
                            target.NickName = text;
                        }

                        break;
                    }

                case 3:
                    {
                        if (value == null)
                        {
                            var instance = new Login.LoginServer();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        var target = value;
                        var text = reader.ReadString();
                        if (text != null)
                        {
                            target.Token = text;
                        }

                        break;
                    }

                case 4:
                    {
                        if (value == null)
                        {
                            var instance = new Login.LoginServer();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        var target = value;
                        var text = reader.ReadString();
                        if (text != null)
                        {
                            target.ClientVersion = text;
                        }

                        break;
                    }

                default:
                    {
                        if (value == null)
                        {
                            var instance = new Login.LoginServer();
                            ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            value = instance;
                        }

                        // Unknown fields, for example a field 5 from some other sender, are stored
                        // as extension data, and the writer emits them again after field 4.
                        reader.AppendExtensionData(value);
                        break;
                    }
            }
        }

        if (value == null)
        {
            var instance = new Login.LoginServer();
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            value = instance;
        }

        return value;
    }
}
