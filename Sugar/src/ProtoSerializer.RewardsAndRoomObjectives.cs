public sealed partial class ProtoSerializer : global::ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Builds or fills a quest Reward from the current message, field by field. When obj is passed
	/// in, values found in the stream overwrite its properties and every other property keeps its
	/// prior value, so the call merges into an existing instance. When obj is null, an instance is
	/// created the first time any field header is seen, or at the end if none is.
	/// </summary>
	private static global::Sugar.Quests.Reward Read(global::Sugar.Quests.Reward obj, global::ProtoBuf.ProtoReader source)
	{
		int field;
		// ReadFieldHeader yields the next field number, and 0 once the enclosing message or
		// sub-item is exhausted. That 0 is what ends the loop, so each case must consume its whole
		// field before it continues.
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				// This lazy creation step is repeated in every branch so that whichever field
				// arrives first creates the object. NoteObject registers the new instance with the
				// reader before any of its contents are read, which is what protobuf-net's
				// reference tracking relies on.
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				// The existing Chance is handed to the nested Read so that a partially present
				// sub-message updates it rather than replacing it. For example, a sub-message
				// carrying only field 2 keeps the old Probability and changes only Value.
				global::Sugar.Quests.Reward.Chance current = obj.Experience1;
				// The nested Chance is length-prefixed, and the token limits the reader to that
				// length. This makes ReadFieldHeader inside the nested Read return 0 at the
				// sub-message's end instead of running on into the Reward's own fields.
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				// EndSubItem must be called with the same token after the nested Read returns. It
				// restores the outer message's bounds, and a missing or mismatched call leaves the
				// reader positioned inside the wrong message.
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				// The nested Read creates a Chance when current was null, so an Experience1 that
				// started out unset becomes populated here. The same pattern repeats for each of
				// the twelve Chance slots in fields 1–3 and 5–14.
				if (chance != null)
				{
					obj.Experience1 = chance;
				}
				continue;
			}
			case 2:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Experience2;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Experience2 = chance;
				}
				continue;
			}
			case 3:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Experience3;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Experience3 = chance;
				}
				continue;
			}
			case 4:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				// Plain int fields are read as varints and assigned unconditionally. A later
				// occurrence of the same field number in the stream therefore overwrites an
				// earlier one, and the last value wins.
				obj.TreasureProbability = source.ReadInt32();
				continue;
			}
			case 5:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Item1;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Item1 = chance;
				}
				continue;
			}
			case 6:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Item2;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Item2 = chance;
				}
				continue;
			}
			case 7:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Item3;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Item3 = chance;
				}
				continue;
			}
			case 8:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Item4;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Item4 = chance;
				}
				continue;
			}
			case 9:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Standard1;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Standard1 = chance;
				}
				continue;
			}
			case 10:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Standard2;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Standard2 = chance;
				}
				continue;
			}
			case 11:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Standard3;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Standard3 = chance;
				}
				continue;
			}
			case 12:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Premium1;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Premium1 = chance;
				}
				continue;
			}
			case 13:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Premium2;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Premium2 = chance;
				}
				continue;
			}
			case 14:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				global::Sugar.Quests.Reward.Chance current = obj.Premium3;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Sugar.Quests.Reward.Chance chance = Read(current, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (chance != null)
				{
					obj.Premium3 = chance;
				}
				continue;
			}
			case 15:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				obj.GoldDisplay = source.ReadInt32();
				continue;
			}
			case 16:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				obj.PremiumDisplay = source.ReadInt32();
				continue;
			}
			case 17:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				obj.TreasureDisplay = source.ReadInt32();
				continue;
			}
			case 18:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				obj.XPDisplay = source.ReadInt32();
				continue;
			}
			case 19:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				// MysteryDisplay is the only boolean in this message. It is read from a varint, so
				// any non-zero wire value reads as true.
				obj.MysteryDisplay = source.ReadBoolean();
				continue;
			}
			case 20:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
				}
				// The string is assigned only when non-null, so the existing TreasureDisplayText
				// survives unless the stream actually supplies a value. An empty string is still
				// assigned.
				string value = source.ReadString();
				if (value != null)
				{
					obj.TreasureDisplayText = value;
				}
				continue;
			}
			}
			// Control reaches here only for field numbers outside 1–20. The object is still
			// created so that a message made up entirely of unknown fields yields an instance
			// rather than null.
			if (obj == null)
			{
				global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
			}
			// The unknown field's payload must be consumed. Without SkipField, the next
			// ReadFieldHeader would misread the leftover bytes as a header and the rest of the
			// message would be parsed out of step.
			source.SkipField();
		}
		// An empty message makes ReadFieldHeader return 0 immediately, so the loop body never
		// runs. This final step guarantees the caller never receives null, even when obj was null
		// and the input had no fields.
		if (obj == null)
		{
			global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward(), source);
		}
		return obj;
	}

	/// <summary>
	/// Emits a Chance as at most two fields: field 1 for Probability and field 2 for Value. The
	/// caller is expected to have opened the surrounding sub-item so that these fields are
	/// length-prefixed inside the parent message.
	/// </summary>
	private static void Write(global::Sugar.Quests.Reward.Chance obj, global::ProtoBuf.ProtoWriter dest)
	{
		// Only the exact Chance type is accepted. A derived instance has no field layout in this
		// method, so it is rejected with an exception rather than written with only its base
		// fields.
		if (obj.GetType() != typeof(global::Sugar.Quests.Reward.Chance))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Quests.Reward.Chance), obj.GetType());
		}
		int probability = obj.Probability;
		// A Probability of 0 is never written. For example, Probability 0 with Value "a" produces
		// only field 2, and reading that back leaves Probability at whatever the target instance
		// already held, which is the constructor's value for a fresh Chance.
		if (probability != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(probability, dest);
		}
		string value = obj.Value;
		// Null Value writes nothing, while an empty string still writes field 2 with zero length,
		// so on read the two cases differ: null leaves Value untouched and empty assigns "".
		if (value != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(value, dest);
		}
	}

	/// <summary>
	/// Read counterpart of the Write above, and the method that each Chance slot of the quest
	/// Reward delegates to. It follows the same lazy-create, merge and skip-unknown pattern, and it
	/// always returns a non-null Chance.
	/// </summary>
	private static global::Sugar.Quests.Reward.Chance Read(global::Sugar.Quests.Reward.Chance obj, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward.Chance(), source);
				}
				obj.Probability = source.ReadInt32();
				continue;
			}
			case 2:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward.Chance(), source);
				}
				string value = source.ReadString();
				if (value != null)
				{
					obj.Value = value;
				}
				continue;
			}
			}
			if (obj == null)
			{
				global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward.Chance(), source);
			}
			source.SkipField();
		}
		if (obj == null)
		{
			global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Quests.Reward.Chance(), source);
		}
		return obj;
	}

	/// <summary>
	/// Writes a RoomType as up to five fields in the order Name, Cost, MaxCount, LevelLock,
	/// Description. Null strings and zero ints are left out, so an all-default RoomType is written
	/// as an empty message.
	/// </summary>
	private static void Write(global::Sugar.Balancing.RoomType obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Sugar.Balancing.RoomType))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Balancing.RoomType), obj.GetType());
		}
		string name = obj.Name;
		if (name != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(name, dest);
		}
		int cost = obj.Cost;
		if (cost != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(cost, dest);
		}
		int maxCount = obj.MaxCount;
		if (maxCount != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(maxCount, dest);
		}
		int levelLock = obj.LevelLock;
		if (levelLock != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(levelLock, dest);
		}
		string description = obj.Description;
		if (description != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(description, dest);
		}
	}

	/// <summary>
	/// Reads RoomType fields 1–5 into obj, merging with what it already holds. For example, reading
	/// into an instance whose Cost is 5 from bytes written for Cost 0 leaves Cost at 5, because
	/// Write never emitted field 2.
	/// </summary>
	private static global::Sugar.Balancing.RoomType Read(global::Sugar.Balancing.RoomType obj, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Balancing.RoomType(), source);
				}
				string name = source.ReadString();
				if (name != null)
				{
					obj.Name = name;
				}
				continue;
			}
			case 2:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Balancing.RoomType(), source);
				}
				obj.Cost = source.ReadInt32();
				continue;
			}
			case 3:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Balancing.RoomType(), source);
				}
				obj.MaxCount = source.ReadInt32();
				continue;
			}
			case 4:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Balancing.RoomType(), source);
				}
				obj.LevelLock = source.ReadInt32();
				continue;
			}
			case 5:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Balancing.RoomType(), source);
				}
				string description = source.ReadString();
				if (description != null)
				{
					obj.Description = description;
				}
				continue;
			}
			}
			if (obj == null)
			{
				global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Balancing.RoomType(), source);
			}
			source.SkipField();
		}
		if (obj == null)
		{
			global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Balancing.RoomType(), source);
		}
		return obj;
	}

	/// <summary>
	/// Writes a NextTask, whose only serialized member is TaskId as field 1. A null TaskId produces
	/// an empty message.
	/// </summary>
	private static void Write(global::Sugar.Tasks.NextTask obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Sugar.Tasks.NextTask))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Tasks.NextTask), obj.GetType());
		}
		string taskId = obj.TaskId;
		if (taskId != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(taskId, dest);
		}
	}

	/// <summary>
	/// Reads a NextTask, which has a single known field. An empty message still yields a new
	/// NextTask with TaskId left at its constructor value.
	/// </summary>
	private static global::Sugar.Tasks.NextTask Read(global::Sugar.Tasks.NextTask obj, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			// With only one known field, a single comparison replaces the switch used elsewhere.
			// Every other field number falls through to the skip path below.
			if (field == 1)
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.NextTask(), source);
				}
				string taskId = source.ReadString();
				if (taskId != null)
				{
					obj.TaskId = taskId;
				}
				continue;
			}
			if (obj == null)
			{
				global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.NextTask(), source);
			}
			source.SkipField();
		}
		if (obj == null)
		{
			global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.NextTask(), source);
		}
		return obj;
	}

	/// <summary>
	/// Writes a RoomObjectiveData using field numbers 1, 2 and 4–13; number 3 is not assigned to
	/// any member. Each optional criterion is a pair: an Enabled flag and its value, for example
	/// QualityEnabled as field 8 and Quality as field 9. The two members of a pair are written
	/// independently.
	/// </summary>
	private static void Write(global::Sugar.Tasks.RoomTasks.RoomObjectiveData obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Sugar.Tasks.RoomTasks.RoomObjectiveData))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Tasks.RoomTasks.RoomObjectiveData), obj.GetType());
		}
		string description = obj.Description;
		if (description != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(description, dest);
		}
		int count = obj.Count;
		if (count != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(count, dest);
		}
		bool categoryEnabled = obj.CategoryEnabled;
		// A boolean is written only when true. A false flag is therefore absent from the output,
		// and a Read into an existing object whose flag is already true will not clear it.
		if (categoryEnabled)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(categoryEnabled, dest);
		}
		string category = obj.Category;
		if (category != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(category, dest);
		}
		bool subcategoryEnabled = obj.SubcategoryEnabled;
		if (subcategoryEnabled)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(subcategoryEnabled, dest);
		}
		string subcategory = obj.Subcategory;
		if (subcategory != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(subcategory, dest);
		}
		bool qualityEnabled = obj.QualityEnabled;
		if (qualityEnabled)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(qualityEnabled, dest);
		}
		int quality = obj.Quality;
		// A non-zero Quality is written even when QualityEnabled is false, so the stored value
		// survives a round trip independently of its flag.
		if (quality != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(quality, dest);
		}
		bool standardEnabled = obj.StandardEnabled;
		if (standardEnabled)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(standardEnabled, dest);
		}
		int standard = obj.Standard;
		if (standard != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(standard, dest);
		}
		bool premiumEnabled = obj.PremiumEnabled;
		if (premiumEnabled)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(premiumEnabled, dest);
		}
		int premium = obj.Premium;
		if (premium != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(premium, dest);
		}
	}

	/// <summary>
	/// Reads RoomObjectiveData using the same field numbers as Write. Absent fields keep the values
	/// already on obj, or the constructor defaults when a new instance is created.
	/// </summary>
	private static global::Sugar.Tasks.RoomTasks.RoomObjectiveData Read(global::Sugar.Tasks.RoomTasks.RoomObjectiveData obj, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			// Field 3 has no case here. A stream containing it, for example a varint under header
			// 3, reaches SkipField below, and the field is discarded without touching obj.
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				string description = source.ReadString();
				if (description != null)
				{
					obj.Description = description;
				}
				continue;
			}
			case 2:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				obj.Count = source.ReadInt32();
				continue;
			}
			case 4:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				obj.CategoryEnabled = source.ReadBoolean();
				continue;
			}
			case 5:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				string category = source.ReadString();
				if (category != null)
				{
					obj.Category = category;
				}
				continue;
			}
			case 6:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				obj.SubcategoryEnabled = source.ReadBoolean();
				continue;
			}
			case 7:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				string subcategory = source.ReadString();
				if (subcategory != null)
				{
					obj.Subcategory = subcategory;
				}
				continue;
			}
			case 8:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				obj.QualityEnabled = source.ReadBoolean();
				continue;
			}
			case 9:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				obj.Quality = source.ReadInt32();
				continue;
			}
			case 10:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				obj.StandardEnabled = source.ReadBoolean();
				continue;
			}
			case 11:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				obj.Standard = source.ReadInt32();
				continue;
			}
			case 12:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				obj.PremiumEnabled = source.ReadBoolean();
				continue;
			}
			case 13:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
				}
				obj.Premium = source.ReadInt32();
				continue;
			}
			}
			if (obj == null)
			{
				global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
			}
			source.SkipField();
		}
		if (obj == null)
		{
			global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.RoomTasks.RoomObjectiveData(), source);
		}
		return obj;
	}

	/// <summary>
	/// Writes a task Reward as five int fields: Prestige 1, Premium 2, Standard 3, XP 4 and Wood 5.
	/// Zeros are skipped, so a Reward with only XP = 50 produces just field 4.
	/// </summary>
	private static void Write(global::Sugar.Tasks.Reward obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Sugar.Tasks.Reward))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Tasks.Reward), obj.GetType());
		}
		int prestige = obj.Prestige;
		if (prestige != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(prestige, dest);
		}
		int premium = obj.Premium;
		if (premium != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(premium, dest);
		}
		int standard = obj.Standard;
		if (standard != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(standard, dest);
		}
		int xp = obj.XP;
		if (xp != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(xp, dest);
		}
		int wood = obj.Wood;
		if (wood != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(wood, dest);
		}
	}

	/// <summary>
	/// Reads a task Reward from fields 1–5. This Reward lives in a different namespace from the
	/// quest Reward read at the top, and the two share no field layout.
	/// </summary>
	private static global::Sugar.Tasks.Reward Read(global::Sugar.Tasks.Reward obj, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.Reward(), source);
				}
				obj.Prestige = source.ReadInt32();
				continue;
			}
			case 2:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.Reward(), source);
				}
				obj.Premium = source.ReadInt32();
				continue;
			}
			case 3:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.Reward(), source);
				}
				obj.Standard = source.ReadInt32();
				continue;
			}
			case 4:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.Reward(), source);
				}
				obj.XP = source.ReadInt32();
				continue;
			}
			case 5:
			{
				if (obj == null)
				{
					global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.Reward(), source);
				}
				obj.Wood = source.ReadInt32();
				continue;
			}
			}
			// Unrecognised field numbers still cause the object to be created before the field is
			// skipped. This keeps the returned value non-null regardless of which fields appear in
			// the stream.
			if (obj == null)
			{
				global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.Reward(), source);
			}
			source.SkipField();
		}
		// Reached after the field loop ends. If no field at all was present and obj was null, this
		// creates the default instance that is returned.
		if (obj == null)
		{
			global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Sugar.Tasks.Reward(), source);
		}
		return obj;
	}
}
