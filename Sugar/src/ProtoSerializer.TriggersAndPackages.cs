/*
 * Serializes trigger settings, a named database entry and two package types to protobuf and reads
 * them back. Each Write emits a type's non-default members as numbered fields. Each Read loops
 * over field headers and fills an instance. Nested objects go out as length-delimited sub-items:
 * the parent calls the child's Write between StartSubItem and EndSubItem, and the parent Read
 * brackets the child's Read the same way. Reads create their target lazily, register it with
 * NoteObject and return a non-null object even for an empty message. Field numbers in each Write
 * must match the cases in the Read of the same type.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Sugar.Balancing;
using Sugar.Common;
using Sugar.Dialogs;
using Sugar.Packages;
using Sugar.Quests;
using Sugar.Tasks;
using Sugar.Tasks.GeneralTasks;
using Sugar.WorldObjects.Items;

public sealed partial class ProtoSerializer : TypeModel
{
	/// <summary>
	/// Emits each trigger as a pair of fields, the flag then its argument, numbered 2 through 20.
	/// False flags, zero numbers and null strings are left out, so after a round trip they hold
	/// whatever the reading side's instance already had.
	/// </summary>
	private static void Write(GeneralTaskTriggers value, ProtoWriter writer)
	{
		// Only the exact type is accepted: an instance of a derived type makes
		// ThrowUnexpectedSubtype throw instead of being written as its base.
		if (value.GetType() != typeof(GeneralTaskTriggers))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GeneralTaskTriggers), value.GetType());
		}
		if (value.IsActive)
		{
			// A bool is sent as a varint. A true IsActive becomes the header byte 0x10 ((2 << 3) |
			// 0) followed by 0x01.
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.IsActive, writer);
		}
		if (value.NpcArrivalEnabled)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.NpcArrivalEnabled, writer);
		}
		if (value.NpcArrival != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(value.NpcArrival, writer);
		}
		if (value.RoomTypeEnabled)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.RoomTypeEnabled, writer);
		}
		if (value.RoomType != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(value.RoomType, writer);
		}
		if (value.RoomLevelEnabled)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.RoomLevelEnabled, writer);
		}
		// Int32 uses a plain varint. RoomLevel 5 takes one byte after the header, but a negative
		// value is sign-extended and takes ten bytes.
		if (value.RoomLevel != 0)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
			ProtoWriter.WriteInt32(value.RoomLevel, writer);
		}
		if (value.GeneralTaskCompletedEnabled)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.GeneralTaskCompletedEnabled, writer);
		}
		if (value.GeneralTaskCompleted != null)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
			ProtoWriter.WriteString(value.GeneralTaskCompleted, writer);
		}
		if (value.PlayerLevelEnabled)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.PlayerLevelEnabled, writer);
		}
		if (value.PlayerLevel != 0)
		{
			ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
			ProtoWriter.WriteInt32(value.PlayerLevel, writer);
		}
		if (value.PlayerPrestigeEnabled)
		{
			ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.PlayerPrestigeEnabled, writer);
		}
		if (value.PlayerPrestige != 0)
		{
			ProtoWriter.WriteFieldHeader(14, WireType.Variant, writer);
			ProtoWriter.WriteInt32(value.PlayerPrestige, writer);
		}
		if (value.PlotUnlockedEnabled)
		{
			ProtoWriter.WriteFieldHeader(15, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.PlotUnlockedEnabled, writer);
		}
		if (value.PlotUnlocked != 0)
		{
			ProtoWriter.WriteFieldHeader(16, WireType.Variant, writer);
			ProtoWriter.WriteInt32(value.PlotUnlocked, writer);
		}
		if (value.QuestCompletedEnabled)
		{
			ProtoWriter.WriteFieldHeader(17, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.QuestCompletedEnabled, writer);
		}
		if (value.QuestCompleted != null)
		{
			ProtoWriter.WriteFieldHeader(18, WireType.String, writer);
			ProtoWriter.WriteString(value.QuestCompleted, writer);
		}
		if (value.RoomTaskCompletedEnabled)
		{
			ProtoWriter.WriteFieldHeader(19, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(value.RoomTaskCompletedEnabled, writer);
		}
		if (value.RoomTaskCompleted != null)
		{
			ProtoWriter.WriteFieldHeader(20, WireType.String, writer);
			ProtoWriter.WriteString(value.RoomTaskCompleted, writer);
		}
	}

	/// <summary>
	/// Reads until ReadFieldHeader returns zero at the end of the message or sub-item. When a
	/// non-null value is passed in, it is updated in place, so any field missing from the stream
	/// keeps its earlier value instead of being reset.
	/// </summary>
	private static GeneralTaskTriggers Read(GeneralTaskTriggers value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 2:
			{
				// Each case builds the instance only when it meets the first field. It registers
				// the instance with the reader through NoteObject before any member is set.
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.IsActive = reader.ReadBoolean();
				break;
			}
			case 3:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.NpcArrivalEnabled = reader.ReadBoolean();
				break;
			}
			case 4:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				// The property is assigned only when the read string is non-null, so a null result
				// never overwrites an existing value.
				string text = reader.ReadString();
				if (text != null)
				{
					value.NpcArrival = text;
				}
				break;
			}
			case 5:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.RoomTypeEnabled = reader.ReadBoolean();
				break;
			}
			case 6:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				string text = reader.ReadString();
				if (text != null)
				{
					value.RoomType = text;
				}
				break;
			}
			case 7:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.RoomLevelEnabled = reader.ReadBoolean();
				break;
			}
			case 8:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				// A zero level never reaches here from this type's Write, so a fresh instance
				// keeps the value its constructor leaves.
				value.RoomLevel = reader.ReadInt32();
				break;
			}
			case 9:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.GeneralTaskCompletedEnabled = reader.ReadBoolean();
				break;
			}
			case 10:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				string text = reader.ReadString();
				if (text != null)
				{
					value.GeneralTaskCompleted = text;
				}
				break;
			}
			case 11:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.PlayerLevelEnabled = reader.ReadBoolean();
				break;
			}
			case 12:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.PlayerLevel = reader.ReadInt32();
				break;
			}
			case 13:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.PlayerPrestigeEnabled = reader.ReadBoolean();
				break;
			}
			case 14:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.PlayerPrestige = reader.ReadInt32();
				break;
			}
			case 15:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.PlotUnlockedEnabled = reader.ReadBoolean();
				break;
			}
			case 16:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.PlotUnlocked = reader.ReadInt32();
				break;
			}
			case 17:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.QuestCompletedEnabled = reader.ReadBoolean();
				break;
			}
			case 18:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				string text = reader.ReadString();
				if (text != null)
				{
					value.QuestCompleted = text;
				}
				break;
			}
			case 19:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				value.RoomTaskCompletedEnabled = reader.ReadBoolean();
				break;
			}
			case 20:
			{
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				string text = reader.ReadString();
				if (text != null)
				{
					value.RoomTaskCompleted = text;
				}
				break;
			}
			// Any unhandled number is skipped, including 1, which this Write never emits. A
			// message that carries extra fields still loads its known ones.
			default:
				if (value == null)
				{
					value = new GeneralTaskTriggers();
					ProtoReader.NoteObject(value, reader);
				}
				reader.SkipField();
				break;
			}
		}
		// An empty message gets here without ever creating an instance. One is built now so
		// callers always receive an object.
		if (value == null)
		{
			value = new GeneralTaskTriggers();
			ProtoReader.NoteObject(value, reader);
		}
		return value;
	}

	/// <summary>
	/// Writes Name as field 1 and File as a nested message under field 2. A null member is simply
	/// omitted.
	/// </summary>
	private static void Write(Database value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(Database))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Database), value.GetType());
		}
		if (value.Name != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(value.Name, writer);
		}
		File file = value.File;
		if (file != null)
		{
			// The field header must come before StartSubItem. StartSubItem opens a
			// length-delimited frame, the nested Write fills it, and EndSubItem closes it using
			// the token, so the three calls stay paired in this order.
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(file, writer);
			Write(file, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Mirrors the Database Write: field 1 is the name and field 2 the nested File. Every other
	/// number is skipped.
	/// </summary>
	private static Database Read(Database value, ProtoReader reader)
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
					value = new Database();
					ProtoReader.NoteObject(value, reader);
				}
				string text = reader.ReadString();
				if (text != null)
				{
					value.Name = text;
				}
				break;
			}
			case 2:
			{
				if (value == null)
				{
					value = new Database();
					ProtoReader.NoteObject(value, reader);
				}
				// The current File goes to the nested Read, and only a non-null result replaces
				// it. If field 2 appears twice, the second read works on the File left by the
				// first.
				File file = value.File;
				// The token from StartSubItem must be handed back to EndSubItem, which ends the
				// sub-item's frame so the loop resumes in the parent message.
				SubItemToken token = ProtoReader.StartSubItem(reader);
				File readFile = Read(file, reader);
				ProtoReader.EndSubItem(token, reader);
				if (readFile != null)
				{
					value.File = readFile;
				}
				break;
			}
			default:
				if (value == null)
				{
					value = new Database();
					ProtoReader.NoteObject(value, reader);
				}
				reader.SkipField();
				break;
			}
		}
		if (value == null)
		{
			value = new Database();
			ProtoReader.NoteObject(value, reader);
		}
		return value;
	}

	/// <summary>
	/// Writes Set, ClientVersion and PackageVersion as strings 1 to 3, then ItemFiles under 4 and
	/// PortraitFiles under 6. Number 5 is never written, and the Read below treats it as unknown.
	/// </summary>
	private static void Write(FilePackage value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(FilePackage))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(FilePackage), value.GetType());
		}
		if (value.Set != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(value.Set, writer);
		}
		if (value.ClientVersion != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(value.ClientVersion, writer);
		}
		if (value.PackageVersion != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(value.PackageVersion, writer);
		}
		ItemFiles itemFiles = value.ItemFiles;
		if (itemFiles != null)
		{
			// WireType.String marks a length-delimited field. Protobuf uses it both for text and
			// for nested messages.
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(itemFiles, writer);
			Write(itemFiles, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		PortraitFiles portraitFiles = value.PortraitFiles;
		if (portraitFiles != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(portraitFiles, writer);
			Write(portraitFiles, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Rebuilds a FilePackage from fields 1, 2, 3, 4 and 6. Any other number, 5 included, falls to
	/// the default case and is skipped.
	/// </summary>
	private static FilePackage Read(FilePackage value, ProtoReader reader)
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
					value = new FilePackage();
					ProtoReader.NoteObject(value, reader);
				}
				string text = reader.ReadString();
				if (text != null)
				{
					value.Set = text;
				}
				break;
			}
			case 2:
			{
				if (value == null)
				{
					value = new FilePackage();
					ProtoReader.NoteObject(value, reader);
				}
				string text = reader.ReadString();
				if (text != null)
				{
					value.ClientVersion = text;
				}
				break;
			}
			case 3:
			{
				if (value == null)
				{
					value = new FilePackage();
					ProtoReader.NoteObject(value, reader);
				}
				string text = reader.ReadString();
				if (text != null)
				{
					value.PackageVersion = text;
				}
				break;
			}
			case 4:
			{
				if (value == null)
				{
					value = new FilePackage();
					ProtoReader.NoteObject(value, reader);
				}
				// As with Database.File, the existing ItemFiles is passed to the nested Read and
				// is replaced only by a non-null result.
				ItemFiles itemFiles = value.ItemFiles;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				ItemFiles readItemFiles = Read(itemFiles, reader);
				ProtoReader.EndSubItem(token, reader);
				if (readItemFiles != null)
				{
					value.ItemFiles = readItemFiles;
				}
				break;
			}
			case 6:
			{
				if (value == null)
				{
					value = new FilePackage();
					ProtoReader.NoteObject(value, reader);
				}
				// PortraitFiles follows the same merge-then-assign steps as ItemFiles, under field
				// 6.
				PortraitFiles portraitFiles = value.PortraitFiles;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				PortraitFiles readPortraitFiles = Read(portraitFiles, reader);
				ProtoReader.EndSubItem(token, reader);
				if (readPortraitFiles != null)
				{
					value.PortraitFiles = readPortraitFiles;
				}
				break;
			}
			default:
				if (value == null)
				{
					value = new FilePackage();
					ProtoReader.NoteObject(value, reader);
				}
				reader.SkipField();
				break;
			}
		}
		if (value == null)
		{
			value = new FilePackage();
			ProtoReader.NoteObject(value, reader);
		}
		return value;
	}

	/// <summary>
	/// Writes three strings, then BalancingData under 4 and Database under 7 as single
	/// sub-messages. After that, every element of each list becomes its own field: items 8, quests
	/// 9, tasks 10, dialogs 11, speakers 12. Numbers 5 and 6 are never written.
	/// </summary>
	private static void Write(MetadataPackage value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(MetadataPackage))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(MetadataPackage), value.GetType());
		}
		if (value.Set != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(value.Set, writer);
		}
		if (value.ClientVersion != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(value.ClientVersion, writer);
		}
		if (value.PackageVersion != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(value.PackageVersion, writer);
		}
		BalancingData balancingData = value.BalancingData;
		if (balancingData != null)
		{
			// BalancingData and Database are each framed like Database.File: header, StartSubItem,
			// the nested Write, then EndSubItem.
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(balancingData, writer);
			Write(balancingData, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		Database database = value.Database;
		if (database != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(database, writer);
			Write(database, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		// Lists are written unpacked, repeating the header for each element. Three quests produce
		// three separate length-prefixed field-9 entries. A null list and an empty list both
		// produce no bytes, so a reader cannot tell them apart.
		List<ArtAssetObject> items = value.Items;
		if (items != null)
		{
			foreach (ArtAssetObject item in items)
			{
				ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
				// Each element gets its own sub-item token, so one element's frame is closed
				// before the next one opens.
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		List<Quest> quests = value.Quests;
		if (quests != null)
		{
			foreach (Quest quest in quests)
			{
				ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(quest, writer);
				Write(quest, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		List<TaskData> tasks = value.Tasks;
		if (tasks != null)
		{
			foreach (TaskData task in tasks)
			{
				ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(task, writer);
				Write(task, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		List<Dialog> dialogs = value.Dialogs;
		if (dialogs != null)
		{
			foreach (Dialog dialog in dialogs)
			{
				ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(dialog, writer);
				Write(dialog, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		List<Speaker> speakers = value.Speakers;
		// Speakers are the last member. Returning when the list is null ends the method exactly as
		// skipping the loop would.
		if (speakers == null)
		{
			return;
		}
		foreach (Speaker speaker in speakers)
		{
			// Speakers use field 12, the highest number this Write emits for a MetadataPackage.
			ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(speaker, writer);
			Write(speaker, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
}
