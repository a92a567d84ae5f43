/*
 * Serializes and deserializes playback records, their commands and per-user results, rows of
 * soldiers, rune events and two bare enums in the protobuf wire format through protobuf-net's
 * ProtoWriter and ProtoReader. Each Write checks that the object is exactly its declared type,
 * writes its fields in ascending field-number order, and writes nested messages as length-prefixed
 * sub-items that call back into the matching Write overload. Each Read loops over field headers
 * until the reader reports the end, creates the object on the first field it sees, and registers
 * it with NoteObject. Fields Read does not recognise are kept as extension data, and the next
 * Write emits them again. Enums map member names to fixed wire codes, and a value outside the
 * mapping throws whether it is being read or written.
 */
using FWProtoPackage;
using Login;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public sealed partial class SockSerializer : TypeModel
{
	private static void Write(PETEventType obj, ProtoWriter dest)
	{
		// A bare enum is written as field 1 holding its wire code: UpdateFury is 1, RequestReleaseSkill is 2
		// and ReleaseSkill is 3. Any other value throws, so nothing unknown reaches the wire.
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
		switch (obj)
		{
		case PETEventType.UpdateFury:
			ProtoWriter.WriteInt32(1, dest);
			break;
		case PETEventType.RequestReleaseSkill:
			ProtoWriter.WriteInt32(2, dest);
			break;
		case PETEventType.ReleaseSkill:
			ProtoWriter.WriteInt32(3, dest);
			break;
		default:
			ProtoWriter.ThrowEnumException(dest, obj);
			break;
		}
	}

	/// <summary>
	/// Reads a bare varint with no field header of its own, so source must already be positioned on
	/// the value. Codes 1 to 3 overwrite obj, and any other code goes to ThrowEnumException.
	/// </summary>
	private static PETEventType Read(PETEventType obj, ProtoReader source)
	{
		int enumValue = source.ReadInt32();
		switch (enumValue)
		{
		case 1:
			obj = PETEventType.UpdateFury;
			break;
		case 2:
			obj = PETEventType.RequestReleaseSkill;
			break;
		case 3:
			obj = PETEventType.ReleaseSkill;
			break;
		default:
			source.ThrowEnumException(typeof(PETEventType), enumValue);
			break;
		}
		return obj;
	}

	private static void Write(PlayBackFile obj, ProtoWriter dest)
	{
		// Only PlayBackFile's own fields are written, so an instance of a derived type is rejected
		// before any byte reaches dest.
		if (obj.GetType() != typeof(PlayBackFile))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PlayBackFile), obj.GetType());
		}
		// RoomID is written even when it is zero, unlike the optional RuneEvent fields, so field 1
		// is always present.
		long rawValue = obj.RoomID;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
		ProtoWriter.WriteInt64(rawValue, dest);
		TeamMode teamType = obj.TeamType;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
		// TeamMode wire codes start at 1: TM1VN is 1, TM2V2 is 2, TM1V1 is 3. Read rejects 0.
		switch (teamType)
		{
		case TeamMode.TM1VN:
			ProtoWriter.WriteInt32(1, dest);
			break;
		case TeamMode.TM2V2:
			ProtoWriter.WriteInt32(2, dest);
			break;
		case TeamMode.TM1V1:
			ProtoWriter.WriteInt32(3, dest);
			break;
		default:
			ProtoWriter.ThrowEnumException(dest, teamType);
			break;
		}
		GameMode gameType = obj.GameType;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
		// GameMode codes are not contiguous: Random is 0, Normal 1, Seize 2 and Score 4. Code 3 is
		// never written, and Read rejects it.
		switch (gameType)
		{
		case GameMode.Random:
			ProtoWriter.WriteInt32(0, dest);
			break;
		case GameMode.Normal:
			ProtoWriter.WriteInt32(1, dest);
			break;
		case GameMode.Seize:
			ProtoWriter.WriteInt32(2, dest);
			break;
		case GameMode.Score:
			ProtoWriter.WriteInt32(4, dest);
			break;
		default:
			ProtoWriter.ThrowEnumException(dest, gameType);
			break;
		}
		// StartTime, FinishTime and MapID are always written as plain varints, with no
		// zero-skipping.
		int rawValue2 = obj.StartTime;
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
		ProtoWriter.WriteInt32(rawValue2, dest);
		int rawValue3 = obj.FinishTime;
		ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
		ProtoWriter.WriteInt32(rawValue3, dest);
		int rawValue4 = obj.MapID;
		ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
		ProtoWriter.WriteInt32(rawValue4, dest);
		// A null list writes nothing, and so does an empty one. Otherwise each element gets its
		// own field-7 header, with no packing, so a list of two results produces two field-7
		// entries.
		List<PlayBackFile.Result> usersResult = obj.UsersResult;
		if (usersResult != null)
		{
			List<PlayBackFile.Result> list = usersResult;
			using (List<PlayBackFile.Result>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PlayBackFile.Result result = enumerator.Current;
					ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
					// StartSubItem and EndSubItem bracket the nested write so that the length
					// prefix covers exactly the Result's bytes.
					SubItemToken token = ProtoWriter.StartSubItem(result, dest);
					SockSerializer.Write(result, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		List<PlayBackFile.Command> commands = obj.Commands;
		if (commands != null)
		{
			List<PlayBackFile.Command> list2 = commands;
			foreach (PlayBackFile.Command current in list2)
			{
				ProtoWriter.WriteFieldHeader(8, WireType.String, dest);
				SubItemToken token2 = ProtoWriter.StartSubItem(current, dest);
				SockSerializer.Write(current, dest);
				ProtoWriter.EndSubItem(token2, dest);
			}
		}
		// Re-emits any unknown fields that Read stored on this object, so a read-then-write round
		// trip keeps them.
		ProtoWriter.AppendExtensionData(obj, dest);
	}

	/// <summary>
	/// obj may be an existing instance, and then fields are merged into it. If obj is null, an
	/// instance is created when the first field arrives.
	/// </summary>
	private static PlayBackFile Read(PlayBackFile obj, ProtoReader source)
	{
		// The enum locals live outside the loop and keep the last value read; TeamMode starts from
		// its default, and GameMode starts from Random, which is written as 0.
		TeamMode teamMode = default(TeamMode);
		GameMode gameMode = GameMode.Random;
		int num;
		// ReadFieldHeader returns 0 at the end of the message or sub-item, which ends the loop.
		// Each recognised case ends in continue, which skips the extension-data fallback below.
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (obj == null)
				{
					// Every case repeats this lazy creation so that whichever field comes first
					// creates the object. NoteObject registers the new instance with the reader as
					// soon as it exists.
					PlayBackFile created = new PlayBackFile();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.RoomID = source.ReadInt64();
				continue;
			case 2:
			{
				if (obj == null)
				{
					PlayBackFile created = new PlayBackFile();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				int enumValue = source.ReadInt32();
				switch (enumValue)
				{
				case 1:
					teamMode = TeamMode.TM1VN;
					break;
				case 2:
					teamMode = TeamMode.TM2V2;
					break;
				case 3:
					teamMode = TeamMode.TM1V1;
					break;
				default:
					source.ThrowEnumException(typeof(TeamMode), enumValue);
					break;
				}
				// The value is assigned inside the case, so if field 2 appears more than once, the
				// last value read wins.
				obj.TeamType = teamMode;
				continue;
			}
			case 3:
			{
				if (obj == null)
				{
					PlayBackFile created = new PlayBackFile();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				int enumValue = source.ReadInt32();
				switch (enumValue)
				{
				case 0:
					gameMode = GameMode.Random;
					break;
				case 1:
					gameMode = GameMode.Normal;
					break;
				case 2:
					gameMode = GameMode.Seize;
					break;
				case 4:
					gameMode = GameMode.Score;
					break;
				default:
					source.ThrowEnumException(typeof(GameMode), enumValue);
					break;
				}
				obj.GameType = gameMode;
				continue;
			}
			case 4:
				if (obj == null)
				{
					PlayBackFile created = new PlayBackFile();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.StartTime = source.ReadInt32();
				continue;
			case 5:
				if (obj == null)
				{
					PlayBackFile created = new PlayBackFile();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.FinishTime = source.ReadInt32();
				continue;
			case 6:
				if (obj == null)
				{
					PlayBackFile created = new PlayBackFile();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.MapID = source.ReadInt32();
				continue;
			case 7:
			{
				if (obj == null)
				{
					PlayBackFile created = new PlayBackFile();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				List<PlayBackFile.Result> usersResult = obj.UsersResult;
				if (usersResult == null)
				{
					usersResult = new List<PlayBackFile.Result>();
				}
				// The do-while reads a run of consecutive field-7 entries in one pass.
				// TryReadFieldHeader consumes the next header only if it matches fieldNumber and
				// otherwise leaves it for the outer loop. For example, headers 7, 7, 8 yield two
				// results, and then field 8 goes to the outer switch.
				int fieldNumber = source.FieldNumber;
				do
				{
					List<PlayBackFile.Result> items = usersResult;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Passing null makes the nested Read create a fresh Result for each element
					// instead of merging into an existing one.
					PlayBackFile.Result item = SockSerializer.Read((PlayBackFile.Result)null, source);
					ProtoReader.EndSubItem(token, source);
					items.Add(item);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				continue;
			}
			case 8:
			{
				if (obj == null)
				{
					PlayBackFile created = new PlayBackFile();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				List<PlayBackFile.Command> list = obj.Commands;
				if (list == null)
				{
					list = new List<PlayBackFile.Command>();
				}
				// Works the same way as the Result run above, collecting consecutive field-8
				// command entries before returning to the outer loop.
				int fieldNumber2 = source.FieldNumber;
				do
				{
					List<PlayBackFile.Command> items = list;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					PlayBackFile.Command item2 = SockSerializer.Read((PlayBackFile.Command)null, source);
					ProtoReader.EndSubItem(token2, source);
					items.Add(item2);
				}
				while (source.TryReadFieldHeader(fieldNumber2));
				continue;
			}
			}
			// An unmatched field number reaches this point; the field is stored as extension data
			// rather than dropped, so Write can re-emit it.
			if (obj == null)
			{
				PlayBackFile created = new PlayBackFile();
				ProtoReader.NoteObject(created, source);
				obj = created;
			}
			source.AppendExtensionData(obj);
		}
		// A message with no fields at all still returns a new PlayBackFile, so callers never get
		// null back from this method.
		if (obj == null)
		{
			PlayBackFile created = new PlayBackFile();
			ProtoReader.NoteObject(created, source);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// TimeStamp and OpCode are always written. Cmd is written as length-delimited raw bytes only
	/// when it is not null, so an empty array still produces a zero-length field 3.
	/// </summary>
	private static void Write(PlayBackFile.Command obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(PlayBackFile.Command))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PlayBackFile.Command), obj.GetType());
		}
		long rawValue = obj.TimeStamp;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
		ProtoWriter.WriteInt64(rawValue, dest);
		int rawValue2 = obj.OpCode;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
		ProtoWriter.WriteInt32(rawValue2, dest);
		if (obj.Cmd != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
			ProtoWriter.WriteBytes(obj.Cmd, dest);
		}
		ProtoWriter.AppendExtensionData(obj, dest);
	}

	private static PlayBackFile.Command Read(PlayBackFile.Command obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (obj == null)
				{
					PlayBackFile.Command created = new PlayBackFile.Command();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.TimeStamp = source.ReadInt64();
				continue;
			case 2:
				if (obj == null)
				{
					PlayBackFile.Command created = new PlayBackFile.Command();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.OpCode = source.ReadInt32();
				continue;
			case 3:
			{
				if (obj == null)
				{
					PlayBackFile.Command created = new PlayBackFile.Command();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				// AppendBytes appends to the existing Cmd array, so repeated field-3 entries are
				// concatenated. For example, a 2-byte entry followed by a 3-byte entry leaves Cmd
				// with 5 bytes.
				byte[] bytes = ProtoReader.AppendBytes(obj.Cmd, source);
				if (bytes != null)
				{
					obj.Cmd = bytes;
				}
				continue;
			}
			}
			if (obj == null)
			{
				PlayBackFile.Command created = new PlayBackFile.Command();
				ProtoReader.NoteObject(created, source);
				obj = created;
			}
			source.AppendExtensionData(obj);
		}
		if (obj == null)
		{
			PlayBackFile.Command created = new PlayBackFile.Command();
			ProtoReader.NoteObject(created, source);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// UserID, Faction, GroupID and Winner are all written unconditionally, so a Result always
	/// carries fields 1 to 4.
	/// </summary>
	private static void Write(PlayBackFile.Result obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(PlayBackFile.Result))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PlayBackFile.Result), obj.GetType());
		}
		int rawValue = obj.UserID;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
		ProtoWriter.WriteInt32(rawValue, dest);
		FactionColor faction = obj.Faction;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
		// Colourless is written as 0, so Faction always puts a field on the wire, even for the zero
		// value.
		switch (faction)
		{
		case FactionColor.Colourless:
			ProtoWriter.WriteInt32(0, dest);
			break;
		case FactionColor.Red:
			ProtoWriter.WriteInt32(1, dest);
			break;
		case FactionColor.Blue:
			ProtoWriter.WriteInt32(2, dest);
			break;
		case FactionColor.Green:
			ProtoWriter.WriteInt32(3, dest);
			break;
		case FactionColor.Yellow:
			ProtoWriter.WriteInt32(4, dest);
			break;
		default:
			ProtoWriter.ThrowEnumException(dest, faction);
			break;
		}
		int rawValue2 = obj.GroupID;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
		ProtoWriter.WriteInt32(rawValue2, dest);
		int rawValue3 = obj.Winner;
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
		ProtoWriter.WriteInt32(rawValue3, dest);
		ProtoWriter.AppendExtensionData(obj, dest);
	}

	private static PlayBackFile.Result Read(PlayBackFile.Result obj, ProtoReader source)
	{
		// Starts at Colourless, the member mapped to wire code 0, and keeps the last faction
		// decoded if field 2 repeats.
		FactionColor factionColor = FactionColor.Colourless;
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (obj == null)
				{
					PlayBackFile.Result created = new PlayBackFile.Result();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.UserID = source.ReadInt32();
				continue;
			case 2:
			{
				if (obj == null)
				{
					PlayBackFile.Result created = new PlayBackFile.Result();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				// Faction codes run from 0 to 4 without gaps. Any other number throws instead of
				// producing an undefined FactionColor.
				int enumValue = source.ReadInt32();
				switch (enumValue)
				{
				case 0:
					factionColor = FactionColor.Colourless;
					break;
				case 1:
					factionColor = FactionColor.Red;
					break;
				case 2:
					factionColor = FactionColor.Blue;
					break;
				case 3:
					factionColor = FactionColor.Green;
					break;
				case 4:
					factionColor = FactionColor.Yellow;
					break;
				default:
					source.ThrowEnumException(typeof(FactionColor), enumValue);
					break;
				}
				obj.Faction = factionColor;
				continue;
			}
			case 3:
				if (obj == null)
				{
					PlayBackFile.Result created = new PlayBackFile.Result();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.GroupID = source.ReadInt32();
				continue;
			case 4:
				if (obj == null)
				{
					PlayBackFile.Result created = new PlayBackFile.Result();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.Winner = source.ReadInt32();
				continue;
			}
			if (obj == null)
			{
				PlayBackFile.Result created = new PlayBackFile.Result();
				ProtoReader.NoteObject(created, source);
				obj = created;
			}
			source.AppendExtensionData(obj);
		}
		if (obj == null)
		{
			PlayBackFile.Result created = new PlayBackFile.Result();
			ProtoReader.NoteObject(created, source);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// id is always written, while bDisable is written only when true. A false value produces no
	/// field 2, and Read then leaves bDisable as the object already holds it.
	/// </summary>
	private static void Write(Row obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(Row))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Row), obj.GetType());
		}
		int rawValue = obj.id;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
		ProtoWriter.WriteInt32(rawValue, dest);
		bool flag = obj.bDisable;
		if (flag)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(flag, dest);
		}
		List<Soldier> soldiers = obj.soldiers;
		if (soldiers != null)
		{
			List<Soldier> list = soldiers;
			foreach (Soldier current in list)
			{
				// Each soldier becomes its own field-3 sub-item, encoded by the Soldier overload
				// of Write.
				ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(current, dest);
				SockSerializer.Write(current, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		ProtoWriter.AppendExtensionData(obj, dest);
	}

	private static Row Read(Row obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (obj == null)
				{
					Row created = new Row();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.id = source.ReadInt32();
				continue;
			case 2:
				if (obj == null)
				{
					Row created = new Row();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				// ReadBoolean decodes the varint written by WriteBoolean. Because only true is
				// written, the field's presence alone sets the flag.
				obj.bDisable = source.ReadBoolean();
				continue;
			case 3:
			{
				if (obj == null)
				{
					Row created = new Row();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				List<Soldier> soldiers = obj.soldiers;
				if (soldiers == null)
				{
					soldiers = new List<Soldier>();
				}
				// Reads consecutive field-3 soldier entries in one pass, as with the PlayBackFile
				// lists. A null list on obj is replaced by a new local list before items are
				// added.
				int fieldNumber = source.FieldNumber;
				do
				{
					List<Soldier> items = soldiers;
					SubItemToken token = ProtoReader.StartSubItem(source);
					Soldier item = SockSerializer.Read((Soldier)null, source);
					ProtoReader.EndSubItem(token, source);
					items.Add(item);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				continue;
			}
			}
			if (obj == null)
			{
				Row created = new Row();
				ProtoReader.NoteObject(created, source);
				obj = created;
			}
			source.AppendExtensionData(obj);
		}
		if (obj == null)
		{
			Row created = new Row();
			ProtoReader.NoteObject(created, source);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// userId, eventType and gameSessionID are always written. Fields 4 to 7 are written only when
	/// non-zero, so a countDown of 0 produces no field-5 bytes at all.
	/// </summary>
	private static void Write(RuneEvent obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(RuneEvent))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(RuneEvent), obj.GetType());
		}
		int rawValue = obj.userId;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
		ProtoWriter.WriteInt32(rawValue, dest);
		RuneEventType runeEventType = obj.eventType;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
		switch (runeEventType)
		{
		case RuneEventType.StartRefreshCountDown:
			ProtoWriter.WriteInt32(1, dest);
			break;
		case RuneEventType.ProductionRune:
			ProtoWriter.WriteInt32(2, dest);
			break;
		case RuneEventType.GetRune:
			ProtoWriter.WriteInt32(3, dest);
			break;
		default:
			ProtoWriter.ThrowEnumException(dest, runeEventType);
			break;
		}
		long rawValue2 = obj.gameSessionID;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
		ProtoWriter.WriteInt64(rawValue2, dest);
		// Skipping zeros makes these four fields optional on the wire: an absent field leaves the
		// reader's object at whatever value it already had.
		int num = obj.occurrenceTime;
		if (num != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num, dest);
		}
		int num2 = obj.countDown;
		if (num2 != 0)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num2, dest);
		}
		int num3 = obj.runeType;
		if (num3 != 0)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num3, dest);
		}
		int num4 = obj.targetUserId;
		if (num4 != 0)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num4, dest);
		}
		ProtoWriter.AppendExtensionData(obj, dest);
	}

	private static RuneEvent Read(RuneEvent obj, ProtoReader source)
	{
		// Holds the last decoded event type and is assigned to eventType only when field 2 is
		// actually present.
		RuneEventType runeEventType = default(RuneEventType);
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (obj == null)
				{
					RuneEvent created = new RuneEvent();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.userId = source.ReadInt32();
				continue;
			case 2:
			{
				if (obj == null)
				{
					RuneEvent created = new RuneEvent();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				// Decodes with the same 1 to 3 codes as the bare RuneEventType Read below, and any
				// other code throws.
				int enumValue = source.ReadInt32();
				switch (enumValue)
				{
				case 1:
					runeEventType = RuneEventType.StartRefreshCountDown;
					break;
				case 2:
					runeEventType = RuneEventType.ProductionRune;
					break;
				case 3:
					runeEventType = RuneEventType.GetRune;
					break;
				default:
					source.ThrowEnumException(typeof(RuneEventType), enumValue);
					break;
				}
				obj.eventType = runeEventType;
				continue;
			}
			case 3:
				if (obj == null)
				{
					RuneEvent created = new RuneEvent();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				// gameSessionID is a 64-bit varint, matching the WriteInt64 in Write. Reading it
				// as 32-bit would misread large identifiers.
				obj.gameSessionID = source.ReadInt64();
				continue;
			case 4:
				if (obj == null)
				{
					RuneEvent created = new RuneEvent();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.occurrenceTime = source.ReadInt32();
				continue;
			case 5:
				if (obj == null)
				{
					RuneEvent created = new RuneEvent();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.countDown = source.ReadInt32();
				continue;
			case 6:
				if (obj == null)
				{
					RuneEvent created = new RuneEvent();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.runeType = source.ReadInt32();
				continue;
			case 7:
				if (obj == null)
				{
					RuneEvent created = new RuneEvent();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.targetUserId = source.ReadInt32();
				continue;
			}
			if (obj == null)
			{
				RuneEvent created = new RuneEvent();
				ProtoReader.NoteObject(created, source);
				obj = created;
			}
			// Fields beyond 7, or ones unknown to this reader, are stored on the event so that a
			// later Write can emit them unchanged.
			source.AppendExtensionData(obj);
		}
		if (obj == null)
		{
			RuneEvent created = new RuneEvent();
			ProtoReader.NoteObject(created, source);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// Same codes as the eventType field of RuneEvent: StartRefreshCountDown 1, ProductionRune 2,
	/// GetRune 3. Both switches must change together.
	/// </summary>
	private static void Write(RuneEventType obj, ProtoWriter dest)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
		switch (obj)
		{
		case RuneEventType.StartRefreshCountDown:
			ProtoWriter.WriteInt32(1, dest);
			break;
		case RuneEventType.ProductionRune:
			ProtoWriter.WriteInt32(2, dest);
			break;
		case RuneEventType.GetRune:
			ProtoWriter.WriteInt32(3, dest);
			break;
		default:
			ProtoWriter.ThrowEnumException(dest, obj);
			break;
		}
	}

	/// <summary>
	/// Like the PETEventType Read, this takes only the value and not a header. It must stay in step
	/// with the code switch in the bare Write above.
	/// </summary>
	private static RuneEventType Read(RuneEventType obj, ProtoReader source)
	{
		int enumValue = source.ReadInt32();
		switch (enumValue)
		{
		case 1:
			obj = RuneEventType.StartRefreshCountDown;
			break;
		case 2:
			obj = RuneEventType.ProductionRune;
			break;
		case 3:
			obj = RuneEventType.GetRune;
			break;
		default:
			source.ThrowEnumException(typeof(RuneEventType), enumValue);
			break;
		}
		return obj;
	}
}
