public sealed partial class ProtoSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Writes a TaskData as protobuf fields 1 to 15 in ascending field-number order. Null
	/// references and zero integers produce no bytes at all, so on read those properties keep
	/// whatever value the target object already had.
	/// </summary>
	private static void Write(Sugar.Tasks.TaskData obj, ProtoBuf.ProtoWriter writer)
	{
		// The check uses exact type equality, so a subclass of TaskData throws here instead of
		// being written with only the base fields. This path has no subtype field numbers to
		// record which subclass it was.
		if (obj.GetType() != typeof(Sugar.Tasks.TaskData))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Tasks.TaskData), obj.GetType());
		}
		// Strings are written as length-delimited fields. A null string is left out entirely
		// rather than written as empty, so only non-null values round-trip.
		string taskId = obj.TaskId;
		if (taskId != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(taskId, writer);
		}
		string type = obj.Type;
		if (type != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(type, writer);
		}
		string room = obj.Room;
		if (room != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(room, writer);
		}
		// Zero is not written. The reader therefore never sees field 4 for a zero Order, and the
		// value stays at whatever the new TaskData starts with.
		int order = obj.Order;
		if (order != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(order, writer);
		}
		// Each list element becomes its own field-5 entry, one after another. A null list and an
		// empty list both write nothing, so the reader cannot tell them apart.
		System.Collections.Generic.List<Sugar.Tasks.RoomTasks.RoomObjectiveData> objectives = obj.Objectives;
		if (objectives != null)
		{
			using (System.Collections.Generic.List<Sugar.Tasks.RoomTasks.RoomObjectiveData>.Enumerator enumerator = objectives.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Sugar.Tasks.RoomTasks.RoomObjectiveData current = enumerator.Current;
					ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
					// StartSubItem and EndSubItem bracket the nested message so the writer can
					// emit its length prefix. The token from StartSubItem must be passed to the
					// matching EndSubItem, and nested pairs must close in reverse order of
					// opening.
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(current, writer);
					// Overload resolution on the static type sends this to the RoomObjectiveData
					// writer, which writes only that element's inner fields.
					Write(current, writer);
					ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
		}
		string title = obj.Title;
		if (title != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(title, writer);
		}
		string description = obj.Description;
		if (description != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(description, writer);
		}
		// Each NextTask in the Next list is written as a repeated field 8 entry, framed the same
		// way as the objectives above.
		System.Collections.Generic.List<Sugar.Tasks.NextTask> next = obj.Next;
		if (next != null)
		{
			using (System.Collections.Generic.List<Sugar.Tasks.NextTask>.Enumerator enumerator = next.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Sugar.Tasks.NextTask current = enumerator.Current;
					ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(current, writer);
					Write(current, writer);
					ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
		}
		// A single nested message is written once, under field 9, and only when a Reward is
		// present.
		Sugar.Tasks.Reward reward = obj.Reward;
		if (reward != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(reward, writer);
			Write(reward, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		System.Collections.Generic.List<Sugar.Tasks.GeneralTasks.GeneralObjectiveData> generalObjectives = obj.GeneralObjectives;
		if (generalObjectives != null)
		{
			using (System.Collections.Generic.List<Sugar.Tasks.GeneralTasks.GeneralObjectiveData>.Enumerator enumerator = generalObjectives.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Sugar.Tasks.GeneralTasks.GeneralObjectiveData current = enumerator.Current;
					ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, writer);
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(current, writer);
					Write(current, writer);
					ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
		}
		// Triggers is one optional nested message, framed like Reward but under field 11.
		Sugar.Tasks.GeneralTasks.GeneralTaskTriggers triggers = obj.Triggers;
		if (triggers != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(triggers, writer);
			Write(triggers, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		string beginningDialog = obj.BeginningDialog;
		if (beginningDialog != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(beginningDialog, writer);
		}
		string middleDialog = obj.MiddleDialog;
		if (middleDialog != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(middleDialog, writer);
		}
		string endDialog = obj.EndDialog;
		if (endDialog != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(endDialog, writer);
		}
		// This uses the same zero-omission rule as Order: a LevelRequirement of 0 leaves field 15
		// out of the output.
		int levelRequirement = obj.LevelRequirement;
		if (levelRequirement != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(levelRequirement, writer);
		}
	}

	/// <summary>
	/// Reads fields until ReadFieldHeader returns 0, which marks the end of the current message or
	/// sub-item. If obj is non-null, the fields are merged into it: scalars overwrite, lists append
	/// and nested messages merge. If obj is null, the object is created on the first field.
	/// </summary>
	private static Sugar.Tasks.TaskData Read(Sugar.Tasks.TaskData obj, ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				// The TaskData is created lazily when the first field arrives. NoteObject
				// registers the new instance with the reader before any nested reads happen.
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				// The guard means a null result leaves the existing TaskId untouched rather than
				// clearing it.
				string taskId = reader.ReadString();
				if (taskId != null)
				{
					obj.TaskId = taskId;
				}
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				string type = reader.ReadString();
				if (type != null)
				{
					obj.Type = type;
				}
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				string room = reader.ReadString();
				if (room != null)
				{
					obj.Room = room;
				}
				break;
			}
			case 4:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				// The value is assigned with no zero check. If field 4 appears twice, the last
				// occurrence wins.
				obj.Order = reader.ReadInt32();
				break;
			}
			case 5:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				// The existing list is reused, so decoding into a populated TaskData appends to
				// its Objectives rather than replacing them.
				System.Collections.Generic.List<Sugar.Tasks.RoomTasks.RoomObjectiveData> objectives = obj.Objectives;
				// The original reference is kept so that a newly created list is only written back
				// to the property when one had to be made.
				System.Collections.Generic.List<Sugar.Tasks.RoomTasks.RoomObjectiveData> original = objectives;
				if (objectives == null)
				{
					objectives = new System.Collections.Generic.List<Sugar.Tasks.RoomTasks.RoomObjectiveData>();
				}
				// The field number is captured so the loop can consume a run of consecutive
				// field-5 entries in one pass. TryReadFieldHeader only advances past a header that
				// matches this number. Any other header stays for the outer while loop. For
				// example, with fields 5, 5, 6, 5, the first two are read here, 6 goes to the
				// outer switch, and the last 5 re-enters this case and appends to the same list.
				int expectedField = reader.FieldNumber;
				do
				{
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
					// Passing null makes the nested reader build a fresh RoomObjectiveData for
					// each element instead of merging into an earlier one.
					Sugar.Tasks.RoomTasks.RoomObjectiveData item = Read((Sugar.Tasks.RoomTasks.RoomObjectiveData)null, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					objectives.Add(item);
				}
				while (reader.TryReadFieldHeader(expectedField));
				// This is true only when the property was null and a new list was built above.
				if (objectives != original)
				{
					obj.Objectives = objectives;
				}
				break;
			}
			case 6:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				string title = reader.ReadString();
				if (title != null)
				{
					obj.Title = title;
				}
				break;
			}
			case 7:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				string description = reader.ReadString();
				if (description != null)
				{
					obj.Description = description;
				}
				break;
			}
			case 8:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				// Next follows the same read-append-assign-back pattern as Objectives, using field
				// 8.
				System.Collections.Generic.List<Sugar.Tasks.NextTask> next = obj.Next;
				System.Collections.Generic.List<Sugar.Tasks.NextTask> original = next;
				if (next == null)
				{
					next = new System.Collections.Generic.List<Sugar.Tasks.NextTask>();
				}
				int expectedField = reader.FieldNumber;
				do
				{
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
					Sugar.Tasks.NextTask item = Read((Sugar.Tasks.NextTask)null, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					next.Add(item);
				}
				while (reader.TryReadFieldHeader(expectedField));
				if (next != original)
				{
					obj.Next = next;
				}
				break;
			}
			case 9:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Passing the current Reward makes a repeated field 9 merge into the same
				// instance, rather than the later one replacing the earlier. When Reward is null,
				// the nested reader creates it.
				Sugar.Tasks.Reward reward = Read(obj.Reward, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				// A null result leaves any existing Reward in place.
				if (reward != null)
				{
					obj.Reward = reward;
				}
				break;
			}
			case 10:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				// GeneralObjectives uses the same consecutive-run reading as Objectives, under
				// field 10.
				System.Collections.Generic.List<Sugar.Tasks.GeneralTasks.GeneralObjectiveData> generalObjectives = obj.GeneralObjectives;
				System.Collections.Generic.List<Sugar.Tasks.GeneralTasks.GeneralObjectiveData> original = generalObjectives;
				if (generalObjectives == null)
				{
					generalObjectives = new System.Collections.Generic.List<Sugar.Tasks.GeneralTasks.GeneralObjectiveData>();
				}
				int expectedField = reader.FieldNumber;
				do
				{
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
					Sugar.Tasks.GeneralTasks.GeneralObjectiveData item = Read((Sugar.Tasks.GeneralTasks.GeneralObjectiveData)null, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					generalObjectives.Add(item);
				}
				while (reader.TryReadFieldHeader(expectedField));
				if (generalObjectives != original)
				{
					obj.GeneralObjectives = generalObjectives;
				}
				break;
			}
			case 11:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Triggers merges into the existing instance in the same way as Reward.
				Sugar.Tasks.GeneralTasks.GeneralTaskTriggers triggers = Read(obj.Triggers, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				if (triggers != null)
				{
					obj.Triggers = triggers;
				}
				break;
			}
			case 12:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				string beginningDialog = reader.ReadString();
				if (beginningDialog != null)
				{
					obj.BeginningDialog = beginningDialog;
				}
				break;
			}
			case 13:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				string middleDialog = reader.ReadString();
				if (middleDialog != null)
				{
					obj.MiddleDialog = middleDialog;
				}
				break;
			}
			case 14:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				string endDialog = reader.ReadString();
				if (endDialog != null)
				{
					obj.EndDialog = endDialog;
				}
				break;
			}
			case 15:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				// LevelRequirement is assigned unconditionally, so a later field 15 overrides an
				// earlier one.
				obj.LevelRequirement = reader.ReadInt32();
				break;
			}
			// Unrecognized field numbers are skipped using their wire type, so data with extra
			// fields still decodes. The object is still created, so a message containing only
			// unknown fields yields an instance.
			default:
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
				}
				reader.SkipField();
				break;
			}
		}
		// A message with no fields at all still produces a new TaskData, so this method never
		// returns null.
		if (obj == null)
		{
			ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Tasks.TaskData(), reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a Quest as fields 1 to 14 with the same omission rules as TaskData. Null strings and
	/// nested messages are left out, and so are false booleans and zero integers.
	/// </summary>
	private static void Write(Sugar.Quests.Quest obj, ProtoBuf.ProtoWriter writer)
	{
		// A subclass of Quest is rejected here rather than written as a plain Quest.
		if (obj.GetType() != typeof(Sugar.Quests.Quest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Quest), obj.GetType());
		}
		string questId = obj.QuestId;
		if (questId != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(questId, writer);
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(name, writer);
		}
		string type = obj.Type;
		if (type != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(type, writer);
		}
		string subtype = obj.Subtype;
		if (subtype != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(subtype, writer);
		}
		string description = obj.Description;
		if (description != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(description, writer);
		}
		// Only true is written. A false Repeatable produces no field 6, and on read the property
		// keeps its starting value.
		bool repeatable = obj.Repeatable;
		if (repeatable)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(repeatable, writer);
		}
		// Duration is a nested message framed by StartSubItem and EndSubItem under field 7.
		Sugar.Quests.Duration duration = obj.Duration;
		if (duration != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(duration, writer);
			Write(duration, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		// Visible and Prereq share the Requirement type and the same nested writer. Only the field
		// number, 8 or 9, tells the reader which property the bytes belong to.
		Sugar.Quests.Requirement visible = obj.Visible;
		if (visible != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(visible, writer);
			Write(visible, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		Sugar.Quests.Requirement prereq = obj.Prereq;
		if (prereq != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(prereq, writer);
			Write(prereq, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		// Cost is written as nested field 10 and Rewards as nested field 11. Each is omitted when
		// null.
		Sugar.Quests.Cost cost = obj.Cost;
		if (cost != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(cost, writer);
			Write(cost, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		Sugar.Quests.Reward rewards = obj.Rewards;
		if (rewards != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(rewards, writer);
			Write(rewards, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		// StartingQuest follows the same rule as Repeatable: it is written under field 12 only
		// when true.
		bool startingQuest = obj.StartingQuest;
		if (startingQuest)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(startingQuest, writer);
		}
		int order = obj.Order;
		if (order != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(order, writer);
		}
		// ReplacedBy is the last field written, under number 14. It is skipped when null.
		string replacedBy = obj.ReplacedBy;
		if (replacedBy != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(replacedBy, writer);
		}
	}

	/// <summary>
	/// Decodes Quest fields until the end of the message, merging into obj if one is passed and
	/// otherwise creating a Quest on the first field. Scalars overwrite earlier values, and nested
	/// messages merge into existing instances.
	/// </summary>
	private static Sugar.Quests.Quest Read(Sugar.Quests.Quest obj, ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				// A null string result keeps the property's current value instead of overwriting
				// it.
				string questId = reader.ReadString();
				if (questId != null)
				{
					obj.QuestId = questId;
				}
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				string name = reader.ReadString();
				if (name != null)
				{
					obj.Name = name;
				}
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				string type = reader.ReadString();
				if (type != null)
				{
					obj.Type = type;
				}
				break;
			}
			case 4:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				string subtype = reader.ReadString();
				if (subtype != null)
				{
					obj.Subtype = subtype;
				}
				break;
			}
			case 5:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				string description = reader.ReadString();
				if (description != null)
				{
					obj.Description = description;
				}
				break;
			}
			case 6:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				// The boolean is read as a varint and assigned directly, so a later field 6
				// overrides an earlier one.
				obj.Repeatable = reader.ReadBoolean();
				break;
			}
			case 7:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Passing obj.Duration lets repeated field 7 entries merge into one Duration. The
				// EndSubItem call must follow so the reader is positioned after the nested bytes.
				Sugar.Quests.Duration duration = Read(obj.Duration, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				if (duration != null)
				{
					obj.Duration = duration;
				}
				break;
			}
			case 8:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Visible and Prereq are read separately by field number, even though both go
				// through the same Requirement reader.
				Sugar.Quests.Requirement visible = Read(obj.Visible, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				if (visible != null)
				{
					obj.Visible = visible;
				}
				break;
			}
			case 9:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				Sugar.Quests.Requirement prereq = Read(obj.Prereq, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				if (prereq != null)
				{
					obj.Prereq = prereq;
				}
				break;
			}
			case 10:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Cost merges into the existing instance in the same way. A null result keeps the
				// current value.
				Sugar.Quests.Cost cost = Read(obj.Cost, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				if (cost != null)
				{
					obj.Cost = cost;
				}
				break;
			}
			case 11:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				Sugar.Quests.Reward rewards = Read(obj.Rewards, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				if (rewards != null)
				{
					obj.Rewards = rewards;
				}
				break;
			}
			case 12:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				obj.StartingQuest = reader.ReadBoolean();
				break;
			}
			case 13:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				// Order is assigned directly with no zero check, so the last field 13 read wins.
				obj.Order = reader.ReadInt32();
				break;
			}
			case 14:
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				string replacedBy = reader.ReadString();
				if (replacedBy != null)
				{
					obj.ReplacedBy = replacedBy;
				}
				break;
			}
			// Unknown fields are skipped so that extra fields do not stop decoding. The Quest is
			// still created.
			default:
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
				}
				reader.SkipField();
				break;
			}
		}
		// An empty Quest message returns a new instance, never null.
		if (obj == null)
		{
			ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Quest(), reader);
		}
		return obj;
	}
}
