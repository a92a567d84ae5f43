/*
 * Reads and writes the wire form of several tower-related message and enum types for a
 * protobuf-net TypeModel, using ProtoReader and ProtoWriter directly. Each message reader loops
 * over field headers and creates its object on the first field it meets, registering it with
 * NoteObject. It then stores each field by number, checks enum values against a fixed set of
 * allowed numbers, and keeps unknown fields as extension data. Writers first reject subclasses,
 * then emit fields in field-number order, leaving out zero-valued optional fields. Nested messages
 * are read and written as length-delimited sub-items bracketed by StartSubItem and EndSubItem
 * tokens, and a repeated field is read by looping while the same field number keeps appearing.
 */
using FWProtoPackage;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class SockSerializer: ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Decodes a TowerEvent from the reader's current message. Fields merge into obj when one is
	/// passed in; otherwise a new instance is made once the first field arrives. The result is
	/// never null.
	/// </summary>
	private static FWProtoPackage.TowerEvent Read(FWProtoPackage.TowerEvent obj, ProtoBuf.ProtoReader reader)
	{
		// These locals hold the most recently decoded enum value. towerType is shared by fields 5
		// and 15, and towerLevel by fields 6 and 16.
		FWProtoPackage.TowerType towerType = default(FWProtoPackage.TowerType);
		FWProtoPackage.TowerLevel towerLevel = default(FWProtoPackage.TowerLevel);
		FWProtoPackage.FactionColor towerFaction = default(FWProtoPackage.FactionColor);
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop.
		while (reader.ReadFieldHeader() > 0)
		{
			int value;
			switch (reader.FieldNumber)
			{
			case 1:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					// The new instance is registered with the reader straight after construction
					// and before any field is assigned. Every branch below repeats this
					// create-and-note step.
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.userId = reader.ReadInt32();
				break;
			case 2:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.towerId = reader.ReadInt32();
				break;
			case 3:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Field 3 is read as an unsigned varint, unlike the signed Int32 fields around it.
				obj.eventType = reader.ReadUInt32();
				break;
			case 4:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.occurrenceTime = reader.ReadInt32();
				break;
			case 5:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				value = reader.ReadInt32();
				// TowerType accepts only 0 to 3. For example, a wire value of 5 reaches
				// ThrowEnumException instead of being cast.
				switch (value)
				{
				case 0:
				case 1:
				case 2:
				case 3:
					towerType = (FWProtoPackage.TowerType)value;
					break;
				default:
					reader.ThrowEnumException(typeof(FWProtoPackage.TowerType), value);
					break;
				}
				obj.towerType = towerType;
				break;
			case 6:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				value = reader.ReadInt32();
				// TowerLevel accepts 1 to 4, so a wire value of 0 is rejected here even though it
				// is the enum's default.
				switch (value)
				{
				case 1:
				case 2:
				case 3:
				case 4:
					towerLevel = (FWProtoPackage.TowerLevel)value;
					break;
				default:
					reader.ThrowEnumException(typeof(FWProtoPackage.TowerLevel), value);
					break;
				}
				obj.towerLevel = towerLevel;
				break;
			case 7:
			{
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				value = reader.ReadInt32();
				// FactionColor accepts 0 to 4. The same check guards armyFaction in
				// DispatchTowerInfo.
				switch (value)
				{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
					towerFaction = (FWProtoPackage.FactionColor)value;
					break;
				default:
					reader.ThrowEnumException(typeof(FWProtoPackage.FactionColor), value);
					break;
				}
				obj.towerFaction = towerFaction;
				break;
			}
			case 8:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.soldierCount = reader.ReadInt32();
				break;
			case 9:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.changeCount = reader.ReadInt32();
				break;
			case 10:
			{
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Field 10 is repeated, so decoded elements are appended to the existing list
				// rather than replacing it.
				List<BasicArmy> basicArmys = obj.basicArmys;
				if (basicArmys == null)
				{
					basicArmys = new List<BasicArmy>();
				}
				// Capturing the field number lets the loop keep consuming entries only while the
				// next header repeats field 10. For example, three consecutive field-10 entries
				// are read in one pass, and a different field ends the loop.
				int fieldNumber = reader.FieldNumber;
				do
				{
					// Each element is length-delimited. The token confines the nested Read to that
					// element's bytes, and EndSubItem moves the reader past it.
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
					// Passing null makes the nested reader build a fresh BasicArmy for each
					// element.
					BasicArmy basicArmy = SockSerializer.Read((BasicArmy)null, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					basicArmys.Add(basicArmy);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				break;
			}
			case 11:
			{
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Field 11 follows the same repeated sub-item pattern as field 10, but its
				// elements are DispatchTowerInfo.
				List<FWProtoPackage.TowerEvent.DispatchTowerInfo> dispatchInfos = obj.dispatchInfos;
				if (dispatchInfos == null)
				{
					dispatchInfos = new List<FWProtoPackage.TowerEvent.DispatchTowerInfo>();
				}
				int fieldNumber2 = reader.FieldNumber;
				do
				{
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
					FWProtoPackage.TowerEvent.DispatchTowerInfo dispatchInfo = SockSerializer.Read((FWProtoPackage.TowerEvent.DispatchTowerInfo)null, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					dispatchInfos.Add(dispatchInfo);
				}
				while (reader.TryReadFieldHeader(fieldNumber2));
				break;
			}
			case 12:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// The session id is the only 64-bit field in this message.
				obj.gameSessionID = reader.ReadInt64();
				break;
			case 13:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.animationState = reader.ReadInt32();
				break;
			case 14:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.forecastTimeGap = reader.ReadInt32();
				break;
			case 15:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Field 15 uses the same TowerType range check as field 5 and stores its result in
				// toTowerType.
				value = reader.ReadInt32();
				switch (value)
				{
				case 0:
				case 1:
				case 2:
				case 3:
					towerType = (FWProtoPackage.TowerType)value;
					break;
				default:
					reader.ThrowEnumException(typeof(FWProtoPackage.TowerType), value);
					break;
				}
				obj.toTowerType = towerType;
				break;
			case 16:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Field 16 uses the same TowerLevel range check as field 6 and stores its result
				// in toTowerLevel.
				value = reader.ReadInt32();
				switch (value)
				{
				case 1:
				case 2:
				case 3:
				case 4:
					towerLevel = (FWProtoPackage.TowerLevel)value;
					break;
				default:
					reader.ThrowEnumException(typeof(FWProtoPackage.TowerLevel), value);
					break;
				}
				obj.toTowerLevel = towerLevel;
				break;
			default:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Field numbers not listed above are kept on the object as extension data instead
				// of being discarded.
				reader.AppendExtensionData(obj);
				break;
			}
		}
		// When the message has no fields at all, a default TowerEvent is returned rather than
		// null.
		if (obj == null)
		{
			obj = new FWProtoPackage.TowerEvent();
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Encodes one DispatchTowerInfo. Field 1 is always written; fields 2 to 6 appear only when
	/// they hold a non-zero or non-null value.
	/// </summary>
	private static void Write(FWProtoPackage.TowerEvent.DispatchTowerInfo obj, ProtoBuf.ProtoWriter writer)
	{
		// Only the exact type is accepted. A derived instance throws instead of being written with
		// fields this method does not know.
		if (obj.GetType() != typeof(FWProtoPackage.TowerEvent.DispatchTowerInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.TowerEvent.DispatchTowerInfo), obj.GetType());
		}
		// armyId is written even when it is 0, so a reader always sees field 1.
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(obj.armyId, writer);
		if (obj.fromTowerId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(obj.fromTowerId, writer);
		}
		// A faction of 0 is left off the wire. The reader then keeps its default, which is also 0.
		if (0 != obj.armyFaction)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			FWProtoPackage.FactionColor armyFaction = obj.armyFaction;
			// Out-of-range faction values throw here, so the writer and reader enforce the same 0
			// to 4 range.
			switch ((int)armyFaction)
			{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
				ProtoBuf.ProtoWriter.WriteInt32((int)armyFaction, writer);
				break;
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(writer, armyFaction);
				break;
			}
		}
		if (obj.targetTowerId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(obj.targetTowerId, writer);
		}
		if (obj.dispatchSoldierCount != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(obj.dispatchSoldierCount, writer);
		}
		// The Row is written as a length-prefixed sub-item. The token lets EndSubItem record the
		// length once the nested Write has finished.
		if (obj.row != null)
		{
			FWProtoPackage.Row row = obj.row;
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(row, writer);
			SockSerializer.Write(row, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		// Extension data stored during an earlier Read is written back after the known fields.
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}
	/// <summary>
	/// Decodes a DispatchTowerInfo with the same lazy-create, merge-into-obj and extension-data
	/// behaviour as the TowerEvent reader.
	/// </summary>
	private static FWProtoPackage.TowerEvent.DispatchTowerInfo Read(FWProtoPackage.TowerEvent.DispatchTowerInfo obj, ProtoBuf.ProtoReader reader)
	{
		FWProtoPackage.FactionColor armyFaction = default(FWProtoPackage.FactionColor);
		while (reader.ReadFieldHeader() > 0)
		{
			switch (reader.FieldNumber)
			{
			case 1:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.armyId = reader.ReadInt32();
				break;
			case 2:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.fromTowerId = reader.ReadInt32();
				break;
			case 3:
			{
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				int value = reader.ReadInt32();
				switch (value)
				{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
					armyFaction = (FWProtoPackage.FactionColor)value;
					break;
				default:
					reader.ThrowEnumException(typeof(FWProtoPackage.FactionColor), value);
					break;
				}
				obj.armyFaction = armyFaction;
				break;
			}
			case 4:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.targetTowerId = reader.ReadInt32();
				break;
			case 5:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.dispatchSoldierCount = reader.ReadInt32();
				break;
			case 6:
			{
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// The current row is passed to the nested reader, so a repeated field 6 merges
				// into the existing Row instead of starting over.
				FWProtoPackage.TowerEvent.DispatchTowerInfo towerInfo = obj;
				FWProtoPackage.Row row = obj.row;
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				FWProtoPackage.Row readRow = SockSerializer.Read(row, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				// The row is only replaced when the nested read produced one, so a null result
				// leaves the earlier value in place.
				if (readRow != null)
				{
					towerInfo.row = readRow;
				}
				break;
			}
			default:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.AppendExtensionData(obj);
				break;
			}
		}
		// An empty sub-item still yields a default DispatchTowerInfo rather than null.
		if (obj == null)
		{
			obj = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a TowerEventType on its own as field 1. The allowed values are 1 to 5 and 65536.
	/// </summary>
	private static void Write(FWProtoPackage.TowerEventType obj, ProtoBuf.ProtoWriter writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		switch ((int)obj)
		{
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 65536:
			ProtoBuf.ProtoWriter.WriteInt32((int)obj, writer);
			break;
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, obj);
			break;
		}
	}
	/// <summary>
	/// Reads a single varint with no header loop, so the reader must already be positioned at the
	/// value. Because 0 is not allowed, the default result is returned only if ThrowEnumException
	/// does not throw.
	/// </summary>
	private static FWProtoPackage.TowerEventType Read(FWProtoPackage.TowerEventType obj, ProtoBuf.ProtoReader reader)
	{
		FWProtoPackage.TowerEventType result = default(FWProtoPackage.TowerEventType);
		int value = reader.ReadInt32();
		switch (value)
		{
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 65536:
			result = (FWProtoPackage.TowerEventType)value;
			break;
		default:
			reader.ThrowEnumException(typeof(FWProtoPackage.TowerEventType), value);
			break;
		}
		return result;
	}
	/// <summary>
	/// Writes a bare TowerLevel as field 1, accepting only 1 to 4.
	/// </summary>
	private static void Write(FWProtoPackage.TowerLevel obj, ProtoBuf.ProtoWriter writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		switch ((int)obj)
		{
		case 1:
		case 2:
		case 3:
		case 4:
			ProtoBuf.ProtoWriter.WriteInt32((int)obj, writer);
			break;
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, obj);
			break;
		}
	}
	/// <summary>
	/// Reads a bare TowerLevel varint, accepting only 1 to 4 like the message readers do.
	/// </summary>
	private static FWProtoPackage.TowerLevel Read(FWProtoPackage.TowerLevel obj, ProtoBuf.ProtoReader reader)
	{
		FWProtoPackage.TowerLevel result = default(FWProtoPackage.TowerLevel);
		int value = reader.ReadInt32();
		switch (value)
		{
		case 1:
		case 2:
		case 3:
		case 4:
			result = (FWProtoPackage.TowerLevel)value;
			break;
		default:
			reader.ThrowEnumException(typeof(FWProtoPackage.TowerLevel), value);
			break;
		}
		return result;
	}

	/// <summary>
	/// Encodes a TowerRegulation. Fields 1 to 5 are always written, while the two speed floats are
	/// written only when non-zero.
	/// </summary>
	private static void Write(FWProtoPackage.TowerRegulation obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(FWProtoPackage.TowerRegulation))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FWProtoPackage.TowerRegulation), obj.GetType());
		}
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		FWProtoPackage.TowerType type = obj.type;
		// The type must be 0 to 3; any other value throws before anything is written for this
		// field.
		switch ((int)type)
		{
		case 0:
		case 1:
		case 2:
		case 3:
			ProtoBuf.ProtoWriter.WriteInt32((int)type, writer);
			break;
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, type);
			break;
		}
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
		FWProtoPackage.TowerLevel level = obj.level;
		switch ((int)level)
		{
		case 1:
		case 2:
		case 3:
		case 4:
			ProtoBuf.ProtoWriter.WriteInt32((int)level, writer);
			break;
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, level);
			break;
		}
		ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(obj.constructUpLevelNeedSoldierCount, writer);
		// Floats use the Fixed32 wire type with a 4-byte little-endian body, not a varint.
		ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Fixed32, writer);
		ProtoBuf.ProtoWriter.WriteSingle(obj.constructNeedTime, writer);
		ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(obj.maxSoldierCount, writer);
		// Since -0f == 0f in C#, a negative zero is also left off the wire, and the reader's
		// default 0 takes its place.
		if (obj.speedAttack != 0f)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(obj.speedAttack, writer);
		}
		if (obj.speedIncrease != 0f)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(obj.speedIncrease, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Decodes a TowerRegulation. Fields 1 and 2 run the same enum range checks as the writer, and
	/// the other fields are stored as read.
	/// </summary>
	private static FWProtoPackage.TowerRegulation Read(FWProtoPackage.TowerRegulation obj, ProtoBuf.ProtoReader reader)
	{
		FWProtoPackage.TowerType type = default(FWProtoPackage.TowerType);
		FWProtoPackage.TowerLevel level = default(FWProtoPackage.TowerLevel);
		while (reader.ReadFieldHeader() > 0)
		{
			int value;
			switch (reader.FieldNumber)
			{
			case 1:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerRegulation();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				value = reader.ReadInt32();
				switch (value)
				{
				case 0:
				case 1:
				case 2:
				case 3:
					type = (FWProtoPackage.TowerType)value;
					break;
				default:
					reader.ThrowEnumException(typeof(FWProtoPackage.TowerType), value);
					break;
				}
				obj.type = type;
				break;
			case 2:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerRegulation();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				value = reader.ReadInt32();
				switch (value)
				{
				case 1:
				case 2:
				case 3:
				case 4:
					level = (FWProtoPackage.TowerLevel)value;
					break;
				default:
					reader.ThrowEnumException(typeof(FWProtoPackage.TowerLevel), value);
					break;
				}
				obj.level = level;
				break;
			case 3:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerRegulation();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.constructUpLevelNeedSoldierCount = reader.ReadInt32();
				break;
			case 4:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerRegulation();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Fields 4, 6 and 7 are read with ReadSingle to match the Fixed32 floats the
				// writer emits.
				obj.constructNeedTime = reader.ReadSingle();
				break;
			case 5:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerRegulation();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.maxSoldierCount = reader.ReadInt32();
				break;
			case 6:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerRegulation();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.speedAttack = reader.ReadSingle();
				break;
			case 7:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerRegulation();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.speedIncrease = reader.ReadSingle();
				break;
			default:
				if (obj == null)
				{
					obj = new FWProtoPackage.TowerRegulation();
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.AppendExtensionData(obj);
				break;
			}
		}
		// An empty message produces a default TowerRegulation instead of null.
		if (obj == null)
		{
			obj = new FWProtoPackage.TowerRegulation();
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
	/// <summary>
	/// Writes a bare TowerState as field 1. Only the single values 1, 2, 4, 8, 16, 64, 128 and 256
	/// pass. 32 is absent, and combined values such as 3 (1|2) throw.
	/// </summary>
	private static void Write(FWProtoPackage.TowerState obj, ProtoBuf.ProtoWriter writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		switch ((int)obj)
		{
		case 1:
		case 2:
		case 4:
		case 8:
		case 16:
		case 64:
		case 128:
		case 256:
			ProtoBuf.ProtoWriter.WriteInt32((int)obj, writer);
			break;
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, obj);
			break;
		}
	}
}
