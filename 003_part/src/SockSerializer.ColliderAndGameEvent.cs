/*
 * Converts FWProtoPackage messages and enums to and from the protobuf wire format with
 * protobuf-net's ProtoReader and ProtoWriter. Each message Write emits its fields in ascending
 * field-number order, puts every nested Vector3D, list item or user record between StartSubItem
 * and EndSubItem, and then replays any stored extension data. Each Read loops over field headers
 * and creates its target object on the first field it meets, or at the end if there are none.
 * Nested values go to the matching Read or Write overload, which is chosen by static parameter
 * type, so a cast such as (FWProtoPackage.Row)null selects the Row reader. Enums travel as varint
 * integers through switch tables, and any number or member outside a table throws instead of being
 * passed through.
 */
using System;
using ProtoBuf.Meta;

public sealed partial class SockSerializer : TypeModel
{
    /// <summary>
    /// Merges BasicArmy fields from the current message into obj, or into a new BasicArmy when obj
    /// is null, and returns that instance. For a nested entry the reader is already limited to that
    /// entry's bytes, so ReadFieldHeader returns 0 at its end.
    /// </summary>
    private static FWProtoPackage.BasicArmy Read(FWProtoPackage.BasicArmy obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        // A header of 0 ends the loop. Each pass handles one field, or for field 2 one run of
        // consecutive field-2 entries.
        while((field = reader.ReadFieldHeader()) > 0)
            switch(field)
            {
                // Unknown field numbers are kept on the object as extension data rather than
                // dropped, so a later Write can replay them.
                default:
                    // The object is created only once a field actually arrives, and NoteObject
                    // registers it with the reader before any value is assigned. This block is
                    // repeated in every case so that whichever field comes first triggers the
                    // creation.
                    if(obj == null)
                    {
                        FWProtoPackage.BasicArmy created = new FWProtoPackage.BasicArmy();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    reader.AppendExtensionData(obj);
                    // Here continue does what break does in the other Read methods: control
                    // returns to the header read at the top of the while loop.
                    continue;
                case 1:
                    if(obj == null)
                    {
                        FWProtoPackage.BasicArmy created = new FWProtoPackage.BasicArmy();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    // Field 1 is a plain int32 varint. If it appears twice in one message, the
                    // later value wins.
                    obj.id = reader.ReadInt32();
                    continue;
                case 2:
                    if(obj == null)
                    {
                        FWProtoPackage.BasicArmy created = new FWProtoPackage.BasicArmy();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    // The object's existing list is reused when present. A new, empty list is
                    // started only when that list is null.
                    System.Collections.Generic.List<FWProtoPackage.Row> rows = obj.rows;
                    if(rows == null)
                        rows = new System.Collections.Generic.List<FWProtoPackage.Row>();
                    // The field number is captured so the do-while keeps consuming entries only
                    // while the next header repeats it. A field-2 entry that follows some other
                    // field is handled by a new visit to this case.
                    int rowField = reader.FieldNumber;
                    do
                    {
                        System.Collections.Generic.List<FWProtoPackage.Row> list = rows;
                        // Each Row is length-delimited: StartSubItem limits the reader to that
                        // entry's bytes. The nested Read gets null, so every entry becomes a new
                        // Row instead of merging into an earlier one.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FWProtoPackage.Row row = Read((FWProtoPackage.Row)null, reader);
                        // EndSubItem pops the limit pushed by StartSubItem, so the outer loop's
                        // next header read works on the enclosing message again.
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        list.Add(row);
                    }
                    while(reader.TryReadFieldHeader(rowField));
                    continue;
            }
        // With no fields in the message and a null obj, an instance is created here, so the method
        // never returns null.
        if(obj == null)
        {
            FWProtoPackage.BasicArmy created = new FWProtoPackage.BasicArmy();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }

    /// <summary>
    /// Writes a Collider's fields in order 1 to 8, skipping null Vector3D members and zero numeric
    /// values, then appends extension data. obj must be non-null, because calling GetType on null
    /// throws before anything is written.
    /// </summary>
    private static void Write(FWProtoPackage.Collider obj, ProtoBuf.ProtoWriter writer)
    {
        // Only an exact Collider is accepted. A subclass instance throws here, because this
        // routine writes only Collider's own fields.
        if(obj.GetType() != typeof(FWProtoPackage.Collider))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.Collider), obj.GetType());
        // colliderType is always written, even when it holds the enum's default value. Any value
        // other than BoxCollider (1), SphereCollider (2) or CapsuleCollider (3) throws rather than reaching the wire.
        FWProtoPackage.ColliderType colliderType = obj.colliderType;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        // Example: BoxCollider becomes header byte 0x08 ((1 << 3) | 0) followed by varint 1. The
        // numbers come from this table, not from the enum's underlying values.
        switch(colliderType)
        {
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, colliderType);
                break;
            case FWProtoPackage.ColliderType.BoxCollider:
                ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                break;
            case FWProtoPackage.ColliderType.SphereCollider:
                ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                break;
            case FWProtoPackage.ColliderType.CapsuleCollider:
                ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                break;
        }
        // Each Vector3D is a nested message under its own number: 2 for position, 3 for center, 4
        // for size, 8 for rotation. A null member emits nothing, and a reader then keeps whatever
        // its target already holds.
        FWProtoPackage.Vector3D position = obj.position;
        if(position != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            // StartSubItem and EndSubItem bracket the nested Write so the writer can produce the
            // length prefix that a String wire-type field needs.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(position, writer);
            Write(position, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        FWProtoPackage.Vector3D center = obj.center;
        if(center != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(center, writer);
            Write(center, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        FWProtoPackage.Vector3D size = obj.size;
        if(size != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(size, writer);
            Write(size, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        float radius = obj.radius;
        // Zero counts as absent. The comparison is numeric, so -0.0f is skipped too, while NaN
        // compares unequal to 0 and is written.
        if(radius != default(float))
        {
            // With a Fixed32 header, a float always takes four bytes. Example: radius 0.5f is
            // header 0x2D ((5 << 3) | 5) followed by four value bytes.
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(radius, writer);
        }
        float height = obj.height;
        if(height != default(float))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(height, writer);
        }
        int direction = obj.direction;
        // direction is written as an int32 varint. A small positive value takes one byte, while a
        // negative value takes ten bytes on the wire.
        if(direction != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(direction, writer);
        }
        FWProtoPackage.Vector3D rotation = obj.rotation;
        if(rotation != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(rotation, writer);
            Write(rotation, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // Extension data from an earlier Read is appended after the known fields, so unknown
        // fields survive a read-write round trip.
        ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
    }

    /// <summary>
    /// Merges Collider fields into obj, or into an instance created on the first field. Scalar
    /// fields overwrite, and the four Vector3D fields pass the object's current vector to the
    /// nested Read.
    /// </summary>
    private static FWProtoPackage.Collider Read(FWProtoPackage.Collider obj, ProtoBuf.ProtoReader reader)
    {
        // Declared outside the loop, so a repeated field 1 simply replaces it. It is copied onto
        // the object only inside case 1, so when field 1 is absent the object's colliderType stays
        // as it was.
        FWProtoPackage.ColliderType colliderType = default(FWProtoPackage.ColliderType);
        int field;
        while((field = reader.ReadFieldHeader()) > 0)
            switch(field)
            {
                default:
                    if(obj == null)
                    {
                        FWProtoPackage.Collider created = new FWProtoPackage.Collider();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    reader.AppendExtensionData(obj);
                    break;
                case 1:
                    if(obj == null)
                    {
                        FWProtoPackage.Collider created = new FWProtoPackage.Collider();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    FWProtoPackage.Collider typeTarget = obj;
                    int typeValue = reader.ReadInt32();
                    // Wire numbers map to members only through this table. For example, 2 becomes
                    // SphereCollider, while 0 or 4 throws and decoding stops with an exception.
                    switch(typeValue)
                    {
                        default:
                            reader.ThrowEnumException(typeof(FWProtoPackage.ColliderType), typeValue);
                            break;
                        case 1:
                            colliderType = FWProtoPackage.ColliderType.BoxCollider;
                            break;
                        case 2:
                            colliderType = FWProtoPackage.ColliderType.SphereCollider;
                            break;
                        case 3:
                            colliderType = FWProtoPackage.ColliderType.CapsuleCollider;
                            break;
                    }
                    typeTarget.colliderType = colliderType;
                    break;
                case 2:
                    if(obj == null)
                    {
                        FWProtoPackage.Collider created = new FWProtoPackage.Collider();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    FWProtoPackage.Collider positionTarget = obj;
                    // The current position is handed to the nested Read rather than null, unlike
                    // the list entries elsewhere here, so a repeated field 2 meets the vector from
                    // the earlier occurrence.
                    FWProtoPackage.Vector3D oldPosition = obj.position;
                    ProtoBuf.SubItemToken positionToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FWProtoPackage.Vector3D newPosition = Read(oldPosition, reader);
                    ProtoBuf.ProtoReader.EndSubItem(positionToken, reader);
                    // The result is assigned only when non-null, so this step never clears an
                    // existing position.
                    if(newPosition != null)
                        positionTarget.position = newPosition;
                    break;
                case 3:
                    if(obj == null)
                    {
                        FWProtoPackage.Collider created = new FWProtoPackage.Collider();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    FWProtoPackage.Collider centerTarget = obj;
                    // center follows the same steps as position: the current value goes in, and
                    // the result replaces it only when non-null.
                    FWProtoPackage.Vector3D oldCenter = obj.center;
                    ProtoBuf.SubItemToken centerToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FWProtoPackage.Vector3D newCenter = Read(oldCenter, reader);
                    ProtoBuf.ProtoReader.EndSubItem(centerToken, reader);
                    if(newCenter != null)
                        centerTarget.center = newCenter;
                    break;
                case 4:
                    if(obj == null)
                    {
                        FWProtoPackage.Collider created = new FWProtoPackage.Collider();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    FWProtoPackage.Collider sizeTarget = obj;
                    // size is handled the same way as position and center under field 4.
                    FWProtoPackage.Vector3D oldSize = obj.size;
                    ProtoBuf.SubItemToken sizeToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FWProtoPackage.Vector3D newSize = Read(oldSize, reader);
                    ProtoBuf.ProtoReader.EndSubItem(sizeToken, reader);
                    if(newSize != null)
                        sizeTarget.size = newSize;
                    break;
                case 5:
                    if(obj == null)
                    {
                        FWProtoPackage.Collider created = new FWProtoPackage.Collider();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    // radius is read as a four-byte float, the same encoding Write produces under
                    // its Fixed32 header.
                    obj.radius = reader.ReadSingle();
                    break;
                case 6:
                    if(obj == null)
                    {
                        FWProtoPackage.Collider created = new FWProtoPackage.Collider();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    obj.height = reader.ReadSingle();
                    break;
                case 7:
                    if(obj == null)
                    {
                        FWProtoPackage.Collider created = new FWProtoPackage.Collider();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    // direction arrives as an int32 varint. A ten-byte negative encoding reads
                    // back as the same negative number.
                    obj.direction = reader.ReadInt32();
                    break;
                case 8:
                    if(obj == null)
                    {
                        FWProtoPackage.Collider created = new FWProtoPackage.Collider();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    FWProtoPackage.Collider rotationTarget = obj;
                    // rotation uses field 8, but within the object it is merged exactly like the
                    // other three vectors.
                    FWProtoPackage.Vector3D oldRotation = obj.rotation;
                    ProtoBuf.SubItemToken rotationToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FWProtoPackage.Vector3D newRotation = Read(oldRotation, reader);
                    ProtoBuf.ProtoReader.EndSubItem(rotationToken, reader);
                    if(newRotation != null)
                        rotationTarget.rotation = newRotation;
                    break;
            }
        // When no fields are present and obj is null, a fresh Collider is made here, so callers
        // always receive an instance.
        if(obj == null)
        {
            FWProtoPackage.Collider created = new FWProtoPackage.Collider();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }

    /// <summary>
    /// Writes a standalone ColliderType as field 1, using the same 1 to 3 table as the Collider
    /// field. Any other value throws.
    /// </summary>
    private static void Write(FWProtoPackage.ColliderType value, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch(value)
        {
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
                break;
            case FWProtoPackage.ColliderType.BoxCollider:
                ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                break;
            case FWProtoPackage.ColliderType.SphereCollider:
                ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                break;
            case FWProtoPackage.ColliderType.CapsuleCollider:
                ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                break;
        }
    }

    /// <summary>
    /// The result depends only on the wire number read here. It starts at the enum default because
    /// the default branch throws rather than falling through.
    /// </summary>
    private static FWProtoPackage.ColliderType Read(FWProtoPackage.ColliderType value, ProtoBuf.ProtoReader reader)
    {
        FWProtoPackage.ColliderType result = default(FWProtoPackage.ColliderType);
        int raw = reader.ReadInt32();
        switch(raw)
        {
            default:
                reader.ThrowEnumException(typeof(FWProtoPackage.ColliderType), raw);
                break;
            case 1:
                result = FWProtoPackage.ColliderType.BoxCollider;
                break;
            case 2:
                result = FWProtoPackage.ColliderType.SphereCollider;
                break;
            case 3:
                result = FWProtoPackage.ColliderType.CapsuleCollider;
                break;
        }
        return result;
    }

    /// <summary>
    /// FactionColor numbering starts at 0, unlike the other enums here: Colourless is 0 and Yellow is 4.
    /// Because Colourless is 0, it is still written explicitly.
    /// </summary>
    private static void Write(FWProtoPackage.FactionColor value, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        // Example: Blue becomes header 0x08 and then varint 2. A FactionColor outside the five
        // listed members throws.
        switch(value)
        {
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
                break;
            case FWProtoPackage.FactionColor.Colourless:
                ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                break;
            case FWProtoPackage.FactionColor.Red:
                ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                break;
            case FWProtoPackage.FactionColor.Blue:
                ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                break;
            case FWProtoPackage.FactionColor.Green:
                ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                break;
            case FWProtoPackage.FactionColor.Yellow:
                ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                break;
        }
    }

    /// <summary>
    /// The mapping runs from 0 to 4, so wire value 0 decodes to Colourless instead of throwing as
    /// it does for ColliderType and GameEventType. A value of 5 or any negative number throws.
    /// </summary>
    private static FWProtoPackage.FactionColor Read(FWProtoPackage.FactionColor value, ProtoBuf.ProtoReader reader)
    {
        FWProtoPackage.FactionColor result = default(FWProtoPackage.FactionColor);
        int raw = reader.ReadInt32();
        switch(raw)
        {
            default:
                reader.ThrowEnumException(typeof(FWProtoPackage.FactionColor), raw);
                break;
            case 0:
                result = FWProtoPackage.FactionColor.Colourless;
                break;
            case 1:
                result = FWProtoPackage.FactionColor.Red;
                break;
            case 2:
                result = FWProtoPackage.FactionColor.Blue;
                break;
            case 3:
                result = FWProtoPackage.FactionColor.Green;
                break;
            case 4:
                result = FWProtoPackage.FactionColor.Yellow;
                break;
        }
        return result;
    }

    /// <summary>
    /// Writes a GameEvent. userId, eventType and gameSessionID are always present; the other
    /// scalars go out only when non-zero, and each list element is a separate repeated entry.
    /// Extension data follows last.
    /// </summary>
    private static void Write(FWProtoPackage.GameEvent obj, ProtoBuf.ProtoWriter writer)
    {
        if(obj.GetType() != typeof(FWProtoPackage.GameEvent))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.GameEvent), obj.GetType());
        int userId = obj.userId;
        // userId is emitted even when it is 0, so field 1 is always present in events written
        // here.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(userId, writer);
        FWProtoPackage.GameEventType eventType = obj.eventType;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
        // Example: UserSurrender produces header 0x10 ((2 << 3) | 0) and then varint 3. A value
        // outside the six listed members throws.
        switch(eventType)
        {
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, eventType);
                break;
            case FWProtoPackage.GameEventType.GameOver:
                ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                break;
            case FWProtoPackage.GameEventType.UserDisconnected:
                ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                break;
            case FWProtoPackage.GameEventType.UserSurrender:
                ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                break;
            case FWProtoPackage.GameEventType.RefreshUserModeScore:
                ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                break;
            case FWProtoPackage.GameEventType.UserExitGame:
                ProtoBuf.ProtoWriter.WriteInt32(5, writer);
                break;
            case FWProtoPackage.GameEventType.ClientCleared:
                ProtoBuf.ProtoWriter.WriteInt32(6, writer);
                break;
        }
        long gameSessionID = obj.gameSessionID;
        // gameSessionID is always written as an int64 varint, even when it is zero. A negative id
        // takes ten bytes.
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt64(gameSessionID, writer);
        int targetUserId = obj.targetUserId;
        // A targetUserId of 0 is omitted, so a reader cannot tell 0 from a missing field.
        // mainUserId follows the same rule.
        if(targetUserId != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(targetUserId, writer);
        }
        int mainUserId = obj.mainUserId;
        if(mainUserId != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(mainUserId, writer);
        }
        long startTime = obj.startTime;
        // startTime and endTime follow the same rule: only non-zero values reach the wire, as
        // int64 varints.
        if(startTime != default(long))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt64(startTime, writer);
        }
        long endTime = obj.endTime;
        if(endTime != default(long))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt64(endTime, writer);
        }
        System.Collections.Generic.List<FWProtoPackage.GameResultUserItem> userResults = obj.userResults;
        // A null list and an empty list both write nothing. Each element gets its own field-8
        // header and length-delimited body, not one packed block.
        if(userResults != null)
        {
            // The List enumerator is used directly, so changing the list during this loop makes
            // MoveNext throw.
            System.Collections.Generic.List<FWProtoPackage.GameResultUserItem>.Enumerator resultEnumerator = userResults.GetEnumerator();
            while(resultEnumerator.MoveNext())
            {
                FWProtoPackage.GameResultUserItem result = resultEnumerator.Current;
                ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(result, writer);
                // Each element goes to the GameResultUserItem overload, which writes it only if
                // its exact type is GameResultUserItem.
                Write(result, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        System.Collections.Generic.List<User.UserInformation> userModeScores = obj.userModeScores;
        if(userModeScores != null)
        {
            System.Collections.Generic.List<User.UserInformation>.Enumerator scoreEnumerator = userModeScores.GetEnumerator();
            while(scoreEnumerator.MoveNext())
            {
                User.UserInformation score = scoreEnumerator.Current;
                // Mode scores use the same repeated layout under field 9, with each
                // User.UserInformation written through its own overload.
                ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(score, writer);
                Write(score, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
    }

    /// <summary>
    /// Merges GameEvent fields into obj, or into an instance created on the first field. Fields may
    /// arrive in any order, and any field missing from the message keeps the object's current
    /// value.
    /// </summary>
    private static FWProtoPackage.GameEvent Read(FWProtoPackage.GameEvent obj, ProtoBuf.ProtoReader reader)
    {
        // Holds the most recently decoded event type across loop passes. It reaches the object
        // only inside case 2.
        FWProtoPackage.GameEventType eventType = default(FWProtoPackage.GameEventType);
        int field;
        while((field = reader.ReadFieldHeader()) > 0)
            switch(field)
            {
                default:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    reader.AppendExtensionData(obj);
                    break;
                case 1:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    obj.userId = reader.ReadInt32();
                    break;
                case 2:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    FWProtoPackage.GameEvent eventTarget = obj;
                    int eventValue = reader.ReadInt32();
                    // Only 1 to 6 are accepted. For example, 4 decodes to RefreshUserModeScore,
                    // while 0 throws and aborts the whole read.
                    switch(eventValue)
                    {
                        default:
                            reader.ThrowEnumException(typeof(FWProtoPackage.GameEventType), eventValue);
                            break;
                        case 1:
                            eventType = FWProtoPackage.GameEventType.GameOver;
                            break;
                        case 2:
                            eventType = FWProtoPackage.GameEventType.UserDisconnected;
                            break;
                        case 3:
                            eventType = FWProtoPackage.GameEventType.UserSurrender;
                            break;
                        case 4:
                            eventType = FWProtoPackage.GameEventType.RefreshUserModeScore;
                            break;
                        case 5:
                            eventType = FWProtoPackage.GameEventType.UserExitGame;
                            break;
                        case 6:
                            eventType = FWProtoPackage.GameEventType.ClientCleared;
                            break;
                    }
                    eventTarget.eventType = eventType;
                    break;
                case 3:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    // Read as int64 to match WriteInt64, so ids above int.MaxValue come back
                    // unchanged.
                    obj.gameSessionID = reader.ReadInt64();
                    break;
                case 4:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    obj.targetUserId = reader.ReadInt32();
                    break;
                case 5:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    obj.mainUserId = reader.ReadInt32();
                    break;
                case 6:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    // Both time fields are int64 varints. A field absent from the wire leaves the
                    // object's value untouched.
                    obj.startTime = reader.ReadInt64();
                    break;
                case 7:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    obj.endTime = reader.ReadInt64();
                    break;
                case 8:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    // Field 8 reuses the run-reading scheme of BasicArmy rows: consecutive field-8
                    // entries are consumed in one pass, each decoded into a new
                    // GameResultUserItem.
                    System.Collections.Generic.List<FWProtoPackage.GameResultUserItem> results = obj.userResults;
                    if(results == null)
                        results = new System.Collections.Generic.List<FWProtoPackage.GameResultUserItem>();
                    int resultField = reader.FieldNumber;
                    do
                    {
                        System.Collections.Generic.List<FWProtoPackage.GameResultUserItem> list = results;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Casting null selects the GameResultUserItem overload and makes every
                        // entry a new object.
                        FWProtoPackage.GameResultUserItem result = Read((FWProtoPackage.GameResultUserItem)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        list.Add(result);
                    }
                    while(reader.TryReadFieldHeader(resultField));
                    break;
                case 9:
                    if(obj == null)
                    {
                        FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        obj = created;
                    }
                    // Field 9 entries are handled the same way, with each UserInformation decoded
                    // from its own length-delimited body.
                    System.Collections.Generic.List<User.UserInformation> scores = obj.userModeScores;
                    if(scores == null)
                        scores = new System.Collections.Generic.List<User.UserInformation>();
                    int scoreField = reader.FieldNumber;
                    do
                    {
                        System.Collections.Generic.List<User.UserInformation> list = scores;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        User.UserInformation score = Read((User.UserInformation)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        list.Add(score);
                    }
                    while(reader.TryReadFieldHeader(scoreField));
                    break;
            }
        // Guarantees a non-null result even when the message is empty.
        if(obj == null)
        {
            FWProtoPackage.GameEvent created = new FWProtoPackage.GameEvent();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }

    /// <summary>
    /// Writes a standalone GameEventType as field 1, using the same 1 to 6 table as the GameEvent
    /// field.
    /// </summary>
    private static void Write(FWProtoPackage.GameEventType value, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch(value)
        {
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
                break;
            case FWProtoPackage.GameEventType.GameOver:
                ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                break;
            case FWProtoPackage.GameEventType.UserDisconnected:
                ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                break;
            case FWProtoPackage.GameEventType.UserSurrender:
                ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                break;
            case FWProtoPackage.GameEventType.RefreshUserModeScore:
                ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                break;
            case FWProtoPackage.GameEventType.UserExitGame:
                ProtoBuf.ProtoWriter.WriteInt32(5, writer);
                break;
            case FWProtoPackage.GameEventType.ClientCleared:
                ProtoBuf.ProtoWriter.WriteInt32(6, writer);
                break;
        }
    }

    /// <summary>
    /// Reverses the table above: wire values 1 to 6 map back to members, and anything else throws.
    /// </summary>
    private static FWProtoPackage.GameEventType Read(FWProtoPackage.GameEventType value, ProtoBuf.ProtoReader reader)
    {
        FWProtoPackage.GameEventType result = default(FWProtoPackage.GameEventType);
        int raw = reader.ReadInt32();
        switch(raw)
        {
            default:
                reader.ThrowEnumException(typeof(FWProtoPackage.GameEventType), raw);
                break;
            case 1:
                result = FWProtoPackage.GameEventType.GameOver;
                break;
            case 2:
                result = FWProtoPackage.GameEventType.UserDisconnected;
                break;
            case 3:
                result = FWProtoPackage.GameEventType.UserSurrender;
                break;
            case 4:
                result = FWProtoPackage.GameEventType.RefreshUserModeScore;
                break;
            case 5:
                result = FWProtoPackage.GameEventType.UserExitGame;
                break;
            case 6:
                result = FWProtoPackage.GameEventType.ClientCleared;
                break;
        }
        return result;
    }

    /// <summary>
    /// Writes every int field of a GameResultUserItem in field order 1 to 8, zeros included. Then
    /// come the Stuff entries under field 9 and finally the extension data.
    /// </summary>
    private static void Write(FWProtoPackage.GameResultUserItem obj, ProtoBuf.ProtoWriter writer)
    {
        if(obj.GetType() != typeof(FWProtoPackage.GameResultUserItem))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.GameResultUserItem), obj.GetType());
        // Unlike the optional ids in GameEvent, each of the eight int values here is written even
        // when it is zero.
        int userId = obj.userId;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(userId, writer);
        int currentRanking = obj.currentRanking;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(currentRanking, writer);
        // Example: a zero score still costs two bytes, the header 0x18 ((3 << 3) | 0) and varint
        // 0.
        int score = obj.score;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(score, writer);
        int rank = obj.rank;
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(rank, writer);
        // A negative changedScore takes ten varint bytes. For example, -1 encodes as nine 0xFF
        // bytes followed by 0x01.
        int changedScore = obj.changedScore;
        ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(changedScore, writer);
        int changedRanking = obj.changedRanking;
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(changedRanking, writer);
        int preFragment = obj.preFragment;
        ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(preFragment, writer);
        int curFragment = obj.curFragment;
        ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(curFragment, writer);
        // Each Stuff entry is written as a repeated field-9 sub-message through the
        // ServerIPC.LoseStuff overload. A null or empty list emits nothing.
        System.Collections.Generic.List<ServerIPC.LoseStuff> stuff = obj.Stuff;
        if(stuff != null)
        {
            System.Collections.Generic.List<ServerIPC.LoseStuff>.Enumerator stuffEnumerator = stuff.GetEnumerator();
            while(stuffEnumerator.MoveNext())
            {
                ServerIPC.LoseStuff item = stuffEnumerator.Current;
                ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                Write(item, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Extension data goes after the list, as in the other Write methods here, so unknown
        // fields are kept on output.
        ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
    }
}
