/*
 * Converts Npc and GeneralObjectiveData objects, and GeneralObjectiveFlag values, to and from the
 * protobuf wire format using protobuf-net's ProtoReader and ProtoWriter. Each object Read loops
 * over field headers until ReadFieldHeader returns zero. It assigns each known field onto the
 * instance and skips unknown ones, creating the instance and registering it with NoteObject when
 * the first field arrives, or at the end if none did. The Write methods emit a field only when its
 * value differs from the type default, so absent fields leave properties as the instance already
 * had them. Field numbers and enum wire numbers must agree between each Write and its matching
 * Read.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Sugar.Tasks.GeneralTasks;

public sealed partial class ProtoSerializer : TypeModel
{
    /// <summary>
    /// Merges an Npc message into instance, or into a new Npc when instance is null, and returns
    /// that object. Fields 1 to 3 are strings (Room, ClassType, Name), 4 is the Unique flag and 5
    /// is RequiredTasks as a 32-bit integer. A field that appears more than once overwrites the
    /// earlier value, so the last occurrence wins.
    /// </summary>
    static Sugar.Npc Read(Sugar.Npc instance, ProtoReader source)
    {
        int fieldNumber;
        // ReadFieldHeader returns zero at the end of the current message, which ends the loop; any
        // positive number is the field tag to dispatch on.
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    // The instance is created lazily on the first field seen and registered with
                    // NoteObject so the reader can track it as the object being built. Every case
                    // repeats this guard so the assignment after it never hits a null instance.
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Npc(), source);
                    }
                    // A string is only assigned when ReadString returns non-null; otherwise the
                    // property keeps the value it had before this read.
                    string room = source.ReadString();
                    if (room != null) instance.Room = room;
                    break;
                case 2:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Npc(), source);
                    }
                    string classType = source.ReadString();
                    if (classType != null) instance.ClassType = classType;
                    break;
                case 3:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Npc(), source);
                    }
                    string name = source.ReadString();
                    if (name != null) instance.Name = name;
                    break;
                case 4:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Npc(), source);
                    }
                    // Unique and RequiredTasks are assigned unconditionally, so a field present on
                    // the wire with value false or 0 overwrites whatever the supplied instance
                    // held.
                    instance.Unique = source.ReadBoolean();
                    break;
                case 5:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Npc(), source);
                    }
                    // RequiredTasks is read as a varint Int32, so a wire value such as 3 sets
                    // RequiredTasks to 3 directly with no range check.
                    instance.RequiredTasks = source.ReadInt32();
                    break;
                default:
                    {
                        // Unknown field numbers (for example 6 or higher) still cause the instance
                        // to be created before the data is skipped. An input carrying only unknown
                        // fields therefore yields an empty Npc rather than null.
                        if (instance == null)
                        {
                            ProtoReader.NoteObject(instance = new Sugar.Npc(), source);
                        }
                        // SkipField consumes the unknown field's payload according to its wire
                        // type, keeping the reader positioned at the next header.
                        source.SkipField();
                        break;
                    }
            }
        }
        // An empty message, where the loop never runs, still produces a fresh registered Npc.
        // Callers can therefore rely on a non-null return.
        if(instance == null)
                {
            ProtoReader.NoteObject(instance = new Sugar.Npc(), source);
                }
        return instance;
    }
    /// <summary>
    /// Writes the flag as field 1 with varint wire type, mapping each enum member to a fixed number
    /// from 0 (None) to 15 (RateUs). For example, PlayerLevel is written as tag 1 followed by the
    /// varint 4.
    /// </summary>
    static void Write(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag value, ProtoWriter dest)
    {
        // The header is written before the value is checked. A value outside the known members
        // reaches ThrowEnumException after the header has already gone to dest.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        // The explicit switch pins the wire numbers to these members rather than to the enum's
        // underlying integers. Reordering or renumbering the enum therefore does not change the
        // output unless these cases change too.
        switch (value)
        {
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.None:
                ProtoWriter.WriteInt32(0, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.NpcArrival:
                ProtoWriter.WriteInt32(1, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.RoomLevel:
                ProtoWriter.WriteInt32(2, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.RoomType:
                ProtoWriter.WriteInt32(3, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.PlayerLevel:
                ProtoWriter.WriteInt32(4, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.PlayerPrestige:
                ProtoWriter.WriteInt32(5, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.PlotsUnlocked:
                ProtoWriter.WriteInt32(6, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.QuestCompleted:
                ProtoWriter.WriteInt32(7, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.VisitRandomCastle:
                ProtoWriter.WriteInt32(8, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.VisitFriendsCastle:
                ProtoWriter.WriteInt32(9, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.RoomTaskCompleted:
                ProtoWriter.WriteInt32(10, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.CollectedWood:
                ProtoWriter.WriteInt32(11, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.Facebook:
                ProtoWriter.WriteInt32(12, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.Twitter:
                ProtoWriter.WriteInt32(13, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.Instagram:
                ProtoWriter.WriteInt32(14, dest);
                break;
            case Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.RateUs:
                ProtoWriter.WriteInt32(15, dest);
                break;
            // Any value not listed, such as a cast integer like (GeneralObjectiveFlag)16, makes
            // ProtoWriter throw instead of writing an unknown number.
            default:
                    ProtoWriter.ThrowEnumException(dest, value);
                    break;
        }
    }
    /// <summary>
    /// Reads one varint at the current reader position and maps it back to a GeneralObjectiveFlag
    /// using the same table as the Write above. For example, wire 9 gives VisitFriendsCastle.
    /// </summary>
    static Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag Read(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag value, ProtoReader source)
    {
        // The result starts at the enum default. Each listed case overwrites it, and the default
        // branch throws, so the initial value is only reached on a path that does not return
        // normally.
        Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag result = default(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag);
        // Negative or out-of-range varints are not clamped here. They fall to the default branch
        // below.
        int wireValue = source.ReadInt32();
        switch(wireValue)
        {
            case 0:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.None;
            break;
            case 1:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.NpcArrival;
            break;
            case 2:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.RoomLevel;
            break;
            case 3:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.RoomType;
            break;
            case 4:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.PlayerLevel;
            break;
            case 5:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.PlayerPrestige;
            break;
            case 6:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.PlotsUnlocked;
            break;
            case 7:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.QuestCompleted;
            break;
            case 8:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.VisitRandomCastle;
            break;
            case 9:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.VisitFriendsCastle;
            break;
            case 10:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.RoomTaskCompleted;
            break;
            case 11:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.CollectedWood;
            break;
            case 12:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.Facebook;
            break;
            case 13:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.Twitter;
            break;
            case 14:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.Instagram;
            break;
            case 15:
            result = Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag.RateUs;
            break;
            // Wire values outside 0 to 15, such as 16 or -1, make the reader throw an enum
            // exception naming GeneralObjectiveFlag and the offending number.
            default:
                source.ThrowEnumException(typeof(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag), wireValue);
                break;
        }
        return result;
    }
    /// <summary>
    /// Serializes a GeneralObjectiveData as up to 31 fields in ascending field-number order. It
    /// skips every int equal to 0, every bool equal to false and every null string. An object with
    /// only Count = 3 and RequiredCount = 5 set produces just field 2 = 3 and field 3 = 5.
    /// </summary>
    static void Write(Sugar.Tasks.GeneralTasks.GeneralObjectiveData value, ProtoWriter dest)
    {
        // Only the exact GeneralObjectiveData type is accepted; a derived object is rejected with
        // ThrowUnexpectedSubtype before anything is written. A null value would fail at GetType
        // with a NullReferenceException.
        if (value.GetType() != typeof(Sugar.Tasks.GeneralTasks.GeneralObjectiveData)) TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Tasks.GeneralTasks.GeneralObjectiveData), value.GetType());
        int index = value.Index;
        // Zero is treated as "not set" and omitted. When read back into a fresh object, Index
        // keeps its initial value, which is only 0 if the type does not set it otherwise.
        if (index != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(index, dest);
        }
        int count = value.Count;
        if (count != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(count, dest);
        }
        int requiredCount = value.RequiredCount;
        if (requiredCount != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(requiredCount, dest);
        }
        string description = value.Description;
        // Null strings are skipped, while an empty string is still written as a length-prefixed
        // field of length zero.
        if (description != null)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            ProtoWriter.WriteString(description, dest);
        }
        bool isComplete = value.IsComplete;
        // False booleans are never written, so a reader merging into an existing object whose
        // IsComplete is true will leave it true. Only fresh objects reliably come back matching
        // the source.
        if (isComplete)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(isComplete, dest);
        }
        bool npcArrivalEnabled = value.NpcArrivalEnabled;
        if (npcArrivalEnabled)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(npcArrivalEnabled, dest);
        }
        string npcArrival = value.NpcArrival;
        if (npcArrival != null)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            ProtoWriter.WriteString(npcArrival, dest);
        }
        bool roomLevelEnabled = value.RoomLevelEnabled;
        if (roomLevelEnabled)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(roomLevelEnabled, dest);
        }
        int roomLevel = value.RoomLevel;
        if (roomLevel != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteInt32(roomLevel, dest);
        }
        bool roomTypeEnabled = value.RoomTypeEnabled;
        if (roomTypeEnabled)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(roomTypeEnabled, dest);
        }
        string roomType = value.RoomType;
        if (roomType != null)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
            ProtoWriter.WriteString(roomType, dest);
        }
        bool playerLevelEnabled = value.PlayerLevelEnabled;
        if (playerLevelEnabled)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(playerLevelEnabled, dest);
        }
        int playerLevel = value.PlayerLevel;
        if (playerLevel != 0)
        {
            ProtoWriter.WriteFieldHeader(13, WireType.Variant, dest);
            ProtoWriter.WriteInt32(playerLevel, dest);
        }
        bool playerPrestigeEnabled = value.PlayerPrestigeEnabled;
        if (playerPrestigeEnabled)
        {
            ProtoWriter.WriteFieldHeader(14, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(playerPrestigeEnabled, dest);
        }
        int playerPrestige = value.PlayerPrestige;
        if (playerPrestige != 0)
        {
            ProtoWriter.WriteFieldHeader(15, WireType.Variant, dest);
            ProtoWriter.WriteInt32(playerPrestige, dest);
        }
        // Field numbers do not follow property pairs. PlotUnlocked is field 16, but its
        // PlotUnlockedEnabled flag is field 25, and the VisitRandomCastle and VisitFriendsCastle
        // enabled flags are 26 and 27. The Read switch below uses the same numbers, and both sides
        // must change together.
        int plotUnlocked = value.PlotUnlocked;
        if (plotUnlocked != 0)
        {
            ProtoWriter.WriteFieldHeader(16, WireType.Variant, dest);
            ProtoWriter.WriteInt32(plotUnlocked, dest);
        }
        bool questCompletedEnabled = value.QuestCompletedEnabled;
        if (questCompletedEnabled)
        {
            ProtoWriter.WriteFieldHeader(17, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(questCompletedEnabled, dest);
        }
        string questCompleted = value.QuestCompleted;
        if (questCompleted != null)
        {
            ProtoWriter.WriteFieldHeader(18, WireType.String, dest);
            ProtoWriter.WriteString(questCompleted, dest);
        }
        bool visitRandomCastle = value.VisitRandomCastle;
        if (visitRandomCastle)
        {
            ProtoWriter.WriteFieldHeader(19, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(visitRandomCastle, dest);
        }
        bool visitFriendsCastle = value.VisitFriendsCastle;
        if (visitFriendsCastle)
        {
            ProtoWriter.WriteFieldHeader(20, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(visitFriendsCastle, dest);
        }
        bool roomTaskCompletedEnabled = value.RoomTaskCompletedEnabled;
        if (roomTaskCompletedEnabled)
        {
            ProtoWriter.WriteFieldHeader(21, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(roomTaskCompletedEnabled, dest);
        }
        string roomTaskCompleted = value.RoomTaskCompleted;
        if (roomTaskCompleted != null)
        {
            ProtoWriter.WriteFieldHeader(22, WireType.String, dest);
            ProtoWriter.WriteString(roomTaskCompleted, dest);
        }
        bool collectedWoodEnabled = value.CollectedWoodEnabled;
        if (collectedWoodEnabled)
        {
            ProtoWriter.WriteFieldHeader(23, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(collectedWoodEnabled, dest);
        }
        int collectedWood = value.CollectedWood;
        if (collectedWood != 0)
        {
            ProtoWriter.WriteFieldHeader(24, WireType.Variant, dest);
            ProtoWriter.WriteInt32(collectedWood, dest);
        }
        // Fields 25 to 31 are all booleans written only when true. A fully default object
        // therefore produces no bytes at all from this method.
        bool plotUnlockedEnabled = value.PlotUnlockedEnabled;
        if (plotUnlockedEnabled)
        {
            ProtoWriter.WriteFieldHeader(25, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(plotUnlockedEnabled, dest);
        }
        bool visitRandomCastleEnabled = value.VisitRandomCastleEnabled;
        if (visitRandomCastleEnabled)
        {
            ProtoWriter.WriteFieldHeader(26, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(visitRandomCastleEnabled, dest);
        }
        bool visitFriendsCastleEnabled = value.VisitFriendsCastleEnabled;
        if (visitFriendsCastleEnabled)
        {
            ProtoWriter.WriteFieldHeader(27, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(visitFriendsCastleEnabled, dest);
        }
        bool facebookEnabled = value.FacebookEnabled;
        if (facebookEnabled)
        {
            ProtoWriter.WriteFieldHeader(28, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(facebookEnabled, dest);
        }
        bool twitterEnabled = value.TwitterEnabled;
        if (twitterEnabled)
        {
            ProtoWriter.WriteFieldHeader(29, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(twitterEnabled, dest);
        }
        bool instagramEnabled = value.InstagramEnabled;
        if (instagramEnabled)
        {
            ProtoWriter.WriteFieldHeader(30, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(instagramEnabled, dest);
        }
        bool rateUsEnabled = value.RateUsEnabled;
        if (rateUsEnabled)
        {
            ProtoWriter.WriteFieldHeader(31, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(rateUsEnabled, dest);
        }
    }
    /// <summary>
    /// Merges a GeneralObjectiveData message into instance, or a new object when instance is null,
    /// and returns it. Each field number from 1 to 31 sets the property that the Write above emits
    /// under the same number, and repeated fields overwrite earlier ones.
    /// </summary>
    static Sugar.Tasks.GeneralTasks.GeneralObjectiveData Read(Sugar.Tasks.GeneralTasks.GeneralObjectiveData instance, ProtoReader source)
    {
        int fieldNumber;
        // The loop ends when ReadFieldHeader reports the end of this message with zero. Field
        // order on the wire does not matter because each header is dispatched on its own.
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    // As in the Npc reader, the object is built lazily and registered with
                    // NoteObject on the first field of any kind. The same guard is repeated in
                    // every case.
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    // Integer fields are read as varint Int32 and assigned even when the wire
                    // value is 0. An explicit zero on the wire therefore clears a previously set
                    // value.
                    instance.Index = source.ReadInt32();
                    break;
                case 2:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.Count = source.ReadInt32();
                    break;
                case 3:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.RequiredCount = source.ReadInt32();
                    break;
                case 4:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    // Strings are only assigned when non-null, so the property set before this
                    // read survives if ReadString returns null.
                    string description = source.ReadString();
                    if (description != null) instance.Description = description;
                    break;
                case 5:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    // Boolean fields are assigned whatever the wire carries. The Write above only
                    // ever emits true, but a stream that carries false for field 5 will still
                    // reset IsComplete.
                    instance.IsComplete = source.ReadBoolean();
                    break;
                case 6:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.NpcArrivalEnabled = source.ReadBoolean();
                    break;
                case 7:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    string npcArrival = source.ReadString();
                    if (npcArrival != null) instance.NpcArrival = npcArrival;
                    break;
                case 8:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.RoomLevelEnabled = source.ReadBoolean();
                    break;
                case 9:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.RoomLevel = source.ReadInt32();
                    break;
                case 10:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.RoomTypeEnabled = source.ReadBoolean();
                    break;
                case 11:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    string roomType = source.ReadString();
                    if (roomType != null) instance.RoomType = roomType;
                    break;
                case 12:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.PlayerLevelEnabled = source.ReadBoolean();
                    break;
                case 13:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.PlayerLevel = source.ReadInt32();
                    break;
                case 14:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.PlayerPrestigeEnabled = source.ReadBoolean();
                    break;
                case 15:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.PlayerPrestige = source.ReadInt32();
                    break;
                case 16:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    // Field 16 holds the PlotUnlocked count as an Int32. Its enabled flag arrives
                    // separately as field 25, possibly in a different position in the stream.
                    instance.PlotUnlocked = source.ReadInt32();
                    break;
                case 17:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.QuestCompletedEnabled = source.ReadBoolean();
                    break;
                case 18:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    string questCompleted = source.ReadString();
                    if (questCompleted != null) instance.QuestCompleted = questCompleted;
                    break;
                case 19:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.VisitRandomCastle = source.ReadBoolean();
                    break;
                case 20:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.VisitFriendsCastle = source.ReadBoolean();
                    break;
                case 21:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.RoomTaskCompletedEnabled = source.ReadBoolean();
                    break;
                case 22:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    string roomTaskCompleted = source.ReadString();
                    if (roomTaskCompleted != null) instance.RoomTaskCompleted = roomTaskCompleted;
                    break;
                case 23:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.CollectedWoodEnabled = source.ReadBoolean();
                    break;
                case 24:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.CollectedWood = source.ReadInt32();
                    break;
                case 25:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    // Field 25 is the PlotUnlockedEnabled boolean. It sits after CollectedWood
                    // (24) rather than next to PlotUnlocked (16), matching the Write numbering.
                    instance.PlotUnlockedEnabled = source.ReadBoolean();
                    break;
                case 26:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.VisitRandomCastleEnabled = source.ReadBoolean();
                    break;
                case 27:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.VisitFriendsCastleEnabled = source.ReadBoolean();
                    break;
                case 28:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.FacebookEnabled = source.ReadBoolean();
                    break;
                case 29:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.TwitterEnabled = source.ReadBoolean();
                    break;
                case 30:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.InstagramEnabled = source.ReadBoolean();
                    break;
                case 31:
                    if (instance == null)
                    {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                    }
                    instance.RateUsEnabled = source.ReadBoolean();
                    break;
                // Field numbers outside 1 to 31 are skipped without error after the instance is
                // created. Data from a stream with extra fields still loads, and the extras are
                // discarded.
                default:
                    {
                        if (instance == null)
                        {
                            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                        }
                        source.SkipField();
                        break;
                    }
            }
        }
        // A message with no fields yields a new registered GeneralObjectiveData, so the method
        // never returns null, even on empty input with a null instance.
        if(instance == null)
                {
            ProtoReader.NoteObject(instance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData(), source);
                }
        return instance;
    }
}
