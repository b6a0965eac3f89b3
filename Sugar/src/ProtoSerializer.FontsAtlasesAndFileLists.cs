/*
 * Reads and writes package metadata, fonts, texture atlases and file lists in the protobuf wire
 * format through protobuf-net's ProtoReader and ProtoWriter. Each Read loops over field headers
 * until the reader reports the end of the current message, creates its object on the first field
 * it meets, stores each known field number and skips the rest. Nested messages are framed by a
 * StartSubItem/EndSubItem pair around a call to the overload for that member's type, and repeated
 * members are read as runs of one field number and appended. Each Write checks the exact runtime
 * type, then emits members in field-number order, leaving out null references and, for integers,
 * zero.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ProtoSerializer : global::ProtoBuf.Meta.TypeModel {
        /// <summary>
        /// Fills the MetadataPackage passed in, or a new one when it is null, from the fields of
        /// the current message, and returns it; merging into an existing object keeps any member
        /// whose field is absent from the stream.
        /// </summary>
        private static global::Sugar.Packages.MetadataPackage Read(global::Sugar.Packages.MetadataPackage instance, global::ProtoBuf.ProtoReader source){
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the current sub-item or stream, which ends
            // the loop; fields may arrive in any order and are handled one header at a time.
            while((fieldNumber = source.ReadFieldHeader()) > 0) {
                switch (fieldNumber) {
                    // Unknown field numbers, including 5 and 6 here, land in this branch and are
                    // skipped whole, so data from a wider schema still reads; the object is
                    // created first so even a message holding only unknown fields yields an
                    // instance.
                    default:
                        if(instance == null) {
                            // NoteObject hands the freshly made object to the reader before any
                            // field is stored on it, and every branch repeats this so creation
                            // happens on whichever field arrives first.
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        // A repeated field 1 overwrites the earlier value (the last occurrence
                        // wins), and the null guard keeps a read that returns null from clearing a
                        // value already on the instance.
                        string set = source.ReadString();
                        if(set != null) instance.Set = set;
                        break;
                    case 2:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        string clientVersion = source.ReadString();
                        if(clientVersion != null) instance.ClientVersion = clientVersion;
                        break;
                    case 3:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        string packageVersion = source.ReadString();
                        if(packageVersion != null) instance.PackageVersion = packageVersion;
                        break;
                    case 4:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        // Passing the existing BalancingData lets its reader merge into it, so a
                        // second field 4 in the stream updates the same object instead of
                        // replacing it.
                        global::Sugar.Balancing.BalancingData existingBalancingData = instance.BalancingData;
                        // StartSubItem reads the length prefix and limits the reader to that many
                        // bytes, which is what makes the nested ReadFieldHeader return 0 at the
                        // sub-message end; EndSubItem must follow the nested read or the reader
                        // position and limits stay wrong for the outer loop.
                        global::ProtoBuf.SubItemToken balancingToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Sugar.Balancing.BalancingData readBalancingData = Read(existingBalancingData, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(balancingToken, source);
                        // Assigned back because the nested reader may have built a new object when
                        // the property was null.
                        if(readBalancingData != null) instance.BalancingData = readBalancingData;
                        break;
                    case 7:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        // Same merge pattern as field 4: an existing Database is updated in place
                        // by its reader rather than replaced.
                        global::Sugar.Packages.Database existingDatabase = instance.Database;
                        global::ProtoBuf.SubItemToken databaseToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Sugar.Packages.Database readDatabase = Read(existingDatabase, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(databaseToken, source);
                        if(readDatabase != null) instance.Database = readDatabase;
                        break;
                    case 8:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        List<global::Sugar.WorldObjects.Items.ArtAssetObject> items;
                        List<global::Sugar.WorldObjects.Items.ArtAssetObject> originalItems;
                        // Items are appended to any list already on the instance, so reading into
                        // a populated package adds to its contents instead of resetting them.
                        originalItems = items = instance.Items;
                        if(items == null) items = new List<global::Sugar.WorldObjects.Items.ArtAssetObject>();
                        // The current field number is kept so TryReadFieldHeader can test whether
                        // the next header repeats it.
                        int itemsField = source.FieldNumber;
                        // TryReadFieldHeader consumes the next header only when it carries the
                        // same number, so a run of consecutive field-8 entries is read in this one
                        // pass; a field-8 entry that comes after other fields re-enters this case
                        // and appends to the same list.
                        do {
                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            // Each element is read into a new object (null is passed), so elements
                            // never merge with one another or with existing list entries.
                            global::Sugar.WorldObjects.Items.ArtAssetObject item = Read((global::Sugar.WorldObjects.Items.ArtAssetObject)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                            items.Add(item);
                        } while(source.TryReadFieldHeader(itemsField));
                        // The setter runs only when a fresh list had to be made because the
                        // property was null; an existing list was already modified in place.
                        if(!ReferenceEquals(items, originalItems)) instance.Items = items;
                        break;
                    case 9:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        List<global::Sugar.Quests.Quest> quests;
                        List<global::Sugar.Quests.Quest> originalQuests;
                        // Quests follow the same append pattern as field 8: an existing list grows
                        // in place, and the property is set only when it was null.
                        originalQuests = quests = instance.Quests;
                        if(quests == null) quests = new List<global::Sugar.Quests.Quest>();
                        int questsField = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Quests.Quest quest = Read((global::Sugar.Quests.Quest)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                            quests.Add(quest);
                        } while(source.TryReadFieldHeader(questsField));
                        if(!ReferenceEquals(quests, originalQuests)) instance.Quests = quests;
                        break;
                    case 10:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        List<global::Sugar.Tasks.TaskData> tasks;
                        List<global::Sugar.Tasks.TaskData> originalTasks;
                        // Tasks use the same run-reading loop; three consecutive field-10 entries
                        // yield three appended TaskData objects in stream order.
                        originalTasks = tasks = instance.Tasks;
                        if(tasks == null) tasks = new List<global::Sugar.Tasks.TaskData>();
                        int tasksField = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Tasks.TaskData task = Read((global::Sugar.Tasks.TaskData)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                            tasks.Add(task);
                        } while(source.TryReadFieldHeader(tasksField));
                        if(!ReferenceEquals(tasks, originalTasks)) instance.Tasks = tasks;
                        break;
                    case 11:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        List<global::Sugar.Dialogs.Dialog> dialogs;
                        List<global::Sugar.Dialogs.Dialog> originalDialogs;
                        // Dialogs are appended in stream order to whatever list the instance
                        // already holds.
                        originalDialogs = dialogs = instance.Dialogs;
                        if(dialogs == null) dialogs = new List<global::Sugar.Dialogs.Dialog>();
                        int dialogsField = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Dialogs.Dialog dialog = Read((global::Sugar.Dialogs.Dialog)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                            dialogs.Add(dialog);
                        } while(source.TryReadFieldHeader(dialogsField));
                        if(!ReferenceEquals(dialogs, originalDialogs)) instance.Dialogs = dialogs;
                        break;
                    case 12:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
                        }
                        List<global::Sugar.Dialogs.Speaker> speakers;
                        List<global::Sugar.Dialogs.Speaker> originalSpeakers;
                        // Speakers use the same append pattern; after the loop the property holds
                        // the original list plus the new entries, or a new list when it was null.
                        originalSpeakers = speakers = instance.Speakers;
                        if(speakers == null) speakers = new List<global::Sugar.Dialogs.Speaker>();
                        int speakersField = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Dialogs.Speaker speaker = Read((global::Sugar.Dialogs.Speaker)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                            speakers.Add(speaker);
                        } while(source.TryReadFieldHeader(speakersField));
                        if(!ReferenceEquals(speakers, originalSpeakers)) instance.Speakers = speakers;
                        break;

                }
            }
            // Reached when the message had no fields at all, so an empty message still produces a
            // default MetadataPackage and this method does not return null.
            if(instance == null) {
                global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.MetadataPackage(), source);
            }
            return instance;
        }

        /// <summary>
        /// Emits a Font as up to five length-delimited string fields numbered 1 to 5, in that
        /// order; any null string is left out, so the reader leaves that member as it was.
        /// </summary>
        private static void Write(global::Sugar.UI.Font instance, global::ProtoBuf.ProtoWriter dest) {
            // Only the exact Font type is accepted; an instance of a subclass makes
            // ThrowUnexpectedSubtype throw, because its extra members would have no field numbers
            // here.
            if(instance.GetType() != typeof(global::Sugar.UI.Font)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.UI.Font), instance.GetType());
            string name = instance.Name;
            if(name != null) {
                 // WireType.String marks a length-delimited field, so WriteString prefixes the
                 // encoded bytes with their length.
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(name, dest);
            }
            string fileId = instance.FileId;
            if(fileId != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(fileId, dest);
            }
            string version = instance.Version;
            if(version != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(version, dest);
            }
            // FontData and TextureData are written with WriteString like the other members, so
            // they travel as text on the wire.
            string fontData = instance.FontData;
            if(fontData != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(fontData, dest);
            }
            string textureData = instance.TextureData;
            if(textureData != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(textureData, dest);
            }
        }
        /// <summary>
        /// Mirrors Write(Font) by field number: 1 Name, 2 FileId, 3 Version, 4 FontData, 5
        /// TextureData; any other number is skipped.
        /// </summary>
        private static global::Sugar.UI.Font Read(global::Sugar.UI.Font instance, global::ProtoBuf.ProtoReader source){
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0) {
                switch (fieldNumber) {
                    default:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.UI.Font(), source);
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.UI.Font(), source);
                        }
                        // A repeated field 1 in one message leaves the later value in Name, and a
                        // null read keeps the current one.
                        string name = source.ReadString();
                        if(name != null) instance.Name = name;
                        break;
                    case 2:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.UI.Font(), source);
                        }
                        string fileId = source.ReadString();
                        if(fileId != null) instance.FileId = fileId;
                        break;
                    case 3:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.UI.Font(), source);
                        }
                        string version = source.ReadString();
                        if(version != null) instance.Version = version;
                        break;
                    case 4:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.UI.Font(), source);
                        }
                        string fontData = source.ReadString();
                        if(fontData != null) instance.FontData = fontData;
                        break;
                    case 5:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.UI.Font(), source);
                        }
                        string textureData = source.ReadString();
                        if(textureData != null) instance.TextureData = textureData;
                        break;

                }
            }
            // An empty Font message still yields a new Font, so this method does not return null.
            if(instance == null) {
                global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.UI.Font(), source);
            }
            return instance;
        }

        /// <summary>
        /// Writes the atlas meta as one nested field 1 and each frame as its own nested field 2, so
        /// a frame array of length n becomes up to n repeated field-2 entries.
        /// </summary>
        private static void Write(global::Sugar.Common.AtlasData instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Common.AtlasData)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Common.AtlasData), instance.GetType());
            global::Sugar.Common.AtlasMeta meta = instance.meta;
            if(meta != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                // The sub-item token brackets the nested Write so ProtoWriter can record the
                // length of the meta message ahead of its bytes; EndSubItem must follow with the
                // same token.
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(meta, dest);
                Write(meta, dest);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            global::Sugar.Common.Frame[] frames = instance.frames;
            if(frames != null) {
                // Frames are emitted in array order, which is the order Read rebuilds them in.
                for(int i = 0; i < frames.Length; i++) {
                    global::Sugar.Common.Frame frame = frames[i];
                    // Null entries are skipped, so positions do not survive a round trip: an array
                    // [a, null, b] writes two entries and reads back as [a, b].
                    if(frame != null) {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(frame, dest);
                        Write(frame, dest);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
                    }
                }
            }
        }
        /// <summary>
        /// Fills the AtlasData passed in, or a new one, merging field 1 into the existing meta and
        /// appending field-2 frames after any existing frames.
        /// </summary>
        private static global::Sugar.Common.AtlasData Read(global::Sugar.Common.AtlasData instance, global::ProtoBuf.ProtoReader source){
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0) {
                switch (fieldNumber) {
                    default:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasData(), source);
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasData(), source);
                        }
                        // The existing AtlasMeta is passed down so its reader updates it field by
                        // field instead of discarding values not present in the stream.
                        global::Sugar.Common.AtlasMeta existingMeta = instance.meta;
                        global::ProtoBuf.SubItemToken metaToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Sugar.Common.AtlasMeta readMeta = Read(existingMeta, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(metaToken, source);
                        if(readMeta != null) instance.meta = readMeta;
                        break;
                    case 2:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasData(), source);
                        }
                        // Arrays cannot grow in place, so the frames read in this run are
                        // collected in a list and then joined with the existing array into a new
                        // one.
                        global::Sugar.Common.Frame[] existingFrames;
                        List<global::Sugar.Common.Frame> readFrames;
                        existingFrames = instance.frames;
                        readFrames = new List<global::Sugar.Common.Frame>();
                        // TryReadFieldHeader with this number reads back-to-back field-2 entries
                        // in one pass; a later non-consecutive run comes back through this case
                        // and is appended again.
                        int framesField = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            // Each frame is read into a new Frame object, so frames read here are
                            // never merged into existing array elements.
                            global::Sugar.Common.Frame frame = Read((global::Sugar.Common.Frame)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                            readFrames.Add(frame);
                        } while(source.TryReadFieldHeader(framesField));
                        global::Sugar.Common.Frame[] mergedFrames;
                        // A null frames array counts as length 0, so the first run simply becomes
                        // the whole array.
                        int existingLength = existingFrames == null ? 0 : existingFrames.Length;
                        // Example: 3 existing frames and a run of 2 read frames give an array of
                        // length 5, with the old frames at indexes 0 to 2 and the new ones at 3
                        // and 4.
                        mergedFrames = new global::Sugar.Common.Frame[existingLength + readFrames.Count];
                        if(existingLength != 0) existingFrames.CopyTo(mergedFrames, 0);
                        // With existingLength 0 the read frames start at index 0 and fill the new
                        // array.
                        readFrames.CopyTo(mergedFrames, existingLength);
                        // The property is replaced on every run, even a run of one frame, so
                        // callers holding the old array reference do not see the added frames.
                        instance.frames = mergedFrames;
                        break;

                }
            }
            if(instance == null) {
                global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasData(), source);
            }
            return instance;
        }

        /// <summary>
        /// Writes the filename as string field 1 and the rectangle as nested field 2; each is left
        /// out when null.
        /// </summary>
        private static void Write(global::Sugar.Common.Frame instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Common.Frame)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Common.Frame), instance.GetType());
            string filename = instance.filename;
            if(filename != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(filename, dest);
            }
            // The member named frame holds the AtlasRect of this entry, and it is written through
            // the AtlasRect overload inside its own sub-item.
            global::Sugar.Common.AtlasRect rect = instance.frame;
            if(rect != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(rect, dest);
                Write(rect, dest);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads field 1 into filename and merges field 2 into the rectangle; other numbers are
        /// skipped.
        /// </summary>
        private static global::Sugar.Common.Frame Read(global::Sugar.Common.Frame instance, global::ProtoBuf.ProtoReader source){
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0) {
                switch (fieldNumber) {
                    default:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.Frame(), source);
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.Frame(), source);
                        }
                        string filename = source.ReadString();
                        if(filename != null) instance.filename = filename;
                        break;
                    case 2:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.Frame(), source);
                        }
                        // The current rectangle is passed down so a field-2 message that carries
                        // only some coordinates updates those and keeps the rest.
                        global::Sugar.Common.AtlasRect existingRect = instance.frame;
                        global::ProtoBuf.SubItemToken rectToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Sugar.Common.AtlasRect readRect = Read(existingRect, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(rectToken, source);
                        // Needed when frame was null and the nested reader built a new AtlasRect.
                        if(readRect != null) instance.frame = readRect;
                        break;

                }
            }
            if(instance == null) {
                global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.Frame(), source);
            }
            return instance;
        }

        /// <summary>
        /// Writes the three metadata strings version, format and image as fields 1, 2 and 3,
        /// leaving out any that are null.
        /// </summary>
        private static void Write(global::Sugar.Common.AtlasMeta instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Common.AtlasMeta)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Common.AtlasMeta), instance.GetType());
            string version = instance.version;
            if(version != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(version, dest);
            }
            string format = instance.format;
            if(format != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(format, dest);
            }
            string image = instance.image;
            if(image != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(image, dest);
            }
        }
        /// <summary>
        /// Mirrors Write(AtlasMeta) by field number; a missing field leaves that member of an
        /// existing instance unchanged.
        /// </summary>
        private static global::Sugar.Common.AtlasMeta Read(global::Sugar.Common.AtlasMeta instance, global::ProtoBuf.ProtoReader source){
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0) {
                switch (fieldNumber) {
                    default:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasMeta(), source);
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasMeta(), source);
                        }
                        // A repeated field 1 in one message leaves the later value in version.
                        string version = source.ReadString();
                        if(version != null) instance.version = version;
                        break;
                    case 2:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasMeta(), source);
                        }
                        string format = source.ReadString();
                        if(format != null) instance.format = format;
                        break;
                    case 3:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasMeta(), source);
                        }
                        string image = source.ReadString();
                        if(image != null) instance.image = image;
                        break;

                }
            }
            // An empty meta message still yields a new AtlasMeta, so the caller's assignment in
            // Read(AtlasData) gets a non-null object.
            if(instance == null) {
                global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasMeta(), source);
            }
            return instance;
        }

        /// <summary>
        /// Writes x, y, w and h as varint fields 1 to 4, leaving out each value that is 0; a
        /// negative value goes through WriteInt32 as a sign-extended varint of ten bytes.
        /// </summary>
        private static void Write(global::Sugar.Common.AtlasRect instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Common.AtlasRect)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Common.AtlasRect), instance.GetType());
            int x = instance.x;
            // Zero is left out because a missing field reads back as whatever the target already
            // holds; a rectangle with x 0 and w 32 writes only fields 3 and 4.
            if(x != 0) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
                 global::ProtoBuf.ProtoWriter.WriteInt32(x, dest);
            }
            int y = instance.y;
            if(y != 0) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
                 global::ProtoBuf.ProtoWriter.WriteInt32(y, dest);
            }
            int w = instance.w;
            if(w != 0) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
                 global::ProtoBuf.ProtoWriter.WriteInt32(w, dest);
            }
            int h = instance.h;
            if(h != 0) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
                 global::ProtoBuf.ProtoWriter.WriteInt32(h, dest);
            }
        }
        /// <summary>
        /// Stores each coordinate field present; absent fields keep their current value, so merging
        /// a message with only field 3 set to 64 into a rect with w 32 and h 16 gives w 64 and h
        /// 16.
        /// </summary>
        private static global::Sugar.Common.AtlasRect Read(global::Sugar.Common.AtlasRect instance, global::ProtoBuf.ProtoReader source){
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0) {
                switch (fieldNumber) {
                    default:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasRect(), source);
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasRect(), source);
                        }
                        // ReadInt32 reads the varint written by WriteInt32 here; no range check
                        // follows, so any int value, negative included, is stored as read.
                        instance.x = source.ReadInt32();
                        break;
                    case 2:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasRect(), source);
                        }
                        instance.y = source.ReadInt32();
                        break;
                    case 3:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasRect(), source);
                        }
                        instance.w = source.ReadInt32();
                        break;
                    case 4:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasRect(), source);
                        }
                        instance.h = source.ReadInt32();
                        break;

                }
            }
            // A rectangle whose four values were all 0 is written as an empty message, and this
            // line turns it back into a new AtlasRect.
            if(instance == null) {
                global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Common.AtlasRect(), source);
            }
            return instance;
        }

        /// <summary>
        /// Writes every entry of the Files list as a repeated nested field 1, in list order; a null
        /// list writes nothing.
        /// </summary>
        private static void Write(global::Sugar.Packages.ItemFiles instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Packages.ItemFiles)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Packages.ItemFiles), instance.GetType());
            List<global::Sugar.Common.File> files = instance.Files;
            if(files != null) {
                // Each file gets its own header and sub-item, so n files produce n field-1 entries
                // that the reader collects back in the same order.
                foreach(global::Sugar.Common.File file in files) {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(file, dest);
                    Write(file, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
                }
            }
        }
        /// <summary>
        /// Appends field-1 files to the existing Files list, or to a new list when it is null;
        /// other field numbers are skipped.
        /// </summary>
        private static global::Sugar.Packages.ItemFiles Read(global::Sugar.Packages.ItemFiles instance, global::ProtoBuf.ProtoReader source){
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0) {
                switch (fieldNumber) {
                    default:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.ItemFiles(), source);
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.ItemFiles(), source);
                        }
                        List<global::Sugar.Common.File> files;
                        List<global::Sugar.Common.File> originalFiles;
                        // originalFiles remembers the list that was already present, so that the
                        // check after the loop can tell an in-place append apart from a newly
                        // created list.
                        originalFiles = files = instance.Files;
                        if(files == null) files = new List<global::Sugar.Common.File>();
                        // Kept so TryReadFieldHeader only continues the loop while the next header
                        // is another field 1.
                        int filesField = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            // Each file is read into a new File object, so reading into a
                            // populated ItemFiles adds entries instead of updating existing ones.
                            global::Sugar.Common.File file = Read((global::Sugar.Common.File)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                            files.Add(file);
                        } while(source.TryReadFieldHeader(filesField));
                        if(!ReferenceEquals(files, originalFiles)) instance.Files = files;
                        break;

                }
            }
            // An ItemFiles message with no fields still yields a new instance whose Files member
            // is left as its constructor set it.
            if(instance == null) {
                global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.ItemFiles(), source);
            }
            return instance;
        }

        /// <summary>
        /// Writes each Portrait in the Files list as a repeated nested field 1, in list order,
        /// through the Portrait overload.
        /// </summary>
        private static void Write(global::Sugar.Packages.PortraitFiles instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Packages.PortraitFiles)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Packages.PortraitFiles), instance.GetType());
            List<global::Sugar.Dialogs.Portrait> files = instance.Files;
            if(files != null) {
                foreach(global::Sugar.Dialogs.Portrait portrait in files) {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(portrait, dest);
                    Write(portrait, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
                }
            }
        }
        /// <summary>
        /// Appends field-1 portraits to the existing Files list, creating a list only when the
        /// property is null; other field numbers are skipped.
        /// </summary>
        private static global::Sugar.Packages.PortraitFiles Read(global::Sugar.Packages.PortraitFiles instance, global::ProtoBuf.ProtoReader source){
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0) {
                switch (fieldNumber) {
                    default:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.PortraitFiles(), source);
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.PortraitFiles(), source);
                        }
                        List<global::Sugar.Dialogs.Portrait> files;
                        List<global::Sugar.Dialogs.Portrait> originalFiles;
                        originalFiles = files = instance.Files;
                        // A null list is replaced by a new one here, and the check after the loop
                        // assigns it to Files.
                        if(files == null) files = new List<global::Sugar.Dialogs.Portrait>();
                        int filesField = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            // Each portrait is read into a new Portrait object and added in stream
                            // order; two consecutive field-1 entries add two portraits.
                            global::Sugar.Dialogs.Portrait portrait = Read((global::Sugar.Dialogs.Portrait)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                            files.Add(portrait);
                        } while(source.TryReadFieldHeader(filesField));
                        // The setter runs only for a newly made list; when Files already existed,
                        // its entries were appended in place.
                        if(!ReferenceEquals(files, originalFiles)) instance.Files = files;
                        break;

                }
            }
            // An empty message still produces a PortraitFiles instance, so this method does not
            // return null.
            if(instance == null) {
                global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Sugar.Packages.PortraitFiles(), source);
            }
            return instance;
        }
    }
