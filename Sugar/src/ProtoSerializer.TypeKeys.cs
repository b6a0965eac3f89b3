/*
 * Maps a fixed set of game data types to integer keys and routes protobuf-net serialization and
 * deserialization through those keys to per-type Write and Read overloads, and holds the
 * field-by-field reader for MiscConfig. The static constructor fills the knownTypes dictionary
 * first; GetKeyImpl then turns a Type into its key, and Serialize and Deserialize switch on that
 * key to reach the matching overload. The numbers in the dictionary and in both switches must
 * agree: key 61 means MiscConfig in all three places. Value-type keys are read through small
 * boxing helpers so that a null incoming value is handled.
 */
using System;
using System.Collections.Generic;
using Sugar.Balancing;
using Sugar.Common;
using Sugar.Dialogs;
using Sugar.Packages;
using Sugar.Quests;
using Sugar.Tasks;
using Sugar.Tasks.GeneralTasks;
using Sugar.Tasks.RoomTasks;
using Sugar.UI;
using Database = Sugar.Packages.Database;
using Sugar.WorldObjects.Items;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ProtoSerializer : TypeModel
{
    /// <summary>
    /// Reads one MiscConfig message field by field, filling obj if the caller passes one or
    /// creating a new instance when needed; the result is never null. Fields 1 and 2 are read as
    /// 32-bit integers, fields 3 and 4 as single-precision floats, and any other field number is
    /// skipped so unknown data does not stop the read.
    /// </summary>
    private static MiscConfig Read(MiscConfig obj, ProtoReader source)
    {
        int fieldNumber;
        // ReadFieldHeader returns 0 when the current message ends, so the loop runs once per field
        // present in the input, in input order, and a field that appears twice simply overwrites
        // the earlier value.
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                // Each case creates the object lazily before its first assignment, so a message
                // whose first field is 3 still gets a fresh instance before CostPerTile is set.
                case 1:
                    if (obj == null)
                    {
                        // NoteObject registers the new instance with the reader as soon as it
                        // exists, before any of its fields are assigned.
                        ProtoReader.NoteObject(obj = new MiscConfig(), source);
                    }
                    obj.FacebookShareReward = source.ReadInt32();
                    // continue jumps straight to the next field header, which keeps a handled
                    // field from also reaching the SkipField call below the switch.
                    continue;
                case 2:
                    if (obj == null)
                    {
                        ProtoReader.NoteObject(obj = new MiscConfig(), source);
                    }
                    obj.TwitterShareReward = source.ReadInt32();
                    continue;
                case 3:
                    if (obj == null)
                    {
                        ProtoReader.NoteObject(obj = new MiscConfig(), source);
                    }
                    obj.CostPerTile = source.ReadSingle();
                    continue;
                case 4:
                    if (obj == null)
                    {
                        ProtoReader.NoteObject(obj = new MiscConfig(), source);
                    }
                    obj.RoomCountModifier = source.ReadSingle();
                    continue;
            }
            // Only reached for field numbers the switch does not handle; the object is still
            // created here so that a message made only of unknown fields yields an instance.
            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new MiscConfig(), source);
            }
            // Discards the unrecognised field's payload; for example, input holding field 3 and
            // then field 9 sets CostPerTile from field 3 and then skips field 9 here, leaving the
            // other properties untouched.
            source.SkipField();
        }
        // Covers an empty message, where the loop body never runs: an empty non-null MiscConfig is
        // created and noted, so callers never receive null from this reader.
        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new MiscConfig(), source);
        }
        return obj;
    }

    /// <summary>
    /// Looks up the integer key that the Serialize and Deserialize switches use for a type; the
    /// lookup matches the exact Type object only, so a subclass of a listed type is not matched.
    /// </summary>
    protected override int GetKeyImpl(Type type)
    {
        int result;
        if (knownTypes.TryGetValue(type, out result))
        {
            return result;
        }
        // -1 tells protobuf-net that this model has no handler for the type, so no Serialize or
        // Deserialize call follows with a key for it.
        return -1;
    }

    /// <summary>
    /// Sends an object to the Write overload for its key; value must really be of the type the key
    /// stands for, since a mismatch fails at the cast with InvalidCastException.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoWriter dest)
    {
        // A key outside 0 to 61 matches no case and the method returns without writing anything.
        switch (key)
        {
            case 0:
                Write((BalancingData)value, dest);
                return;
            case 1:
                Write((Camp)value, dest);
                return;
            case 2:
                Write((Camp.Cost)value, dest);
                return;
            case 3:
                Write((Category)value, dest);
                return;
            case 4:
                Write((ExpLevel)value, dest);
                return;
            case 5:
                Write((PlotLevel)value, dest);
                return;
            case 6:
                Write((StartingConfig)value, dest);
                return;
            case 7:
                Write((Subcategory)value, dest);
                return;
            case 8:
                Write((Dialog)value, dest);
                return;
            case 9:
                // For value-type keys such as 9, 10, 11, 17 and 41 the cast unboxes value, so a
                // null value cannot get past this line.
                Write((Dialog.SpeakerOrientation)value, dest);
                return;
            case 10:
                Write((Dialog.VerticalAlignment)value, dest);
                return;
            case 11:
                Write((Dialog.HorizontalAlignment)value, dest);
                return;
            case 12:
                Write((Dialog.Message)value, dest);
                return;
            case 13:
                Write((Portrait)value, dest);
                return;
            case 14:
                Write((Speaker)value, dest);
                return;
            case 15:
                Write((Speaker.Variant)value, dest);
                return;
            case 16:
                Write((Sugar.Quests.Cost)value, dest);
                return;
            case 17:
                Write((DurationUnits)value, dest);
                return;
            case 18:
                Write((Duration)value, dest);
                return;
            case 19:
                Write((Requirement)value, dest);
                return;
            case 20:
                Write((Requirement.Item)value, dest);
                return;
            case 21:
                Write((Requirement.Quest)value, dest);
                return;
            case 22:
                Write((Requirement.Room)value, dest);
                return;
            case 23:
                Write((Requirement.Task)value, dest);
                return;
            case 24:
                Write((Sugar.Quests.Reward)value, dest);
                return;
            case 25:
                Write((Sugar.Quests.Reward.Chance)value, dest);
                return;
            case 26:
                Write((RoomType)value, dest);
                return;
            case 27:
                Write((NextTask)value, dest);
                return;
            case 28:
                Write((Sugar.Tasks.RoomTasks.RoomObjectiveData)value, dest);
                return;
            case 29:
                Write((Sugar.Tasks.Reward)value, dest);
                return;
            case 30:
                Write((QuestReward)value, dest);
                return;
            case 31:
                Write((Image)value, dest);
                return;
            case 32:
                Write((SimpleVector3)value, dest);
                return;
            case 33:
                Write((Sugar.Common.File)value, dest);
                return;
            case 34:
                Write((Coffer)value, dest);
                return;
            case 35:
                Write((CofferConfiguration)value, dest);
                return;
            case 36:
                Write((PrestigeBucket)value, dest);
                return;
            case 37:
                Write((TaskData)value, dest);
                return;
            case 38:
                Write((Sugar.Quests.Quest)value, dest);
                return;
            case 39:
                Write((ArtAssetObject)value, dest);
                return;
            case 40:
                Write((Sugar.Npc)value, dest);
                return;
            case 41:
                Write((Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)value, dest);
                return;
            case 42:
                Write((Sugar.Tasks.GeneralTasks.GeneralObjectiveData)value, dest);
                return;
            case 43:
                Write((Sugar.Tasks.GeneralTasks.GeneralTaskTriggers)value, dest);
                return;
            case 44:
                Write((Database)value, dest);
                return;
            case 45:
                Write((FilePackage)value, dest);
                return;
            case 46:
                Write((MetadataPackage)value, dest);
                return;
            case 47:
                Write((global::Sugar.UI.Font)value, dest);
                return;
            case 48:
                Write((AtlasData)value, dest);
                return;
            case 49:
                Write((Frame)value, dest);
                return;
            case 50:
                Write((AtlasMeta)value, dest);
                return;
            case 51:
                Write((AtlasRect)value, dest);
                return;
            case 52:
                Write((ItemFiles)value, dest);
                return;
            case 53:
                Write((PortraitFiles)value, dest);
                return;
            case 54:
                Write((IAPCurrencyProduct)value, dest);
                return;
            case 55:
                Write((DailyConfig)value, dest);
                return;
            case 56:
                Write((Day)value, dest);
                return;
            case 57:
                Write((IAPStoreConfig)value, dest);
                return;
            case 58:
                Write((RushConfig.CostBucket)value, dest);
                return;
            case 59:
                Write((RushConfig.CostConfig)value, dest);
                return;
            case 60:
                Write((RushConfig)value, dest);
                return;
            case 61:
                Write((MiscConfig)value, dest);
                // Key 61 must stay paired with MiscConfig here, in Deserialize and in knownTypes;
                // adding a type means adding the same new key in all three places.
                return;
        }
    }

    /// <summary>
    /// Sends a read to the Read overload for the key and returns whatever object that overload
    /// produces; value is the instance to fill, or null when a new one should be built.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoReader source)
    {
        switch (key)
        {
            // For reference types a null value passes through the cast unchanged, so the Read
            // overload decides whether to create the instance, as the MiscConfig reader above
            // does.
            case 0:
                return Read((BalancingData)value, source);
            case 1:
                return Read((Camp)value, source);
            case 2:
                return Read((Camp.Cost)value, source);
            case 3:
                return Read((Category)value, source);
            case 4:
                return Read((ExpLevel)value, source);
            case 5:
                return Read((PlotLevel)value, source);
            case 6:
                return Read((StartingConfig)value, source);
            case 7:
                return Read((Subcategory)value, source);
            case 8:
                return Read((Dialog)value, source);
            case 9:
                // Value-type keys go through the ReadBoxed helpers instead of a direct cast,
                // because casting a null object to a value type would throw
                // NullReferenceException.
                return ReadBoxedSpeakerOrientation(value, source);
            case 10:
                return ReadBoxedVerticalAlignment(value, source);
            case 11:
                return ReadBoxedHorizontalAlignment(value, source);
            case 12:
                return Read((Dialog.Message)value, source);
            case 13:
                return Read((Portrait)value, source);
            case 14:
                return Read((Speaker)value, source);
            case 15:
                return Read((Speaker.Variant)value, source);
            case 16:
                return Read((Sugar.Quests.Cost)value, source);
            case 17:
                return ReadBoxedDurationUnits(value, source);
            case 18:
                return Read((Duration)value, source);
            case 19:
                return Read((Requirement)value, source);
            case 20:
                return Read((Requirement.Item)value, source);
            case 21:
                return Read((Requirement.Quest)value, source);
            case 22:
                return Read((Requirement.Room)value, source);
            case 23:
                return Read((Requirement.Task)value, source);
            case 24:
                return Read((Sugar.Quests.Reward)value, source);
            case 25:
                return Read((Sugar.Quests.Reward.Chance)value, source);
            case 26:
                return Read((RoomType)value, source);
            case 27:
                return Read((NextTask)value, source);
            case 28:
                return Read((Sugar.Tasks.RoomTasks.RoomObjectiveData)value, source);
            case 29:
                return Read((Sugar.Tasks.Reward)value, source);
            case 30:
                return Read((QuestReward)value, source);
            case 31:
                return Read((Image)value, source);
            case 32:
                return Read((SimpleVector3)value, source);
            case 33:
                return Read((Sugar.Common.File)value, source);
            case 34:
                return Read((Coffer)value, source);
            case 35:
                return Read((CofferConfiguration)value, source);
            case 36:
                return Read((PrestigeBucket)value, source);
            case 37:
                return Read((TaskData)value, source);
            case 38:
                return Read((Sugar.Quests.Quest)value, source);
            case 39:
                return Read((ArtAssetObject)value, source);
            case 40:
                return Read((Sugar.Npc)value, source);
            case 41:
                return ReadBoxedGeneralObjectiveFlag(value, source);
            case 42:
                return Read((Sugar.Tasks.GeneralTasks.GeneralObjectiveData)value, source);
            case 43:
                return Read((Sugar.Tasks.GeneralTasks.GeneralTaskTriggers)value, source);
            case 44:
                return Read((Database)value, source);
            case 45:
                return Read((FilePackage)value, source);
            case 46:
                return Read((MetadataPackage)value, source);
            case 47:
                return Read((global::Sugar.UI.Font)value, source);
            case 48:
                return Read((AtlasData)value, source);
            case 49:
                return Read((Frame)value, source);
            case 50:
                return Read((AtlasMeta)value, source);
            case 51:
                return Read((AtlasRect)value, source);
            case 52:
                return Read((ItemFiles)value, source);
            case 53:
                return Read((PortraitFiles)value, source);
            case 54:
                return Read((IAPCurrencyProduct)value, source);
            case 55:
                return Read((DailyConfig)value, source);
            case 56:
                return Read((Day)value, source);
            case 57:
                return Read((IAPStoreConfig)value, source);
            case 58:
                return Read((RushConfig.CostBucket)value, source);
            case 59:
                return Read((RushConfig.CostConfig)value, source);
            case 60:
                return Read((RushConfig)value, source);
            case 61:
                return Read((MiscConfig)value, source);
        }
        // An unknown key yields null, which the caller must treat as "not handled" rather than as
        // an empty object.
        return null;
    }

    /// <summary>
    /// Unboxes an existing Dialog.SpeakerOrientation when one was supplied, otherwise starts from
    /// the type's default value, then reads and re-boxes the result for the object-typed
    /// Deserialize path.
    /// </summary>
    internal static object ReadBoxedSpeakerOrientation(object value, ProtoReader source)
    {
        // A non-null value is unboxed so the Read overload receives the current value rather than
        // the default.
        if (value != null)
        {
            return Read((Dialog.SpeakerOrientation)value, source);
        }
        // With no incoming value the read starts from default(Dialog.SpeakerOrientation), the zero
        // value of that type.
        return Read(default(Dialog.SpeakerOrientation), source);
    }

    /// <summary>
    /// Follows the same null-to-default pattern for Dialog.VerticalAlignment, serving key 10 in
    /// Deserialize.
    /// </summary>
    internal static object ReadBoxedVerticalAlignment(object value, ProtoReader source)
    {
        if (value != null)
        {
            return Read((Dialog.VerticalAlignment)value, source);
        }
        return Read(default(Dialog.VerticalAlignment), source);
    }

    /// <summary>
    /// Follows the same null-to-default pattern for Dialog.HorizontalAlignment, serving key 11 in
    /// Deserialize.
    /// </summary>
    internal static object ReadBoxedHorizontalAlignment(object value, ProtoReader source)
    {
        if (value != null)
        {
            return Read((Dialog.HorizontalAlignment)value, source);
        }
        return Read(default(Dialog.HorizontalAlignment), source);
    }

    /// <summary>
    /// Follows the same null-to-default pattern for DurationUnits, serving key 17 in Deserialize.
    /// </summary>
    internal static object ReadBoxedDurationUnits(object value, ProtoReader source)
    {
        if (value != null)
        {
            return Read((DurationUnits)value, source);
        }
        return Read(default(DurationUnits), source);
    }

    /// <summary>
    /// Follows the same null-to-default pattern for GeneralObjectiveFlag, serving key 41 in
    /// Deserialize.
    /// </summary>
    internal static object ReadBoxedGeneralObjectiveFlag(object value, ProtoReader source)
    {
        if (value != null)
        {
            return Read((Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)value, source);
        }
        return Read(default(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag), source);
    }

    /// <summary>
    /// The static constructor runs before any static member is used or any instance is created, so
    /// knownTypes is filled before GetKeyImpl can first query it.
    /// </summary>
    static ProtoSerializer()
    {
        // Holds 62 entries numbered 0 to 61 with no gaps, matching the initial capacity of 62;
        // each number must equal the case label used for the same type in Serialize and
        // Deserialize, and a type listed twice would make the collection initializer throw
        // ArgumentException when the class is first used.
        knownTypes = new Dictionary<Type, int>(62)
        {
            {
                typeof(BalancingData),
                0
            },
            {
                typeof(Camp),
                1
            },
            {
                typeof(Camp.Cost),
                2
            },
            {
                typeof(Category),
                3
            },
            {
                typeof(ExpLevel),
                4
            },
            {
                typeof(PlotLevel),
                5
            },
            {
                typeof(StartingConfig),
                6
            },
            {
                typeof(Subcategory),
                7
            },
            {
                typeof(Dialog),
                8
            },
            {
                typeof(Dialog.SpeakerOrientation),
                9
            },
            {
                typeof(Dialog.VerticalAlignment),
                10
            },
            {
                typeof(Dialog.HorizontalAlignment),
                11
            },
            {
                typeof(Dialog.Message),
                12
            },
            {
                typeof(Portrait),
                13
            },
            {
                typeof(Speaker),
                14
            },
            {
                typeof(Speaker.Variant),
                15
            },
            {
                typeof(Sugar.Quests.Cost),
                16
            },
            {
                typeof(DurationUnits),
                17
            },
            {
                typeof(Duration),
                18
            },
            {
                typeof(Requirement),
                19
            },
            {
                typeof(Requirement.Item),
                20
            },
            {
                typeof(Requirement.Quest),
                21
            },
            {
                typeof(Requirement.Room),
                22
            },
            {
                typeof(Requirement.Task),
                23
            },
            {
                typeof(Sugar.Quests.Reward),
                24
            },
            {
                typeof(Sugar.Quests.Reward.Chance),
                25
            },
            {
                typeof(RoomType),
                26
            },
            {
                typeof(NextTask),
                27
            },
            {
                typeof(Sugar.Tasks.RoomTasks.RoomObjectiveData),
                28
            },
            {
                typeof(Sugar.Tasks.Reward),
                29
            },
            {
                typeof(QuestReward),
                30
            },
            {
                typeof(Image),
                31
            },
            {
                typeof(SimpleVector3),
                32
            },
            {
                typeof(Sugar.Common.File),
                33
            },
            {
                typeof(Coffer),
                34
            },
            {
                typeof(CofferConfiguration),
                35
            },
            {
                typeof(PrestigeBucket),
                36
            },
            {
                typeof(TaskData),
                37
            },
            {
                typeof(Sugar.Quests.Quest),
                38
            },
            {
                typeof(ArtAssetObject),
                39
            },
            {
                typeof(Sugar.Npc),
                40
            },
            {
                typeof(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag),
                41
            },
            {
                typeof(Sugar.Tasks.GeneralTasks.GeneralObjectiveData),
                42
            },
            {
                typeof(Sugar.Tasks.GeneralTasks.GeneralTaskTriggers),
                43
            },
            {
                typeof(Database),
                44
            },
            {
                typeof(FilePackage),
                45
            },
            {
                typeof(MetadataPackage),
                46
            },
            {
                typeof(global::Sugar.UI.Font),
                47
            },
            {
                typeof(AtlasData),
                48
            },
            {
                typeof(Frame),
                49
            },
            {
                typeof(AtlasMeta),
                50
            },
            {
                typeof(AtlasRect),
                51
            },
            {
                typeof(ItemFiles),
                52
            },
            {
                typeof(PortraitFiles),
                53
            },
            {
                typeof(IAPCurrencyProduct),
                54
            },
            {
                typeof(DailyConfig),
                55
            },
            {
                typeof(Day),
                56
            },
            {
                typeof(IAPStoreConfig),
                57
            },
            {
                typeof(RushConfig.CostBucket),
                58
            },
            {
                typeof(RushConfig.CostConfig),
                59
            },
            {
                typeof(RushConfig),
                60
            },
            {
                typeof(MiscConfig),
                61
            }
        };
    }
}
