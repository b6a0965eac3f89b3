/*
 * Hand-written protobuf-net encoding and decoding for QuestReward, Image, SimpleVector3, File,
 * Coffer, CofferConfiguration and PrestigeBucket, as pairs of static Write and Read overloads on
 * the partial ProtoSerializer model. Each Write rejects derived runtime types, then emits only
 * fields that differ from their default, each under a fixed field number and wire type. Nested
 * objects are written as length-delimited sub-messages through the overload for their type. Each
 * Read loops over field headers, creates and registers the object on first need, assigns fields by
 * number, skips unknown numbers, and returns a non-null object even for an empty message. Write
 * and Read for a type must use the same field numbers, or data will not round-trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ProtoSerializer : TypeModel {
    /// <summary>
    /// Writes QuestReward as fields 1 to 5. Null strings, false and zero are left out, so a reward
    /// with only StoreName set costs one header plus the string bytes.
    /// </summary>
    private static void Write(global::Sugar.WorldObjects.Items.QuestReward instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        // Writing a subclass under this base layout would drop its extra members, so any runtime
        // type other than exactly QuestReward goes to ThrowUnexpectedSubtype instead.
        if (type != typeof(global::Sugar.WorldObjects.Items.QuestReward)) ThrowUnexpectedSubtype(typeof(global::Sugar.WorldObjects.Items.QuestReward), type);
        string storeName = instance.StoreName;
        // Only null is skipped. An empty string is still written with length zero, so on the wire
        // empty and null stay distinct.
        if (storeName != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(storeName, dest);
        }
        bool repeatable = instance.Repeatable;
        // False is the protobuf default, so only true is put on the wire. A reader that sees no
        // field 2 keeps whatever Repeatable already holds.
        if (repeatable) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(repeatable, dest);
        }
        int sellValue = instance.SellValue;
        // Zero is omitted. A negative value passed to WriteInt32 is encoded as a ten-byte varint,
        // as the protobuf format specifies for int32.
        if (sellValue != 0) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(sellValue, dest);
        }
        string sellCurrency = instance.SellCurrency;
        if (sellCurrency != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            ProtoWriter.WriteString(sellCurrency, dest);
        }
        string rarity = instance.Rarity;
        if (rarity != null) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
            ProtoWriter.WriteString(rarity, dest);
        }
    }
    
    /// <summary>
    /// The instance may be null, for a fresh object, or an existing object to merge into. Fields
    /// present in the data overwrite its members, and absent fields leave them as they were.
    /// </summary>
    private static global::Sugar.WorldObjects.Items.QuestReward Read(global::Sugar.WorldObjects.Items.QuestReward instance, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        // ReadFieldHeader returns zero at the end of the current message or sub-item, which ends
        // the loop. Fields are handled in the order they arrive, not by number.
        while ((fieldNumber = source.ReadFieldHeader()) > 0) switch (fieldNumber) {
        case 1:
            // The object is created lazily in every branch and registered with the reader through
            // NoteObject as soon as it exists, before any member is set.
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.QuestReward(), source);
            }
            string storeName = source.ReadString();
            // The null check keeps an existing StoreName if the reader yields no string.
            if (storeName != null) instance.StoreName = storeName;
            break;
        case 2:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.QuestReward(), source);
            }
            // Assigned as read, so an explicit false on the wire clears a previously true value
            // during a merge.
            instance.Repeatable = source.ReadBoolean();
            break;
        case 3:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.QuestReward(), source);
            }
            // A zero that is present on the wire is still stored, even though this class's Write
            // never emits one.
            instance.SellValue = source.ReadInt32();
            break;
        case 4:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.QuestReward(), source);
            }
            string sellCurrency = source.ReadString();
            if (sellCurrency != null) instance.SellCurrency = sellCurrency;
            break;
        case 5:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.QuestReward(), source);
            }
            string rarity = source.ReadString();
            if (rarity != null) instance.Rarity = rarity;
            break;
        // Unknown field numbers are skipped rather than rejected. Data carrying extra fields still
        // loads, and the object is created even if only unknown fields appear.
        default:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.QuestReward(), source);
            }
            source.SkipField();
            break;
        }
        // With no fields at all, for example a zero-length sub-message, this still produces a
        // default QuestReward, so callers never get null back.
        if (instance == null) {
            ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.QuestReward(), source);
        }
        return instance;
    }
    
    /// <summary>
    /// Writes Image as fields 1 to 8. File (1) and Position (7) go out as nested length-delimited
    /// messages; the rest are scalars that are skipped when null, zero or false.
    /// </summary>
    private static void Write(global::Sugar.WorldObjects.Items.Image instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.WorldObjects.Items.Image)) ThrowUnexpectedSubtype(typeof(global::Sugar.WorldObjects.Items.Image), type);
        global::Sugar.Common.File file = instance.File;
        if (file != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // StartSubItem opens a length-prefixed block and returns a token. EndSubItem must
            // receive that same token after the nested Write so the block is closed in the right
            // place.
            var token = ProtoWriter.StartSubItem(file, dest);
            ProtoSerializer.Write(file, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        string facing = instance.Facing;
        if (facing != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(facing, dest);
        }
        string fileId = instance.FileId;
        if (fileId != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(fileId, dest);
        }
        int frame = instance.Frame;
        if (frame != 0) {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(frame, dest);
        }
        int displayTime = instance.DisplayTime;
        if (displayTime != 0) {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(displayTime, dest);
        }
        string state = instance.State;
        if (state != null) {
            ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
            ProtoWriter.WriteString(state, dest);
        }
        global::Sugar.Common.SimpleVector3 position = instance.Position;
        // Position is a class, so null means the field is absent. A vector of all zeros is still
        // written as field 7 with an empty body.
        if (position != null) {
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            var token = ProtoWriter.StartSubItem(position, dest);
            ProtoSerializer.Write(position, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        bool stackable = instance.Stackable;
        if (stackable) {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(stackable, dest);
        }
    }
    
    /// <summary>
    /// Reads Image, merging into the passed instance when one is given. Nested File and Position
    /// are read inside their own sub-item bounds.
    /// </summary>
    private static global::Sugar.WorldObjects.Items.Image Read(global::Sugar.WorldObjects.Items.Image instance, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) switch (fieldNumber) {
        case 1:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
            }
            // The existing File is handed to the nested Read so that its fields merge into the
            // object already held rather than replacing it. A repeated field 1 therefore
            // accumulates into one File.
            global::Sugar.Common.File existingFile = instance.File;
            var fileToken = ProtoReader.StartSubItem(source);
            global::Sugar.Common.File file = ProtoSerializer.Read(existingFile, source);
            ProtoReader.EndSubItem(fileToken, source);
            // The nested Read returns either the merged existing object or a new one. Assigning it
            // links a freshly created File to the Image.
            if (file != null) instance.File = file;
            break;
        case 2:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
            }
            string facing = source.ReadString();
            if (facing != null) instance.Facing = facing;
            break;
        case 3:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
            }
            string fileId = source.ReadString();
            if (fileId != null) instance.FileId = fileId;
            break;
        case 4:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
            }
            // Frame is read as a varint int32 and stored even when it is zero.
            instance.Frame = source.ReadInt32();
            break;
        case 5:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
            }
            instance.DisplayTime = source.ReadInt32();
            break;
        case 6:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
            }
            string state = source.ReadString();
            if (state != null) instance.State = state;
            break;
        case 7:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
            }
            // As with File, the current Position is merged into. Field 7 appearing twice updates
            // the same vector component by component.
            global::Sugar.Common.SimpleVector3 existingPosition = instance.Position;
            var positionToken = ProtoReader.StartSubItem(source);
            global::Sugar.Common.SimpleVector3 position = ProtoSerializer.Read(existingPosition, source);
            ProtoReader.EndSubItem(positionToken, source);
            if (position != null) instance.Position = position;
            break;
        case 8:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
            }
            instance.Stackable = source.ReadBoolean();
            break;
        default:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            ProtoReader.NoteObject(instance = new global::Sugar.WorldObjects.Items.Image(), source);
        }
        return instance;
    }
    
    /// <summary>
    /// Writes each component as a four-byte Fixed32 float, and only when it is non-zero. For (0,
    /// 1.5, 0), only field 2 is written: tag byte 0x15, computed as (2&lt;&lt;3)|5, followed by
    /// four bytes.
    /// </summary>
    private static void Write(global::Sugar.Common.SimpleVector3 instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.Common.SimpleVector3)) ThrowUnexpectedSubtype(typeof(global::Sugar.Common.SimpleVector3), type);
        float x = instance.X;
        // Negative zero compares equal to 0F, so it is skipped and reads back as positive zero.
        // NaN compares unequal and is written.
        if (x != 0F) {
            ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(x, dest);
        }
        float y = instance.Y;
        if (y != 0F) {
            ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(y, dest);
        }
        float z = instance.Z;
        if (z != 0F) {
            ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(z, dest);
        }
    }
    
    /// <summary>
    /// Reads SimpleVector3. Each present component overwrites the existing one, and missing
    /// components keep their current value when merging.
    /// </summary>
    private static global::Sugar.Common.SimpleVector3 Read(global::Sugar.Common.SimpleVector3 instance, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) switch (fieldNumber) {
        case 1:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.SimpleVector3(), source);
            }
            instance.X = source.ReadSingle();
            break;
        case 2:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.SimpleVector3(), source);
            }
            instance.Y = source.ReadSingle();
            break;
        case 3:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.SimpleVector3(), source);
            }
            instance.Z = source.ReadSingle();
            break;
        default:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.SimpleVector3(), source);
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            ProtoReader.NoteObject(instance = new global::Sugar.Common.SimpleVector3(), source);
        }
        return instance;
    }
    
    /// <summary>
    /// Writes File as seven string fields. Id goes under field 1 and _id under field 2, so the two
    /// are stored separately and never fall back to each other.
    /// </summary>
    private static void Write(global::Sugar.Common.File instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.Common.File)) ThrowUnexpectedSubtype(typeof(global::Sugar.Common.File), type);
        string id = instance.Id;
        if (id != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(id, dest);
        }
        // The _id member is carried under its own number, 2. The reader puts it back into _id, not
        // Id.
        string underscoreId = instance._id;
        if (underscoreId != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(underscoreId, dest);
        }
        string contentType = instance.ContentType;
        if (contentType != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(contentType, dest);
        }
        // Data is written as a protobuf string, so its text is stored as UTF-8 with a length
        // prefix. No other transformation happens here.
        string data = instance.Data;
        if (data != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            ProtoWriter.WriteString(data, dest);
        }
        string encoding = instance.Encoding;
        if (encoding != null) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
            ProtoWriter.WriteString(encoding, dest);
        }
        string name = instance.Name;
        if (name != null) {
            ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
            ProtoWriter.WriteString(name, dest);
        }
        string fileType = instance.Type;
        if (fileType != null) {
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            ProtoWriter.WriteString(fileType, dest);
        }
    }
    
    /// <summary>
    /// Reads File. Every field is a string, and a null read keeps the member's prior value during a
    /// merge.
    /// </summary>
    private static global::Sugar.Common.File Read(global::Sugar.Common.File instance, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) switch (fieldNumber) {
        case 1:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.File(), source);
            }
            string id = source.ReadString();
            if (id != null) instance.Id = id;
            break;
        case 2:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.File(), source);
            }
            string underscoreId = source.ReadString();
            if (underscoreId != null) instance._id = underscoreId;
            break;
        case 3:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.File(), source);
            }
            string contentType = source.ReadString();
            if (contentType != null) instance.ContentType = contentType;
            break;
        case 4:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.File(), source);
            }
            string data = source.ReadString();
            if (data != null) instance.Data = data;
            break;
        case 5:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.File(), source);
            }
            string encoding = source.ReadString();
            if (encoding != null) instance.Encoding = encoding;
            break;
        case 6:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.File(), source);
            }
            string name = source.ReadString();
            if (name != null) instance.Name = name;
            break;
        case 7:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.File(), source);
            }
            string fileType = source.ReadString();
            if (fileType != null) instance.Type = fileType;
            break;
        default:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Common.File(), source);
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            ProtoReader.NoteObject(instance = new global::Sugar.Common.File(), source);
        }
        return instance;
    }
    
    /// <summary>
    /// Writes Coffer. The two scalars are skipped at zero, and each list is written as a repeated
    /// field, with one header and one sub-message per element.
    /// </summary>
    private static void Write(global::Sugar.Balancing.Coffer instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.Balancing.Coffer)) ThrowUnexpectedSubtype(typeof(global::Sugar.Balancing.Coffer), type);
        int maxCofferLevel = instance.MaxCofferLevel;
        if (maxCofferLevel != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(maxCofferLevel, dest);
        }
        int bucketCount = instance.BucketCount;
        if (bucketCount != 0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(bucketCount, dest);
        }
        // A null list and an empty list both produce no field 3, so after a read into a fresh
        // Coffer, Buckets is left at whatever the constructor gives.
        List<global::Sugar.Balancing.PrestigeBucket> buckets = instance.Buckets;
        if (buckets != null) {
            // Each element must be non-null, because the nested Write calls GetType on it.
            // Elements keep their list order on the wire.
            foreach (var item in buckets) {
                
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                var token = ProtoWriter.StartSubItem(item, dest);
                ProtoSerializer.Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        // Upgrades follows the same repeated pattern under field 4, independent of the Buckets
        // list.
        List<global::Sugar.Balancing.CofferConfiguration> upgrades = instance.Upgrades;
        if (upgrades != null) {
            foreach (var item in upgrades) {
                
                ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
                var token = ProtoWriter.StartSubItem(item, dest);
                ProtoSerializer.Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }
    
    /// <summary>
    /// Reads Coffer. The repeated fields append to any lists already on the instance instead of
    /// replacing them.
    /// </summary>
    private static global::Sugar.Balancing.Coffer Read(global::Sugar.Balancing.Coffer instance, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) switch (fieldNumber) {
        case 1:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.Coffer(), source);
            }
            instance.MaxCofferLevel = source.ReadInt32();
            break;
        case 2:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.Coffer(), source);
            }
            instance.BucketCount = source.ReadInt32();
            break;
        case 3:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.Coffer(), source);
            }
            // The existing list is reused when present, so merging into a populated Coffer adds
            // buckets after the ones it already has.
            List<global::Sugar.Balancing.PrestigeBucket> buckets = instance.Buckets;
            var originalBuckets = buckets;
            if (buckets == null) {
                buckets = new List<global::Sugar.Balancing.PrestigeBucket>();
            }
            // The current field number is captured so the loop can keep consuming elements while
            // the next header carries the same number.
            fieldNumber = source.FieldNumber;
            do {
                var token = ProtoReader.StartSubItem(source);
                // Passing default, which is null, makes each element a fresh PrestigeBucket rather
                // than a merge into an earlier one.
                global::Sugar.Balancing.PrestigeBucket bucket = Read(default(global::Sugar.Balancing.PrestigeBucket), source);
                ProtoReader.EndSubItem(token, source);
                buckets.Add(bucket);
            } while (source.TryReadFieldHeader(fieldNumber));
            // The setter is called only when a new list had to be created. An existing list was
            // already filled in place.
            if (originalBuckets != buckets) instance.Buckets = buckets;
            break;
        case 4:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.Coffer(), source);
            }
            // Same scheme as Buckets: reuse or create the list, then append each
            // CofferConfiguration read from consecutive field-4 entries.
            List<global::Sugar.Balancing.CofferConfiguration> upgrades = instance.Upgrades;
            var originalUpgrades = upgrades;
            if (upgrades == null) {
                upgrades = new List<global::Sugar.Balancing.CofferConfiguration>();
            }
            fieldNumber = source.FieldNumber;
            do {
                var token = ProtoReader.StartSubItem(source);
                global::Sugar.Balancing.CofferConfiguration upgrade = Read(default(global::Sugar.Balancing.CofferConfiguration), source);
                ProtoReader.EndSubItem(token, source);
                upgrades.Add(upgrade);
            } while (source.TryReadFieldHeader(fieldNumber));
            // Assigns only a newly created list. For example, a null Upgrades followed by three
            // field-4 entries ends with a three-item list set on the instance.
            if (originalUpgrades != upgrades) instance.Upgrades = upgrades;
            break;
        default:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.Coffer(), source);
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            ProtoReader.NoteObject(instance = new global::Sugar.Balancing.Coffer(), source);
        }
        return instance;
    }
    
    /// <summary>
    /// Writes CofferConfiguration as three varint fields, Number, Price and Capacity, each omitted
    /// when zero.
    /// </summary>
    private static void Write(global::Sugar.Balancing.CofferConfiguration instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.Balancing.CofferConfiguration)) ThrowUnexpectedSubtype(typeof(global::Sugar.Balancing.CofferConfiguration), type);
        int number = instance.Number;
        if (number != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(number, dest);
        }
        int price = instance.Price;
        if (price != 0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(price, dest);
        }
        int capacity = instance.Capacity;
        if (capacity != 0) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(capacity, dest);
        }
    }
    
    /// <summary>
    /// Reads CofferConfiguration. Each present field overwrites its member, and unknown numbers are
    /// skipped.
    /// </summary>
    private static global::Sugar.Balancing.CofferConfiguration Read(global::Sugar.Balancing.CofferConfiguration instance, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) switch (fieldNumber) {
        case 1:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.CofferConfiguration(), source);
            }
            instance.Number = source.ReadInt32();
            break;
        case 2:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.CofferConfiguration(), source);
            }
            instance.Price = source.ReadInt32();
            break;
        case 3:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.CofferConfiguration(), source);
            }
            instance.Capacity = source.ReadInt32();
            break;
        default:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.CofferConfiguration(), source);
            }
            source.SkipField();
            break;
        }
        if (instance == null) {
            ProtoReader.NoteObject(instance = new global::Sugar.Balancing.CofferConfiguration(), source);
        }
        return instance;
    }
    
    /// <summary>
    /// Writes PrestigeBucket as two varint fields, Prestige and Income, each omitted when zero.
    /// </summary>
    private static void Write(global::Sugar.Balancing.PrestigeBucket instance, ProtoBuf.ProtoWriter dest) {
        var type = instance.GetType();
        
        if (type != typeof(global::Sugar.Balancing.PrestigeBucket)) ThrowUnexpectedSubtype(typeof(global::Sugar.Balancing.PrestigeBucket), type);
        int prestige = instance.Prestige;
        if (prestige != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(prestige, dest);
        }
        int income = instance.Income;
        if (income != 0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(income, dest);
        }
    }
    
    /// <summary>
    /// Reads PrestigeBucket. When called from the Coffer reader the instance is always null, so a
    /// new bucket is created for each element.
    /// </summary>
    private static global::Sugar.Balancing.PrestigeBucket Read(global::Sugar.Balancing.PrestigeBucket instance, ProtoBuf.ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) switch (fieldNumber) {
        case 1:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.PrestigeBucket(), source);
            }
            instance.Prestige = source.ReadInt32();
            break;
        case 2:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.PrestigeBucket(), source);
            }
            instance.Income = source.ReadInt32();
            break;
        default:
            if (instance == null) {
                ProtoReader.NoteObject(instance = new global::Sugar.Balancing.PrestigeBucket(), source);
            }
            source.SkipField();
            break;
        }
        // A bucket whose sub-message has no fields still becomes an object with both members at
        // zero and is added to the list.
        if (instance == null) {
            ProtoReader.NoteObject(instance = new global::Sugar.Balancing.PrestigeBucket(), source);
        }
        return instance;
    }
    
}
