using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Sugar.Tasks.GeneralTasks;

public sealed partial class ProtoSerializer : TypeModel
{
    /// <summary>
    /// Fills an Npc from the reader. When an instance is passed in, it is updated in place, and
    /// fields missing from the data keep their current values. When instance is null, an object is
    /// created at first need, so the result is never null.
    /// </summary>
    static Sugar.Npc Read(Sugar.Npc instance, ProtoReader source)
    {
        int _fieldHeader;
        // ReadFieldHeader returns 0 at the end of the message, which ends the loop. Each positive
        // result is a field number whose payload has not been read yet.
        while ((_fieldHeader = source.ReadFieldHeader()) > 0)
        {
            switch (_fieldHeader)
            {
                case 1:
                    string _field1;
                    // Each case creates the object only when instance is still null, so an
                    // instance supplied by the caller is never replaced.
                    if (instance == null)
                    {
                            var _newNpc = new Sugar.Npc();
                            // The new object is registered with the reader before any field is
                            // read into it, so the reader's object tracking sees it from the
                            // start.
                            ProtoReader.NoteObject(_newNpc, source);
                            instance = _newNpc;
                    }
                    _field1 = source.ReadString();
                    // A null result leaves the current Room unchanged rather than clearing it.
                    if (_field1 != null) instance.Room = _field1;
                    break;
                case 2:
                    string _field2;
                    if (instance == null)
                    {
                            var _newNpc = new Sugar.Npc();
                            ProtoReader.NoteObject(_newNpc, source);
                            instance = _newNpc;
                    }
                    _field2 = source.ReadString();
                    if (_field2 != null) instance.ClassType = _field2;
                    break;
                case 3:
                    string _field3;
                    if (instance == null)
                    {
                            var _newNpc = new Sugar.Npc();
                            ProtoReader.NoteObject(_newNpc, source);
                            instance = _newNpc;
                    }
                    _field3 = source.ReadString();
                    if (_field3 != null) instance.Name = _field3;
                    break;
                case 4:
                    bool _field4;
                    if (instance == null)
                    {
                            var _newNpc = new Sugar.Npc();
                            ProtoReader.NoteObject(_newNpc, source);
                            instance = _newNpc;
                    }
                    _field4 = source.ReadBoolean();
                    // Booleans are assigned without a check, so an explicit false in the data
                    // overwrites a true already on the instance.
                    instance.Unique = _field4;
                    break;
                case 5:
                    int _field5;
                    if (instance == null)
                    {
                            var _newNpc = new Sugar.Npc();
                            ProtoReader.NoteObject(_newNpc, source);
                            instance = _newNpc;
                    }
                    _field5 = source.ReadInt32();
                    instance.RequiredTasks = _field5;
                    break;
                // Unknown field numbers are skipped, so data carrying fields beyond 5 still loads.
                // The object is still created, so a message holding only unknown fields yields an
                // Npc.
                default:
                    {
                        if (instance == null)
                        {
                            var _newNpc = new Sugar.Npc();
                            ProtoReader.NoteObject(_newNpc, source);
                            instance = _newNpc;
                        }
                        source.SkipField();
                        break;
                    }
            }
        }
        // An empty message runs the loop zero times. This step makes sure a null instance still
        // comes back as a new, all-default Npc.
        if(instance == null)
                {
            var _newNpc = new Sugar.Npc();
            ProtoReader.NoteObject(_newNpc, source);
            instance = _newNpc;
                }
        return instance;
    }
    /// <summary>
    /// Writes the enum as field 1 with a varint payload. The header is written even for 0, so the
    /// value is always present in the output.
    /// </summary>
    static void Write(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag value, ProtoWriter dest)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        // Each member is written as its own numeric value, so renumbering the enum changes saved
        // data, and old data then loads as different kinds. Only 0 to 15 are accepted. Anything
        // else, including a combined value such as 3 | 16 = 19, throws instead of being written.
        switch (value)
        {
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)0:
                // Writes the same number as the member's value. Zero is written here, unlike the
                // zero-skipping in the data writer below.
                ProtoWriter.WriteInt32(0, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)1:
                ProtoWriter.WriteInt32(1, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)2:
                ProtoWriter.WriteInt32(2, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)3:
                ProtoWriter.WriteInt32(3, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)4:
                ProtoWriter.WriteInt32(4, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)5:
                ProtoWriter.WriteInt32(5, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)6:
                ProtoWriter.WriteInt32(6, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)7:
                ProtoWriter.WriteInt32(7, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)8:
                ProtoWriter.WriteInt32(8, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)9:
                ProtoWriter.WriteInt32(9, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)10:
                ProtoWriter.WriteInt32(10, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)11:
                ProtoWriter.WriteInt32(11, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)12:
                ProtoWriter.WriteInt32(12, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)13:
                ProtoWriter.WriteInt32(13, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)14:
                ProtoWriter.WriteInt32(14, dest);
                break;
            case (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)15:
                ProtoWriter.WriteInt32(15, dest);
                break;
            default:
                    // Out-of-range values throw here after the header has already gone out, so the
                    // output holds a field with no payload.
                    ProtoWriter.ThrowEnumException(dest, value);
                    break;
        }
    }
    /// <summary>
    /// Reads only the varint payload, because the caller has already consumed the field header. The
    /// result starts at the enum's default and is replaced for 0 to 15.
    /// </summary>
    static Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag Read(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag value, ProtoReader source)
    {
        Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag result = default(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag);
        // A kind from data with a larger enum arrives here as its raw number and is checked below.
        int num = source.ReadInt32();
        switch(num)
        {
            case 0:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)0;
            break;
            case 1:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)1;
            break;
            case 2:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)2;
            break;
            case 3:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)3;
            break;
            case 4:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)4;
            break;
            case 5:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)5;
            break;
            case 6:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)6;
            break;
            case 7:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)7;
            break;
            case 8:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)8;
            break;
            case 9:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)9;
            break;
            case 10:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)10;
            break;
            case 11:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)11;
            break;
            case 12:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)12;
            break;
            case 13:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)13;
            break;
            case 14:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)14;
            break;
            case 15:
            result = (Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag)15;
            break;
            // Any other number, such as 16 or a negative value, throws. Data with a kind outside 0
            // to 15 fails to load rather than producing an undefined member.
            default:
                source.ThrowEnumException(typeof(Sugar.Tasks.GeneralTasks.GeneralObjectiveFlag), num);
                break;
        }
        return result;
    }
    /// <summary>
    /// Writes each property that is not 0, false or null, in field order 1 to 31. Field numbers and
    /// wire types here must match the cases in the matching Read, which goes by number alone.
    /// Changing one side without the other breaks loading.
    /// </summary>
    static void Write(Sugar.Tasks.GeneralTasks.GeneralObjectiveData value, ProtoWriter dest)
    {
        // Only this exact type is accepted. A derived type's extra state has no field number here
        // and would be silently lost, so a subtype throws instead of being written.
        if (value.GetType() != typeof(Sugar.Tasks.GeneralTasks.GeneralObjectiveData)) TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Tasks.GeneralTasks.GeneralObjectiveData), value.GetType());
        int num1 = value.Index;
        // Zero is not written. Reading into a new object gives back 0 only if the constructor
        // leaves Index at 0. The same holds for every int, bool and string left out below.
        if (num1 != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            // Int32 varints carry 7 bits per byte. 300 takes two bytes (0xAC 0x02), and any
            // negative value takes ten bytes because it is sign-extended to 64 bits.
            ProtoWriter.WriteInt32(num1, dest);
        }
        int num2 = value.Count;
        if (num2 != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(num2, dest);
        }
        int num3 = value.RequiredCount;
        if (num3 != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(num3, dest);
        }
        string str1 = value.Description;
        // An empty string is not null, so it is written as a zero-length field. Only null is left
        // out.
        if (str1 != null)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            ProtoWriter.WriteString(str1, dest);
        }
        bool flag1 = value.IsComplete;
        // Only true is written. False is the default that is left out.
        if (flag1)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag1, dest);
        }
        bool flag2 = value.NpcArrivalEnabled;
        if (flag2)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag2, dest);
        }
        string str2 = value.NpcArrival;
        if (str2 != null)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            ProtoWriter.WriteString(str2, dest);
        }
        bool flag3 = value.RoomLevelEnabled;
        if (flag3)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag3, dest);
        }
        int num4 = value.RoomLevel;
        if (num4 != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteInt32(num4, dest);
        }
        bool flag4 = value.RoomTypeEnabled;
        if (flag4)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag4, dest);
        }
        string str3 = value.RoomType;
        if (str3 != null)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
            ProtoWriter.WriteString(str3, dest);
        }
        bool flag5 = value.PlayerLevelEnabled;
        if (flag5)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag5, dest);
        }
        int num5 = value.PlayerLevel;
        if (num5 != 0)
        {
            ProtoWriter.WriteFieldHeader(13, WireType.Variant, dest);
            ProtoWriter.WriteInt32(num5, dest);
        }
        bool flag6 = value.PlayerPrestigeEnabled;
        if (flag6)
        {
            ProtoWriter.WriteFieldHeader(14, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag6, dest);
        }
        int num6 = value.PlayerPrestige;
        if (num6 != 0)
        {
            ProtoWriter.WriteFieldHeader(15, WireType.Variant, dest);
            ProtoWriter.WriteInt32(num6, dest);
        }
        int num7 = value.PlotUnlocked;
        if (num7 != 0)
        {
            // From field 16 up, the header takes two bytes. (16 << 3) | 0 = 128 needs a second
            // varint byte, while field 15 gives 120 and fits in one.
            ProtoWriter.WriteFieldHeader(16, WireType.Variant, dest);
            ProtoWriter.WriteInt32(num7, dest);
        }
        bool flag7 = value.QuestCompletedEnabled;
        if (flag7)
        {
            ProtoWriter.WriteFieldHeader(17, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag7, dest);
        }
        string str4 = value.QuestCompleted;
        if (str4 != null)
        {
            ProtoWriter.WriteFieldHeader(18, WireType.String, dest);
            ProtoWriter.WriteString(str4, dest);
        }
        bool flag8 = value.VisitRandomCastle;
        if (flag8)
        {
            ProtoWriter.WriteFieldHeader(19, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag8, dest);
        }
        bool flag9 = value.VisitFriendsCastle;
        if (flag9)
        {
            ProtoWriter.WriteFieldHeader(20, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag9, dest);
        }
        bool flag10 = value.RoomTaskCompletedEnabled;
        if (flag10)
        {
            ProtoWriter.WriteFieldHeader(21, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag10, dest);
        }
        string str5 = value.RoomTaskCompleted;
        if (str5 != null)
        {
            ProtoWriter.WriteFieldHeader(22, WireType.String, dest);
            ProtoWriter.WriteString(str5, dest);
        }
        bool flag11 = value.CollectedWoodEnabled;
        if (flag11)
        {
            ProtoWriter.WriteFieldHeader(23, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag11, dest);
        }
        int num8 = value.CollectedWood;
        if (num8 != 0)
        {
            ProtoWriter.WriteFieldHeader(24, WireType.Variant, dest);
            ProtoWriter.WriteInt32(num8, dest);
        }
        bool flag12 = value.PlotUnlockedEnabled;
        if (flag12)
        {
            // The enabled flags for PlotUnlocked, VisitRandomCastle and VisitFriendsCastle sit at
            // 25 to 27, apart from their values at 16, 19 and 20. The reader matches fields only
            // by number, not by position, so each number must stay as it is.
            ProtoWriter.WriteFieldHeader(25, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag12, dest);
        }
        bool flag13 = value.VisitRandomCastleEnabled;
        if (flag13)
        {
            ProtoWriter.WriteFieldHeader(26, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag13, dest);
        }
        bool flag14 = value.VisitFriendsCastleEnabled;
        if (flag14)
        {
            ProtoWriter.WriteFieldHeader(27, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag14, dest);
        }
        bool flag15 = value.FacebookEnabled;
        if (flag15)
        {
            ProtoWriter.WriteFieldHeader(28, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag15, dest);
        }
        bool flag16 = value.TwitterEnabled;
        if (flag16)
        {
            ProtoWriter.WriteFieldHeader(29, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag16, dest);
        }
        bool flag17 = value.InstagramEnabled;
        if (flag17)
        {
            ProtoWriter.WriteFieldHeader(30, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag17, dest);
        }
        bool flag18 = value.RateUsEnabled;
        if (flag18)
        {
            ProtoWriter.WriteFieldHeader(31, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(flag18, dest);
        }
    }
    /// <summary>
    /// Same merge behaviour as the Npc reader. An instance passed in is updated in place, a null
    /// one is created at the first field, and missing fields keep their existing values.
    /// </summary>
    static Sugar.Tasks.GeneralTasks.GeneralObjectiveData Read(Sugar.Tasks.GeneralTasks.GeneralObjectiveData instance, ProtoReader source)
    {
        int _fieldHeader;
        while ((_fieldHeader = source.ReadFieldHeader()) > 0)
        {
            switch (_fieldHeader)
            {
                case 1:
                    int _field1;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    // Ints are assigned without a check, so an explicit 0 in the data overwrites a
                    // non-zero value on the instance. Because the writer never sends 0, this only
                    // happens with data from elsewhere.
                    _field1 = source.ReadInt32();
                    instance.Index = _field1;
                    break;
                case 2:
                    int _field2;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field2 = source.ReadInt32();
                    instance.Count = _field2;
                    break;
                case 3:
                    int _field3;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field3 = source.ReadInt32();
                    instance.RequiredCount = _field3;
                    break;
                case 4:
                    string _field4;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field4 = source.ReadString();
                    // A null string leaves Description unchanged.
                    if (_field4 != null) instance.Description = _field4;
                    break;
                case 5:
                    bool _field5;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field5 = source.ReadBoolean();
                    // A missing field and an explicit false give the same result, except when the
                    // instance passed in already holds true.
                    instance.IsComplete = _field5;
                    break;
                case 6:
                    bool _field6;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field6 = source.ReadBoolean();
                    instance.NpcArrivalEnabled = _field6;
                    break;
                case 7:
                    string _field7;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field7 = source.ReadString();
                    if (_field7 != null) instance.NpcArrival = _field7;
                    break;
                case 8:
                    bool _field8;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field8 = source.ReadBoolean();
                    instance.RoomLevelEnabled = _field8;
                    break;
                case 9:
                    int _field9;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field9 = source.ReadInt32();
                    instance.RoomLevel = _field9;
                    break;
                case 10:
                    bool _field10;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field10 = source.ReadBoolean();
                    instance.RoomTypeEnabled = _field10;
                    break;
                case 11:
                    string _field11;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field11 = source.ReadString();
                    if (_field11 != null) instance.RoomType = _field11;
                    break;
                case 12:
                    bool _field12;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field12 = source.ReadBoolean();
                    instance.PlayerLevelEnabled = _field12;
                    break;
                case 13:
                    int _field13;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field13 = source.ReadInt32();
                    instance.PlayerLevel = _field13;
                    break;
                case 14:
                    bool _field14;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field14 = source.ReadBoolean();
                    instance.PlayerPrestigeEnabled = _field14;
                    break;
                case 15:
                    int _field15;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field15 = source.ReadInt32();
                    instance.PlayerPrestige = _field15;
                    break;
                case 16:
                    int _field16;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field16 = source.ReadInt32();
                    instance.PlotUnlocked = _field16;
                    break;
                case 17:
                    bool _field17;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field17 = source.ReadBoolean();
                    instance.QuestCompletedEnabled = _field17;
                    break;
                case 18:
                    string _field18;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field18 = source.ReadString();
                    if (_field18 != null) instance.QuestCompleted = _field18;
                    break;
                case 19:
                    bool _field19;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field19 = source.ReadBoolean();
                    instance.VisitRandomCastle = _field19;
                    break;
                case 20:
                    bool _field20;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field20 = source.ReadBoolean();
                    instance.VisitFriendsCastle = _field20;
                    break;
                case 21:
                    bool _field21;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field21 = source.ReadBoolean();
                    instance.RoomTaskCompletedEnabled = _field21;
                    break;
                case 22:
                    string _field22;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field22 = source.ReadString();
                    if (_field22 != null) instance.RoomTaskCompleted = _field22;
                    break;
                case 23:
                    bool _field23;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field23 = source.ReadBoolean();
                    instance.CollectedWoodEnabled = _field23;
                    break;
                case 24:
                    int _field24;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field24 = source.ReadInt32();
                    instance.CollectedWood = _field24;
                    break;
                case 25:
                    bool _field25;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field25 = source.ReadBoolean();
                    instance.PlotUnlockedEnabled = _field25;
                    break;
                case 26:
                    bool _field26;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field26 = source.ReadBoolean();
                    instance.VisitRandomCastleEnabled = _field26;
                    break;
                case 27:
                    bool _field27;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field27 = source.ReadBoolean();
                    instance.VisitFriendsCastleEnabled = _field27;
                    break;
                case 28:
                    bool _field28;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field28 = source.ReadBoolean();
                    instance.FacebookEnabled = _field28;
                    break;
                case 29:
                    bool _field29;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field29 = source.ReadBoolean();
                    instance.TwitterEnabled = _field29;
                    break;
                case 30:
                    bool _field30;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field30 = source.ReadBoolean();
                    instance.InstagramEnabled = _field30;
                    break;
                case 31:
                    bool _field31;
                    if (instance == null)
                    {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                    }
                    _field31 = source.ReadBoolean();
                    instance.RateUsEnabled = _field31;
                    break;
                // Field numbers above 31, or any number not listed, are skipped without error, so
                // data with extra fields still loads.
                default:
                    {
                        if (instance == null)
                        {
                            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
                            ProtoReader.NoteObject(_newInstance, source);
                            instance = _newInstance;
                        }
                        source.SkipField();
                        break;
                    }
            }
        }
        // An empty message still yields a new GeneralObjectiveData, never null.
        if(instance == null)
                {
            var _newInstance = new Sugar.Tasks.GeneralTasks.GeneralObjectiveData();
            ProtoReader.NoteObject(_newInstance, source);
            instance = _newInstance;
                }
        return instance;
    }
}
