/*
 * Serializes a game-result entry, a map description, a map-type enum and pet events with their
 * nested fury and skill records to and from protobuf, using protobuf-net's ProtoWriter and
 * ProtoReader. Each Write puts out fields as a header plus a value, nests child messages between
 * StartSubItem and EndSubItem, and ends with any preserved extension data. Each Read loops over
 * field headers until the reader returns 0, creates its target on the first field, dispatches on
 * the field number and stores unknown numbers as extension data. Nested types are reached through
 * the overloads named Read and Write, so the parameter type picks the codec for each level.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class SockSerializer : TypeModel {
  /// <summary>
  /// Fills obj, or a new instance when obj is null, from the current message; fields 1 to 8 are
  /// int32 varints, and a field that appears twice keeps its last value.
  /// </summary>
  private static FWProtoPackage.GameResultUserItem Read(FWProtoPackage.GameResultUserItem obj, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      // The object is created only once a header arrives, and NoteObject registers it with the
      // reader before any nested element is read.
      if (obj == null) { obj = new FWProtoPackage.GameResultUserItem(); ProtoReader.NoteObject(obj, reader); }
      switch (field) {
        case 1: obj.userId = reader.ReadInt32(); break;
        case 2: obj.currentRanking = reader.ReadInt32(); break;
        case 3: obj.score = reader.ReadInt32(); break;
        case 4: obj.rank = reader.ReadInt32(); break;
        case 5: obj.changedScore = reader.ReadInt32(); break;
        case 6: obj.changedRanking = reader.ReadInt32(); break;
        case 7: obj.preFragment = reader.ReadInt32(); break;
        case 8: obj.curFragment = reader.ReadInt32(); break;
        // Field 9 is a repeated message: each element arrives as its own length-delimited field 9
        // entry.
        case 9: {
          List<ServerIPC.LoseStuff> list = obj.Stuff;
          if (list == null) { list = new List<ServerIPC.LoseStuff>(); }
          int fieldNumber = reader.FieldNumber;
          // Each pass reads one element, and TryReadFieldHeader consumes the next header only if
          // it has the same field number, so three back-to-back entries take three passes and the
          // fourth check returns false, leaving the next header for the outer loop; entries split
          // by other fields re-enter this case later.
          do {
            // StartSubItem limits the reader to the element's length prefix so the nested Read
            // sees 0 at its end, and EndSubItem must follow to return to the outer message.
            SubItemToken token = ProtoReader.StartSubItem(reader);
            ServerIPC.LoseStuff item = Read((ServerIPC.LoseStuff)null, reader);
            ProtoReader.EndSubItem(token, reader);
            list.Add(item);
          } while (reader.TryReadFieldHeader(fieldNumber));
          break;
        }
        // Unknown field numbers are kept as extension data instead of failing, so a message with
        // extra fields still reads.
        default: reader.AppendExtensionData(obj); break;
      }
    }
    // An empty message yields no headers, so this still returns a fresh instance rather than null.
    if (obj == null) { obj = new FWProtoPackage.GameResultUserItem(); ProtoReader.NoteObject(obj, reader); }
    return obj;
  }

  /// <summary>
  /// obj must be non-null because GetType is called on it first, and only the exact Map type is
  /// accepted; a subclass throws through ThrowUnexpectedSubtype.
  /// </summary>
  private static void Write(FWProtoPackage.Map obj, ProtoWriter writer) {
    if (obj.GetType() != typeof(FWProtoPackage.Map)) { TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.Map), obj.GetType()); }
    // id, width, height, type and factionCount are always written, even when zero, while urlId is
    // skipped when null and mode when 0.
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.id, writer);
    string urlId = obj.urlId;
    if (urlId != null) {
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      ProtoWriter.WriteString(urlId, writer);
    }
    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.width, writer);
    ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.height, writer);
    FWProtoPackage.MapType type = obj.type;
    ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
    // The enum goes out as its wire number, PVE as 1, PVP as 2 and NVE as 3; any other value
    // throws after the field 5 header has already been written.
    switch (type) {
      case FWProtoPackage.MapType.PVE: ProtoWriter.WriteInt32(1, writer); break;
      case FWProtoPackage.MapType.PVP: ProtoWriter.WriteInt32(2, writer); break;
      case FWProtoPackage.MapType.NVE: ProtoWriter.WriteInt32(3, writer); break;
      default: ProtoWriter.ThrowEnumException(writer, type); break;
    }
    ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.factionCount, writer);
    // Each tower becomes its own field 7 entry rather than a packed block, and a null list and an
    // empty list both write nothing, so a reader cannot tell them apart.
    List<FWProtoPackage.TowerData> towerDatas = obj.towerDatas;
    if (towerDatas != null) {
      foreach (FWProtoPackage.TowerData tower in towerDatas) {
        ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
        // StartSubItem opens the length-prefixed entry that EndSubItem closes after the nested
        // Write has run, so the two calls must stay paired.
        SubItemToken token = ProtoWriter.StartSubItem(tower, writer);
        Write(tower, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
    }
    List<FWProtoPackage.Collider> colliders = obj.colliders;
    if (colliders != null) {
      foreach (FWProtoPackage.Collider collider in colliders) {
        ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(collider, writer);
        Write(collider, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
    }
    int mode = obj.mode;
    // When mode is 0 field 9 is left out, and on read its absence leaves mode at the new object's
    // initial value.
    if (mode != 0) {
      ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
      ProtoWriter.WriteInt32(mode, writer);
    }
    // Extension data captured by an earlier Read goes after the known fields, so unknown fields
    // survive a read-then-write round trip.
    ProtoWriter.AppendExtensionData(obj, writer);
  }

  /// <summary>
  /// Mirrors Write(Map): bytes carrying fields 1, 3, 4, 5 and 6 but neither 2 nor 9 give an object
  /// whose urlId and mode keep their initial values.
  /// </summary>
  private static FWProtoPackage.Map Read(FWProtoPackage.Map obj, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (obj == null) { obj = new FWProtoPackage.Map(); ProtoReader.NoteObject(obj, reader); }
      switch (field) {
        case 1: obj.id = reader.ReadInt32(); break;
        case 2: {
          string text = reader.ReadString();
          // A null string is not assigned, so a urlId already set on a supplied obj is kept.
          if (text != null) { obj.urlId = text; }
          break;
        }
        case 3: obj.width = reader.ReadInt32(); break;
        case 4: obj.height = reader.ReadInt32(); break;
        // The loop has already consumed the header, so the enum overload reads only the raw
        // varint; its MapType argument serves only to select that overload.
        case 5: obj.type = Read(default(FWProtoPackage.MapType), reader); break;
        case 6: obj.factionCount = reader.ReadInt32(); break;
        // Towers use the same consecutive-entry loop as the other repeated fields, and colliders
        // follow the same pattern under field 8.
        case 7: {
          List<FWProtoPackage.TowerData> list = obj.towerDatas;
          if (list == null) { list = new List<FWProtoPackage.TowerData>(); }
          int fieldNumber = reader.FieldNumber;
          do {
            SubItemToken token = ProtoReader.StartSubItem(reader);
            FWProtoPackage.TowerData item = Read((FWProtoPackage.TowerData)null, reader);
            ProtoReader.EndSubItem(token, reader);
            list.Add(item);
          } while (reader.TryReadFieldHeader(fieldNumber));
          break;
        }
        case 8: {
          List<FWProtoPackage.Collider> list = obj.colliders;
          if (list == null) { list = new List<FWProtoPackage.Collider>(); }
          int fieldNumber = reader.FieldNumber;
          do {
            SubItemToken token = ProtoReader.StartSubItem(reader);
            FWProtoPackage.Collider item = Read((FWProtoPackage.Collider)null, reader);
            ProtoReader.EndSubItem(token, reader);
            list.Add(item);
          } while (reader.TryReadFieldHeader(fieldNumber));
          break;
        }
        case 9: obj.mode = reader.ReadInt32(); break;
        default: reader.AppendExtensionData(obj); break;
      }
    }
    if (obj == null) { obj = new FWProtoPackage.Map(); ProtoReader.NoteObject(obj, reader); }
    return obj;
  }

  /// <summary>
  /// Writes the enum under its own field 1 header, with the same 1, 2 and 3 numbering that
  /// Write(Map) uses inline.
  /// </summary>
  private static void Write(FWProtoPackage.MapType value, ProtoWriter writer) {
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    switch (value) {
      case FWProtoPackage.MapType.PVE: ProtoWriter.WriteInt32(1, writer); break;
      case FWProtoPackage.MapType.PVP: ProtoWriter.WriteInt32(2, writer); break;
      case FWProtoPackage.MapType.NVE: ProtoWriter.WriteInt32(3, writer); break;
      default: ProtoWriter.ThrowEnumException(writer, value); break;
    }
  }

  /// <summary>
  /// The value parameter is ignored and the result depends only on the varint: 2 gives PVP, while 0
  /// or 4 throw through ThrowEnumException instead of falling back to a default.
  /// </summary>
  private static FWProtoPackage.MapType Read(FWProtoPackage.MapType value, ProtoReader reader) {
    FWProtoPackage.MapType type = default(FWProtoPackage.MapType);
    int raw = reader.ReadInt32();
    switch (raw) {
      case 1: type = FWProtoPackage.MapType.PVE; break;
      case 2: type = FWProtoPackage.MapType.PVP; break;
      case 3: type = FWProtoPackage.MapType.NVE; break;
      default: reader.ThrowEnumException(typeof(FWProtoPackage.MapType), raw); break;
    }
    return type;
  }

  /// <summary>
  /// userId, eventType and gameSessionID are always written, occurrenceTime and skillId only when
  /// nonzero, listFury as one field 5 entry per element and skillResult only when set.
  /// </summary>
  private static void Write(FWProtoPackage.PetEvent obj, ProtoWriter writer) {
    if (obj.GetType() != typeof(FWProtoPackage.PetEvent)) { TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.PetEvent), obj.GetType()); }
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.userId, writer);
    FWProtoPackage.PETEventType eventType = obj.eventType;
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
    // UpdateFury goes out as 1, RequestReleaseSkill as 2 and ReleaseSkill as 3, matching the
    // numbering of the read switch in Read(PetEvent); any other value throws.
    switch (eventType) {
      case FWProtoPackage.PETEventType.UpdateFury: ProtoWriter.WriteInt32(1, writer); break;
      case FWProtoPackage.PETEventType.RequestReleaseSkill: ProtoWriter.WriteInt32(2, writer); break;
      case FWProtoPackage.PETEventType.ReleaseSkill: ProtoWriter.WriteInt32(3, writer); break;
      default: ProtoWriter.ThrowEnumException(writer, eventType); break;
    }
    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
    // The session id is a 64-bit varint, so a negative value still encodes but takes the full ten
    // bytes.
    ProtoWriter.WriteInt64(obj.gameSessionID, writer);
    int occurrenceTime = obj.occurrenceTime;
    if (occurrenceTime != 0) {
      ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
      ProtoWriter.WriteInt32(occurrenceTime, writer);
    }
    List<FWProtoPackage.PetEvent.Fury> listFury = obj.listFury;
    if (listFury != null) {
      foreach (FWProtoPackage.PetEvent.Fury fury in listFury) {
        ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(fury, writer);
        Write(fury, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
    }
    int skillId = obj.skillId;
    if (skillId != 0) {
      ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
      ProtoWriter.WriteInt32(skillId, writer);
    }
    // A null skillResult writes nothing for field 7, and a reader then leaves the field as it was.
    FWProtoPackage.PetEvent.SkillResult skillResult = obj.skillResult;
    if (skillResult != null) {
      ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(skillResult, writer);
      Write(skillResult, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    ProtoWriter.AppendExtensionData(obj, writer);
  }

  private static FWProtoPackage.PetEvent Read(FWProtoPackage.PetEvent obj, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (obj == null) { obj = new FWProtoPackage.PetEvent(); ProtoReader.NoteObject(obj, reader); }
      switch (field) {
        case 1: obj.userId = reader.ReadInt32(); break;
        case 2: {
          FWProtoPackage.PETEventType eventType = default(FWProtoPackage.PETEventType);
          int raw = reader.ReadInt32();
          // Wire 1, 2 and 3 map to UpdateFury, RequestReleaseSkill and ReleaseSkill respectively. Any other number throws.
          switch (raw) {
            case 1: eventType = FWProtoPackage.PETEventType.UpdateFury; break;
            case 2: eventType = FWProtoPackage.PETEventType.RequestReleaseSkill; break;
            case 3: eventType = FWProtoPackage.PETEventType.ReleaseSkill; break;
            default: reader.ThrowEnumException(typeof(FWProtoPackage.PETEventType), raw); break;
          }
          obj.eventType = eventType;
          break;
        }
        // Field 3 is read as Int64 to match the 64-bit write, so ids beyond the int32 range come
        // back intact.
        case 3: obj.gameSessionID = reader.ReadInt64(); break;
        case 4: obj.occurrenceTime = reader.ReadInt32(); break;
        // Fury entries arrive as repeated field 5 messages and are read with the same
        // run-of-equal-headers loop.
        case 5: {
          List<FWProtoPackage.PetEvent.Fury> list = obj.listFury;
          if (list == null) { list = new List<FWProtoPackage.PetEvent.Fury>(); }
          int fieldNumber = reader.FieldNumber;
          do {
            SubItemToken token = ProtoReader.StartSubItem(reader);
            FWProtoPackage.PetEvent.Fury item = Read((FWProtoPackage.PetEvent.Fury)null, reader);
            ProtoReader.EndSubItem(token, reader);
            list.Add(item);
          } while (reader.TryReadFieldHeader(fieldNumber));
          break;
        }
        case 6: obj.skillId = reader.ReadInt32(); break;
        // The existing skillResult is passed into the nested Read, so a second field 7 merges its
        // fields into the same instance instead of replacing it; when none exists, a new one is
        // created.
        case 7: {
          SubItemToken token = ProtoReader.StartSubItem(reader);
          FWProtoPackage.PetEvent.SkillResult skillResult = Read(obj.skillResult, reader);
          ProtoReader.EndSubItem(token, reader);
          if (skillResult != null) { obj.skillResult = skillResult; }
          break;
        }
        default: reader.AppendExtensionData(obj); break;
      }
    }
    if (obj == null) { obj = new FWProtoPackage.PetEvent(); ProtoReader.NoteObject(obj, reader); }
    return obj;
  }

  /// <summary>
  /// userId and value are written even when zero, so every Fury entry holds at least four bytes
  /// inside its length prefix.
  /// </summary>
  private static void Write(FWProtoPackage.PetEvent.Fury obj, ProtoWriter writer) {
    if (obj.GetType() != typeof(FWProtoPackage.PetEvent.Fury)) { TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.PetEvent.Fury), obj.GetType()); }
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.userId, writer);
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.value, writer);
    ProtoWriter.AppendExtensionData(obj, writer);
  }

  /// <summary>
  /// A Fury message with no fields still comes back as a new object whose userId and value keep
  /// their initial values.
  /// </summary>
  private static FWProtoPackage.PetEvent.Fury Read(FWProtoPackage.PetEvent.Fury obj, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (obj == null) { obj = new FWProtoPackage.PetEvent.Fury(); ProtoReader.NoteObject(obj, reader); }
      switch (field) {
        case 1: obj.userId = reader.ReadInt32(); break;
        case 2: obj.value = reader.ReadInt32(); break;
        default: reader.AppendExtensionData(obj); break;
      }
    }
    if (obj == null) { obj = new FWProtoPackage.PetEvent.Fury(); ProtoReader.NoteObject(obj, reader); }
    return obj;
  }

  /// <summary>
  /// targetTowerId is always written, while changeCount is left out when it is 0.
  /// </summary>
  private static void Write(FWProtoPackage.PetEvent.SkillItem obj, ProtoWriter writer) {
    if (obj.GetType() != typeof(FWProtoPackage.PetEvent.SkillItem)) { TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.PetEvent.SkillItem), obj.GetType()); }
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.targetTowerId, writer);
    int changeCount = obj.changeCount;
    if (changeCount != 0) {
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      ProtoWriter.WriteInt32(changeCount, writer);
    }
    ProtoWriter.AppendExtensionData(obj, writer);
  }

  /// <summary>
  /// A missing field 2 leaves changeCount at its initial value, which matches the writer leaving
  /// out 0.
  /// </summary>
  private static FWProtoPackage.PetEvent.SkillItem Read(FWProtoPackage.PetEvent.SkillItem obj, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (obj == null) { obj = new FWProtoPackage.PetEvent.SkillItem(); ProtoReader.NoteObject(obj, reader); }
      switch (field) {
        case 1: obj.targetTowerId = reader.ReadInt32(); break;
        case 2: obj.changeCount = reader.ReadInt32(); break;
        default: reader.AppendExtensionData(obj); break;
      }
    }
    if (obj == null) { obj = new FWProtoPackage.PetEvent.SkillItem(); ProtoReader.NoteObject(obj, reader); }
    return obj;
  }

  /// <summary>
  /// Written inside field 7 of a PetEvent; the owner id and skillId are always emitted, followed by
  /// one field 3 entry per SkillItem.
  /// </summary>
  private static void Write(FWProtoPackage.PetEvent.SkillResult obj, ProtoWriter writer) {
    if (obj.GetType() != typeof(FWProtoPackage.PetEvent.SkillResult)) { TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.PetEvent.SkillResult), obj.GetType()); }
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.skillOwnerUserId, writer);
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
    ProtoWriter.WriteInt32(obj.skillId, writer);
    List<FWProtoPackage.PetEvent.SkillItem> listSkillItem = obj.listSkillItem;
    if (listSkillItem != null) {
      foreach (FWProtoPackage.PetEvent.SkillItem skillItem in listSkillItem) {
        ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(skillItem, writer);
        Write(skillItem, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
    }
    ProtoWriter.AppendExtensionData(obj, writer);
  }

  /// <summary>
  /// Fields 1 and 2 are plain int32 varints, and field 3 collects SkillItem entries through the
  /// nested SkillItem reader.
  /// </summary>
  private static FWProtoPackage.PetEvent.SkillResult Read(FWProtoPackage.PetEvent.SkillResult obj, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (obj == null) { obj = new FWProtoPackage.PetEvent.SkillResult(); ProtoReader.NoteObject(obj, reader); }
      switch (field) {
        case 1: obj.skillOwnerUserId = reader.ReadInt32(); break;
        case 2: obj.skillId = reader.ReadInt32(); break;
        case 3: {
          List<FWProtoPackage.PetEvent.SkillItem> list = obj.listSkillItem;
          if (list == null) { list = new List<FWProtoPackage.PetEvent.SkillItem>(); }
          int fieldNumber = reader.FieldNumber;
          // Consecutive field 3 entries are read in a single visit, one SkillItem per pass, each
          // bounded by its own sub-item token.
          do {
            SubItemToken token = ProtoReader.StartSubItem(reader);
            FWProtoPackage.PetEvent.SkillItem item = Read((FWProtoPackage.PetEvent.SkillItem)null, reader);
            ProtoReader.EndSubItem(token, reader);
            list.Add(item);
          } while (reader.TryReadFieldHeader(fieldNumber));
          break;
        }
        default: reader.AppendExtensionData(obj); break;
      }
    }
    if (obj == null) { obj = new FWProtoPackage.PetEvent.SkillResult(); ProtoReader.NoteObject(obj, reader); }
    return obj;
  }
}
