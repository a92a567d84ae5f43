/*
 * Serializes and deserializes a set of login-related message types with protobuf-net, each through
 * a pair of static Write and Read overloads on this TypeModel subclass. Write emits each field
 * with its field number and wire type, and ends with any extension data. Read loops over incoming
 * field headers, dispatches on the field number, creates the target object the first time a field
 * arrives, and keeps unknown fields as extension data so a later Write emits them again. Enum
 * values go through explicit tables in both directions, and values outside a table throw. Nested
 * list items are written and read as length-delimited sub-items using the Write and Read overloads
 * for their own types.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class SockSerializer : TypeModel {
  /// <summary>
  /// Writes fields 1 to 4 even when they are zero, writes fields 5 and 6 only when they are
  /// non-zero, writes one field 7 entry per Buffs element, and then appends any preserved extension
  /// data.
  /// </summary>
  private static void Write(Login.NotifyUserInviteState @this, ProtoWriter writer) {
    // Uses an exact type comparison, so an instance of a derived class throws here instead of
    // being written with only the base fields.
    if ((object)@this.GetType() != (object)typeof(Login.NotifyUserInviteState)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(Login.NotifyUserInviteState), @this.GetType());}
    { // userID
      int value = @this.userID;
      // Fields 1 and 2 have no zero check. For example, a userID of 0 still produces a header
      // followed by a one-byte zero varint, unlike CreateTime below.
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
    } { // GameSessionID
      long value = @this.GameSessionID;
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      ProtoWriter.WriteInt64(value, writer);
    } { // Type
      Login.NotifyUserInviteState.NotifyType value = @this.Type;
      ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
      // Accepts only the values 1 to 4. The header for field 3 is already written at this point,
      // so a Type that was never set (numeric 0) or any other value reaches ThrowEnumException
      // partway through the message.
      switch(value)
      {case (Login.NotifyUserInviteState.NotifyType)1:
      ProtoWriter.WriteInt32((int)1, writer);
      break;
      case (Login.NotifyUserInviteState.NotifyType)2:
      ProtoWriter.WriteInt32((int)2, writer);
      break;
      case (Login.NotifyUserInviteState.NotifyType)3:
      ProtoWriter.WriteInt32((int)3, writer);
      break;
      case (Login.NotifyUserInviteState.NotifyType)4:
      ProtoWriter.WriteInt32((int)4, writer);
      break;
      default:
      ProtoWriter.ThrowEnumException(writer, value);
      break;}} { // CreateUserID
      int value = @this.CreateUserID;
      ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
    } { // CreateTime
      int value = @this.CreateTime;
      // A zero CreateTime writes nothing. When such a message is read back, the field keeps
      // whatever value the freshly created object starts with.
      if(value != 0) {
        ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
      }
    } { // JoinedUserID
      int value = @this.JoinedUserID;
      if(value != 0) {
        ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
      }
    } { // Buffs
      List<User.PropsItem> list = @this.Buffs;
      // A null list and an empty list both write nothing, so the wire form cannot tell the two
      // apart.
      if(list != null) {
        foreach(var item in list) {
          // Each element gets its own field 7 header with the length-delimited wire type.
          // StartSubItem and EndSubItem bracket the nested Write so the length prefix covers
          // exactly that item.
          ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
          var token = ProtoWriter.StartSubItem(item, writer);
          Write(item, writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }
    }
    // Re-emits fields that an earlier Read stored because it did not recognise their numbers,
    // after all known fields.
    ProtoWriter.AppendExtensionData(@this, writer);
  }
  /// <summary>
  /// Reads until ReadFieldHeader returns 0, which marks the end of the message or of the current
  /// sub-item. Fields may arrive in any order. A scalar field that appears twice keeps its last
  /// value.
  /// </summary>
  private static Login.NotifyUserInviteState Read(Login.NotifyUserInviteState @this, ProtoReader reader) {
    Login.NotifyUserInviteState.NotifyType type = default(Login.NotifyUserInviteState.NotifyType);
    int num;
    while ((num = reader.ReadFieldHeader()) > 0) switch(num) {
      case 1: {
        // The object is created lazily, and NoteObject registers it with the reader before any
        // field is assigned. Every case repeats this check because any field number may be the
        // first one to arrive.
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.NotifyUserInviteState(), reader);}
        @this.userID = reader.ReadInt32();
        break;
      }
      case 2: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.NotifyUserInviteState(), reader);}
        @this.GameSessionID = reader.ReadInt64();
        break;
      }
      case 3: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.NotifyUserInviteState(), reader);}
        int tmpEnum;
        // Uses the same 1 to 4 table as Write. For example, a wire value of 5 or 0 goes to
        // ThrowEnumException rather than being cast through.
        switch (tmpEnum = reader.ReadInt32()) {
        case (int)1:
        type = (Login.NotifyUserInviteState.NotifyType)1;
        break;
        case (int)2:
        type = (Login.NotifyUserInviteState.NotifyType)2;
        break;
        case (int)3:
        type = (Login.NotifyUserInviteState.NotifyType)3;
        break;
        case (int)4:
        type = (Login.NotifyUserInviteState.NotifyType)4;
        break;
        default:
        reader.ThrowEnumException(typeof(Login.NotifyUserInviteState.NotifyType), tmpEnum);
        break;}
        @this.Type = type;
        break;
      }
      case 4: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.NotifyUserInviteState(), reader);}
        @this.CreateUserID = reader.ReadInt32();
        break;
      }
      case 5: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.NotifyUserInviteState(), reader);}
        @this.CreateTime = reader.ReadInt32();
        break;
      }
      case 6: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.NotifyUserInviteState(), reader);}
        @this.JoinedUserID = reader.ReadInt32();
        break;
      }
      case 7: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.NotifyUserInviteState(), reader);}
        // New PropsItem entries are added to the list that Buffs already holds, if there is one,
        // so reading into a populated object extends that list instead of replacing it.
        List<User.PropsItem> list = @this.Buffs;
        if (list == null) {
          list = new List<User.PropsItem>();
        }
        // Keeps the current field number so the do-while loop reads consecutive field 7 entries in
        // one pass. TryReadFieldHeader consumes the next header only when it matches; any other
        // header is left for the outer loop.
        int fieldNumber = reader.FieldNumber;
        do {
          SubItemToken token = ProtoReader.StartSubItem(reader);
          // Passing null makes the PropsItem overload create a new item for each entry.
          User.PropsItem item = Read((User.PropsItem)null, reader);
          ProtoReader.EndSubItem(token, reader);
          list.Add(item);
        } while (reader.TryReadFieldHeader(fieldNumber));
        break;
      }
      default: {
        // An unknown field number is stored in the object's extension data instead of causing a
        // failure. This keeps the message compatible with senders that have extra fields.
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.NotifyUserInviteState(), reader);}
        reader.AppendExtensionData(@this);
        break;
      }
      }
    // A message with no fields at all still returns a new, registered object, never null.
    if (@this == null) {ProtoReader.NoteObject(@this = new Login.NotifyUserInviteState(), reader);}
    return @this;
  }
  /// <summary>
  /// Writes a bare NotifyType as field 1, using the same 1 to 4 table as the field inside the
  /// message.
  /// </summary>
  private static void Write(Login.NotifyUserInviteState.NotifyType @this, ProtoWriter writer) {
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    switch(@this)
    {case (Login.NotifyUserInviteState.NotifyType)1:
    ProtoWriter.WriteInt32((int)1, writer);
    break;
    case (Login.NotifyUserInviteState.NotifyType)2:
    ProtoWriter.WriteInt32((int)2, writer);
    break;
    case (Login.NotifyUserInviteState.NotifyType)3:
    ProtoWriter.WriteInt32((int)3, writer);
    break;
    case (Login.NotifyUserInviteState.NotifyType)4:
    ProtoWriter.WriteInt32((int)4, writer);
    break;
    default:
    ProtoWriter.ThrowEnumException(writer, @this);
    break;}
  }
  /// <summary>
  /// The passed-in value is ignored. The result comes only from the varint just read, mapped
  /// through the 1 to 4 table.
  /// </summary>
  private static Login.NotifyUserInviteState.NotifyType Read(Login.NotifyUserInviteState.NotifyType @this, ProtoReader reader) {
    Login.NotifyUserInviteState.NotifyType result = default(Login.NotifyUserInviteState.NotifyType);
    int tmpEnum;
    switch (tmpEnum = reader.ReadInt32()) {
    case (int)1:
    result = (Login.NotifyUserInviteState.NotifyType)1;
    break;
    case (int)2:
    result = (Login.NotifyUserInviteState.NotifyType)2;
    break;
    case (int)3:
    result = (Login.NotifyUserInviteState.NotifyType)3;
    break;
    case (int)4:
    result = (Login.NotifyUserInviteState.NotifyType)4;
    break;
    default:
    reader.ThrowEnumException(typeof(Login.NotifyUserInviteState.NotifyType), tmpEnum);
    break;}
    return result;
  }
  /// <summary>
  /// UserID and Type are always written. TargetUserID is written only when it is non-zero.
  /// </summary>
  private static void Write(Login.ReplyCancelCreateGame @this, ProtoWriter writer) {
    if ((object)@this.GetType() != (object)typeof(Login.ReplyCancelCreateGame)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(Login.ReplyCancelCreateGame), @this.GetType());}
    { // UserID
      int value = @this.UserID;
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
    } { // Type
      Login.ReplyCancelCreateGame.CancelType value = @this.Type;
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      // CancelType accepts only 1 and 2, so a numeric 0 or 3 throws after the field 2 header has
      // been written.
      switch(value)
      {case (Login.ReplyCancelCreateGame.CancelType)1:
      ProtoWriter.WriteInt32((int)1, writer);
      break;
      case (Login.ReplyCancelCreateGame.CancelType)2:
      ProtoWriter.WriteInt32((int)2, writer);
      break;
      default:
      ProtoWriter.ThrowEnumException(writer, value);
      break;}} { // TargetUserID
      int value = @this.TargetUserID;
      if(value != 0) {
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
      }
    }
    ProtoWriter.AppendExtensionData(@this, writer);
  }
  /// <summary>
  /// Follows the same loop as the other Read methods: lazy creation on the first field, enum
  /// validation on field 2, and unknown numbers kept as extension data.
  /// </summary>
  private static Login.ReplyCancelCreateGame Read(Login.ReplyCancelCreateGame @this, ProtoReader reader) {
    Login.ReplyCancelCreateGame.CancelType cancelType = default(Login.ReplyCancelCreateGame.CancelType);
    int num;
    while ((num = reader.ReadFieldHeader()) > 0) switch(num) {
      case 1: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyCancelCreateGame(), reader);}
        @this.UserID = reader.ReadInt32();
        break;
      }
      case 2: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyCancelCreateGame(), reader);}
        int tmpEnum;
        // For example, a wire value of 2 becomes CancelType 2, while 3 reaches ThrowEnumException.
        switch (tmpEnum = reader.ReadInt32()) {
        case (int)1:
        cancelType = (Login.ReplyCancelCreateGame.CancelType)1;
        break;
        case (int)2:
        cancelType = (Login.ReplyCancelCreateGame.CancelType)2;
        break;
        default:
        reader.ThrowEnumException(typeof(Login.ReplyCancelCreateGame.CancelType), tmpEnum);
        break;}
        @this.Type = cancelType;
        break;
      }
      case 3: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyCancelCreateGame(), reader);}
        @this.TargetUserID = reader.ReadInt32();
        break;
      }
      default: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyCancelCreateGame(), reader);}
        reader.AppendExtensionData(@this);
        break;
      }
      }
    if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyCancelCreateGame(), reader);}
    return @this;
  }
  /// <summary>
  /// Writes a bare CancelType as field 1, accepting only 1 and 2.
  /// </summary>
  private static void Write(Login.ReplyCancelCreateGame.CancelType @this, ProtoWriter writer) {
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    switch(@this)
    {case (Login.ReplyCancelCreateGame.CancelType)1:
    ProtoWriter.WriteInt32((int)1, writer);
    break;
    case (Login.ReplyCancelCreateGame.CancelType)2:
    ProtoWriter.WriteInt32((int)2, writer);
    break;
    default:
    ProtoWriter.ThrowEnumException(writer, @this);
    break;}
  }
  /// <summary>
  /// Ignores the incoming value and decodes the varint through the 1 or 2 table.
  /// </summary>
  private static Login.ReplyCancelCreateGame.CancelType Read(Login.ReplyCancelCreateGame.CancelType @this, ProtoReader reader) {
    Login.ReplyCancelCreateGame.CancelType result = default(Login.ReplyCancelCreateGame.CancelType);
    int tmpEnum;
    switch (tmpEnum = reader.ReadInt32()) {
    case (int)1:
    result = (Login.ReplyCancelCreateGame.CancelType)1;
    break;
    case (int)2:
    result = (Login.ReplyCancelCreateGame.CancelType)2;
    break;
    default:
    reader.ThrowEnumException(typeof(Login.ReplyCancelCreateGame.CancelType), tmpEnum);
    break;}
    return result;
  }
  /// <summary>
  /// UserID and errorNo are always written. describeString is written only when it holds at least
  /// one character.
  /// </summary>
  private static void Write(Login.ReplyMessage @this, ProtoWriter writer) {
    if ((object)@this.GetType() != (object)typeof(Login.ReplyMessage)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(Login.ReplyMessage), @this.GetType());}
    { // UserID
      int value = @this.UserID;
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
    } { // errorNo
      int value = @this.errorNo;
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
    } { // describeString
      string value = @this.describeString;
      if(value != null) {
        // Both null and the empty string skip field 3. Read then leaves describeString at whatever
        // value a new object starts with.
        if(value != "") {
          ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
        ProtoWriter.WriteString(value, writer);
        }
      }
    }
    ProtoWriter.AppendExtensionData(@this, writer);
  }
  /// <summary>
  /// Each case assigns one field. Unknown field numbers are kept as extension data.
  /// </summary>
  private static Login.ReplyMessage Read(Login.ReplyMessage @this, ProtoReader reader) {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0) switch(num) {
      case 1: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyMessage(), reader);}
        @this.UserID = reader.ReadInt32();
        break;
      }
      case 2: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyMessage(), reader);}
        @this.errorNo = reader.ReadInt32();
        break;
      }
      case 3: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyMessage(), reader);}
        string describeString = reader.ReadString();
        // Assigns only a non-null string, so it never clears a value that is already set.
        if (describeString != null) @this.describeString = describeString;
        break;
      }
      default: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyMessage(), reader);}
        reader.AppendExtensionData(@this);
        break;
      }
      }
    if (@this == null) {ProtoReader.NoteObject(@this = new Login.ReplyMessage(), reader);}
    return @this;
  }
  /// <summary>
  /// DeviceID is skipped only when it is null. Unlike describeString, an empty string is still
  /// written as a zero-length field 1.
  /// </summary>
  private static void Write(Login.RequestUserInformation @this, ProtoWriter writer) {
    if ((object)@this.GetType() != (object)typeof(Login.RequestUserInformation)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(Login.RequestUserInformation), @this.GetType());}
    { // DeviceID
      string value = @this.DeviceID;
      if(value != null) {
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString(value, writer);
      }
    }
    ProtoWriter.AppendExtensionData(@this, writer);
  }
  /// <summary>
  /// Reads field 1 as a string. Every other field number goes to extension data.
  /// </summary>
  private static Login.RequestUserInformation Read(Login.RequestUserInformation @this, ProtoReader reader) {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0) switch(num) {
      case 1: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.RequestUserInformation(), reader);}
        string deviceID = reader.ReadString();
        // Leaves DeviceID unchanged unless a non-null string was read.
        if (deviceID != null) @this.DeviceID = deviceID;
        break;
      }
      default: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.RequestUserInformation(), reader);}
        reader.AppendExtensionData(@this);
        break;
      }
      }
    if (@this == null) {ProtoReader.NoteObject(@this = new Login.RequestUserInformation(), reader);}
    return @this;
  }
  /// <summary>
  /// Always writes UserID, even when it is 0, then any preserved extension data.
  /// </summary>
  private static void Write(Login.RespondUserInformation @this, ProtoWriter writer) {
    if ((object)@this.GetType() != (object)typeof(Login.RespondUserInformation)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(Login.RespondUserInformation), @this.GetType());}
    { // UserID
      int value = @this.UserID;
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
    }
    ProtoWriter.AppendExtensionData(@this, writer);
  }
  /// <summary>
  /// Has a single known field. Anything else is kept as extension data.
  /// </summary>
  private static Login.RespondUserInformation Read(Login.RespondUserInformation @this, ProtoReader reader) {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0) switch(num) {
      case 1: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.RespondUserInformation(), reader);}
        @this.UserID = reader.ReadInt32();
        break;
      }
      default: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.RespondUserInformation(), reader);}
        reader.AppendExtensionData(@this);
        break;
      }
      }
    if (@this == null) {ProtoReader.NoteObject(@this = new Login.RespondUserInformation(), reader);}
    return @this;
  }
  /// <summary>
  /// Writes fields 1 to 5, 7 and 8 unconditionally, one field 6 entry per Members element, and
  /// AILevel only when it is non-zero.
  /// </summary>
  private static void Write(Login.StartGame @this, ProtoWriter writer) {
    if ((object)@this.GetType() != (object)typeof(Login.StartGame)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(Login.StartGame), @this.GetType());}
    { // UserID
      int value = @this.UserID;
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
    } { // Side
      FWProtoPackage.FactionColor value = @this.Side;
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      // FactionColor accepts 0 to 4. Unlike NotifyType, its default numeric value 0 writes without
      // error.
      switch(value)
      {case (FWProtoPackage.FactionColor)0:
      ProtoWriter.WriteInt32((int)0, writer);
      break;
      case (FWProtoPackage.FactionColor)1:
      ProtoWriter.WriteInt32((int)1, writer);
      break;
      case (FWProtoPackage.FactionColor)2:
      ProtoWriter.WriteInt32((int)2, writer);
      break;
      case (FWProtoPackage.FactionColor)3:
      ProtoWriter.WriteInt32((int)3, writer);
      break;
      case (FWProtoPackage.FactionColor)4:
      ProtoWriter.WriteInt32((int)4, writer);
      break;
      default:
      ProtoWriter.ThrowEnumException(writer, value);
      break;}} { // GameSessionID
      long value = @this.GameSessionID;
      ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
      ProtoWriter.WriteInt64(value, writer);
    } { // MapID
      int value = @this.MapID;
      ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
    } { // StartTime
      long value = @this.StartTime;
      ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
      ProtoWriter.WriteInt64(value, writer);
    } { // Members
      List<User.UserInformation> list = @this.Members;
      if(list != null) {
        foreach(var item in list) {
          // Each member is written as its own length-delimited field 6 entry, encoded by the
          // UserInformation Write overload.
          ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
          var token = ProtoWriter.StartSubItem(item, writer);
          Write(item, writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }
    } { // Mode
      Login.GameMode value = @this.Mode;
      ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
      // GameMode accepts 0, 1, 2 and 4, with no 3. For example, a Mode of 3 writes the field 7
      // header and then throws.
      switch(value)
      {case (Login.GameMode)0:
      ProtoWriter.WriteInt32((int)0, writer);
      break;
      case (Login.GameMode)1:
      ProtoWriter.WriteInt32((int)1, writer);
      break;
      case (Login.GameMode)2:
      ProtoWriter.WriteInt32((int)2, writer);
      break;
      case (Login.GameMode)4:
      ProtoWriter.WriteInt32((int)4, writer);
      break;
      default:
      ProtoWriter.ThrowEnumException(writer, value);
      break;}} { // GameTeamMode
      Login.TeamMode value = @this.GameTeamMode;
      ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
      // TeamMode accepts only 1 to 3, so a Mode left at numeric 0 throws here.
      switch(value)
      {case (Login.TeamMode)1:
      ProtoWriter.WriteInt32((int)1, writer);
      break;
      case (Login.TeamMode)2:
      ProtoWriter.WriteInt32((int)2, writer);
      break;
      case (Login.TeamMode)3:
      ProtoWriter.WriteInt32((int)3, writer);
      break;
      default:
      ProtoWriter.ThrowEnumException(writer, value);
      break;}} { // AILevel
      int value = @this.AILevel;
      // A zero AILevel is omitted, so the reader then keeps the new object's starting value.
      if(value != 0) {
        ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
      ProtoWriter.WriteInt32(value, writer);
      }
    }
    ProtoWriter.AppendExtensionData(@this, writer);
  }
  /// <summary>
  /// Decodes fields 1 to 9 in any order. Each enum goes through its own table before it is
  /// assigned.
  /// </summary>
  private static Login.StartGame Read(Login.StartGame @this, ProtoReader reader) {
    // These locals hold the decoded enum values between the table lookup and the assignment to the
    // object.
    FWProtoPackage.FactionColor side = default(FWProtoPackage.FactionColor);
    Login.GameMode mode = default(Login.GameMode);
    Login.TeamMode teamMode = default(Login.TeamMode);
    int num;
    while ((num = reader.ReadFieldHeader()) > 0) switch(num) {
      case 1: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        @this.UserID = reader.ReadInt32();
        break;
      }
      case 2: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        int tmpEnum;
        switch (tmpEnum = reader.ReadInt32()) {
        case (int)0:
        side = (FWProtoPackage.FactionColor)0;
        break;
        case (int)1:
        side = (FWProtoPackage.FactionColor)1;
        break;
        case (int)2:
        side = (FWProtoPackage.FactionColor)2;
        break;
        case (int)3:
        side = (FWProtoPackage.FactionColor)3;
        break;
        case (int)4:
        side = (FWProtoPackage.FactionColor)4;
        break;
        default:
        reader.ThrowEnumException(typeof(FWProtoPackage.FactionColor), tmpEnum);
        break;}
        @this.Side = side;
        break;
      }
      case 3: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        @this.GameSessionID = reader.ReadInt64();
        break;
      }
      case 4: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        @this.MapID = reader.ReadInt32();
        break;
      }
      case 5: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        @this.StartTime = reader.ReadInt64();
        break;
      }
      case 6: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        // Members entries are added to the list that Members already holds, in the same way as
        // Buffs.
        List<User.UserInformation> list = @this.Members;
        if (list == null) {
          list = new List<User.UserInformation>();
        }
        // Consecutive field 6 entries are read in one inner loop. A different header goes back to
        // the outer switch.
        int fieldNumber = reader.FieldNumber;
        do {
          SubItemToken token = ProtoReader.StartSubItem(reader);
          User.UserInformation item = Read((User.UserInformation)null, reader);
          ProtoReader.EndSubItem(token, reader);
          list.Add(item);
        } while (reader.TryReadFieldHeader(fieldNumber));
        break;
      }
      case 7: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        int tmpEnum;
        // Uses the same 0, 1, 2, 4 table as Write. A wire value of 3 throws.
        switch (tmpEnum = reader.ReadInt32()) {
        case (int)0:
        mode = (Login.GameMode)0;
        break;
        case (int)1:
        mode = (Login.GameMode)1;
        break;
        case (int)2:
        mode = (Login.GameMode)2;
        break;
        case (int)4:
        mode = (Login.GameMode)4;
        break;
        default:
        reader.ThrowEnumException(typeof(Login.GameMode), tmpEnum);
        break;}
        @this.Mode = mode;
        break;
      }
      case 8: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        int tmpEnum;
        // Accepts only 1 to 3, matching the TeamMode table in Write.
        switch (tmpEnum = reader.ReadInt32()) {
        case (int)1:
        teamMode = (Login.TeamMode)1;
        break;
        case (int)2:
        teamMode = (Login.TeamMode)2;
        break;
        case (int)3:
        teamMode = (Login.TeamMode)3;
        break;
        default:
        reader.ThrowEnumException(typeof(Login.TeamMode), tmpEnum);
        break;}
        @this.GameTeamMode = teamMode;
        break;
      }
      case 9: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        @this.AILevel = reader.ReadInt32();
        break;
      }
      default: {
        if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
        reader.AppendExtensionData(@this);
        break;
      }
      }
    // An empty StartGame message still yields a new registered object, never null.
    if (@this == null) {ProtoReader.NoteObject(@this = new Login.StartGame(), reader);}
    return @this;
  }
  /// <summary>
  /// Writes a bare TeamMode as field 1, accepting only 1 to 3. Any other value, including 0, throws
  /// after the header has been written.
  /// </summary>
  private static void Write(Login.TeamMode @this, ProtoWriter writer) {
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    switch(@this)
    {case (Login.TeamMode)1:
    ProtoWriter.WriteInt32((int)1, writer);
    break;
    case (Login.TeamMode)2:
    ProtoWriter.WriteInt32((int)2, writer);
    break;
    case (Login.TeamMode)3:
    ProtoWriter.WriteInt32((int)3, writer);
    break;
    default:
    ProtoWriter.ThrowEnumException(writer, @this);
    break;}
  }
}
