public sealed partial class SockSerializer : ProtoBuf.Meta.TypeModel
{
  /// <summary>
  /// Serializes a TowerEvent as protobuf fields 1 to 16 in ascending order. Fields 1, 2, 3 and 12
  /// are always written. The other scalar and enum fields are skipped when they equal their omit
  /// value. The two lists are written as repeated nested messages. Unknown fields kept from an
  /// earlier read are appended last.
  /// </summary>
  private static void Write(FWProtoPackage.TowerEvent obj, ProtoBuf.ProtoWriter dest) 
  {
    // Only the exact TowerEvent type is accepted. A derived instance throws before any byte is
    // written, because this method would silently drop fields the subclass adds.
    if(obj.GetType()!= typeof(FWProtoPackage.TowerEvent)) {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.TowerEvent), obj.GetType());
    }
    
    // Fields 1 to 3 have no default check, so they appear on the wire even when zero. As a
    // standard protobuf varint, a negative int32 such as -1 takes ten bytes.
    int userId = obj.userId;
    // The field key is (field number << 3) | wire type. For field 1 with Variant (0) that is 8,
    // which fits in one byte.
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32(userId, dest);
    
    int towerId = obj.towerId;
    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32(towerId, dest);
    
    uint eventType = obj.eventType;
    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteUInt32(eventType, dest);
    
    
    // From here on, int fields are written only when non-zero. A reader that finds no field 4
    // leaves occurrenceTime at whatever value its object already holds.
    int occurrenceTime = obj.occurrenceTime;
    if(occurrenceTime != default(int))
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
      ProtoBuf.ProtoWriter.WriteInt32(occurrenceTime, dest);
    }
    
    FWProtoPackage.TowerType towerType = obj.towerType;
    // The whole field 5 is skipped when towerType is 0. Inside the branch, each known member is
    // written as its numeric value. A cast value outside 0 to 3, such as 7, reaches
    // ThrowEnumException.
    if(towerType != default(FWProtoPackage.TowerType))
{
    ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
      switch(towerType) {
      case (FWProtoPackage.TowerType)0:
        ProtoBuf.ProtoWriter.WriteInt32(0, dest);
        break;
      case (FWProtoPackage.TowerType)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.TowerType)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.TowerType)3:
        ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, towerType);
        break;
    }
}
    
    FWProtoPackage.TowerLevel towerLevel = obj.towerLevel;
    // For TowerLevel the omit value is 1, not 0. A level of 1 produces no field 6, so only 2, 3 or
    // 4 can appear here. A value of 0 or 5 enters the branch and throws.
    if(towerLevel != (FWProtoPackage.TowerLevel)1)
{
    ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
      switch(towerLevel) {
      case (FWProtoPackage.TowerLevel)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.TowerLevel)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.TowerLevel)3:
        ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        break;
      case (FWProtoPackage.TowerLevel)4:
        ProtoBuf.ProtoWriter.WriteInt32(4, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, towerLevel);
        break;
    }
}
    
    FWProtoPackage.FactionColor towerFaction = obj.towerFaction;
    // FactionColor accepts 0 to 4. The field is omitted at 0, so a value of 5 or more is the only
    // thing that can throw here.
    if(towerFaction != default(FWProtoPackage.FactionColor))
{
    ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest);
      switch(towerFaction) {
      case (FWProtoPackage.FactionColor)0:
        ProtoBuf.ProtoWriter.WriteInt32(0, dest);
        break;
      case (FWProtoPackage.FactionColor)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.FactionColor)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.FactionColor)3:
        ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        break;
      case (FWProtoPackage.FactionColor)4:
        ProtoBuf.ProtoWriter.WriteInt32(4, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, towerFaction);
        break;
    }
}
    
    int soldierCount = obj.soldierCount;
    if(soldierCount != default(int))
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, dest);
      ProtoBuf.ProtoWriter.WriteInt32(soldierCount, dest);
    }
    
    int changeCount = obj.changeCount;
    if(changeCount != default(int))
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, dest);
      ProtoBuf.ProtoWriter.WriteInt32(changeCount, dest);
    }
    
    // Each list element gets its own header with wire type String (length-delimited), for a key of
    // (10 << 3) | 2 = 82. A null list and an empty list both write nothing for field 10.
    var basicArmys = obj.basicArmys;
    if(basicArmys != null)
    {
      foreach (var basicArmy in basicArmys)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, dest);
        // StartSubItem opens a length-prefixed region, and the token it returns must be handed to
        // the matching EndSubItem. The element itself is written by the Write overload for its own
        // type.
        var token = ProtoBuf.ProtoWriter.StartSubItem(basicArmy, dest);
        Write(basicArmy, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
    }
    
    // Field 11 is laid out the same way as field 10, with key (11 << 3) | 2 = 90 per element. The
    // elements are encoded by their own Write overload.
    var dispatchInfos = obj.dispatchInfos;
    if(dispatchInfos != null)
    {
      foreach (var dispatchInfo in dispatchInfos)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, dest);
        var token = ProtoBuf.ProtoWriter.StartSubItem(dispatchInfo, dest);
        Write(dispatchInfo, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
    }
    
    // gameSessionID is always written, even when zero. It uses the int64 varint form, so values
    // above the int32 range are kept whole.
    long gameSessionID = obj.gameSessionID;
    ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt64(gameSessionID, dest);
    
    int animationState = obj.animationState;
    if(animationState != default(int))
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, dest);
      ProtoBuf.ProtoWriter.WriteInt32(animationState, dest);
    }
    
    int forecastTimeGap = obj.forecastTimeGap;
    if(forecastTimeGap != default(int))
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, dest);
      ProtoBuf.ProtoWriter.WriteInt32(forecastTimeGap, dest);
    }
    
    FWProtoPackage.TowerType toTowerType = obj.toTowerType;
    if(toTowerType != default(FWProtoPackage.TowerType))
{
    // Field 15 mirrors field 5, with the same omit value of 0 and the same accepted range of 0 to
    // 3. Its key is (15 << 3) | 0 = 120, still a single byte.
    ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, dest);
      switch(toTowerType) {
      case (FWProtoPackage.TowerType)0:
        ProtoBuf.ProtoWriter.WriteInt32(0, dest);
        break;
      case (FWProtoPackage.TowerType)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.TowerType)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.TowerType)3:
        ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, toTowerType);
        break;
    }
}
    
    FWProtoPackage.TowerLevel toTowerLevel = obj.toTowerLevel;
    if(toTowerLevel != (FWProtoPackage.TowerLevel)1)
{
    // Field 16 mirrors field 6, with 1 as its omit value. Its key is (16 << 3) | 0 = 128, which
    // needs two varint bytes, 0x80 0x01.
    ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, dest);
      switch(toTowerLevel) {
      case (FWProtoPackage.TowerLevel)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.TowerLevel)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.TowerLevel)3:
        ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        break;
      case (FWProtoPackage.TowerLevel)4:
        ProtoBuf.ProtoWriter.WriteInt32(4, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, toTowerLevel);
        break;
    }
}
    // This re-emits any unrecognized fields that a Read stored on the object, so unknown data
    // survives a read-then-write round trip.
    ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
  }
  /// <summary>
  /// Deserializes a TowerData by merging into obj when the caller passes one. Fields are read in
  /// whatever order they arrive, and a repeated field number overwrites the earlier value.
  /// </summary>
  private static FWProtoPackage.TowerData Read(FWProtoPackage.TowerData obj, ProtoBuf.ProtoReader source) 
  {
    int fieldNumber;
    // The loop runs until ReadFieldHeader returns 0 or less, which marks the end of the message or
    // of the current sub-item.
    while((fieldNumber = source.ReadFieldHeader()) > 0) 
    {
      switch(fieldNumber) {
      case 1:
        // The object is created lazily on the first field seen. NoteObject registers the new
        // instance with the reader before its fields are set.
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        obj.id = source.ReadInt32();
        break;
      case 2:
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
              FWProtoPackage.TowerType type;
      // The wire value is mapped back through an explicit switch, so only 0 to 3 become a
      // TowerType.
      int typeValue = source.ReadInt32();
      switch(typeValue) {
      case 0:
        type = (FWProtoPackage.TowerType)0;
        break;
      case 1:
        type = (FWProtoPackage.TowerType)1;
        break;
      case 2:
        type = (FWProtoPackage.TowerType)2;
        break;
      case 3:
        type = (FWProtoPackage.TowerType)3;
        break;
      default:
      // Any other number throws. The return that follows gives this path a definite exit, so type
      // is assigned on every path that reaches the assignment below.
      source.ThrowEnumException(typeof(FWProtoPackage.TowerType), typeValue);
              return obj;
    }
  obj.type = type;
        break;
      case 3:
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
              FWProtoPackage.TowerLevel level;
      int levelValue = source.ReadInt32();
      // TowerLevel accepts 1 to 4. A wire value of 0 is rejected, just as the writers reject it.
      switch(levelValue) {
      case 1:
        level = (FWProtoPackage.TowerLevel)1;
        break;
      case 2:
        level = (FWProtoPackage.TowerLevel)2;
        break;
      case 3:
        level = (FWProtoPackage.TowerLevel)3;
        break;
      case 4:
        level = (FWProtoPackage.TowerLevel)4;
        break;
      default:
      source.ThrowEnumException(typeof(FWProtoPackage.TowerLevel), levelValue);
              return obj;
    }
  obj.level = level;
        break;
      case 4:
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
              FWProtoPackage.TowerState state;
      int stateValue = source.ReadInt32();
      // TowerState accepts only the exact values 1, 2, 4, 8, 16, 64, 128 and 256. A combined value
      // such as 3 (1 | 2), or 32, falls to the throw.
      switch(stateValue) {
      case 1:
        state = (FWProtoPackage.TowerState)1;
        break;
      case 2:
        state = (FWProtoPackage.TowerState)2;
        break;
      case 4:
        state = (FWProtoPackage.TowerState)4;
        break;
      case 8:
        state = (FWProtoPackage.TowerState)8;
        break;
      case 16:
        state = (FWProtoPackage.TowerState)16;
        break;
      case 64:
        state = (FWProtoPackage.TowerState)64;
        break;
      case 128:
        state = (FWProtoPackage.TowerState)128;
        break;
      case 256:
        state = (FWProtoPackage.TowerState)256;
        break;
      default:
      source.ThrowEnumException(typeof(FWProtoPackage.TowerState), stateValue);
              return obj;
    }
  obj.state = state;
        break;
      case 5:
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
              FWProtoPackage.FactionColor faction;
      int factionValue = source.ReadInt32();
      switch(factionValue) {
      case 0:
        faction = (FWProtoPackage.FactionColor)0;
        break;
      case 1:
        faction = (FWProtoPackage.FactionColor)1;
        break;
      case 2:
        faction = (FWProtoPackage.FactionColor)2;
        break;
      case 3:
        faction = (FWProtoPackage.FactionColor)3;
        break;
      case 4:
        faction = (FWProtoPackage.FactionColor)4;
        break;
      default:
      source.ThrowEnumException(typeof(FWProtoPackage.FactionColor), factionValue);
              return obj;
    }
  obj.faction = faction;
        break;
      case 6:
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        obj.soldierCount = source.ReadInt32();
        break;
      case 7:
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        obj.initSoldierCount = source.ReadInt32();
        break;
      case 8:
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        // The existing position is passed in, so the nested reader merges into it instead of
        // replacing it. The sub-item bracket limits that reader to the length-prefixed bytes of
        // field 8.
        var oldPosition = obj.position;
var newposition = ProtoBuf.ProtoReader.StartSubItem(source);
        var position = Read(oldPosition, source);
        ProtoBuf.ProtoReader.EndSubItem(newposition, source);
        // obj.position is overwritten only when the nested read yields an object, so a null result
        // keeps the earlier value.
        if (position != null) obj.position = position;
        break;
      case 9:
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        obj.mode = source.ReadInt32();
        break;
      case 10:
        if(obj == null) 
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        obj.bHome = source.ReadBoolean();
        break;
      // Field numbers not listed above are stored as extension data. This lets Write(TowerData)
      // emit them again through AppendExtensionData.
      default:
        if(obj == null)
        {
          obj = new FWProtoPackage.TowerData();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        source.AppendExtensionData(obj);
        break;
      }
    }
    // An empty message still yields a new, noted TowerData, so this method never returns null.
    if(obj == null) 
    {
      obj = new FWProtoPackage.TowerData();
      ProtoBuf.ProtoReader.NoteObject(obj, source);
    }
    return obj;
  }
  /// <summary>
  /// Unlike the TowerEvent writer, this one writes every scalar and enum field even at its default.
  /// Only a null position is skipped.
  /// </summary>
  private static void Write(FWProtoPackage.TowerData obj, ProtoBuf.ProtoWriter dest) 
  {
    if(obj.GetType()!= typeof(FWProtoPackage.TowerData)) {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.TowerData), obj.GetType());
    }
    
    int id = obj.id;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32(id, dest);
    
    FWProtoPackage.TowerType type = obj.type;
    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
      // Field 2 is written even for type 0. A cast value outside 0 to 3 throws after the header
      // has already been written.
      switch(type) {
      case (FWProtoPackage.TowerType)0:
        ProtoBuf.ProtoWriter.WriteInt32(0, dest);
        break;
      case (FWProtoPackage.TowerType)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.TowerType)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.TowerType)3:
        ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, type);
        break;
    }
    
    FWProtoPackage.TowerLevel level = obj.level;
    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
      // Field 3 has no omit check, so a level of 0 or anything outside 1 to 4 throws here.
      switch(level) {
      case (FWProtoPackage.TowerLevel)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.TowerLevel)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.TowerLevel)3:
        ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        break;
      case (FWProtoPackage.TowerLevel)4:
        ProtoBuf.ProtoWriter.WriteInt32(4, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, level);
        break;
    }
    
    FWProtoPackage.TowerState state = obj.state;
    ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
      // The state must be exactly one of the eight single values the reader accepts. Any
      // combination of them throws.
      switch(state) {
      case (FWProtoPackage.TowerState)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.TowerState)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.TowerState)4:
        ProtoBuf.ProtoWriter.WriteInt32(4, dest);
        break;
      case (FWProtoPackage.TowerState)8:
        ProtoBuf.ProtoWriter.WriteInt32(8, dest);
        break;
      case (FWProtoPackage.TowerState)16:
        ProtoBuf.ProtoWriter.WriteInt32(16, dest);
        break;
      case (FWProtoPackage.TowerState)64:
        ProtoBuf.ProtoWriter.WriteInt32(64, dest);
        break;
      case (FWProtoPackage.TowerState)128:
        ProtoBuf.ProtoWriter.WriteInt32(128, dest);
        break;
      case (FWProtoPackage.TowerState)256:
        ProtoBuf.ProtoWriter.WriteInt32(256, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, state);
        break;
    }
    
    FWProtoPackage.FactionColor faction = obj.faction;
    ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
      switch(faction) {
      case (FWProtoPackage.FactionColor)0:
        ProtoBuf.ProtoWriter.WriteInt32(0, dest);
        break;
      case (FWProtoPackage.FactionColor)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.FactionColor)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.FactionColor)3:
        ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        break;
      case (FWProtoPackage.FactionColor)4:
        ProtoBuf.ProtoWriter.WriteInt32(4, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, faction);
        break;
    }
    
    int soldierCount = obj.soldierCount;
    ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32(soldierCount, dest);
    
    int initSoldierCount = obj.initSoldierCount;
    ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32(initSoldierCount, dest);
    
    // When position is null, field 8 is omitted. The reader then keeps whatever position the
    // target object already had.
    var position = obj.position;
    if(position != null)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, dest);
      var token = ProtoBuf.ProtoWriter.StartSubItem(position, dest);
      Write(position, dest);
      ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    
    int mode = obj.mode;
    ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32(mode, dest);
    
    bool bHome = obj.bHome;
    ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, dest);
    // The bool goes out as a varint of 0 or 1 and is written even when false.
    ProtoBuf.ProtoWriter.WriteBoolean(bHome, dest);
    ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
  }
  /// <summary>
  /// Reads one SoldierLevel as a bare varint at the current position, with no field-header loop, so
  /// the caller must already have consumed the header. Only 1 to 4 are accepted.
  /// </summary>
  private static FWProtoPackage.SoldierLevel Read(FWProtoPackage.SoldierLevel obj, ProtoBuf.ProtoReader source) 
  {
FWProtoPackage.SoldierLevel result;
      int value = source.ReadInt32();
      switch(value) {
      case 1:
        result = (FWProtoPackage.SoldierLevel)1;
        break;
      case 2:
        result = (FWProtoPackage.SoldierLevel)2;
        break;
      case 3:
        result = (FWProtoPackage.SoldierLevel)3;
        break;
      case 4:
        result = (FWProtoPackage.SoldierLevel)4;
        break;
      default:
      source.ThrowEnumException(typeof(FWProtoPackage.SoldierLevel), value);
      // The default(SoldierLevel) return gives the throwing branch a definite exit, so result is
      // assigned on every other path.
      return default(FWProtoPackage.SoldierLevel);
    }
  return result;
  }
  /// <summary>
  /// Writes a SoldierLevel wrapped as field 1 of a one-field message, with key 8. Values outside 1
  /// to 4 throw after the header is written.
  /// </summary>
  private static void Write(FWProtoPackage.SoldierLevel value, ProtoBuf.ProtoWriter dest) 
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
      switch(value) {
      case (FWProtoPackage.SoldierLevel)1:
        ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        break;
      case (FWProtoPackage.SoldierLevel)2:
        ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        break;
      case (FWProtoPackage.SoldierLevel)3:
        ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        break;
      case (FWProtoPackage.SoldierLevel)4:
        ProtoBuf.ProtoWriter.WriteInt32(4, dest);
        break;
      default:
      ProtoBuf.ProtoWriter.ThrowEnumException(dest, value);
        break;
    }
  }
  /// <summary>
  /// Reads a Soldier with the same lazy-create and merge pattern as TowerData. Field 1 is id, field
  /// 2 is bDisable, and other field numbers go to extension data.
  /// </summary>
  private static FWProtoPackage.Soldier Read(FWProtoPackage.Soldier obj, ProtoBuf.ProtoReader source) 
  {
    int fieldNumber;
    while((fieldNumber = source.ReadFieldHeader()) > 0) 
    {
      switch(fieldNumber) {
      case 1:
        if(obj == null) 
        {
          obj = new FWProtoPackage.Soldier();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        obj.id = source.ReadInt32();
        break;
      case 2:
        if(obj == null) 
        {
          obj = new FWProtoPackage.Soldier();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        obj.bDisable = source.ReadBoolean();
        break;
      default:
        if(obj == null)
        {
          obj = new FWProtoPackage.Soldier();
          ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        source.AppendExtensionData(obj);
        break;
      }
    }
    // With no fields at all, a fresh Soldier is still created and noted, so the result is never
    // null.
    if(obj == null) 
    {
      obj = new FWProtoPackage.Soldier();
      ProtoBuf.ProtoReader.NoteObject(obj, source);
    }
    return obj;
  }
  /// <summary>
  /// Writes a Soldier after the same exact-type check. id is always emitted, while bDisable is
  /// written only when true, so a reader sees false as an absent field 2.
  /// </summary>
  private static void Write(FWProtoPackage.Soldier obj, ProtoBuf.ProtoWriter dest) 
  {
    if(obj.GetType()!= typeof(FWProtoPackage.Soldier)) {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.Soldier), obj.GetType());
    }
    
    int id = obj.id;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32(id, dest);
    
    bool bDisable = obj.bDisable;
    if(bDisable != default(bool))
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
      ProtoBuf.ProtoWriter.WriteBoolean(bDisable, dest);
    }
    ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
  }
}
