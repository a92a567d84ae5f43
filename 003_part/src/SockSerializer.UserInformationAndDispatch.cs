/*
 * Encodes and decodes user records, with their pet and skill sub-messages, in protobuf wire
 * format, and routes the base type model's numeric type keys to the matching Write and Read
 * overloads. GetKeyImpl turns a runtime type into a key, and Serialize and Deserialize switch on
 * that key to cast the boxed value and call the overload for that type. Each Write emits its
 * fields in field-number order and recurses into other overloads for nested messages. Each Read
 * loops over field headers, creates its target on first need or merges into one passed in, and
 * stores unknown fields as extension data, which the matching Write appends again.
 */
using System;
using System.Collections.Generic;
#pragma warning disable 1591
#pragma warning disable 0612
#pragma warning disable 1570, 1591, 1587

public sealed partial class SockSerializer : global::ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Emits a user record as fields 1 to 7. userID is always written, while name, avatarId and
    /// userState are written only when set. Each element of the three lists becomes its own
    /// length-delimited entry, and any retained unknown fields come last.
    /// </summary>
    private static void Write(global::User.UserInformation obj, ProtoBuf.ProtoWriter dest) {
        // The field layout below fits only this exact type, so a derived instance is sent to
        // ThrowUnexpectedSubtype instead of being written with fields missing; a null obj fails
        // here on GetType before any byte reaches dest.
        if (obj.GetType() != typeof(global::User.UserInformation))
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::User.UserInformation), obj.GetType());
        // There is no default check for userID, so a value of 0 is still written, as header byte
        // 08 followed by varint 00, and a reader always receives field 1.
        int val = obj.userID;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32(val, dest);

        string val0 = obj.name;
        // Both null and empty names are skipped, so an empty name does not travel as an explicit
        // empty string; the reader's case 2 never fires, and the target's name keeps whatever it
        // held before.
        if (val0 == default(string))
        {
        } else if (val0 == "") {
            
        } else {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteString(val0, dest);
        }
        // An avatarId of 0 is left out entirely; a reader then leaves avatarId untouched, which on
        // a freshly created object is 0 again, so the value round trips.
        int val1 = obj.avatarId;
        if (val1 != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(val1, dest);
        }

        User.UserGameState val2 = obj.userState;
        // A null userState writes nothing for field 4; otherwise the state is written as a nested
        // message whose content comes from its own Write overload.
        if (val2 != default(global::User.UserGameState))
        {
            // Field 4 uses the length-delimited wire type because the nested message is framed as
            // a sub-item: the token from StartSubItem has to be handed to EndSubItem after the
            // nested Write returns, and these pairs must close in the reverse order they opened.
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
            var tok0 = ProtoBuf.ProtoWriter.StartSubItem(val2, dest);
            Write(val2, dest);
            ProtoBuf.ProtoWriter.EndSubItem(tok0, dest);
        }
        List<global::User.PropsItem> val3 = obj.Buffs;
        // A null or empty Buffs list writes nothing. Otherwise each element becomes a separate
        // field-5 entry, so three buffs produce three field-5 headers, each followed by its own
        // framed sub-item, rather than one packed block.
        if (val3 != default(List<global::User.PropsItem>))
        {
            List<User.PropsItem> list = val3;
            {
                foreach(global::User.PropsItem loopval in list)
                {
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
                        var tok1 = ProtoBuf.ProtoWriter.StartSubItem(loopval, dest);
                        Write(loopval, dest);
                        ProtoBuf.ProtoWriter.EndSubItem(tok1, dest);
                    }
                }
            }
        }
        // Same repeated layout as Buffs, under field 6; each building is framed as its own
        // sub-item and encoded by the UserBuilding overload.
        List<global::User.UserBuilding> val4 = obj.buildings;
        if (val4 != default(List<global::User.UserBuilding>))
        {
            List<User.UserBuilding> list0 = val4;
            {
                foreach(global::User.UserBuilding loopval0 in list0)
                {
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
                        var tok2 = ProtoBuf.ProtoWriter.StartSubItem(loopval0, dest);
                        Write(loopval0, dest);
                        ProtoBuf.ProtoWriter.EndSubItem(tok2, dest);
                    }
                }
            }
        }
        // Same repeated layout under field 7; each pet goes through the UserPet Write further
        // down, which nests its own skill lists inside this sub-item.
        List<global::User.UserPet> val5 = obj.pets;
        if (val5 != default(List<global::User.UserPet>))
        {
            List<User.UserPet> list1 = val5;
            {
                foreach(global::User.UserPet loopval1 in list1)
                {
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, dest);
                        var tok3 = ProtoBuf.ProtoWriter.StartSubItem(loopval1, dest);
                        Write(loopval1, dest);
                        ProtoBuf.ProtoWriter.EndSubItem(tok3, dest);
                    }
                }
            }
        }

        // Appends unknown fields that an earlier Read stored on this object, after all known
        // fields, so fields this code does not know survive a read-then-write cycle.
        ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads fields until ReadFieldHeader returns 0 or less, which marks the end of the message or
    /// of the enclosing sub-item. It fills obj when one is given, or builds a new instance, and
    /// returns the instance it filled, so callers must use the return value.
    /// </summary>
    private static global::User.UserInformation Read(global::User.UserInformation obj, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        // Input order does not matter. A scalar field seen twice keeps the later value, while list
        // fields keep growing, because every occurrence appends.
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber)
            {
                case 1:

                    // The instance is created at whichever field arrives first and registered with
                    // the reader through NoteObject; every case repeats this check because any
                    // field can open the message.
                    if (obj == default(global::User.UserInformation))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserInformation(), source);
                    // Example: the bytes 08 2A are field 1 with varint wire type followed by 42,
                    // so userID becomes 42.
                    obj.userID = source.ReadInt32();
                    goto next;
                case 2:

                    if (obj == default(global::User.UserInformation))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserInformation(), source);
                    User.UserInformation obj0 = obj;
                    // A null from ReadString is not assigned, so the name already on the object
                    // stays in place.
                    string val0 = source.ReadString();
                    if (val0 != default(string))
                    {
                        obj0.name = val0;
                    } else
                    {
                    }
                    goto next;
                case 3:

                    if (obj == default(global::User.UserInformation))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserInformation(), source);
                    obj.avatarId = source.ReadInt32();
                    goto next;
                case 4:

                    if (obj == default(global::User.UserInformation))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserInformation(), source);
                    User.UserInformation obj1 = obj;
                    // The current userState is passed in so the nested Read merges into the
                    // existing state object instead of replacing it; the sub-item token limits
                    // that nested read to its length prefix, after which EndSubItem returns
                    // control to this loop.
                    User.UserGameState current0 = obj.userState;
                    var tok0 = ProtoBuf.ProtoReader.StartSubItem(source);
                    User.UserGameState val1 = Read(current0, source);
                    ProtoBuf.ProtoReader.EndSubItem(tok0, source);
                    // Only a non-null result replaces userState, so an existing state is never
                    // cleared by a read.
                    if (val1 != default(global::User.UserGameState))
                    {
                        obj1.userState = val1;
                    } else
                    {
                    }
                    goto next;
                case 5:

                    List<User.PropsItem> obj2;
                    int fieldNumber0;
                    {
                        if (obj == default(global::User.UserInformation))
                            ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserInformation(), source);
                        // Elements are appended to an existing Buffs list: reading three field-5
                        // entries into an object that already holds two buffs leaves five.
                        obj2 = obj.Buffs;
                        if (obj2 == default(global::System.Collections.Generic.List<global::User.PropsItem>)) {
                            obj2 = new global::System.Collections.Generic.List<User.PropsItem>();
                        }
                        // The outer loop has already consumed the first element's header, hence
                        // the do/while. The first element is read unconditionally, and then
                        // TryReadFieldHeader consumes the next header only when it carries the
                        // same field number, so an uninterrupted run of field-5 entries is read in
                        // one pass and any other field number falls back to the outer loop.
                        fieldNumber0 = source.FieldNumber;
                        do {
                            List<global::User.PropsItem> current1 = obj2;
                            var tok1 = ProtoBuf.ProtoReader.StartSubItem(source);
                            // Each element is decoded into a fresh instance, since default is
                            // passed instead of an existing object, so elements are never merged
                            // with ones already in the list.
                            global::User.PropsItem loopval = Read(default(global::User.PropsItem), source);
                            ProtoBuf.ProtoReader.EndSubItem(tok1, source);
                            current1.Add(loopval);
                        } while (source.TryReadFieldHeader(fieldNumber0));
                    }
                    goto next;
                case 6:

                    List<User.UserBuilding> obj3;
                    int fieldNumber1;
                    {
                        if (obj == default(global::User.UserInformation))
                            ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserInformation(), source);
                        // Same repeated-field handling as case 5, for the buildings list under
                        // field 6.
                        obj3 = obj.buildings;
                        if (obj3 == default(global::System.Collections.Generic.List<global::User.UserBuilding>)) {
                            obj3 = new global::System.Collections.Generic.List<User.UserBuilding>();
                        }
                        fieldNumber1 = source.FieldNumber;
                        do {
                            List<global::User.UserBuilding> current2 = obj3;
                            var tok2 = ProtoBuf.ProtoReader.StartSubItem(source);
                            global::User.UserBuilding loopval0 = Read(default(global::User.UserBuilding), source);
                            ProtoBuf.ProtoReader.EndSubItem(tok2, source);
                            current2.Add(loopval0);
                        } while (source.TryReadFieldHeader(fieldNumber1));
                    }
                    goto next;
                case 7:

                    List<User.UserPet> obj4;
                    int fieldNumber2;
                    {
                        if (obj == default(global::User.UserInformation))
                            ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserInformation(), source);
                        // Same repeated-field handling for the pets list under field 7; each
                        // element is decoded by the UserPet Read below.
                        obj4 = obj.pets;
                        if (obj4 == default(global::System.Collections.Generic.List<global::User.UserPet>)) {
                            obj4 = new global::System.Collections.Generic.List<User.UserPet>();
                        }
                        fieldNumber2 = source.FieldNumber;
                        do {
                            List<global::User.UserPet> current3 = obj4;
                            var tok3 = ProtoBuf.ProtoReader.StartSubItem(source);
                            global::User.UserPet loopval1 = Read(default(global::User.UserPet), source);
                            ProtoBuf.ProtoReader.EndSubItem(tok3, source);
                            current3.Add(loopval1);
                        } while (source.TryReadFieldHeader(fieldNumber2));
                    }
                    goto next;
                default:
                    // Any other field number is not dropped: it is stored as extension data on the
                    // object, which is created first if needed, and Write emits it again later.
                    if (obj == default(global::User.UserInformation))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserInformation(), source);
                    source.AppendExtensionData(obj);
                    goto next;
            }
            // Every case jumps here with goto so the while condition reads the next header.
            next:;
        } if (obj == default(global::User.UserInformation))
            ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserInformation(), source);

        // The check after the loop ensures a non-null result even for an empty message: zero bytes
        // of input yield a new UserInformation with all defaults, registered with the reader like
        // any other.
        return obj;
    }
    /// <summary>
    /// Emits a pet. Fields 1, 5, 6 and 7 are always written, 3 and 9 only when nonzero, and 8 only
    /// when true. The two skill lists go out as repeated sub-items under fields 2 and 4.
    /// </summary>
    private static void Write(User.UserPet obj, ProtoBuf.ProtoWriter dest) {
        if (obj.GetType() != typeof(global::User.UserPet))
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::User.UserPet), obj.GetType());
        // petId has no default check, so 0 is written like any other value.
        int val = obj.petId;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32(val, dest);

        List<global::User.UserPet.ActiveCombatSkill> val0 = obj.activeSkills;
        // A null or empty activeSkills list writes nothing; each element otherwise becomes its own
        // field-2 sub-item encoded by the ActiveCombatSkill overload.
        if (val0 != default(List<global::User.UserPet.ActiveCombatSkill>))
        {
            List<User.UserPet.ActiveCombatSkill> list = val0;
            {
                foreach(global::User.UserPet.ActiveCombatSkill loopval in list)
                {
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                        var tok0 = ProtoBuf.ProtoWriter.StartSubItem(loopval, dest);
                        Write(loopval, dest);
                        ProtoBuf.ProtoWriter.EndSubItem(tok0, dest);
                    }
                }
            }
        }
        int val1 = obj.activedExploreSkillId;
        // An activedExploreSkillId of 0 is left out, so a reader keeps its previous value.
        if (val1 != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(val1, dest);
        }

        List<global::User.UserPet.PassiveSkill> val2 = obj.passiveSkills;
        // Passive skills follow the same repeated layout under field 4, each encoded by the
        // PassiveSkill overload.
        if (val2 != default(List<global::User.UserPet.PassiveSkill>))
        {
            List<User.UserPet.PassiveSkill> list0 = val2;
            {
                foreach(global::User.UserPet.PassiveSkill loopval0 in list0)
                {
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
                        var tok1 = ProtoBuf.ProtoWriter.StartSubItem(loopval0, dest);
                        Write(loopval0, dest);
                        ProtoBuf.ProtoWriter.EndSubItem(tok1, dest);
                    }
                }
            }
        }
        // The three property values are written without a default check, as fields 5, 6 and 7 in
        // that order, so a pet whose fire, water and wind are all 0 still costs six bytes here.
        int val3 = obj.propertyFire;
        ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32(val3, dest);
        int val4 = obj.propertyWater;
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32(val4, dest);
        int val5 = obj.propertyWind;
        ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32(val5, dest);
        bool val6 = obj.played;
        // A false played flag is omitted. Because Read leaves absent fields alone, reading such a
        // pet into an existing object whose played is true keeps it true.
        if (val6 == true)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteBoolean(val6, dest);
        }
        int val7 = obj.combatPower;
        // A combatPower of 0 is left out, so when merging, the target keeps its previous
        // combatPower.
        if (val7 != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(val7, dest);
        }

        // Appends any unknown fields kept from an earlier Read of this pet.
        ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads a pet with the same loop, lazy creation and merge behaviour as the UserInformation
    /// Read, and returns the instance it filled.
    /// </summary>
    private static global::User.UserPet Read(global::User.UserPet obj, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber)
            {
                case 1:

                    if (obj == default(global::User.UserPet))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                    obj.petId = source.ReadInt32();
                    goto next;
                case 2:

                    List<User.UserPet.ActiveCombatSkill> obj0;
                    int fieldNumber0;
                    {
                        if (obj == default(global::User.UserPet))
                            ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                        // Active skills append to the existing list, so merging into a populated
                        // pet adds skills rather than replacing them.
                        obj0 = obj.activeSkills;
                        if (obj0 == default(global::System.Collections.Generic.List<global::User.UserPet.ActiveCombatSkill>)) {
                            obj0 = new global::System.Collections.Generic.List<User.UserPet.ActiveCombatSkill>();
                        }
                        // Uses the same do/while pattern as the user lists: the first skill's
                        // header was already consumed, and TryReadFieldHeader keeps reading while
                        // the next header is also field 2.
                        fieldNumber0 = source.FieldNumber;
                        do {
                            List<global::User.UserPet.ActiveCombatSkill> current0 = obj0;
                            var tok0 = ProtoBuf.ProtoReader.StartSubItem(source);
                            // Each skill is decoded into a fresh instance.
                            global::User.UserPet.ActiveCombatSkill loopval = Read(default(global::User.UserPet.ActiveCombatSkill), source);
                            ProtoBuf.ProtoReader.EndSubItem(tok0, source);
                            current0.Add(loopval);
                        } while (source.TryReadFieldHeader(fieldNumber0));
                    }
                    goto next;
                case 3:

                    if (obj == default(global::User.UserPet))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                    // Field 3 simply overwrites, so a later occurrence of field 3 wins over an
                    // earlier one.
                    obj.activedExploreSkillId = source.ReadInt32();
                    goto next;
                case 4:

                    List<User.UserPet.PassiveSkill> obj1;
                    int fieldNumber1;
                    {
                        if (obj == default(global::User.UserPet))
                            ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                        obj1 = obj.passiveSkills;
                        if (obj1 == default(global::System.Collections.Generic.List<global::User.UserPet.PassiveSkill>)) {
                            obj1 = new global::System.Collections.Generic.List<User.UserPet.PassiveSkill>();
                        }
                        // Same consecutive-run reading for passive skills under field 4, each into
                        // a new instance.
                        fieldNumber1 = source.FieldNumber;
                        do {
                            List<global::User.UserPet.PassiveSkill> current1 = obj1;
                            var tok1 = ProtoBuf.ProtoReader.StartSubItem(source);
                            global::User.UserPet.PassiveSkill loopval0 = Read(default(global::User.UserPet.PassiveSkill), source);
                            ProtoBuf.ProtoReader.EndSubItem(tok1, source);
                            current1.Add(loopval0);
                        } while (source.TryReadFieldHeader(fieldNumber1));
                    }
                    goto next;
                case 5:

                    if (obj == default(global::User.UserPet))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                    // Fields 5, 6 and 7 each overwrite a single property; the writer always emits
                    // them, so in data written above these three are always present.
                    obj.propertyFire = source.ReadInt32();
                    goto next;
                case 6:

                    if (obj == default(global::User.UserPet))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                    obj.propertyWater = source.ReadInt32();
                    goto next;
                case 7:

                    if (obj == default(global::User.UserPet))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                    obj.propertyWind = source.ReadInt32();
                    goto next;
                case 8:

                    if (obj == default(global::User.UserPet))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                    // Field 8 is read as a varint boolean; the writer only emits it when true.
                    obj.played = source.ReadBoolean();
                    goto next;
                case 9:

                    if (obj == default(global::User.UserPet))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                    obj.combatPower = source.ReadInt32();
                    goto next;
                default:
                    // Unknown pet fields are kept as extension data, the same way as for users.
                    if (obj == default(global::User.UserPet))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);
                    source.AppendExtensionData(obj);
                    goto next;
            }
            next:;
        } if (obj == default(global::User.UserPet))
            ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet(), source);

        // An empty sub-item still yields a new UserPet with default values, because of the check
        // just above.
        return obj;
    }
    /// <summary>
    /// Emits an active skill as the single field id, which is always written, followed by any
    /// retained unknown fields.
    /// </summary>
    private static void Write(User.UserPet.ActiveCombatSkill obj, ProtoBuf.ProtoWriter dest) {
        // Derived skill types are rejected rather than written with only the base field.
        if (obj.GetType() != typeof(global::User.UserPet.ActiveCombatSkill))
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::User.UserPet.ActiveCombatSkill), obj.GetType());
        // An id of 0 is still written, as 08 00, so every active skill's sub-item holds at least
        // two bytes.
        int val = obj.id;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32(val, dest);

        ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads an active skill, creating it on the first field and merging into obj when given; field
    /// 1 overwrites id, and anything else becomes extension data.
    /// </summary>
    private static global::User.UserPet.ActiveCombatSkill Read(global::User.UserPet.ActiveCombatSkill obj, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber)
            {
                case 1:

                    if (obj == default(global::User.UserPet.ActiveCombatSkill))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet.ActiveCombatSkill(), source);
                    obj.id = source.ReadInt32();
                    goto next;
                default:
                    if (obj == default(global::User.UserPet.ActiveCombatSkill))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet.ActiveCombatSkill(), source);
                    source.AppendExtensionData(obj);
                    goto next;
            }
            next:;
        } if (obj == default(global::User.UserPet.ActiveCombatSkill))
            ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet.ActiveCombatSkill(), source);

        return obj;
    }
    /// <summary>
    /// Emits a passive skill: level as field 1 unless it is null, then id as field 2
    /// unconditionally, then retained unknown fields.
    /// </summary>
    private static void Write(User.UserPet.PassiveSkill obj, ProtoBuf.ProtoWriter dest) {
        if (obj.GetType() != typeof(global::User.UserPet.PassiveSkill))
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::User.UserPet.PassiveSkill), obj.GetType());
        string val = obj.level;
        // Unlike UserInformation.name, only null is skipped here: an empty level is written as
        // field 1 with length 0, so an empty string round trips as an empty string.
        if (val == default(string))
        {
        } else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteString(val, dest);
        }
        // id is always written, including 0.
        int val0 = obj.id;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32(val0, dest);

        ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads a passive skill with the same create-on-first-field and merge pattern.
    /// </summary>
    private static global::User.UserPet.PassiveSkill Read(global::User.UserPet.PassiveSkill obj, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber)
            {
                case 1:

                    if (obj == default(global::User.UserPet.PassiveSkill))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet.PassiveSkill(), source);
                    User.UserPet.PassiveSkill obj0 = obj;
                    string val = source.ReadString();
                    // A null string leaves level unchanged; an empty string from the wire is
                    // assigned.
                    if (val != default(string))
                    {
                        obj0.level = val;
                    } else
                    {
                    }
                    goto next;
                case 2:

                    if (obj == default(global::User.UserPet.PassiveSkill))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet.PassiveSkill(), source);
                    // Field 2 overwrites id each time it appears.
                    obj.id = source.ReadInt32();
                    goto next;
                default:
                    if (obj == default(global::User.UserPet.PassiveSkill))
                        ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet.PassiveSkill(), source);
                    source.AppendExtensionData(obj);
                    goto next;
            }
            next:;
        } if (obj == default(global::User.UserPet.PassiveSkill))
            ProtoBuf.ProtoReader.NoteObject(obj = new global::User.UserPet.PassiveSkill(), source);

        // Returns the filled instance, created after the loop if no field arrived.
        return obj;
    }
    /// <summary>
    /// Maps a runtime type to the key that Serialize and Deserialize switch on, by lookup in
    /// knownTypes; a type with no entry gets -1, and the shown code gives no other way to obtain a
    /// key. The keys stored in knownTypes must match the case numbers below, or values would be
    /// cast to the wrong type.
    /// </summary>
    protected override int GetKeyImpl(System.Type type) {
        int value;
        if (knownTypes.TryGetValue(type, out value)) {
            return value;
        }
        return -1;
    }
    /// <summary>
    /// Serializes a boxed value by key. The key picks the overload, and the cast has to match the
    /// value's actual type, or it throws InvalidCastException. Keys 0 to 77 are handled; any other
    /// key falls through the switch and writes nothing, with no error.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest) {
        switch (key)
        {
            case 0:
                // Keys run in namespace order and then by type name, starting with the
                // FWProtoPackage types here.
                Write((global::FWProtoPackage.Army)value, dest);
                break;
            case 1:
                Write((global::FWProtoPackage.ArmyEvent)value, dest);
                break;
            case 2:
                Write((global::FWProtoPackage.ArmyEventType)value, dest);
                break;
            case 3:
                Write((global::FWProtoPackage.ArmyState)value, dest);
                break;
            case 4:
                Write((global::FWProtoPackage.BasicArmy)value, dest);
                break;
            case 5:
                Write((global::FWProtoPackage.Collider)value, dest);
                break;
            case 6:
                Write((global::FWProtoPackage.ColliderType)value, dest);
                break;
            case 7:
                Write((global::FWProtoPackage.FactionColor)value, dest);
                break;
            case 8:
                Write((global::FWProtoPackage.GameEvent)value, dest);
                break;
            case 9:
                Write((global::FWProtoPackage.GameEventType)value, dest);
                break;
            case 10:
                Write((global::FWProtoPackage.GameResultUserItem)value, dest);
                break;
            case 11:
                Write((global::FWProtoPackage.Map)value, dest);
                break;
            case 12:
                Write((global::FWProtoPackage.MapType)value, dest);
                break;
            case 13:
                Write((global::FWProtoPackage.PetEvent)value, dest);
                break;
            case 14:
                Write((global::FWProtoPackage.PetEvent.Fury)value, dest);
                break;
            case 15:
                Write((global::FWProtoPackage.PetEvent.SkillItem)value, dest);
                break;
            case 16:
                Write((global::FWProtoPackage.PetEvent.SkillResult)value, dest);
                break;
            case 17:
                Write((global::FWProtoPackage.PETEventType)value, dest);
                break;
            case 18:
                Write((global::FWProtoPackage.PlayBackFile)value, dest);
                break;
            case 19:
                Write((global::FWProtoPackage.PlayBackFile.Command)value, dest);
                break;
            case 20:
                Write((global::FWProtoPackage.PlayBackFile.Result)value, dest);
                break;
            case 21:
                Write((global::FWProtoPackage.Row)value, dest);
                break;
            case 22:
                Write((global::FWProtoPackage.RuneEvent)value, dest);
                break;
            case 23:
                Write((global::FWProtoPackage.RuneEventType)value, dest);
                break;
            case 24:
                Write((global::FWProtoPackage.Soldier)value, dest);
                break;
            case 25:
                Write((global::FWProtoPackage.SoldierLevel)value, dest);
                break;
            case 26:
                Write((global::FWProtoPackage.TowerData)value, dest);
                break;
            case 27:
                Write((global::FWProtoPackage.TowerEvent)value, dest);
                break;
            case 28:
                Write((global::FWProtoPackage.TowerEvent.DispatchTowerInfo)value, dest);
                break;
            case 29:
                Write((global::FWProtoPackage.TowerEventType)value, dest);
                break;
            case 30:
                Write((global::FWProtoPackage.TowerLevel)value, dest);
                break;
            case 31:
                Write((global::FWProtoPackage.TowerRegulation)value, dest);
                break;
            case 32:
                Write((global::FWProtoPackage.TowerState)value, dest);
                break;
            case 33:
                Write((global::FWProtoPackage.TowerType)value, dest);
                break;
            case 34:
                Write((global::FWProtoPackage.Vector3D)value, dest);
                break;
            case 35:
                // Keys 35 to 51 cover the Login types.
                Write((global::Login.CancelCreateGame)value, dest);
                break;
            case 36:
                Write((global::Login.CreateGame)value, dest);
                break;
            case 37:
                Write((global::Login.DelaySynch)value, dest);
                break;
            case 38:
                Write((global::Login.GameMode)value, dest);
                break;
            case 39:
                Write((global::Login.InviteGame)value, dest);
                break;
            case 40:
                Write((global::Login.JoinGame)value, dest);
                break;
            case 41:
                Write((global::Login.JoinGame.JoinType)value, dest);
                break;
            case 42:
                Write((global::Login.LoginServer)value, dest);
                break;
            case 43:
                Write((global::Login.NotifyUserInviteState)value, dest);
                break;
            case 44:
                Write((global::Login.NotifyUserInviteState.NotifyType)value, dest);
                break;
            case 45:
                Write((global::Login.ReplyCancelCreateGame)value, dest);
                break;
            case 46:
                Write((global::Login.ReplyCancelCreateGame.CancelType)value, dest);
                break;
            case 47:
                Write((global::Login.ReplyMessage)value, dest);
                break;
            case 48:
                Write((global::Login.RequestUserInformation)value, dest);
                break;
            case 49:
                Write((global::Login.RespondUserInformation)value, dest);
                break;
            case 50:
                Write((global::Login.StartGame)value, dest);
                break;
            case 51:
                Write((global::Login.TeamMode)value, dest);
                break;
            case 52:
                // Keys 52 to 65 cover the ServerIPC types.
                Write((global::ServerIPC.CreateGame)value, dest);
                break;
            case 53:
                Write((global::ServerIPC.CreateGame.MemberUser)value, dest);
                break;
            case 54:
                Write((global::ServerIPC.LoseStuff)value, dest);
                break;
            case 55:
                Write((global::ServerIPC.RegisterMapServer)value, dest);
                break;
            case 56:
                Write((global::ServerIPC.RegisterMapServer.OperateType)value, dest);
                break;
            case 57:
                Write((global::ServerIPC.RegisterServer)value, dest);
                break;
            case 58:
                Write((global::ServerIPC.RegisterServer.ServerType)value, dest);
                break;
            case 59:
                Write((global::ServerIPC.ReplyGameScore)value, dest);
                break;
            case 60:
                Write((global::ServerIPC.ReplyGameScore.UserScore)value, dest);
                break;
            case 61:
                Write((global::ServerIPC.RespondCreateGame)value, dest);
                break;
            case 62:
                Write((global::ServerIPC.RespondCreateGame.MemberUser)value, dest);
                break;
            case 63:
                Write((global::ServerIPC.ServerEvent)value, dest);
                break;
            case 64:
                Write((global::ServerIPC.StoreGameScore)value, dest);
                break;
            case 65:
                Write((global::ServerIPC.StoreGameScore.UserScore)value, dest);
                break;
            case 66:
                // Keys 66 to 77 cover the User types, including the overloads defined above.
                Write((global::User.GetUserStates)value, dest);
                break;
            case 67:
                Write((global::User.OSType)value, dest);
                break;
            case 68:
                Write((global::User.PropsItem)value, dest);
                break;
            case 69:
                Write((global::User.PropsType)value, dest);
                break;
            case 70:
                Write((global::User.RespondUserStates)value, dest);
                break;
            case 71:
                Write((global::User.RespondUserStates.UserState)value, dest);
                break;
            case 72:
                Write((global::User.UserBuilding)value, dest);
                break;
            case 73:
                Write((global::User.UserGameState)value, dest);
                break;
            case 74:
                // Key 74 enters the UserInformation writer above, which calls the state, buff,
                // building and pet overloads directly rather than coming back through this switch.
                Write((global::User.UserInformation)value, dest);
                break;
            case 75:
                Write((global::User.UserPet)value, dest);
                break;
            case 76:
                Write((global::User.UserPet.ActiveCombatSkill)value, dest);
                break;
            case 77:
                Write((global::User.UserPet.PassiveSkill)value, dest);
                break;
        }
    }
    /// <summary>
    /// Deserializes by key. value is an existing instance to merge into, or null when there is
    /// none, and the result is the instance actually read, which callers must keep. An unmatched
    /// key returns null.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source) {
        switch (key)
        {
            case 0:
                return Read((global::FWProtoPackage.Army)value, source);
            case 1:
                return Read((global::FWProtoPackage.ArmyEvent)value, source);
            case 2:
                // Some keys go through helper methods instead of a direct cast; the helpers shown
                // below choose between casting value and passing the type's default.
                return _2(value, source);
            case 3:
                return _3(value, source);
            case 4:
                return Read((global::FWProtoPackage.BasicArmy)value, source);
            case 5:
                return Read((global::FWProtoPackage.Collider)value, source);
            case 6:
                return _6(value, source);
            case 7:
                return _7(value, source);
            case 8:
                return Read((global::FWProtoPackage.GameEvent)value, source);
            case 9:
                return _9(value, source);
            case 10:
                return Read((global::FWProtoPackage.GameResultUserItem)value, source);
            case 11:
                return Read((global::FWProtoPackage.Map)value, source);
            case 12:
                return _12(value, source);
            case 13:
                return Read((global::FWProtoPackage.PetEvent)value, source);
            case 14:
                return Read((global::FWProtoPackage.PetEvent.Fury)value, source);
            case 15:
                return Read((global::FWProtoPackage.PetEvent.SkillItem)value, source);
            case 16:
                return Read((global::FWProtoPackage.PetEvent.SkillResult)value, source);
            case 17:
                return _17(value, source);
            case 18:
                return Read((global::FWProtoPackage.PlayBackFile)value, source);
            case 19:
                return Read((global::FWProtoPackage.PlayBackFile.Command)value, source);
            case 20:
                return Read((global::FWProtoPackage.PlayBackFile.Result)value, source);
            case 21:
                return Read((global::FWProtoPackage.Row)value, source);
            case 22:
                return Read((global::FWProtoPackage.RuneEvent)value, source);
            case 23:
                return _23(value, source);
            case 24:
                return Read((global::FWProtoPackage.Soldier)value, source);
            case 25:
                return _25(value, source);
            case 26:
                return Read((global::FWProtoPackage.TowerData)value, source);
            case 27:
                return Read((global::FWProtoPackage.TowerEvent)value, source);
            case 28:
                return Read((global::FWProtoPackage.TowerEvent.DispatchTowerInfo)value, source);
            case 29:
                return _29(value, source);
            case 30:
                return _30(value, source);
            case 31:
                return Read((global::FWProtoPackage.TowerRegulation)value, source);
            case 32:
                return _32(value, source);
            case 33:
                return _33(value, source);
            case 34:
                return Read((global::FWProtoPackage.Vector3D)value, source);
            case 35:
                return Read((global::Login.CancelCreateGame)value, source);
            case 36:
                return Read((global::Login.CreateGame)value, source);
            case 37:
                return Read((global::Login.DelaySynch)value, source);
            case 38:
                return _38(value, source);
            case 39:
                return Read((global::Login.InviteGame)value, source);
            case 40:
                return Read((global::Login.JoinGame)value, source);
            case 41:
                return _41(value, source);
            case 42:
                return Read((global::Login.LoginServer)value, source);
            case 43:
                return Read((global::Login.NotifyUserInviteState)value, source);
            case 44:
                return _44(value, source);
            case 45:
                return Read((global::Login.ReplyCancelCreateGame)value, source);
            case 46:
                return _46(value, source);
            case 47:
                return Read((global::Login.ReplyMessage)value, source);
            case 48:
                return Read((global::Login.RequestUserInformation)value, source);
            case 49:
                return Read((global::Login.RespondUserInformation)value, source);
            case 50:
                return Read((global::Login.StartGame)value, source);
            case 51:
                return _51(value, source);
            case 52:
                return Read((global::ServerIPC.CreateGame)value, source);
            case 53:
                return Read((global::ServerIPC.CreateGame.MemberUser)value, source);
            case 54:
                return Read((global::ServerIPC.LoseStuff)value, source);
            case 55:
                return Read((global::ServerIPC.RegisterMapServer)value, source);
            case 56:
                return _56(value, source);
            case 57:
                return Read((global::ServerIPC.RegisterServer)value, source);
            case 58:
                return _58(value, source);
            case 59:
                return Read((global::ServerIPC.ReplyGameScore)value, source);
            case 60:
                return Read((global::ServerIPC.ReplyGameScore.UserScore)value, source);
            case 61:
                return Read((global::ServerIPC.RespondCreateGame)value, source);
            case 62:
                return Read((global::ServerIPC.RespondCreateGame.MemberUser)value, source);
            case 63:
                return Read((global::ServerIPC.ServerEvent)value, source);
            case 64:
                return Read((global::ServerIPC.StoreGameScore)value, source);
            case 65:
                return Read((global::ServerIPC.StoreGameScore.UserScore)value, source);
            case 66:
                return Read((global::User.GetUserStates)value, source);
            case 67:
                return _67(value, source);
            case 68:
                return Read((global::User.PropsItem)value, source);
            case 69:
                return _69(value, source);
            case 70:
                return Read((global::User.RespondUserStates)value, source);
            case 71:
                return Read((global::User.RespondUserStates.UserState)value, source);
            case 72:
                return Read((global::User.UserBuilding)value, source);
            case 73:
                return Read((global::User.UserGameState)value, source);
            case 74:
                // For key 74 a null value is passed straight to the UserInformation Read, which
                // then creates and registers a new instance at the first field or after the loop.
                return Read((global::User.UserInformation)value, source);
            case 75:
                // Key 75 reaches the UserPet Read directly, bypassing the user record's list
                // handling.
                return Read((global::User.UserPet)value, source);
            case 76:
                return Read((global::User.UserPet.ActiveCombatSkill)value, source);
            case 77:
                return Read((global::User.UserPet.PassiveSkill)value, source);
            }
            // Reached only for keys outside 0 to 77, since every handled case returns.
            return null;
    }

    /// <summary>
    /// Casts value only when it is non-null and otherwise passes default(ArmyEventType). If that
    /// type is a value type, unboxing a null object would throw NullReferenceException, so this
    /// check lets the read start from the type's default instead.
    /// </summary>
    internal static object _2(object value, ProtoBuf.ProtoReader source) {
        if (value != null) return Read((global::FWProtoPackage.ArmyEventType)value, source);

        return Read(default(global::FWProtoPackage.ArmyEventType), source);
    }
    /// <summary>
    /// Same null-or-cast choice as _2, for ArmyState.
    /// </summary>
    internal static object _3(object value, ProtoBuf.ProtoReader source) {
        if (value != null) return Read((global::FWProtoPackage.ArmyState)value, source);

        return Read(default(global::FWProtoPackage.ArmyState), source);
    }
    /// <summary>
    /// Same null-or-cast choice, for ColliderType.
    /// </summary>
    internal static object _6(object value, ProtoBuf.ProtoReader source) {
        if (value != null) return Read((global::FWProtoPackage.ColliderType)value, source);

        return Read(default(global::FWProtoPackage.ColliderType), source);
    }
    /// <summary>
    /// Same null-or-cast choice, for FactionColor.
    /// </summary>
    internal static object _7(object value, ProtoBuf.ProtoReader source) {
        if (value != null) return Read((global::FWProtoPackage.FactionColor)value, source);

        return Read(default(global::FWProtoPackage.FactionColor), source);
    }
}
