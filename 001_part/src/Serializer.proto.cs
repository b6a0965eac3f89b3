using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ProtoSerializer : TypeModel {
    private static void Write(global::Sugar.WorldObjects.Items.QuestReward instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        // Only the exact type is accepted, so a subclass instance throws instead of being written
        // with its extra members dropped. A subtype would need its own registration in this
        // serializer.
        if (type != typeof(global::Sugar.WorldObjects.Items.QuestReward)) ThrowUnexpectedSubtype(typeof(global::Sugar.WorldObjects.Items.QuestReward), type);
        // Null strings are omitted, but an empty string is still written as a zero-length field
        // and reads back as empty, so null and empty stay distinct.
        string tmp1 = instance.@StoreName;
        if (tmp1 != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmp1, dest);
        }
        // False is the protobuf default and is not written. A reader therefore keeps whatever
        // value the constructor sets, so a constructor default of true would turn a saved false
        // back into true.
        bool tmp2 = instance.@Repeatable;
        if (tmp2) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(tmp2, dest);
        }
        // Zero is skipped in the same way as false. A negative value is legal, but as an Int32
        // varint it takes 10 bytes on the wire.
        int tmp3 = instance.@SellValue;
        if (tmp3 != 0) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp3, dest);
        }
        string tmp4 = instance.@SellCurrency;
        if (tmp4 != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            ProtoWriter.WriteString(tmp4, dest);
        }
        string tmp5 = instance.@Rarity;
        if (tmp5 != null) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
            ProtoWriter.WriteString(tmp5, dest);
        }
    }
    
    /// <summary>
    /// A null instance is created lazily on the first field, so a caller's existing object is
    /// filled in place and keeps any values for fields that are absent. Each new object is passed
    /// to NoteObject before its fields are set, so reference tracking can resolve it.
    /// </summary>
    private static global::Sugar.WorldObjects.Items.QuestReward Read(global::Sugar.WorldObjects.Items.QuestReward instance, ProtoBuf.ProtoReader source) {
        int num;
        // ReadFieldHeader returns 0 at the end of the stream or of the enclosing sub-item, which
        // ends the loop. When the same field appears more than once, the last value read wins.
        while ((num = source.ReadFieldHeader()) > 0) switch (num) {
        case 1:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.QuestReward tmp001 = new global::Sugar.WorldObjects.Items.QuestReward();
                ProtoReader.NoteObject(tmp001, source);
                instance = tmp001;
            }
            string tmp1 = source.ReadString();
            // This null check keeps the current value if the reader yields no string, so the
            // property is never cleared by a read.
            if (tmp1 != null) instance.@StoreName = tmp1;
            break;
        case 2:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.QuestReward tmp002 = new global::Sugar.WorldObjects.Items.QuestReward();
                ProtoReader.NoteObject(tmp002, source);
                instance = tmp002;
            }
            bool tmp2 = source.ReadBoolean();
            instance.@Repeatable = tmp2;
            break;
        case 3:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.QuestReward tmp003 = new global::Sugar.WorldObjects.Items.QuestReward();
                ProtoReader.NoteObject(tmp003, source);
                instance = tmp003;
            }
            int tmp3 = source.ReadInt32();
            instance.@SellValue = tmp3;
            break;
        case 4:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.QuestReward tmp004 = new global::Sugar.WorldObjects.Items.QuestReward();
                ProtoReader.NoteObject(tmp004, source);
                instance = tmp004;
            }
            string tmp4 = source.ReadString();
            if (tmp4 != null) instance.@SellCurrency = tmp4;
            break;
        case 5:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.QuestReward tmp005 = new global::Sugar.WorldObjects.Items.QuestReward();
                ProtoReader.NoteObject(tmp005, source);
                instance = tmp005;
            }
            string tmp5 = source.ReadString();
            if (tmp5 != null) instance.@Rarity = tmp5;
            break;
        // Unknown field numbers are skipped so that data written with more fields still loads. The
        // instance is still created first, so a message made only of unknown fields yields an
        // object and not null.
        default:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.QuestReward tmp006 = new global::Sugar.WorldObjects.Items.QuestReward();
                ProtoReader.NoteObject(tmp006, source);
                instance = tmp006;
            }
            source.SkipField();
            break;
        }
        // An empty message, or one with zero length, still produces a new instance, so this method
        // never returns null. Every field then keeps its constructor value.
        if (instance == null) {
            global::Sugar.WorldObjects.Items.QuestReward tmp007 = new global::Sugar.WorldObjects.Items.QuestReward();
            ProtoReader.NoteObject(tmp007, source);
            instance = tmp007;
        }
        return instance;
    }
    
    /// <summary>
    /// Field numbers here are part of the stored format. Renumbering a field or reusing a number
    /// makes existing data read into the wrong member.
    /// </summary>
    private static void Write(global::Sugar.WorldObjects.Items.Image instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.WorldObjects.Items.Image)) ThrowUnexpectedSubtype(typeof(global::Sugar.WorldObjects.Items.Image), type);
        global::Sugar.Common.File tmp1 = instance.@File;
        if (tmp1 != null) {
            // A nested File is written as a length-prefixed sub-message. The token returned by
            // StartSubItem must be passed to EndSubItem for the same item, or the length prefix is
            // wrong and the write fails.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            var tmp1__Token = ProtoWriter.StartSubItem(tmp1, dest);
            ProtoSerializer.Write(tmp1, dest);
            ProtoWriter.EndSubItem(tmp1__Token, dest);
        }
        string tmp2 = instance.@Facing;
        if (tmp2 != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(tmp2, dest);
        }
        string tmp3 = instance.@FileId;
        if (tmp3 != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(tmp3, dest);
        }
        int tmp4 = instance.@Frame;
        if (tmp4 != 0) {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp4, dest);
        }
        int tmp5 = instance.@DisplayTime;
        if (tmp5 != 0) {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp5, dest);
        }
        string tmp6 = instance.@State;
        if (tmp6 != null) {
            ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
            ProtoWriter.WriteString(tmp6, dest);
        }
        global::Sugar.Common.SimpleVector3 tmp7 = instance.@Position;
        if (tmp7 != null) {
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            var tmp7__Token = ProtoWriter.StartSubItem(tmp7, dest);
            ProtoSerializer.Write(tmp7, dest);
            ProtoWriter.EndSubItem(tmp7__Token, dest);
        }
        bool tmp8 = instance.@Stackable;
        if (tmp8) {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(tmp8, dest);
        }
    }
    
    private static global::Sugar.WorldObjects.Items.Image Read(global::Sugar.WorldObjects.Items.Image instance, ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) switch (num) {
        case 1:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.Image tmp001 = new global::Sugar.WorldObjects.Items.Image();
                ProtoReader.NoteObject(tmp001, source);
                instance = tmp001;
            }
            // The existing File is handed to the nested reader, so the fields read are merged into
            // it rather than replacing the whole object. Fields missing from the nested message
            // keep their current values.
            global::Sugar.Common.File tmp1_existing = instance.@File;
            var tmp1_token = ProtoReader.StartSubItem(source);
            global::Sugar.Common.File tmp1 = ProtoSerializer.Read(tmp1_existing, source);
            ProtoReader.EndSubItem(tmp1_token, source);
            // Read never returns null, so after this field is read, File is always set, even from
            // an empty sub-message.
            if (tmp1 != null) instance.@File = tmp1;
            break;
        case 2:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.Image tmp002 = new global::Sugar.WorldObjects.Items.Image();
                ProtoReader.NoteObject(tmp002, source);
                instance = tmp002;
            }
            string tmp2 = source.ReadString();
            if (tmp2 != null) instance.@Facing = tmp2;
            break;
        case 3:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.Image tmp003 = new global::Sugar.WorldObjects.Items.Image();
                ProtoReader.NoteObject(tmp003, source);
                instance = tmp003;
            }
            string tmp3 = source.ReadString();
            if (tmp3 != null) instance.@FileId = tmp3;
            break;
        case 4:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.Image tmp004 = new global::Sugar.WorldObjects.Items.Image();
                ProtoReader.NoteObject(tmp004, source);
                instance = tmp004;
            }
            int tmp4 = source.ReadInt32();
            instance.@Frame = tmp4;
            break;
        case 5:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.Image tmp005 = new global::Sugar.WorldObjects.Items.Image();
                ProtoReader.NoteObject(tmp005, source);
                instance = tmp005;
            }
            int tmp5 = source.ReadInt32();
            instance.@DisplayTime = tmp5;
            break;
        case 6:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.Image tmp006 = new global::Sugar.WorldObjects.Items.Image();
                ProtoReader.NoteObject(tmp006, source);
                instance = tmp006;
            }
            string tmp6 = source.ReadString();
            if (tmp6 != null) instance.@State = tmp6;
            break;
        case 7:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.Image tmp007 = new global::Sugar.WorldObjects.Items.Image();
                ProtoReader.NoteObject(tmp007, source);
                instance = tmp007;
            }
            // As with File, an existing Position is updated in place. A component missing on the
            // wire, which means it was written as zero, leaves the old component unchanged instead
            // of resetting it to zero.
            global::Sugar.Common.SimpleVector3 tmp7_existing = instance.@Position;
            var tmp7_token = ProtoReader.StartSubItem(source);
            // This merge means a vector read onto an object that already has a Position can keep a
            // stale nonzero X, Y or Z wherever the writer skipped a zero.
            global::Sugar.Common.SimpleVector3 tmp7 = ProtoSerializer.Read(tmp7_existing, source);
            ProtoReader.EndSubItem(tmp7_token, source);
            if (tmp7 != null) instance.@Position = tmp7;
            break;
        case 8:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.Image tmp008 = new global::Sugar.WorldObjects.Items.Image();
                ProtoReader.NoteObject(tmp008, source);
                instance = tmp008;
            }
            bool tmp8 = source.ReadBoolean();
            instance.@Stackable = tmp8;
            break;
        default:
            if (instance == null) {
                global::Sugar.WorldObjects.Items.Image tmp009 = new global::Sugar.WorldObjects.Items.Image();
                ProtoReader.NoteObject(tmp009, source);
                instance = tmp009;
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            global::Sugar.WorldObjects.Items.Image tmp0010 = new global::Sugar.WorldObjects.Items.Image();
            ProtoReader.NoteObject(tmp0010, source);
            instance = tmp0010;
        }
        return instance;
    }
    
    private static void Write(global::Sugar.Common.SimpleVector3 instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.Common.SimpleVector3)) ThrowUnexpectedSubtype(typeof(global::Sugar.Common.SimpleVector3), type);
        float tmp1 = instance.@X;
        // Each nonzero component takes a 4-byte Fixed32 value plus a 1-byte header. A vector of
        // (1.5, 0, 2) therefore costs 10 bytes. Negative zero compares equal to 0F and is not
        // written, so it reads back as the constructor value. NaN is not equal to zero and is
        // written.
        if (tmp1 != 0F) {
            ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmp1, dest);
        }
        float tmp2 = instance.@Y;
        if (tmp2 != 0F) {
            ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmp2, dest);
        }
        float tmp3 = instance.@Z;
        if (tmp3 != 0F) {
            ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmp3, dest);
        }
    }
    
    /// <summary>
    /// Components absent from the message keep their existing or constructor values. A fresh vector
    /// whose constructor leaves the components at zero reads back any skipped component as 0.
    /// </summary>
    private static global::Sugar.Common.SimpleVector3 Read(global::Sugar.Common.SimpleVector3 instance, ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) switch (num) {
        case 1:
            if (instance == null) {
                global::Sugar.Common.SimpleVector3 tmp001 = new global::Sugar.Common.SimpleVector3();
                ProtoReader.NoteObject(tmp001, source);
                instance = tmp001;
            }
            float tmp1 = source.ReadSingle();
            instance.@X = tmp1;
            break;
        case 2:
            if (instance == null) {
                global::Sugar.Common.SimpleVector3 tmp002 = new global::Sugar.Common.SimpleVector3();
                ProtoReader.NoteObject(tmp002, source);
                instance = tmp002;
            }
            float tmp2 = source.ReadSingle();
            instance.@Y = tmp2;
            break;
        case 3:
            if (instance == null) {
                global::Sugar.Common.SimpleVector3 tmp003 = new global::Sugar.Common.SimpleVector3();
                ProtoReader.NoteObject(tmp003, source);
                instance = tmp003;
            }
            float tmp3 = source.ReadSingle();
            instance.@Z = tmp3;
            break;
        default:
            if (instance == null) {
                global::Sugar.Common.SimpleVector3 tmp004 = new global::Sugar.Common.SimpleVector3();
                ProtoReader.NoteObject(tmp004, source);
                instance = tmp004;
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            global::Sugar.Common.SimpleVector3 tmp005 = new global::Sugar.Common.SimpleVector3();
            ProtoReader.NoteObject(tmp005, source);
            instance = tmp005;
        }
        return instance;
    }
    
    private static void Write(global::Sugar.Common.File instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        // The type check and skip rules match the other writers. The seven string fields are all
        // optional, and each one is written only when it is not null.
        if (type != typeof(global::Sugar.Common.File)) ThrowUnexpectedSubtype(typeof(global::Sugar.Common.File), type);
        string tmp1 = instance.@Id;
        if (tmp1 != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmp1, dest);
        }
        string tmp2 = instance.@_id;
        if (tmp2 != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(tmp2, dest);
        }
        string tmp3 = instance.@ContentType;
        if (tmp3 != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(tmp3, dest);
        }
        // Data is written as a protobuf string, which is UTF-8, so its content must be text. Any
        // binary payload has to be encoded into a string before it is stored here.
        string tmp4 = instance.@Data;
        if (tmp4 != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            ProtoWriter.WriteString(tmp4, dest);
        }
        string tmp5 = instance.@Encoding;
        if (tmp5 != null) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
            ProtoWriter.WriteString(tmp5, dest);
        }
        string tmp6 = instance.@Name;
        if (tmp6 != null) {
            ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
            ProtoWriter.WriteString(tmp6, dest);
        }
        string tmp7 = instance.@Type;
        if (tmp7 != null) {
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            ProtoWriter.WriteString(tmp7, dest);
        }
    }
    
    private static global::Sugar.Common.File Read(global::Sugar.Common.File instance, ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) switch (num) {
        case 1:
            if (instance == null) {
                global::Sugar.Common.File tmp001 = new global::Sugar.Common.File();
                ProtoReader.NoteObject(tmp001, source);
                instance = tmp001;
            }
            string tmp1 = source.ReadString();
            if (tmp1 != null) instance.@Id = tmp1;
            break;
        case 2:
            if (instance == null) {
                global::Sugar.Common.File tmp002 = new global::Sugar.Common.File();
                ProtoReader.NoteObject(tmp002, source);
                instance = tmp002;
            }
            string tmp2 = source.ReadString();
            if (tmp2 != null) instance.@_id = tmp2;
            break;
        case 3:
            if (instance == null) {
                global::Sugar.Common.File tmp003 = new global::Sugar.Common.File();
                ProtoReader.NoteObject(tmp003, source);
                instance = tmp003;
            }
            string tmp3 = source.ReadString();
            if (tmp3 != null) instance.@ContentType = tmp3;
            break;
        case 4:
            if (instance == null) {
                global::Sugar.Common.File tmp004 = new global::Sugar.Common.File();
                ProtoReader.NoteObject(tmp004, source);
                instance = tmp004;
            }
            string tmp4 = source.ReadString();
            if (tmp4 != null) instance.@Data = tmp4;
            break;
        case 5:
            if (instance == null) {
                global::Sugar.Common.File tmp005 = new global::Sugar.Common.File();
                ProtoReader.NoteObject(tmp005, source);
                instance = tmp005;
            }
            string tmp5 = source.ReadString();
            if (tmp5 != null) instance.@Encoding = tmp5;
            break;
        case 6:
            if (instance == null) {
                global::Sugar.Common.File tmp006 = new global::Sugar.Common.File();
                ProtoReader.NoteObject(tmp006, source);
                instance = tmp006;
            }
            string tmp6 = source.ReadString();
            if (tmp6 != null) instance.@Name = tmp6;
            break;
        case 7:
            if (instance == null) {
                global::Sugar.Common.File tmp007 = new global::Sugar.Common.File();
                ProtoReader.NoteObject(tmp007, source);
                instance = tmp007;
            }
            string tmp7 = source.ReadString();
            if (tmp7 != null) instance.@Type = tmp7;
            break;
        default:
            if (instance == null) {
                global::Sugar.Common.File tmp008 = new global::Sugar.Common.File();
                ProtoReader.NoteObject(tmp008, source);
                instance = tmp008;
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            global::Sugar.Common.File tmp009 = new global::Sugar.Common.File();
            ProtoReader.NoteObject(tmp009, source);
            instance = tmp009;
        }
        return instance;
    }
    
    /// <summary>
    /// Scalars are written before the repeated fields, but readers accept fields in any order, so
    /// this order is not something a reader depends on.
    /// </summary>
    private static void Write(global::Sugar.Balancing.Coffer instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.Balancing.Coffer)) ThrowUnexpectedSubtype(typeof(global::Sugar.Balancing.Coffer), type);
        // A zero level or count is not written, and readers then keep their constructor values.
        // BucketCount is stored independently of Buckets, and neither writer nor reader checks
        // that it matches the list length.
        int tmp1 = instance.@MaxCofferLevel;
        if (tmp1 != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp1, dest);
        }
        int tmp2 = instance.@BucketCount;
        if (tmp2 != 0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp2, dest);
        }
        // Each element is written as its own length-prefixed field 3, using the standard protobuf
        // form for repeated messages. A null list and an empty list both write nothing and cannot
        // be told apart when read back; either way the reader leaves the instance's list as it
        // was.
        List<global::Sugar.Balancing.PrestigeBucket> tmp3 = instance.@Buckets;
        if (tmp3 != null) {
            // Element order is kept on the wire, and the reader appends elements in that same
            // order.
            foreach (var item in tmp3) {
                
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                var tmp3__Token = ProtoWriter.StartSubItem(item, dest);
                ProtoSerializer.Write(item, dest);
                ProtoWriter.EndSubItem(tmp3__Token, dest);
            }
        }
        List<global::Sugar.Balancing.CofferConfiguration> tmp4 = instance.@Upgrades;
        if (tmp4 != null) {
            foreach (var item in tmp4) {
                
                ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
                var tmp4__Token = ProtoWriter.StartSubItem(item, dest);
                ProtoSerializer.Write(item, dest);
                ProtoWriter.EndSubItem(tmp4__Token, dest);
            }
        }
    }
    
    /// <summary>
    /// This reader uses the loop variable tmp for both the outer header and the repeated-field
    /// matching below.
    /// </summary>
    private static global::Sugar.Balancing.Coffer Read(global::Sugar.Balancing.Coffer instance, ProtoBuf.ProtoReader source) {
        int tmp;
        while ((tmp = source.ReadFieldHeader()) > 0) switch (tmp) {
        case 1:
            if (instance == null) {
                global::Sugar.Balancing.Coffer tmp001 = new global::Sugar.Balancing.Coffer();
                ProtoReader.NoteObject(tmp001, source);
                instance = tmp001;
            }
            int tmp1 = source.ReadInt32();
            instance.@MaxCofferLevel = tmp1;
            break;
        case 2:
            if (instance == null) {
                global::Sugar.Balancing.Coffer tmp002 = new global::Sugar.Balancing.Coffer();
                ProtoReader.NoteObject(tmp002, source);
                instance = tmp002;
            }
            int tmp2 = source.ReadInt32();
            instance.@BucketCount = tmp2;
            break;
        case 3:
            if (instance == null) {
                global::Sugar.Balancing.Coffer tmp003 = new global::Sugar.Balancing.Coffer();
                ProtoReader.NoteObject(tmp003, source);
                instance = tmp003;
            }
            List<global::Sugar.Balancing.PrestigeBucket> tmp3_list = instance.@Buckets;
            // The list already on the instance is remembered so that, after reading, the code can
            // tell whether items were appended to it in place or a new list was made. Only a new
            // list is assigned back, so an existing list keeps its identity and any items it held
            // before this read.
            var tmp3_original = tmp3_list;
            if (tmp3_list == null) {
                tmp3_list = new List<global::Sugar.Balancing.PrestigeBucket>();
            }
            // The repeated field's number is kept in the loop variable so TryReadFieldHeader below
            // can match further headers for this field. This overwrites the value the outer while
            // loop tested, which is safe because the outer loop reads a fresh header before
            // testing again.
            tmp = source.FieldNumber;
            do {
                var tmp3_target = tmp3_list;
                var tmp3_token = ProtoReader.StartSubItem(source);
                // Each element is read from a null instance, so every element is a new object
                // rather than a merge into an existing entry. Because Read never returns null,
                // null elements cannot appear from this path.
                global::Sugar.Balancing.PrestigeBucket tmp3_item = Read(default(global::Sugar.Balancing.PrestigeBucket), source);
                ProtoReader.EndSubItem(tmp3_token, source);
                tmp3_target.Add(tmp3_item);
            } while (source.TryReadFieldHeader(tmp));
            // Equal references mean items were added to the instance's own list, which needs no
            // reassignment. A difference means the instance had no list and the new one must be
            // stored. For example, an instance holding 2 buckets that reads 3 more ends with 5 in
            // the same list.
            List<global::Sugar.Balancing.PrestigeBucket> tmp3 = tmp3_original == tmp3_list ? null : tmp3_list;
            if (tmp3 != null) instance.@Buckets = tmp3;
            break;
        case 4:
            if (instance == null) {
                global::Sugar.Balancing.Coffer tmp004 = new global::Sugar.Balancing.Coffer();
                ProtoReader.NoteObject(tmp004, source);
                instance = tmp004;
            }
            List<global::Sugar.Balancing.CofferConfiguration> tmp4_list = instance.@Upgrades;
            var tmp4_original = tmp4_list;
            if (tmp4_list == null) {
                tmp4_list = new List<global::Sugar.Balancing.CofferConfiguration>();
            }
            // The same run-reading logic as for Buckets applies here: the header number is stored
            // for TryReadFieldHeader to match against.
            tmp = source.FieldNumber;
            do {
                var tmp4_target = tmp4_list;
                var tmp4_token = ProtoReader.StartSubItem(source);
                global::Sugar.Balancing.CofferConfiguration tmp4_item = Read(default(global::Sugar.Balancing.CofferConfiguration), source);
                ProtoReader.EndSubItem(tmp4_token, source);
                tmp4_target.Add(tmp4_item);
            } while (source.TryReadFieldHeader(tmp));
            // The same identity test as for Buckets: only a newly created list is assigned back to
            // the instance.
            List<global::Sugar.Balancing.CofferConfiguration> tmp4 = tmp4_original == tmp4_list ? null : tmp4_list;
            if (tmp4 != null) instance.@Upgrades = tmp4;
            break;
        default:
            if (instance == null) {
                global::Sugar.Balancing.Coffer tmp005 = new global::Sugar.Balancing.Coffer();
                ProtoReader.NoteObject(tmp005, source);
                instance = tmp005;
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            global::Sugar.Balancing.Coffer tmp006 = new global::Sugar.Balancing.Coffer();
            ProtoReader.NoteObject(tmp006, source);
            instance = tmp006;
        }
        return instance;
    }
    
    /// <summary>
    /// All three values are skipped when zero, so a configuration with every value at zero is
    /// written as an empty sub-message. The reader still turns that into a new object.
    /// </summary>
    private static void Write(global::Sugar.Balancing.CofferConfiguration instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.Balancing.CofferConfiguration)) ThrowUnexpectedSubtype(typeof(global::Sugar.Balancing.CofferConfiguration), type);
        int tmp1 = instance.@Number;
        if (tmp1 != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp1, dest);
        }
        int tmp2 = instance.@Price;
        if (tmp2 != 0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp2, dest);
        }
        int tmp3 = instance.@Capacity;
        if (tmp3 != 0) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp3, dest);
        }
    }
    
    /// <summary>
    /// Duplicate fields overwrite one another, so only the last Number, Price or Capacity read is
    /// kept.
    /// </summary>
    private static global::Sugar.Balancing.CofferConfiguration Read(global::Sugar.Balancing.CofferConfiguration instance, ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) switch (num) {
        case 1:
            if (instance == null) {
                global::Sugar.Balancing.CofferConfiguration tmp001 = new global::Sugar.Balancing.CofferConfiguration();
                ProtoReader.NoteObject(tmp001, source);
                instance = tmp001;
            }
            int tmp1 = source.ReadInt32();
            instance.@Number = tmp1;
            break;
        case 2:
            if (instance == null) {
                global::Sugar.Balancing.CofferConfiguration tmp002 = new global::Sugar.Balancing.CofferConfiguration();
                ProtoReader.NoteObject(tmp002, source);
                instance = tmp002;
            }
            int tmp2 = source.ReadInt32();
            instance.@Price = tmp2;
            break;
        case 3:
            if (instance == null) {
                global::Sugar.Balancing.CofferConfiguration tmp003 = new global::Sugar.Balancing.CofferConfiguration();
                ProtoReader.NoteObject(tmp003, source);
                instance = tmp003;
            }
            int tmp3 = source.ReadInt32();
            instance.@Capacity = tmp3;
            break;
        default:
            if (instance == null) {
                global::Sugar.Balancing.CofferConfiguration tmp004 = new global::Sugar.Balancing.CofferConfiguration();
                ProtoReader.NoteObject(tmp004, source);
                instance = tmp004;
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            global::Sugar.Balancing.CofferConfiguration tmp005 = new global::Sugar.Balancing.CofferConfiguration();
            ProtoReader.NoteObject(tmp005, source);
            instance = tmp005;
        }
        return instance;
    }
    
    /// <summary>
    /// Both values are skipped when zero, so a bucket of (0, 0) is written as an empty sub-message.
    /// It still takes its own header and length prefix, so list entries are never lost.
    /// </summary>
    private static void Write(global::Sugar.Balancing.PrestigeBucket instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.Balancing.PrestigeBucket)) ThrowUnexpectedSubtype(typeof(global::Sugar.Balancing.PrestigeBucket), type);
        int tmp1 = instance.@Prestige;
        if (tmp1 != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp1, dest);
        }
        int tmp2 = instance.@Income;
        if (tmp2 != 0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmp2, dest);
        }
    }
    
    /// <summary>
    /// Bucket elements reach this method only from the Coffer reader, always with a null instance,
    /// so each bucket starts from constructor values.
    /// </summary>
    private static global::Sugar.Balancing.PrestigeBucket Read(global::Sugar.Balancing.PrestigeBucket instance, ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) switch (num) {
        case 1:
            if (instance == null) {
                global::Sugar.Balancing.PrestigeBucket tmp001 = new global::Sugar.Balancing.PrestigeBucket();
                ProtoReader.NoteObject(tmp001, source);
                instance = tmp001;
            }
            int tmp1 = source.ReadInt32();
            instance.@Prestige = tmp1;
            break;
        case 2:
            if (instance == null) {
                global::Sugar.Balancing.PrestigeBucket tmp002 = new global::Sugar.Balancing.PrestigeBucket();
                ProtoReader.NoteObject(tmp002, source);
                instance = tmp002;
            }
            int tmp2 = source.ReadInt32();
            instance.@Income = tmp2;
            break;
        default:
            if (instance == null) {
                global::Sugar.Balancing.PrestigeBucket tmp003 = new global::Sugar.Balancing.PrestigeBucket();
                ProtoReader.NoteObject(tmp003, source);
                instance = tmp003;
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            global::Sugar.Balancing.PrestigeBucket tmp004 = new global::Sugar.Balancing.PrestigeBucket();
            ProtoReader.NoteObject(tmp004, source);
            instance = tmp004;
        }
        return instance;
    }
    
}
