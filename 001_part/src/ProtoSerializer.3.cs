using System;
using System.Collections.Generic;

using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ProtoSerializer : TypeModel {
	/// <summary>
	/// Fields may arrive in any order and in any subset. Absent fields keep what the instance
	/// already holds, so a caller-supplied value is merged into rather than reset.
	/// </summary>
	private static Sugar.Dialogs.Dialog.Message Read(global::Sugar.Dialogs.Dialog.Message value, ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1: {
					// The instance is created lazily on the first field and registered with the
					// reader before its content is read.
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj2 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj2, source);
						value = obj2;
					}
					string str2 = source.ReadString();
					if (str2 != null) {
						value.Id = str2;
						break;
					}
					break;
				}
				case 2: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj4 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj4, source);
						value = obj4;
					}
					string str4 = source.ReadString();
					if (str4 != null) {
						value.Title = str4;
						break;
					}
					break;
				}
				case 3: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj6 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj6, source);
						value = obj6;
					}
					string str6 = source.ReadString();
					if (str6 != null) {
						value.PortraitFileId = str6;
						break;
					}
					break;
				}
				case 4: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj8 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj8, source);
						value = obj8;
					}
					// Wire numbers 0, 1 and 2 map to Left, Right and Center. Reordering these
					// cases changes the meaning of stored data, and any other number throws.
					int num2 = source.ReadInt32();
					switch (num2) {
						case 0: 
							value.SpeakerOrientation = global::Sugar.Dialogs.Dialog.SpeakerOrientation.Left;
							break;
						case 1: 
							value.SpeakerOrientation = global::Sugar.Dialogs.Dialog.SpeakerOrientation.Right;
							break;
						case 2: 
							value.SpeakerOrientation = global::Sugar.Dialogs.Dialog.SpeakerOrientation.Center;
							break;
						default: 
							source.ThrowEnumException(typeof(global::Sugar.Dialogs.Dialog.SpeakerOrientation), num2);
							break;
					}
					break;
				}
				case 5: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj9 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj9, source);
						value = obj9;
					}
					string str9 = source.ReadString();
					if (str9 != null) {
						value.Body = str9;
						break;
					}
					break;
				}
				case 6: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj11 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj11, source);
						value = obj11;
					}
					string str11 = source.ReadString();
					if (str11 != null) {
						value.Response = str11;
						break;
					}
					break;
				}
				case 7: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj13 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj13, source);
						value = obj13;
					}
					// Strict mapping as for field 4: 0 is Top, 1 is Center, 2 is Bottom, and any
					// other number throws.
					int num3 = source.ReadInt32();
					switch (num3) {
						case 0: 
							value.VerticalAlignment = global::Sugar.Dialogs.Dialog.VerticalAlignment.Top;
							break;
						case 1: 
							value.VerticalAlignment = global::Sugar.Dialogs.Dialog.VerticalAlignment.Center;
							break;
						case 2: 
							value.VerticalAlignment = global::Sugar.Dialogs.Dialog.VerticalAlignment.Bottom;
							break;
						default: 
							source.ThrowEnumException(typeof(global::Sugar.Dialogs.Dialog.VerticalAlignment), num3);
							break;
					}
					break;
				}
				case 8: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj14 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj14, source);
						value = obj14;
					}
					// Horizontal order differs from SpeakerOrientation: 1 is Center here, while 1
					// is Right there.
					int num4 = source.ReadInt32();
					switch (num4) {
						case 0: 
							value.HorizontalAlignment = global::Sugar.Dialogs.Dialog.HorizontalAlignment.Left;
							break;
						case 1: 
							value.HorizontalAlignment = global::Sugar.Dialogs.Dialog.HorizontalAlignment.Center;
							break;
						case 2: 
							value.HorizontalAlignment = global::Sugar.Dialogs.Dialog.HorizontalAlignment.Right;
							break;
						default: 
							source.ThrowEnumException(typeof(global::Sugar.Dialogs.Dialog.HorizontalAlignment), num4);
							break;
					}
					break;
				}
				case 9: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj15 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj15, source);
						value = obj15;
					}
					// X, Y, Height, Width and FontSize are plain signed integers. Negative values
					// are stored as read.
					int num5 = source.ReadInt32();
					value.X = num5;
					break;
				}
				case 10: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj16 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj16, source);
						value = obj16;
					}
					int num6 = source.ReadInt32();
					value.Y = num6;
					break;
				}
				case 11: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj17 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj17, source);
						value = obj17;
					}
					int num7 = source.ReadInt32();
					value.Height = num7;
					break;
				}
				case 12: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj18 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj18, source);
						value = obj18;
					}
					int num8 = source.ReadInt32();
					value.Width = num8;
					break;
				}
				case 13: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj19 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj19, source);
						value = obj19;
					}
					string str19 = source.ReadString();
					if (str19 != null) {
						value.SpeakerName = str19;
						break;
					}
					break;
				}
				case 14: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj20 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj20, source);
						value = obj20;
					}
					string str20 = source.ReadString();
					if (str20 != null) {
						value.VariantName = str20;
						break;
					}
					break;
				}
				case 15: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj21 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj21, source);
						value = obj21;
					}
					bool flag21 = source.ReadBoolean();
					value.Mask = flag21;
					break;
				}
				case 16: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj22 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj22, source);
						value = obj22;
					}
					int num11 = source.ReadInt32();
					value.FontSize = num11;
					break;
				}
				case 17: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj23 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj23, source);
						value = obj23;
					}
					bool flag23 = source.ReadBoolean();
					value.ContinueButton = flag23;
					break;
				}
				// Unknown field numbers are skipped, so data carrying extra fields still loads.
				default: {
					if (value == null) {
						Sugar.Dialogs.Dialog.Message obj24 = new global::Sugar.Dialogs.Dialog.Message();
						ProtoReader.NoteObject(obj24, source);
						value = obj24;
					}
					source.SkipField();
					break;
				}
			}
		}
		// A message with no fields still yields a new instance, so this never returns null.
		if (value == null) {
			Sugar.Dialogs.Dialog.Message obj25 = new global::Sugar.Dialogs.Dialog.Message();
			ProtoReader.NoteObject(obj25, source);
			value = obj25;
		}
		return value;
	}
	private static void Write(Sugar.Dialogs.Portrait value, ProtoWriter dest) {
		// Only the exact type is accepted. A subclass throws here because only this type's fields
		// would be written.
		if (value.GetType() != typeof(global::Sugar.Dialogs.Portrait)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Dialogs.Portrait), value.GetType());
		}
		string str1 = value.Name;
		if (str1 != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(str1, dest);
		}
		Sugar.Common.File file2 = value.File;
		if (file2 != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			// The nested File goes out as a length-prefixed sub-message. StartSubItem and
			// EndSubItem must pair up around the inner Write for the length to be right.
			SubItemToken stoken5 = ProtoWriter.StartSubItem(file2, dest);
			Write(file2, dest);
			ProtoWriter.EndSubItem(stoken5, dest);
		}
		// A zero Offset is omitted. Reading then leaves Offset as the new Portrait had it, so zero
		// only round-trips if that is its starting value.
		int num3 = value.Offset;
		if (num3 != 0) {
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num3, dest);
		}
	}
	private static Sugar.Dialogs.Portrait Read(global::Sugar.Dialogs.Portrait value, ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1: {
					if (value == null) {
						Sugar.Dialogs.Portrait obj1 = new global::Sugar.Dialogs.Portrait();
						ProtoReader.NoteObject(obj1, source);
						value = obj1;
					}
					string str1 = source.ReadString();
					if (str1 != null) {
						value.Name = str1;
						break;
					}
					break;
				}
				case 2: {
					if (value == null) {
						Sugar.Dialogs.Portrait obj3 = new global::Sugar.Dialogs.Portrait();
						ProtoReader.NoteObject(obj3, source);
						value = obj3;
					}
					// The current File is passed in so incoming data merges into an existing
					// instance. A null File makes the inner Read build a new one.
					Sugar.Common.File file3 = value.File;
					SubItemToken stoken3 = ProtoReader.StartSubItem(source);
					Sugar.Common.File file2 = Read(file3, source);
					ProtoReader.EndSubItem(stoken3, source);
					Sugar.Common.File file4 = file2;
					// Only a non-null result replaces File, so an existing File is never cleared
					// from here.
					if (file4 != null) {
						value.File = file4;
						break;
					}
					break;
				}
				case 3: {
					if (value == null) {
						Sugar.Dialogs.Portrait obj4 = new global::Sugar.Dialogs.Portrait();
						ProtoReader.NoteObject(obj4, source);
						value = obj4;
					}
					int num3 = source.ReadInt32();
					value.Offset = num3;
					break;
				}
				default: {
					if (value == null) {
						Sugar.Dialogs.Portrait obj5 = new global::Sugar.Dialogs.Portrait();
						ProtoReader.NoteObject(obj5, source);
						value = obj5;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (value == null) {
			Sugar.Dialogs.Portrait obj7 = new global::Sugar.Dialogs.Portrait();
			ProtoReader.NoteObject(obj7, source);
			value = obj7;
		}
		return value;
	}
	private static void Write(Sugar.Dialogs.Speaker value, ProtoWriter dest) {
		if (value.GetType() != typeof(global::Sugar.Dialogs.Speaker)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Dialogs.Speaker), value.GetType());
		}
		string str1 = value.Name;
		if (str1 != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(str1, dest);
		}
		List<Sugar.Dialogs.Speaker.Variant> list2 = value.Variants;
		// A null list and an empty list both write nothing. Both read back as whatever Variants a
		// new Speaker starts with.
		if (list2 != null) {
			global::System.Collections.Generic.List<global::Sugar.Dialogs.Speaker.Variant> list3 = list2;
			using(global::System.Collections.Generic.List<global::Sugar.Dialogs.Speaker.Variant>.Enumerator enumerator = list3.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					Sugar.Dialogs.Speaker.Variant var4 = enumerator.Current;
					// Every element gets its own field 2 header, so variants are written one by
					// one rather than packed, matching the loop in Read.
					ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
					SubItemToken stoken6 = ProtoWriter.StartSubItem(var4, dest);
					Write(var4, dest);
					ProtoWriter.EndSubItem(stoken6, dest);
				}
			}
		}
	}
	/// <summary>
	/// A Speaker whose only data is Name still gets a Variants value only from its own
	/// construction, since nothing is assigned without field 2.
	/// </summary>
	private static Sugar.Dialogs.Speaker Read(global::Sugar.Dialogs.Speaker value, ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1: {
					if (value == null) {
						Sugar.Dialogs.Speaker obj1 = new global::Sugar.Dialogs.Speaker();
						ProtoReader.NoteObject(obj1, source);
						value = obj1;
					}
					string str1 = source.ReadString();
					if (str1 != null) {
						value.Name = str1;
						break;
					}
					break;
				}
				case 2: {
					if (value == null) {
						Sugar.Dialogs.Speaker obj3 = new global::Sugar.Dialogs.Speaker();
						ProtoReader.NoteObject(obj3, source);
						value = obj3;
					}
					List<Sugar.Dialogs.Speaker.Variant> list3 = value.Variants;
					List<Sugar.Dialogs.Speaker.Variant> list2 = list3;
					if (list3 == null) {
						list3 = new global::System.Collections.Generic.List<global::Sugar.Dialogs.Speaker.Variant>();
					}
					// Repeated field 2 entries that arrive back to back are all consumed in this
					// one loop, because TryReadFieldHeader only advances while the next header has
					// the same number. Entries separated by other fields come back through case 2
					// and append to the same list.
					int num3 = source.FieldNumber;
					do {
						List<Sugar.Dialogs.Speaker.Variant> list4 = list3;
						SubItemToken stoken3 = ProtoReader.StartSubItem(source);
						// Each element is read from null, so every entry is a new Variant and is
						// never merged into an existing one.
						Sugar.Dialogs.Speaker.Variant var5 = Read((Sugar.Dialogs.Speaker.Variant) null, source);
						ProtoReader.EndSubItem(stoken3, source);
						list4.Add(var5);
					}
					while (source.TryReadFieldHeader(num3));
					// Only a freshly created list is assigned back. When Variants already existed,
					// the items were appended to it in place, so the setter is not called. For
					// example, an instance holding 2 variants, read from data carrying 3, ends up
					// with 5.
					List<Sugar.Dialogs.Speaker.Variant> list6 = ((list2 == list3) ? null : list3);
					if (list6 != null) {
						value.Variants = list6;
						break;
					}
					break;
				}
				default: {
					if (value == null) {
						Sugar.Dialogs.Speaker obj6 = new global::Sugar.Dialogs.Speaker();
						ProtoReader.NoteObject(obj6, source);
						value = obj6;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (value == null) {
			Sugar.Dialogs.Speaker obj7 = new global::Sugar.Dialogs.Speaker();
			ProtoReader.NoteObject(obj7, source);
			value = obj7;
		}
		return value;
	}
	private static void Write(Sugar.Dialogs.Speaker.Variant value, ProtoWriter dest) {
		if (value.GetType() != typeof(global::Sugar.Dialogs.Speaker.Variant)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Dialogs.Speaker.Variant), value.GetType());
		}
		string str1 = value.Name;
		if (str1 != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(str1, dest);
		}
		string str2 = value.PortraitFileId;
		if (str2 != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			ProtoWriter.WriteString(str2, dest);
		}
	}
	/// <summary>
	/// Both fields are strings. A missing PortraitFileId leaves the property as the new Variant had
	/// it.
	/// </summary>
	private static Sugar.Dialogs.Speaker.Variant Read(global::Sugar.Dialogs.Speaker.Variant value, ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1: {
					if (value == null) {
						Sugar.Dialogs.Speaker.Variant obj1 = new global::Sugar.Dialogs.Speaker.Variant();
						ProtoReader.NoteObject(obj1, source);
						value = obj1;
					}
					string str1 = source.ReadString();
					if (str1 != null) {
						value.Name = str1;
						break;
					}
					break;
				}
				case 2: {
					if (value == null) {
						Sugar.Dialogs.Speaker.Variant obj3 = new global::Sugar.Dialogs.Speaker.Variant();
						ProtoReader.NoteObject(obj3, source);
						value = obj3;
					}
					string str2 = source.ReadString();
					if (str2 != null) {
						value.PortraitFileId = str2;
						break;
					}
					break;
				}
				default: {
					if (value == null) {
						Sugar.Dialogs.Speaker.Variant obj5 = new global::Sugar.Dialogs.Speaker.Variant();
						ProtoReader.NoteObject(obj5, source);
						value = obj5;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (value == null) {
			Sugar.Dialogs.Speaker.Variant obj7 = new global::Sugar.Dialogs.Speaker.Variant();
			ProtoReader.NoteObject(obj7, source);
			value = obj7;
		}
		return value;
	}
	private static void Write(Sugar.Quests.Cost value, ProtoWriter dest) {
		if (value.GetType() != typeof(global::Sugar.Quests.Cost)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Quests.Cost), value.GetType());
		}
		// Each currency's enabled flag and its amount are separate fields. False and zero are
		// omitted independently, so an amount is still written when its flag is off, and a flag is
		// still written when its amount is zero.
		bool flag1 = value.StandardEnabled;
		if (flag1) {
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(flag1, dest);
		}
		int num2 = value.Standard;
		if (num2 != 0) {
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num2, dest);
		}
		bool flag3 = value.PremiumEnabled;
		if (flag3) {
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(flag3, dest);
		}
		int num4 = value.Premium;
		if (num4 != 0) {
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num4, dest);
		}
		bool flag5 = value.ItemEnabled;
		if (flag5) {
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(flag5, dest);
		}
		// A null Item is omitted and reads back as the constructed value. An empty string is
		// non-null and is still written.
		string str6 = value.Item;
		if (str6 != null) {
			ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
			ProtoWriter.WriteString(str6, dest);
		}
		bool flag7 = value.KnightsEnabled;
		if (flag7) {
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(flag7, dest);
		}
		int num8 = value.Knights;
		if (num8 != 0) {
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num8, dest);
		}
		bool flag9 = value.MerchantsEnabled;
		if (flag9) {
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(flag9, dest);
		}
		int num10 = value.Merchants;
		if (num10 != 0) {
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num10, dest);
		}
	}
	/// <summary>
	/// Every currency field is optional on the wire. Flags and amounts that are absent keep the
	/// values the instance already holds.
	/// </summary>
	private static Sugar.Quests.Cost Read(global::Sugar.Quests.Cost value, ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1: {
					if (value == null) {
						Sugar.Quests.Cost obj1 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj1, source);
						value = obj1;
					}
					bool flag1 = source.ReadBoolean();
					value.StandardEnabled = flag1;
					break;
				}
				case 2: {
					if (value == null) {
						Sugar.Quests.Cost obj2 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj2, source);
						value = obj2;
					}
					int num2 = source.ReadInt32();
					value.Standard = num2;
					break;
				}
				case 3: {
					if (value == null) {
						Sugar.Quests.Cost obj3 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj3, source);
						value = obj3;
					}
					bool flag3 = source.ReadBoolean();
					value.PremiumEnabled = flag3;
					break;
				}
				case 4: {
					if (value == null) {
						Sugar.Quests.Cost obj4 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj4, source);
						value = obj4;
					}
					int num4 = source.ReadInt32();
					value.Premium = num4;
					break;
				}
				case 5: {
					if (value == null) {
						Sugar.Quests.Cost obj5 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj5, source);
						value = obj5;
					}
					bool flag5 = source.ReadBoolean();
					value.ItemEnabled = flag5;
					break;
				}
				case 6: {
					if (value == null) {
						Sugar.Quests.Cost obj6 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj6, source);
						value = obj6;
					}
					string str6 = source.ReadString();
					if (str6 != null) {
						value.Item = str6;
						break;
					}
					break;
				}
				case 7: {
					if (value == null) {
						Sugar.Quests.Cost obj7 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj7, source);
						value = obj7;
					}
					bool flag7 = source.ReadBoolean();
					value.KnightsEnabled = flag7;
					break;
				}
				case 8: {
					if (value == null) {
						Sugar.Quests.Cost obj8 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj8, source);
						value = obj8;
					}
					int num8 = source.ReadInt32();
					value.Knights = num8;
					break;
				}
				case 9: {
					if (value == null) {
						Sugar.Quests.Cost obj9 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj9, source);
						value = obj9;
					}
					bool flag9 = source.ReadBoolean();
					value.MerchantsEnabled = flag9;
					break;
				}
				case 10: {
					if (value == null) {
						Sugar.Quests.Cost obj10 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj10, source);
						value = obj10;
					}
					int num10 = source.ReadInt32();
					value.Merchants = num10;
					break;
				}
				default: {
					if (value == null) {
						Sugar.Quests.Cost obj11 = new global::Sugar.Quests.Cost();
						ProtoReader.NoteObject(obj11, source);
						value = obj11;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (value == null) {
			Sugar.Quests.Cost obj13 = new global::Sugar.Quests.Cost();
			ProtoReader.NoteObject(obj13, source);
			value = obj13;
		}
		return value;
	}
	private static void Write(global::Sugar.Quests.DurationUnits value, ProtoWriter dest) {
		// Always emits field 1, including for Turns, whereas the Duration writer omits Turns.
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
		switch (value) {
			case global::Sugar.Quests.DurationUnits.Turns: 
				ProtoWriter.WriteInt32(0, dest);
				break;
			case global::Sugar.Quests.DurationUnits.Hours: 
				ProtoWriter.WriteInt32(1, dest);
				break;
			case global::Sugar.Quests.DurationUnits.Days: 
				ProtoWriter.WriteInt32(2, dest);
				break;
			case global::Sugar.Quests.DurationUnits.Weeks: 
				ProtoWriter.WriteInt32(3, dest);
				break;
			default: 
				ProtoWriter.ThrowEnumException(dest, value);
				break;
		}
	}
	/// <summary>
	/// The incoming value is ignored. The result depends only on the integer at the reader's
	/// current position, so the caller must already have consumed the field header.
	/// </summary>
	private static Sugar.Quests.DurationUnits Read(global::Sugar.Quests.DurationUnits value, ProtoReader source) {
		Sugar.Quests.DurationUnits obj2;
		int num1 = source.ReadInt32();
		switch (num1) {
			case 0: {
				obj2 = global::Sugar.Quests.DurationUnits.Turns;
				break;
			}
			case 1: {
				obj2 = global::Sugar.Quests.DurationUnits.Hours;
				break;
			}
			case 2: {
				obj2 = global::Sugar.Quests.DurationUnits.Days;
				break;
			}
			case 3: {
				obj2 = global::Sugar.Quests.DurationUnits.Weeks;
				break;
			}
			default: {
				source.ThrowEnumException(typeof(global::Sugar.Quests.DurationUnits), num1);
				// Not reached at run time because the call above throws. It keeps obj2 definitely
				// assigned for the return.
				obj2 = global::Sugar.Quests.DurationUnits.Turns;
				break;
			}
		}
		return obj2;
	}
	/// <summary>
	/// A zero Value is omitted the same way as a Turns unit, so a default Duration writes no fields
	/// at all.
	/// </summary>
	private static void Write(Sugar.Quests.Duration value, ProtoWriter dest) {
		if (value.GetType() != typeof(global::Sugar.Quests.Duration)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Quests.Duration), value.GetType());
		}
		global::Sugar.Quests.DurationUnits obj1 = value.Units;
		// Turns is left off the wire as the default. The reader leaves Units untouched when field
		// 1 is absent, so a Turns duration only survives a round trip if a new Duration starts
		// with Units equal to Turns.
		if (obj1 != global::Sugar.Quests.DurationUnits.Turns) {
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			switch (obj1) {
				case global::Sugar.Quests.DurationUnits.Turns: 
					ProtoWriter.WriteInt32(0, dest);
					break;
				case global::Sugar.Quests.DurationUnits.Hours: 
					ProtoWriter.WriteInt32(1, dest);
					break;
				case global::Sugar.Quests.DurationUnits.Days: 
					ProtoWriter.WriteInt32(2, dest);
					break;
				case global::Sugar.Quests.DurationUnits.Weeks: 
					ProtoWriter.WriteInt32(3, dest);
					break;
				default: 
					ProtoWriter.ThrowEnumException(dest, obj1);
					break;
			}
		}
		int num2 = value.Value;
		if (num2 != 0) {
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num2, dest);
		}
	}
	private static Sugar.Quests.Duration Read(global::Sugar.Quests.Duration value, ProtoReader source) {
		// Starts at Turns and holds the last unit decoded. It is copied into value only when field
		// 1 is present.
		Sugar.Quests.DurationUnits obj1 = global::Sugar.Quests.DurationUnits.Turns;
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
				case 1: {
					if (value == null) {
						Sugar.Quests.Duration obj2 = new global::Sugar.Quests.Duration();
						ProtoReader.NoteObject(obj2, source);
						value = obj2;
					}
					int num2 = source.ReadInt32();
					switch (num2) {
						case 0: {
							obj1 = global::Sugar.Quests.DurationUnits.Turns;
							break;
						}
						case 1: {
							obj1 = global::Sugar.Quests.DurationUnits.Hours;
							break;
						}
						case 2: {
							obj1 = global::Sugar.Quests.DurationUnits.Days;
							break;
						}
						case 3: {
							obj1 = global::Sugar.Quests.DurationUnits.Weeks;
							break;
						}
						default: {
							// Throws for any number outside 0 to 3, so the assignment below never
							// receives an unmapped unit.
							source.ThrowEnumException(typeof(global::Sugar.Quests.DurationUnits), num2);
							break;
						}
					}
					value.Units = obj1;
					break;
				}
				case 2: {
					if (value == null) {
						Sugar.Quests.Duration obj4 = new global::Sugar.Quests.Duration();
						ProtoReader.NoteObject(obj4, source);
						value = obj4;
					}
					int num4 = source.ReadInt32();
					value.Value = num4;
					break;
				}
				default: {
					if (value == null) {
						Sugar.Quests.Duration obj5 = new global::Sugar.Quests.Duration();
						ProtoReader.NoteObject(obj5, source);
						value = obj5;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (value == null) {
			Sugar.Quests.Duration obj7 = new global::Sugar.Quests.Duration();
			ProtoReader.NoteObject(obj7, source);
			value = obj7;
		}
		return value;
	}
}
