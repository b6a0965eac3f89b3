using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ProtoSerializer : global::ProtoBuf.Meta.TypeModel {
        /// <summary>
        /// Reads or merges a MetadataPackage from the stream. A non-null instance is updated in
        /// place, and null causes one to be created lazily. Field numbers 5 and 6 have no case and
        /// fall to default, which skips them, so their payloads are discarded. Unknown fields never
        /// cause a failure.
        /// </summary>
        private static global::Sugar.Packages.MetadataPackage Read(global::Sugar.Packages.MetadataPackage instance, global::ProtoBuf.ProtoReader source){
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch (num) {
                    // Even a skipped, unknown field forces the instance into existence, so a
                    // message made only of unknown fields still yields a non-null object.
                    default:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            // The new object is registered with the reader before any of its
                            // fields are read. This means reference-tracking lookups made during
                            // nested reads can resolve to this object.
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        string prop__newval = source.ReadString();
                        // ReadString does not return null for a present field, so an empty string
                        // still overwrites the current value. An absent field leaves the property
                        // as it was.
                        if(prop__newval != null) instance.Set = prop__newval;
                        break;
                    case 2:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadString();
                        if(prop__newval != null) instance.ClientVersion = prop__newval;
                        break;
                    case 3:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadString();
                        if(prop__newval != null) instance.PackageVersion = prop__newval;
                        break;
                    case 4:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        // The existing BalancingData is passed in so the nested message merges
                        // into it, following protobuf merge semantics. Read only returns null if
                        // no instance was created, which cannot happen here, so the guarded
                        // assignment below always runs.
                        global::Sugar.Balancing.BalancingData prop__newval_2 = instance.BalancingData;
                        global::ProtoBuf.SubItemToken subToken_2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        // StartSubItem and EndSubItem bracket the length-prefixed nested message.
                        // EndSubItem must run even when the nested reader stops early, so the
                        // outer reader resumes at the correct position.
                        global::Sugar.Balancing.BalancingData prop__newval_1 = Read(prop__newval_2, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken_2, source);
                        if(prop__newval_1 != null) instance.BalancingData = prop__newval_1;
                        break;
                    case 7:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        global::Sugar.Packages.Database prop__newval_4 = instance.Database;
                        global::ProtoBuf.SubItemToken subToken_4 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Sugar.Packages.Database prop__newval_3 = Read(prop__newval_4, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken_4, source);
                        if(prop__newval_3 != null) instance.Database = prop__newval_3;
                        break;
                    case 8:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        List<global::Sugar.WorldObjects.Items.ArtAssetObject> colltmp_8;
                        List<global::Sugar.WorldObjects.Items.ArtAssetObject> orig_8;
                        orig_8 = colltmp_8 = instance.Items;
                        if(colltmp_8 == null) colltmp_8 = new List<global::Sugar.WorldObjects.Items.ArtAssetObject>();
                        int fieldNumber_8 = source.FieldNumber;
                        // The first element's header has already been consumed by ReadFieldHeader.
                        // TryReadFieldHeader then keeps consuming consecutive headers with the
                        // same field number, so a run of repeated entries is read in one pass.
                        // Entries that are split up by other fields re-enter this case and append
                        // to the same list.
                        do {
                            global::ProtoBuf.SubItemToken subToken_6 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            // Each element is read into a new object by passing null, rather than
                            // merged into an existing entry. The list therefore only ever grows
                            // across repeated fields.
                            global::Sugar.WorldObjects.Items.ArtAssetObject value_6 = Read((global::Sugar.WorldObjects.Items.ArtAssetObject)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(subToken_6, source);
                            colltmp_8.Add(value_6);
                        } while(source.TryReadFieldHeader(fieldNumber_8));
            // When the list already existed, items were appended in place, so the setter is
            // skipped; only a freshly created list is assigned back. An absent field never reaches
            // here, so the property stays null rather than becoming an empty list.
            colltmp_8 = ReferenceEquals(colltmp_8, orig_8) ? null : colltmp_8;
                        if(colltmp_8 != null) instance.Items = colltmp_8;
                        break;
                    case 9:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        List<global::Sugar.Quests.Quest> colltmp_9;
                        List<global::Sugar.Quests.Quest> orig_9;
                        orig_9 = colltmp_9 = instance.Quests;
                        if(colltmp_9 == null) colltmp_9 = new List<global::Sugar.Quests.Quest>();
                        int fieldNumber_9 = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken subToken_7 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Quests.Quest value_7 = Read((global::Sugar.Quests.Quest)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(subToken_7, source);
                            colltmp_9.Add(value_7);
                        } while(source.TryReadFieldHeader(fieldNumber_9));
            colltmp_9 = ReferenceEquals(colltmp_9, orig_9) ? null : colltmp_9;
                        if(colltmp_9 != null) instance.Quests = colltmp_9;
                        break;
                    case 10:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        List<global::Sugar.Tasks.TaskData> colltmp_10;
                        List<global::Sugar.Tasks.TaskData> orig_10;
                        orig_10 = colltmp_10 = instance.Tasks;
                        if(colltmp_10 == null) colltmp_10 = new List<global::Sugar.Tasks.TaskData>();
                        int fieldNumber_10 = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken subToken_8 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Tasks.TaskData value_8 = Read((global::Sugar.Tasks.TaskData)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(subToken_8, source);
                            colltmp_10.Add(value_8);
                        } while(source.TryReadFieldHeader(fieldNumber_10));
            colltmp_10 = ReferenceEquals(colltmp_10, orig_10) ? null : colltmp_10;
                        if(colltmp_10 != null) instance.Tasks = colltmp_10;
                        break;
                    case 11:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        List<global::Sugar.Dialogs.Dialog> colltmp_11;
                        List<global::Sugar.Dialogs.Dialog> orig_11;
                        orig_11 = colltmp_11 = instance.Dialogs;
                        if(colltmp_11 == null) colltmp_11 = new List<global::Sugar.Dialogs.Dialog>();
                        int fieldNumber_11 = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken subToken_9 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Dialogs.Dialog value_9 = Read((global::Sugar.Dialogs.Dialog)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(subToken_9, source);
                            colltmp_11.Add(value_9);
                        } while(source.TryReadFieldHeader(fieldNumber_11));
            colltmp_11 = ReferenceEquals(colltmp_11, orig_11) ? null : colltmp_11;
                        if(colltmp_11 != null) instance.Dialogs = colltmp_11;
                        break;
                    case 12:
                        if(instance == null) {
                            global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        List<global::Sugar.Dialogs.Speaker> colltmp_12;
                        List<global::Sugar.Dialogs.Speaker> orig_12;
                        orig_12 = colltmp_12 = instance.Speakers;
                        if(colltmp_12 == null) colltmp_12 = new List<global::Sugar.Dialogs.Speaker>();
                        int fieldNumber_12 = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken subToken_10 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Dialogs.Speaker value_10 = Read((global::Sugar.Dialogs.Speaker)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(subToken_10, source);
                            colltmp_12.Add(value_10);
                        } while(source.TryReadFieldHeader(fieldNumber_12));
            colltmp_12 = ReferenceEquals(colltmp_12, orig_12) ? null : colltmp_12;
                        if(colltmp_12 != null) instance.Speakers = colltmp_12;
                        break;

                }
            }
            // An empty message, one with no field headers at all, still produces a fresh default
            // instance rather than null, so callers never receive null from Read.
            if(instance == null) {
                global::Sugar.Packages.MetadataPackage __newinst__ = new  global::Sugar.Packages.MetadataPackage();
                global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                instance = __newinst__;
            }
            return instance;
        }

        /// <summary>
        /// Writes the string fields in field-number order. A null string is omitted entirely, which
        /// reads back as the property's default rather than as an empty string.
        /// </summary>
        private static void Write(global::Sugar.UI.Font instance, global::ProtoBuf.ProtoWriter dest) {
            // Only the exact type is accepted. A derived Font would be written without its extra
            // members, so the library's subtype error is raised instead.
            if(instance.GetType() != typeof(global::Sugar.UI.Font)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.UI.Font), instance.GetType());
            string val__newval = instance.Name;
            // Null and empty are distinguished: an empty string is still written, with a zero
            // length, and reads back as empty.
            if(val__newval != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(val__newval, dest);
            }
            val__newval = instance.FileId;
            if(val__newval != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(val__newval, dest);
            }
            val__newval = instance.Version;
            if(val__newval != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(val__newval, dest);
            }
            val__newval = instance.FontData;
            if(val__newval != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(val__newval, dest);
            }
            val__newval = instance.TextureData;
            if(val__newval != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(val__newval, dest);
            }
        }
        /// <summary>
        /// Mirrors Write(Font). Each string field is assigned only when present in the stream, so a
        /// partial message merged into an existing Font keeps its other values.
        /// </summary>
        private static global::Sugar.UI.Font Read(global::Sugar.UI.Font instance, global::ProtoBuf.ProtoReader source){
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch (num) {
                    default:
                        if(instance == null) {
                            global::Sugar.UI.Font __newinst__ = new  global::Sugar.UI.Font();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::Sugar.UI.Font __newinst__ = new  global::Sugar.UI.Font();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        string prop__newval = source.ReadString();
                        if(prop__newval != null) instance.Name = prop__newval;
                        break;
                    case 2:
                        if(instance == null) {
                            global::Sugar.UI.Font __newinst__ = new  global::Sugar.UI.Font();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadString();
                        if(prop__newval != null) instance.FileId = prop__newval;
                        break;
                    case 3:
                        if(instance == null) {
                            global::Sugar.UI.Font __newinst__ = new  global::Sugar.UI.Font();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadString();
                        if(prop__newval != null) instance.Version = prop__newval;
                        break;
                    case 4:
                        if(instance == null) {
                            global::Sugar.UI.Font __newinst__ = new  global::Sugar.UI.Font();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadString();
                        if(prop__newval != null) instance.FontData = prop__newval;
                        break;
                    case 5:
                        if(instance == null) {
                            global::Sugar.UI.Font __newinst__ = new  global::Sugar.UI.Font();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadString();
                        if(prop__newval != null) instance.TextureData = prop__newval;
                        break;

                }
            }
            if(instance == null) {
                global::Sugar.UI.Font __newinst__ = new  global::Sugar.UI.Font();
                global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                instance = __newinst__;
            }
            return instance;
        }

        /// <summary>
        /// Writes meta as field 1, followed by each frame as its own repeated field 2, using a
        /// non-packed layout because the elements are messages.
        /// </summary>
        private static void Write(global::Sugar.Common.AtlasData instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Common.AtlasData)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Common.AtlasData), instance.GetType());
            global::Sugar.Common.AtlasMeta val__newval = instance.meta;
            if(val__newval != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                // StartSubItem reserves the length prefix that EndSubItem fills in later. The two
                // must stay paired around the nested Write, or the stream framing breaks.
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val__newval, dest);
                Write(val__newval, dest);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            global::Sugar.Common.Frame[] arr__newval = instance.frames;
            if(arr__newval != null) {
                global::Sugar.Common.Frame[] arr = arr__newval;
                for(int i = 0; i < arr.Length; i++) {
                    global::Sugar.Common.Frame val = arr[i];
                    // Null entries in the array are skipped without a placeholder, so a round trip
                    // drops them and shifts later frames down. An array of [A, null, B] reads back
                    // as [A, B].
                    if(val != null) {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                        global::ProtoBuf.SubItemToken token_1 = global::ProtoBuf.ProtoWriter.StartSubItem(val, dest);
                        Write(val, dest);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token_1, dest);
                    }
                }
            }
        }
        /// <summary>
        /// Reads or merges AtlasData. Repeated meta occurrences merge into one object, while frames
        /// accumulate across every occurrence of field 2.
        /// </summary>
        private static global::Sugar.Common.AtlasData Read(global::Sugar.Common.AtlasData instance, global::ProtoBuf.ProtoReader source){
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch (num) {
                    default:
                        if(instance == null) {
                            global::Sugar.Common.AtlasData __newinst__ = new  global::Sugar.Common.AtlasData();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::Sugar.Common.AtlasData __newinst__ = new  global::Sugar.Common.AtlasData();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        // The current meta is handed to Read so a repeated field 1 merges into the
                        // same AtlasMeta instead of replacing it.
                        global::Sugar.Common.AtlasMeta prop__newval_2 = instance.meta;
                        global::ProtoBuf.SubItemToken subToken_2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Sugar.Common.AtlasMeta prop__newval_1 = Read(prop__newval_2, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken_2, source);
                        if(prop__newval_1 != null) instance.meta = prop__newval_1;
                        break;
                    case 2:
                        if(instance == null) {
                            global::Sugar.Common.AtlasData __newinst__ = new  global::Sugar.Common.AtlasData();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        global::Sugar.Common.Frame[] field_val;
                        List<global::Sugar.Common.Frame> colltmp_2;
                        field_val = instance.frames;
                        // Arrays cannot grow, so this pass's frames are gathered in a fresh list
                        // and merged into a new array below. The existing array is never modified
                        // in place.
                        colltmp_2 = new List<global::Sugar.Common.Frame>();
                        int fieldNumber_2 = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken subToken_3 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Common.Frame value_2 = Read((global::Sugar.Common.Frame)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(subToken_3, source);
                            colltmp_2.Add(value_2);
                        } while(source.TryReadFieldHeader(fieldNumber_2));
                        global::Sugar.Common.Frame[] newArr_2;
                        // Repeated frame fields merge by appending: an existing array of 3 plus 2
                        // newly read frames gives a new array of 5, with the old frames first at
                        // indexes 0 to 2 and the new ones at 3 and 4.
                        int oldLen_2 = field_val == null ? 0 : field_val.Length;
                        newArr_2 = new global::Sugar.Common.Frame[oldLen_2 + colltmp_2.Count];
                        if(oldLen_2 != 0) field_val.CopyTo(newArr_2, 0);
                        colltmp_2.CopyTo(newArr_2, oldLen_2);
                        field_val = newArr_2;
                        // field_val is the newly allocated array at this point, so the assignment
                        // always runs. Even a first read with no prior array replaces a null
                        // frames field.
                        if(field_val != null) instance.frames = field_val;
                        break;

                }
            }
            if(instance == null) {
                global::Sugar.Common.AtlasData __newinst__ = new  global::Sugar.Common.AtlasData();
                global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                instance = __newinst__;
            }
            return instance;
        }

        /// <summary>
        /// Writes filename and then the nested rect. A null rect is omitted, so it reads back as
        /// whatever the Frame constructor leaves in place.
        /// </summary>
        private static void Write(global::Sugar.Common.Frame instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Common.Frame)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Common.Frame), instance.GetType());
            string val__newval = instance.filename;
            if(val__newval != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(val__newval, dest);
            }
            global::Sugar.Common.AtlasRect val__newval_1 = instance.frame;
            if(val__newval_1 != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val__newval_1, dest);
                Write(val__newval_1, dest);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads or merges a Frame. Field 2 merges into any existing rect rather than replacing it.
        /// </summary>
        private static global::Sugar.Common.Frame Read(global::Sugar.Common.Frame instance, global::ProtoBuf.ProtoReader source){
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch (num) {
                    default:
                        if(instance == null) {
                            global::Sugar.Common.Frame __newinst__ = new  global::Sugar.Common.Frame();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::Sugar.Common.Frame __newinst__ = new  global::Sugar.Common.Frame();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        string prop__newval = source.ReadString();
                        if(prop__newval != null) instance.filename = prop__newval;
                        break;
                    case 2:
                        if(instance == null) {
                            global::Sugar.Common.Frame __newinst__ = new  global::Sugar.Common.Frame();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        // As with meta, an existing rect is merged into, so fields missing from a
                        // later occurrence keep their earlier values.
                        global::Sugar.Common.AtlasRect prop__newval_2 = instance.frame;
                        global::ProtoBuf.SubItemToken subToken_2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Sugar.Common.AtlasRect prop__newval_1 = Read(prop__newval_2, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken_2, source);
                        if(prop__newval_1 != null) instance.frame = prop__newval_1;
                        break;

                }
            }
            if(instance == null) {
                global::Sugar.Common.Frame __newinst__ = new  global::Sugar.Common.Frame();
                global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                instance = __newinst__;
            }
            return instance;
        }

        /// <summary>
        /// Writes three optional strings, with null ones omitted.
        /// </summary>
        private static void Write(global::Sugar.Common.AtlasMeta instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Common.AtlasMeta)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Common.AtlasMeta), instance.GetType());
            string val__newval = instance.version;
            if(val__newval != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(val__newval, dest);
            }
            val__newval = instance.format;
            if(val__newval != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(val__newval, dest);
            }
            val__newval = instance.image;
            if(val__newval != null) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
                 global::ProtoBuf.ProtoWriter.WriteString(val__newval, dest);
            }
        }
        /// <summary>
        /// Reads or merges AtlasMeta. Absent fields keep their current values.
        /// </summary>
        private static global::Sugar.Common.AtlasMeta Read(global::Sugar.Common.AtlasMeta instance, global::ProtoBuf.ProtoReader source){
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch (num) {
                    default:
                        if(instance == null) {
                            global::Sugar.Common.AtlasMeta __newinst__ = new  global::Sugar.Common.AtlasMeta();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::Sugar.Common.AtlasMeta __newinst__ = new  global::Sugar.Common.AtlasMeta();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        string prop__newval = source.ReadString();
                        if(prop__newval != null) instance.version = prop__newval;
                        break;
                    case 2:
                        if(instance == null) {
                            global::Sugar.Common.AtlasMeta __newinst__ = new  global::Sugar.Common.AtlasMeta();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadString();
                        if(prop__newval != null) instance.format = prop__newval;
                        break;
                    case 3:
                        if(instance == null) {
                            global::Sugar.Common.AtlasMeta __newinst__ = new  global::Sugar.Common.AtlasMeta();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadString();
                        if(prop__newval != null) instance.image = prop__newval;
                        break;

                }
            }
            if(instance == null) {
                global::Sugar.Common.AtlasMeta __newinst__ = new  global::Sugar.Common.AtlasMeta();
                global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                instance = __newinst__;
            }
            return instance;
        }

        /// <summary>
        /// Values are written as plain Int32 varints, not zigzag encoded, so a negative coordinate
        /// costs 10 bytes on the wire.
        /// </summary>
        private static void Write(global::Sugar.Common.AtlasRect instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Common.AtlasRect)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Common.AtlasRect), instance.GetType());
            int val__newval = instance.x;
            // Zero is treated as the default and omitted from the stream. Reading leaves the field
            // untouched when it is absent, so a rect with x = 0 reads back as 0 only if a new
            // AtlasRect starts at 0.
            if(val__newval != 0) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
                 global::ProtoBuf.ProtoWriter.WriteInt32(val__newval, dest);
            }
            int val__newval_1 = instance.y;
            if(val__newval_1 != 0) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
                 global::ProtoBuf.ProtoWriter.WriteInt32(val__newval_1, dest);
            }
            int val__newval_2 = instance.w;
            if(val__newval_2 != 0) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
                 global::ProtoBuf.ProtoWriter.WriteInt32(val__newval_2, dest);
            }
            int val__newval_3 = instance.h;
            if(val__newval_3 != 0) {
                 global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
                 global::ProtoBuf.ProtoWriter.WriteInt32(val__newval_3, dest);
            }
        }
        /// <summary>
        /// Reads or merges an AtlasRect. Each present field overwrites the current value, including
        /// with zero.
        /// </summary>
        private static global::Sugar.Common.AtlasRect Read(global::Sugar.Common.AtlasRect instance, global::ProtoBuf.ProtoReader source){
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch (num) {
                    default:
                        if(instance == null) {
                            global::Sugar.Common.AtlasRect __newinst__ = new  global::Sugar.Common.AtlasRect();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::Sugar.Common.AtlasRect __newinst__ = new  global::Sugar.Common.AtlasRect();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        // The value is assigned without a null or zero check. A later occurrence
                        // of the same field number overwrites an earlier one, so the last value in
                        // the stream wins.
                        int prop__newval = source.ReadInt32();
                        instance.x = prop__newval;
                        break;
                    case 2:
                        if(instance == null) {
                            global::Sugar.Common.AtlasRect __newinst__ = new  global::Sugar.Common.AtlasRect();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadInt32();
                        instance.y = prop__newval;
                        break;
                    case 3:
                        if(instance == null) {
                            global::Sugar.Common.AtlasRect __newinst__ = new  global::Sugar.Common.AtlasRect();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadInt32();
                        instance.w = prop__newval;
                        break;
                    case 4:
                        if(instance == null) {
                            global::Sugar.Common.AtlasRect __newinst__ = new  global::Sugar.Common.AtlasRect();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        prop__newval = source.ReadInt32();
                        instance.h = prop__newval;
                        break;

                }
            }
            if(instance == null) {
                global::Sugar.Common.AtlasRect __newinst__ = new  global::Sugar.Common.AtlasRect();
                global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                instance = __newinst__;
            }
            return instance;
        }

        /// <summary>
        /// Writes each file as a separate field-1 message. A null list writes nothing, and an empty
        /// list also writes nothing, so the two cannot be told apart after a round trip.
        /// </summary>
        private static void Write(global::Sugar.Packages.ItemFiles instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Packages.ItemFiles)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Packages.ItemFiles), instance.GetType());
            List<global::Sugar.Common.File> val__newval = instance.Files;
            if(val__newval != null) {
                List<global::Sugar.Common.File> list = val__newval;
                // Unlike the frames array, list entries are not null-checked here, so each element
                // is passed straight to StartSubItem and Write.
                foreach(global::Sugar.Common.File val in list) {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val, dest);
                    Write(val, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
                }
            }
        }
        /// <summary>
        /// Reads or merges ItemFiles. Entries are appended to an existing Files list rather than
        /// replacing it.
        /// </summary>
        private static global::Sugar.Packages.ItemFiles Read(global::Sugar.Packages.ItemFiles instance, global::ProtoBuf.ProtoReader source){
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch (num) {
                    default:
                        if(instance == null) {
                            global::Sugar.Packages.ItemFiles __newinst__ = new  global::Sugar.Packages.ItemFiles();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::Sugar.Packages.ItemFiles __newinst__ = new  global::Sugar.Packages.ItemFiles();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        List<global::Sugar.Common.File> colltmp_1;
                        List<global::Sugar.Common.File> orig_1;
                        // orig_1 remembers the list that was already present, so that the check
                        // after the loop can tell an in-place append apart from a newly created
                        // list.
                        orig_1 = colltmp_1 = instance.Files;
                        if(colltmp_1 == null) colltmp_1 = new List<global::Sugar.Common.File>();
                        int fieldNumber_1 = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken subToken_1 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Common.File value_1 = Read((global::Sugar.Common.File)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(subToken_1, source);
                            colltmp_1.Add(value_1);
                        } while(source.TryReadFieldHeader(fieldNumber_1));
            // The list is reassigned only when it was created here. An existing list has already
            // received its new items in place.
            colltmp_1 = ReferenceEquals(colltmp_1, orig_1) ? null : colltmp_1;
                        if(colltmp_1 != null) instance.Files = colltmp_1;
                        break;

                }
            }
            if(instance == null) {
                global::Sugar.Packages.ItemFiles __newinst__ = new  global::Sugar.Packages.ItemFiles();
                global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                instance = __newinst__;
            }
            return instance;
        }

        /// <summary>
        /// Writes each portrait as a separate field-1 message. A null list and an empty list both
        /// produce no output.
        /// </summary>
        private static void Write(global::Sugar.Packages.PortraitFiles instance, global::ProtoBuf.ProtoWriter dest) {
            if(instance.GetType() != typeof(global::Sugar.Packages.PortraitFiles)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Packages.PortraitFiles), instance.GetType());
            List<global::Sugar.Dialogs.Portrait> val__newval = instance.Files;
            if(val__newval != null) {
                List<global::Sugar.Dialogs.Portrait> list = val__newval;
                // As with item files, entries are written without a null check, so every element
                // of Files must be non-null.
                foreach(global::Sugar.Dialogs.Portrait val in list) {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val, dest);
                    Write(val, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
                }
            }
        }
        /// <summary>
        /// Reads or merges PortraitFiles, appending to any existing Files list.
        /// </summary>
        private static global::Sugar.Packages.PortraitFiles Read(global::Sugar.Packages.PortraitFiles instance, global::ProtoBuf.ProtoReader source){
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch (num) {
                    default:
                        if(instance == null) {
                            global::Sugar.Packages.PortraitFiles __newinst__ = new  global::Sugar.Packages.PortraitFiles();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        source.SkipField();
                        break;
                    case 1:
                        if(instance == null) {
                            global::Sugar.Packages.PortraitFiles __newinst__ = new  global::Sugar.Packages.PortraitFiles();
                            global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                            instance = __newinst__;
                        }
                        List<global::Sugar.Dialogs.Portrait> colltmp_1;
                        List<global::Sugar.Dialogs.Portrait> orig_1;
                        orig_1 = colltmp_1 = instance.Files;
                        if(colltmp_1 == null) colltmp_1 = new List<global::Sugar.Dialogs.Portrait>();
                        int fieldNumber_1 = source.FieldNumber;
                        do {
                            global::ProtoBuf.SubItemToken subToken_1 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            global::Sugar.Dialogs.Portrait value_1 = Read((global::Sugar.Dialogs.Portrait)null, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(subToken_1, source);
                            colltmp_1.Add(value_1);
                        } while(source.TryReadFieldHeader(fieldNumber_1));
            colltmp_1 = ReferenceEquals(colltmp_1, orig_1) ? null : colltmp_1;
                        if(colltmp_1 != null) instance.Files = colltmp_1;
                        break;

                }
            }
            if(instance == null) {
                global::Sugar.Packages.PortraitFiles __newinst__ = new  global::Sugar.Packages.PortraitFiles();
                global::ProtoBuf.ProtoReader.NoteObject(__newinst__, source);
                instance = __newinst__;
            }
            return instance;
        }
    }
