/*
 * Converts the Army, ArmyEvent and BasicArmy messages, and the ArmyEventType and ArmyState enums,
 * to and from protocol buffer wire format using protobuf-net's ProtoWriter and ProtoReader. Each
 * Write overload emits its fields in ascending field-number order, maps each enum member to a
 * fixed wire integer, and finishes by writing back any extension data. Each Read overload loops
 * over field headers, creates its target object when the first field arrives, and stores
 * unrecognised fields as extension data so that a later Write sends them out again. Nested Row
 * values go through the Row overloads of Write and Read, wrapped in sub-item tokens that must be
 * started and ended in pairs. Army writes every scalar field, while ArmyEvent leaves out most
 * fields that hold a default value.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class SockSerializer : TypeModel
{
private static readonly Dictionary<Type, int> knownTypes;
#region Helpers
/// <summary>
/// Writes every Army field on each call, including zeros and the first enum member, so a reader
/// always receives fields 1 to 9 and sees one field-10 entry for each row.
/// </summary>
private static void Write(FWProtoPackage.Army obj, ProtoWriter writer)
{
    // The check compares the exact runtime type, so a subclass of Army throws instead of being
    // written with only Army's layout and losing its own fields.
    if ((object)(obj).GetType() != typeof(FWProtoPackage.Army))
        ThrowUnexpectedSubtype(typeof(FWProtoPackage.Army), (obj).GetType());
    {
        // The id is written even when it is 0. In this method no field is skipped for holding a
        // default value.
        int value = (obj).id;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value, writer);
    }
    {
        int value = (obj).fromTowerId;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value, writer);
    }
    {
        int value = (obj).targetTowerId;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value, writer);
    }
    {
        FWProtoPackage.FactionColor value = (obj).faction;
        ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
        // Each enum member is written as an explicit wire integer, not as its CLR value. For
        // example, Blue becomes varint 2. A value outside the five named members, such as one
        // produced by a cast, reaches ThrowEnumException.
        switch (value)
        {
            case FWProtoPackage.FactionColor.Colourless:
                ProtoWriter.WriteInt32((int)0, writer);
                break;
            case FWProtoPackage.FactionColor.Red:
                ProtoWriter.WriteInt32((int)1, writer);
                break;
            case FWProtoPackage.FactionColor.Blue:
                ProtoWriter.WriteInt32((int)2, writer);
                break;
            case FWProtoPackage.FactionColor.Green:
                ProtoWriter.WriteInt32((int)3, writer);
                break;
            case FWProtoPackage.FactionColor.Yellow:
                ProtoWriter.WriteInt32((int)4, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, value);
                break;
        }
    }
    {
        FWProtoPackage.SoldierLevel value = (obj).soldierLevel;
        ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
        // SoldierLevel starts at wire value 1, so no member is written as 0. SoldierLevel_3
        // becomes varint 3.
        switch (value)
        {
            case FWProtoPackage.SoldierLevel.SoldierLevel_1:
                ProtoWriter.WriteInt32((int)1, writer);
                break;
            case FWProtoPackage.SoldierLevel.SoldierLevel_2:
                ProtoWriter.WriteInt32((int)2, writer);
                break;
            case FWProtoPackage.SoldierLevel.SoldierLevel_3:
                ProtoWriter.WriteInt32((int)3, writer);
                break;
            case FWProtoPackage.SoldierLevel.SoldierLevel_4:
                ProtoWriter.WriteInt32((int)4, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, value);
                break;
        }
    }
    {
        int value = (obj).maxSoldierCount;
        ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value, writer);
    }
    {
        int value = (obj).currentSoldierCount;
        ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value, writer);
    }
    {
        FWProtoPackage.ArmyState value = (obj).state;
        ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
        // ArmyState is written as 1 to 3 in member order: Massing is 1, Moving is 2 and Entering
        // is 3.
        switch (value)
        {
            case FWProtoPackage.ArmyState.Massing:
                ProtoWriter.WriteInt32((int)1, writer);
                break;
            case FWProtoPackage.ArmyState.Moving:
                ProtoWriter.WriteInt32((int)2, writer);
                break;
            case FWProtoPackage.ArmyState.Entering:
                ProtoWriter.WriteInt32((int)3, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, value);
                break;
        }
    }
    {
        float value = (obj).speed;
        // Fixed32 means the float takes exactly four bytes after the header, whatever its value.
        // The reader must therefore use ReadSingle for field 9.
        ProtoWriter.WriteFieldHeader(9, WireType.Fixed32, writer);
        ProtoWriter.WriteSingle(value, writer);
    }
    {
        // Rows form a repeated field that is not packed. Each Row gets its own field-10 header and
        // length-prefixed body. A null list writes nothing, and so does an empty one, so a reader
        // cannot tell the two apart.
        List<FWProtoPackage.Row> value = (obj).rows;
        if (value != null)
        {
            List<FWProtoPackage.Row>.Enumerator en = value.GetEnumerator();
            while (en.MoveNext())
            {
                ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
                // The token from StartSubItem marks where this Row's length-prefixed body begins,
                // and EndSubItem with the same token closes it. Each start must be matched by its
                // end before the next element is written.
                SubItemToken token = ProtoWriter.StartSubItem(en.Current, writer);
                Write(en.Current, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    // Writes out any unknown fields that Read stored on this object through AppendExtensionData,
    // so data with field numbers this code does not handle survives a read-then-write round trip.
    ProtoWriter.AppendExtensionData(obj, writer);
}
/// <summary>
/// Fills the Army passed in, or a new one if obj is null, from the fields of the current message,
/// and returns it. Fields missing from the input keep the value the object already had.
/// </summary>
private static FWProtoPackage.Army Read(FWProtoPackage.Army obj, ProtoReader reader)
{
    int num;
    // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
    // loop. Fields may arrive in any order and any number of times, and the last value read for a
    // scalar field wins.
    while ((num = reader.ReadFieldHeader()) > 0)
        switch (num)
        {
            case 1:
                {
                    // Every case repeats this lazy creation so that the object exists before the
                    // first assignment, whichever field comes first. NoteObject registers the new
                    // instance with the reader.
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    ((obj).id) = (reader.ReadInt32());
                    break;
                }
            case 2:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    ((obj).fromTowerId) = (reader.ReadInt32());
                    break;
                }
            case 3:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    ((obj).targetTowerId) = (reader.ReadInt32());
                    break;
                }
            case 4:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    // num is reused to hold the enum's wire value. This does not affect the loop,
                    // because the while condition assigns num again before testing it.
                    switch (num = reader.ReadInt32())
                    {
                        // 0 maps to Colourless and is accepted, so a faction of 0 on the wire
                        // reads without error. Values above 4 or below 0 throw.
                        case 0:
                            ((obj).faction) = FWProtoPackage.FactionColor.Colourless;
                            break;
                        case 1:
                            ((obj).faction) = FWProtoPackage.FactionColor.Red;
                            break;
                        case 2:
                            ((obj).faction) = FWProtoPackage.FactionColor.Blue;
                            break;
                        case 3:
                            ((obj).faction) = FWProtoPackage.FactionColor.Green;
                            break;
                        case 4:
                            ((obj).faction) = FWProtoPackage.FactionColor.Yellow;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(FWProtoPackage.FactionColor), num);
                            break;
                    }
                    break;
                }
            case 5:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    // Wire value 0 has no SoldierLevel member, so a field 5 carrying 0 goes to
                    // ThrowEnumException just as 5 or -1 would.
                    switch (num = reader.ReadInt32())
                    {
                        case 1:
                            ((obj).soldierLevel) = FWProtoPackage.SoldierLevel.SoldierLevel_1;
                            break;
                        case 2:
                            ((obj).soldierLevel) = FWProtoPackage.SoldierLevel.SoldierLevel_2;
                            break;
                        case 3:
                            ((obj).soldierLevel) = FWProtoPackage.SoldierLevel.SoldierLevel_3;
                            break;
                        case 4:
                            ((obj).soldierLevel) = FWProtoPackage.SoldierLevel.SoldierLevel_4;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(FWProtoPackage.SoldierLevel), num);
                            break;
                    }
                    break;
                }
            case 6:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    ((obj).maxSoldierCount) = (reader.ReadInt32());
                    break;
                }
            case 7:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    ((obj).currentSoldierCount) = (reader.ReadInt32());
                    break;
                }
            case 8:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    // State accepts only 1, 2 and 3, the same values Write produces for Massing,
                    // Moving and Entering.
                    switch (num = reader.ReadInt32())
                    {
                        case 1:
                            ((obj).state) = FWProtoPackage.ArmyState.Massing;
                            break;
                        case 2:
                            ((obj).state) = FWProtoPackage.ArmyState.Moving;
                            break;
                        case 3:
                            ((obj).state) = FWProtoPackage.ArmyState.Entering;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(FWProtoPackage.ArmyState), num);
                            break;
                    }
                    break;
                }
            case 9:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    ((obj).speed) = (reader.ReadSingle());
                    break;
                }
            case 10:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    List<FWProtoPackage.Row> list = (obj).rows;
                    if (list == null)
                    {
                        list = new List<FWProtoPackage.Row>();
                    }

                    // The field number is captured so that TryReadFieldHeader reads the next
                    // header only when it is also field 10. A run of adjacent Row entries is then
                    // read in one pass, and a field-10 entry that appears later, after another
                    // field, enters this case again.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Each element starts from null, so the Row overload builds a fresh
                        // instance for every entry instead of reusing one.
                        FWProtoPackage.Row item = Read((FWProtoPackage.Row)null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        list.Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    break;
                }
            default:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
                    }

                    // Field numbers this method does not know are kept on the object as extension
                    // data instead of being dropped. Write's AppendExtensionData sends them back
                    // out.
                    reader.AppendExtensionData(obj);
                    break;
                }
        }

    // An input with no fields at all still produces a new Army holding its constructor values, so
    // the caller never gets null back.
    if ((object)(obj) == null)
    {
        ProtoReader.NoteObject(obj = new FWProtoPackage.Army(), reader);
    }

    return obj;
}
/// <summary>
/// Writes an ArmyEvent. Only userId, armyId, eventType and gameSessionID are always written. The
/// other fields are sent only when they differ from their default value or, for row, only when it
/// is not null.
/// </summary>
private static void Write(FWProtoPackage.ArmyEvent obj, ProtoWriter writer)
{
    if ((object)(obj).GetType() != typeof(FWProtoPackage.ArmyEvent))
        ThrowUnexpectedSubtype(typeof(FWProtoPackage.ArmyEvent), (obj).GetType());
    {
        int value = (obj).userId;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value, writer);
    }
    {
        int value = (obj).armyId;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value, writer);
    }
    {
        FWProtoPackage.ArmyEventType value = (obj).eventType;
        // eventType has no default-value skip. Its wire values start at 1, so each valid event
        // writes 1, 2 or 3 here.
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
        switch (value)
        {
            case FWProtoPackage.ArmyEventType.Enter:
                ProtoWriter.WriteInt32((int)1, writer);
                break;
            case FWProtoPackage.ArmyEventType.AdjustRow:
                ProtoWriter.WriteInt32((int)2, writer);
                break;
            case FWProtoPackage.ArmyEventType.SyncArmyAll:
                ProtoWriter.WriteInt32((int)3, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, value);
                break;
        }
    }
    {
        int value = (obj).occurrenceTime;
        // A zero occurrenceTime is not sent at all. The receiver then keeps the value set by the
        // ArmyEvent constructor.
        if (value != (int)0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteInt32(value, writer);
        }
    }
    {
        int value = (obj).towerId;
        // towerId follows the same rule: it is sent only when it is not zero.
        if (value != (int)0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
            ProtoWriter.WriteInt32(value, writer);
        }
    }
    {
        FWProtoPackage.Row value = (obj).row;
        // A null row leaves field 6 out entirely. A non-null row is written as one length-prefixed
        // sub-message.
        if ((object)(value) != null)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    {
        // disableRows uses the same unpacked repeated layout as Army.rows but under field 7. A
        // null list and an empty list both produce no bytes.
        List<FWProtoPackage.Row> value = (obj).disableRows;
        if (value != null)
        {
            List<FWProtoPackage.Row>.Enumerator en = value.GetEnumerator();
            while (en.MoveNext())
            {
                ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(en.Current, writer);
                Write(en.Current, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    {
        FWProtoPackage.FactionColor value = (obj).faction;
        // Unlike Army, an event omits fields that hold their default value: zero, Colourless,
        // SoldierLevel_1 or 0F. A reader that never sees the field keeps whatever the new
        // object was constructed with, so these skips only round-trip if the constructors use the
        // same defaults.
        if (value != FWProtoPackage.FactionColor.Colourless)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
            switch (value)
            {
                case FWProtoPackage.FactionColor.Colourless:
                    ProtoWriter.WriteInt32((int)0, writer);
                    break;
                case FWProtoPackage.FactionColor.Red:
                    ProtoWriter.WriteInt32((int)1, writer);
                    break;
                case FWProtoPackage.FactionColor.Blue:
                    ProtoWriter.WriteInt32((int)2, writer);
                    break;
                case FWProtoPackage.FactionColor.Green:
                    ProtoWriter.WriteInt32((int)3, writer);
                    break;
                case FWProtoPackage.FactionColor.Yellow:
                    ProtoWriter.WriteInt32((int)4, writer);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(writer, value);
                    break;
            }
        }
    }
    {
        FWProtoPackage.SoldierLevel value = (obj).soldierLevel;
        // SoldierLevel_1, which is wire value 1, counts as the default here, so it is never
        // sent. An event read back gets its level from the constructor whenever the sender held
        // level one.
        if (value != FWProtoPackage.SoldierLevel.SoldierLevel_1)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
            switch (value)
            {
                case FWProtoPackage.SoldierLevel.SoldierLevel_1:
                    ProtoWriter.WriteInt32((int)1, writer);
                    break;
                case FWProtoPackage.SoldierLevel.SoldierLevel_2:
                    ProtoWriter.WriteInt32((int)2, writer);
                    break;
                case FWProtoPackage.SoldierLevel.SoldierLevel_3:
                    ProtoWriter.WriteInt32((int)3, writer);
                    break;
                case FWProtoPackage.SoldierLevel.SoldierLevel_4:
                    ProtoWriter.WriteInt32((int)4, writer);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(writer, value);
                    break;
            }
        }
    }
    {
        int value = (obj).maxSoldierCount;
        // The two soldier counts are left out when they are zero, under fields 10 and 11, which
        // differ from Army's 6 and 7.
        if (value != (int)0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
            ProtoWriter.WriteInt32(value, writer);
        }
    }
    {
        int value = (obj).currentSoldierCount;
        if (value != (int)0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
            ProtoWriter.WriteInt32(value, writer);
        }
    }
    {
        float value = (obj).speed;
        // -0F compares equal to 0F, so it is skipped as well. NaN compares unequal to everything,
        // so a NaN speed is written.
        if (value != 0F)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Fixed32, writer);
            ProtoWriter.WriteSingle(value, writer);
        }
    }
    {
        // gameSessionID is always written as a 64-bit varint, even when it is 0. A negative value
        // takes ten bytes on the wire.
        long value = (obj).gameSessionID;
        ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
        ProtoWriter.WriteInt64(value, writer);
    }
    // Writes back the unknown fields that Read kept on this event.
    ProtoWriter.AppendExtensionData(obj, writer);
}
/// <summary>
/// Fills an ArmyEvent from the current message in the same way the Army Read does. Fields that
/// Write skipped because they held defaults simply never arrive here, so they keep the
/// constructor's values.
/// </summary>
private static FWProtoPackage.ArmyEvent Read(FWProtoPackage.ArmyEvent obj, ProtoReader reader)
{
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
        switch (num)
        {
            case 1:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    ((obj).userId) = (reader.ReadInt32());
                    break;
                }
            case 2:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    ((obj).armyId) = (reader.ReadInt32());
                    break;
                }
            case 3:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    // Only 1 to 3 map to an event type. Any other value, including 0, throws.
                    switch (num = reader.ReadInt32())
                    {
                        case 1:
                            ((obj).eventType) = FWProtoPackage.ArmyEventType.Enter;
                            break;
                        case 2:
                            ((obj).eventType) = FWProtoPackage.ArmyEventType.AdjustRow;
                            break;
                        case 3:
                            ((obj).eventType) = FWProtoPackage.ArmyEventType.SyncArmyAll;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(FWProtoPackage.ArmyEventType), num);
                            break;
                    }
                    break;
                }
            case 4:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    ((obj).occurrenceTime) = (reader.ReadInt32());
                    break;
                }
            case 5:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    ((obj).towerId) = (reader.ReadInt32());
                    break;
                }
            case 6:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    // The current row is passed to the Row reader instead of null. The result
                    // replaces obj.row only when it is not null, so an existing row is kept if
                    // that reader returns null.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    FWProtoPackage.Row row = Read((obj).row, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if ((object)(row) != null)
                    {
                        ((obj).row) = row;
                    }
                    break;
                }
            case 7:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    List<FWProtoPackage.Row> list = (obj).disableRows;
                    if (list == null)
                    {
                        list = new List<FWProtoPackage.Row>();
                    }

                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Each disabled row is read fresh from null, as in Army.rows, and the
                        // do-while consumes a run of adjacent field-7 entries.
                        FWProtoPackage.Row item = Read((FWProtoPackage.Row)null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        list.Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    break;
                }
            case 8:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    // Wire value 0 is accepted and maps to Colourless, even though Write never
                    // sends Colourless for an event. A sender using other rules can still send it.
                    switch (num = reader.ReadInt32())
                    {
                        case 0:
                            ((obj).faction) = FWProtoPackage.FactionColor.Colourless;
                            break;
                        case 1:
                            ((obj).faction) = FWProtoPackage.FactionColor.Red;
                            break;
                        case 2:
                            ((obj).faction) = FWProtoPackage.FactionColor.Blue;
                            break;
                        case 3:
                            ((obj).faction) = FWProtoPackage.FactionColor.Green;
                            break;
                        case 4:
                            ((obj).faction) = FWProtoPackage.FactionColor.Yellow;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(FWProtoPackage.FactionColor), num);
                            break;
                    }
                    break;
                }
            case 9:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    // As with Army, a soldier level of 0 on the wire throws. Level 1 arrives only
                    // from senders that write it explicitly.
                    switch (num = reader.ReadInt32())
                    {
                        case 1:
                            ((obj).soldierLevel) = FWProtoPackage.SoldierLevel.SoldierLevel_1;
                            break;
                        case 2:
                            ((obj).soldierLevel) = FWProtoPackage.SoldierLevel.SoldierLevel_2;
                            break;
                        case 3:
                            ((obj).soldierLevel) = FWProtoPackage.SoldierLevel.SoldierLevel_3;
                            break;
                        case 4:
                            ((obj).soldierLevel) = FWProtoPackage.SoldierLevel.SoldierLevel_4;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(FWProtoPackage.SoldierLevel), num);
                            break;
                    }
                    break;
                }
            case 10:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    ((obj).maxSoldierCount) = (reader.ReadInt32());
                    break;
                }
            case 11:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    ((obj).currentSoldierCount) = (reader.ReadInt32());
                    break;
                }
            case 12:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    ((obj).speed) = (reader.ReadSingle());
                    break;
                }
            case 13:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    ((obj).gameSessionID) = (reader.ReadInt64());
                    break;
                }
            default:
                {
                    if ((object)(obj) == null)
                    {
                        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
                    }

                    // Unknown field numbers are kept for the next Write instead of ending the read
                    // with an error.
                    reader.AppendExtensionData(obj);
                    break;
                }
        }

    if ((object)(obj) == null)
    {
        ProtoReader.NoteObject(obj = new FWProtoPackage.ArmyEvent(), reader);
    }

    return obj;
}
/// <summary>
/// Writes a bare ArmyEventType as a one-field message. The value always goes under field 1 with the
/// same 1 to 3 mapping used inside ArmyEvent.
/// </summary>
private static void Write(FWProtoPackage.ArmyEventType value, ProtoWriter writer)
{
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    switch (value)
    {
        case FWProtoPackage.ArmyEventType.Enter:
            ProtoWriter.WriteInt32((int)1, writer);
            break;
        case FWProtoPackage.ArmyEventType.AdjustRow:
            ProtoWriter.WriteInt32((int)2, writer);
            break;
        case FWProtoPackage.ArmyEventType.SyncArmyAll:
            ProtoWriter.WriteInt32((int)3, writer);
            break;
        default:
            ProtoWriter.ThrowEnumException(writer, value);
            break;
    }
}
/// <summary>
/// The incoming value is not used. The result depends only on the varint at the reader's current
/// position: 1 gives Enter, 2 gives AdjustRow and 3 gives SyncArmyAll.
/// </summary>
private static FWProtoPackage.ArmyEventType Read(FWProtoPackage.ArmyEventType value, ProtoReader reader)
{
    int i = reader.ReadInt32();
    switch (i)
    {
        case 1:
            return FWProtoPackage.ArmyEventType.Enter;
        case 2:
            return FWProtoPackage.ArmyEventType.AdjustRow;
        case 3:
            return FWProtoPackage.ArmyEventType.SyncArmyAll;
        default:
            reader.ThrowEnumException(typeof(FWProtoPackage.ArmyEventType), i);
            // The return after ThrowEnumException is reached only if that call returns without
            // throwing. In that case the caller gets the enum's zero value.
            return default(FWProtoPackage.ArmyEventType);
    }
}
/// <summary>
/// Writes a bare ArmyState under field 1, with Massing, Moving and Entering written as 1, 2 and 3.
/// </summary>
private static void Write(FWProtoPackage.ArmyState value, ProtoWriter writer)
{
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    switch (value)
    {
        case FWProtoPackage.ArmyState.Massing:
            ProtoWriter.WriteInt32((int)1, writer);
            break;
        case FWProtoPackage.ArmyState.Moving:
            ProtoWriter.WriteInt32((int)2, writer);
            break;
        case FWProtoPackage.ArmyState.Entering:
            ProtoWriter.WriteInt32((int)3, writer);
            break;
        default:
            ProtoWriter.ThrowEnumException(writer, value);
            break;
    }
}
/// <summary>
/// Maps the varint at the current position back to an ArmyState. The value parameter plays no part,
/// and anything other than 1 to 3 throws.
/// </summary>
private static FWProtoPackage.ArmyState Read(FWProtoPackage.ArmyState value, ProtoReader reader)
{
    int i = reader.ReadInt32();
    switch (i)
    {
        case 1:
            return FWProtoPackage.ArmyState.Massing;
        case 2:
            return FWProtoPackage.ArmyState.Moving;
        case 3:
            return FWProtoPackage.ArmyState.Entering;
        default:
            reader.ThrowEnumException(typeof(FWProtoPackage.ArmyState), i);
            // This return gives the zero value of ArmyState and is reached only if
            // ThrowEnumException returns.
            return default(FWProtoPackage.ArmyState);
    }
}
/// <summary>
/// Writes the reduced BasicArmy form, which holds only an id and its rows. Here rows use field 2,
/// not Army's field 10, so BasicArmy bytes do not read as an Army's rows.
/// </summary>
private static void Write(FWProtoPackage.BasicArmy obj, ProtoWriter writer)
{
    // As with the other message writers, only the exact BasicArmy type passes. A subclass throws.
    if ((object)(obj).GetType() != typeof(FWProtoPackage.BasicArmy))
        ThrowUnexpectedSubtype(typeof(FWProtoPackage.BasicArmy), (obj).GetType());
    {
        int value = (obj).id;
        // The id is always written, zero included, as field 1.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value, writer);
    }
    {
        List<FWProtoPackage.Row> value = (obj).rows;
        if (value != null)
        {
            List<FWProtoPackage.Row>.Enumerator en = value.GetEnumerator();
            while (en.MoveNext())
            {
                // Each Row gets its own field-2 header and length-prefixed body. A null list or an
                // empty list writes nothing.
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(en.Current, writer);
                Write(en.Current, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    // Writes back the extension data held on the BasicArmy, after its known fields.
    ProtoWriter.AppendExtensionData(obj, writer);
}
#endregion

}
