/*
 * Reads and writes dialog messages, portraits, speakers with their variants, quest costs and quest
 * durations in the protobuf wire format, as part of a partial TypeModel. Each Read loops over
 * field headers, switches on the field number, creates the target object on the first field it
 * sees and registers it with the reader through NoteObject, and skips unknown fields. Each class
 * Write first rejects subclasses, then writes only non-default values: non-null strings, nonzero
 * integers and true booleans. Nested objects go out as length-delimited sub-items between paired
 * StartSubItem and EndSubItem calls. Enums map to explicit wire integers in both directions and
 * throw on any unmapped value.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ProtoSerializer : TypeModel {
	/// <summary>
	/// Fills the passed Message, or a new one if it is null, from the current message's fields;
	/// fields missing from the stream leave the existing instance's values untouched, so passing an
	/// existing Message merges into it.
	/// </summary>
	private static Sugar.Dialogs.Dialog.Message Read(global::Sugar.Dialogs.Dialog.Message value, ProtoReader source) {
		int fieldNumber;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop.
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				case 1: {
					// Every case creates and registers the instance before reading, so value is
					// never null when a property is assigned.
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					string text = source.ReadString();
					// A null string leaves the previous Id in place instead of clearing it; an
					// empty string is still assigned.
					if (text != null) {
						value.Id = text;
					}
					break;
				}
				case 2: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.Title = text;
					}
					break;
				}
				case 3: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.PortraitFileId = text;
					}
					break;
				}
				case 4: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					int wireValue = source.ReadInt32();
					// Wire 0, 1 and 2 become Left, Right and Center, so wire 2 gives Center; any
					// other number, such as 3, throws and ends the read.
					switch (wireValue) {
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
							source.ThrowEnumException(typeof(global::Sugar.Dialogs.Dialog.SpeakerOrientation), wireValue);
							break;
					}
					break;
				}
				case 5: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.Body = text;
					}
					break;
				}
				case 6: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.Response = text;
					}
					break;
				}
				case 7: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					int wireValue = source.ReadInt32();
					// Here wire 1 means Center and 2 means Bottom, so each enum has its own table
					// and the orders must not be mixed.
					switch (wireValue) {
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
							source.ThrowEnumException(typeof(global::Sugar.Dialogs.Dialog.VerticalAlignment), wireValue);
							break;
					}
					break;
				}
				case 8: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					int wireValue = source.ReadInt32();
					// Wire 1 is Center and 2 is Right, the reverse of SpeakerOrientation, where 1
					// is Right and 2 is Center.
					switch (wireValue) {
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
							source.ThrowEnumException(typeof(global::Sugar.Dialogs.Dialog.HorizontalAlignment), wireValue);
							break;
					}
					break;
				}
				case 9: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					// Integers are stored as read, with no range check, so negative positions are
					// accepted.
					value.X = source.ReadInt32();
					break;
				}
				case 10: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					value.Y = source.ReadInt32();
					break;
				}
				case 11: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					value.Height = source.ReadInt32();
					break;
				}
				case 12: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					value.Width = source.ReadInt32();
					break;
				}
				case 13: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.SpeakerName = text;
					}
					break;
				}
				case 14: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.VariantName = text;
					}
					break;
				}
				case 15: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					value.Mask = source.ReadBoolean();
					break;
				}
				case 16: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					value.FontSize = source.ReadInt32();
					break;
				}
				case 17: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					value.ContinueButton = source.ReadBoolean();
					break;
				}
				// An unknown field number, such as 18, is consumed by SkipField according to its
				// wire type so the next header lines up; the instance is still created, so a
				// message holding only unknown fields yields an empty Message.
				default: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
					}
					source.SkipField();
					break;
				}
			}
		}
		// With no fields at all and a null argument, a fresh Message is returned, so this method
		// never returns null.
		if (value == null) {
			ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Dialog.Message(), source);
		}
		return value;
	}
	/// <summary>
	/// Writes a Portrait's fields; the exact type check makes a subclass instance throw rather than
	/// be written as a plain Portrait without its extra data.
	/// </summary>
	private static void Write(Sugar.Dialogs.Portrait value, ProtoWriter dest) {
		if (value.GetType() != typeof(global::Sugar.Dialogs.Portrait)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Dialogs.Portrait), value.GetType());
		}
		// Null skips field 1, while an empty string is still written.
		string name = value.Name;
		if (name != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(name, dest);
		}
		// File goes out as field 2 with a length-delimited header; StartSubItem and EndSubItem
		// must stay paired around the nested Write so the writer can frame the sub-message.
		Sugar.Common.File file = value.File;
		if (file != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(file, dest);
			Write(file, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		// An Offset of 0 writes nothing, so on reading the receiving Portrait keeps whatever
		// Offset it already had.
		int offset = value.Offset;
		if (offset != 0) {
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(offset, dest);
		}
	}
	/// <summary>
	/// Fills the passed Portrait, or a new one, from the current message; absent fields keep their
	/// existing values.
	/// </summary>
	private static Sugar.Dialogs.Portrait Read(global::Sugar.Dialogs.Portrait value, ProtoReader source) {
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				case 1: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Portrait(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.Name = text;
					}
					break;
				}
				case 2: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Portrait(), source);
					}
					// The current File is passed to the File overload of Read so nested fields
					// merge into it instead of replacing it; a non-null result is stored back.
					Sugar.Common.File existing = value.File;
					// StartSubItem bounds the nested read to the sub-message's length, and
					// EndSubItem returns the reader to the enclosing message.
					SubItemToken token = ProtoReader.StartSubItem(source);
					Sugar.Common.File file = Read(existing, source);
					ProtoReader.EndSubItem(token, source);
					if (file != null) {
						value.File = file;
					}
					break;
				}
				case 3: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Portrait(), source);
					}
					value.Offset = source.ReadInt32();
					break;
				}
				default: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Portrait(), source);
					}
					source.SkipField();
					break;
				}
			}
		}
		if (value == null) {
			ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Portrait(), source);
		}
		return value;
	}
	/// <summary>
	/// Writes the Speaker's Name and then each Variant as its own field 2 entry, one header per
	/// element; a null list and an empty list produce the same bytes.
	/// </summary>
	private static void Write(Sugar.Dialogs.Speaker value, ProtoWriter dest) {
		if (value.GetType() != typeof(global::Sugar.Dialogs.Speaker)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Dialogs.Speaker), value.GetType());
		}
		string name = value.Name;
		if (name != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(name, dest);
		}
		List<Sugar.Dialogs.Speaker.Variant> variants = value.Variants;
		if (variants != null) {
			using(global::System.Collections.Generic.List<global::Sugar.Dialogs.Speaker.Variant>.Enumerator enumerator = variants.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					Sugar.Dialogs.Speaker.Variant variant = enumerator.Current;
					ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
					SubItemToken token = ProtoWriter.StartSubItem(variant, dest);
					Write(variant, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	/// <summary>
	/// Fills the passed Speaker, or a new one, from the current message; variants read from the
	/// stream are added to any variants already present.
	/// </summary>
	private static Sugar.Dialogs.Speaker Read(global::Sugar.Dialogs.Speaker value, ProtoReader source) {
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				case 1: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Speaker(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.Name = text;
					}
					break;
				}
				case 2: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Speaker(), source);
					}
					// The existing list is kept and appended to; for example, two current variants
					// plus three in the stream give five. Only a missing list is replaced by a new
					// one.
					List<Sugar.Dialogs.Speaker.Variant> variants = value.Variants;
					List<Sugar.Dialogs.Speaker.Variant> original = variants;
					if (variants == null) {
						variants = new global::System.Collections.Generic.List<global::Sugar.Dialogs.Speaker.Variant>();
					}
					// The field number (2) is recorded so TryReadFieldHeader keeps consuming
					// consecutive field 2 entries; it advances only when the next header matches,
					// leaving any other header for the outer loop. Field 2 entries separated by
					// other fields re-enter this case and append to the same list.
					int expectedField = source.FieldNumber;
					do {
						SubItemToken token = ProtoReader.StartSubItem(source);
						// Each element is read from null, so every entry becomes a new Variant
						// object.
						Sugar.Dialogs.Speaker.Variant variant = Read((Sugar.Dialogs.Speaker.Variant) null, source);
						ProtoReader.EndSubItem(token, source);
						variants.Add(variant);
					}
					while (source.TryReadFieldHeader(expectedField));
					// Assigning only when a new list was built keeps the caller's list instance
					// when one existed, since it was filled in place.
					if (variants != original) {
						value.Variants = variants;
					}
					break;
				}
				default: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Speaker(), source);
					}
					source.SkipField();
					break;
				}
			}
		}
		if (value == null) {
			ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Speaker(), source);
		}
		return value;
	}
	/// <summary>
	/// Writes a Variant's two strings as fields 1 and 2, each only when non-null.
	/// </summary>
	private static void Write(Sugar.Dialogs.Speaker.Variant value, ProtoWriter dest) {
		if (value.GetType() != typeof(global::Sugar.Dialogs.Speaker.Variant)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Dialogs.Speaker.Variant), value.GetType());
		}
		string name = value.Name;
		if (name != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(name, dest);
		}
		string portraitFileId = value.PortraitFileId;
		if (portraitFileId != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			ProtoWriter.WriteString(portraitFileId, dest);
		}
	}
	/// <summary>
	/// Fills the passed Variant, or a new one, from its two string fields; null strings leave
	/// existing values.
	/// </summary>
	private static Sugar.Dialogs.Speaker.Variant Read(global::Sugar.Dialogs.Speaker.Variant value, ProtoReader source) {
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				case 1: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Speaker.Variant(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.Name = text;
					}
					break;
				}
				case 2: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Speaker.Variant(), source);
					}
					string text = source.ReadString();
					if (text != null) {
						value.PortraitFileId = text;
					}
					break;
				}
				default: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Speaker.Variant(), source);
					}
					source.SkipField();
					break;
				}
			}
		}
		if (value == null) {
			ProtoReader.NoteObject(value = new global::Sugar.Dialogs.Speaker.Variant(), source);
		}
		return value;
	}
	/// <summary>
	/// Writes five flag and amount pairs as fields 1 to 10; each part is checked on its own, so
	/// StandardEnabled true with Standard 0 writes only field 1, and a nonzero amount is written
	/// even when its flag is false.
	/// </summary>
	private static void Write(Sugar.Quests.Cost value, ProtoWriter dest) {
		if (value.GetType() != typeof(global::Sugar.Quests.Cost)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Quests.Cost), value.GetType());
		}
		bool standardEnabled = value.StandardEnabled;
		if (standardEnabled) {
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(standardEnabled, dest);
		}
		int standard = value.Standard;
		if (standard != 0) {
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(standard, dest);
		}
		bool premiumEnabled = value.PremiumEnabled;
		if (premiumEnabled) {
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(premiumEnabled, dest);
		}
		int premium = value.Premium;
		if (premium != 0) {
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			ProtoWriter.WriteInt32(premium, dest);
		}
		bool itemEnabled = value.ItemEnabled;
		if (itemEnabled) {
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(itemEnabled, dest);
		}
		string item = value.Item;
		if (item != null) {
			ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
			ProtoWriter.WriteString(item, dest);
		}
		bool knightsEnabled = value.KnightsEnabled;
		if (knightsEnabled) {
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(knightsEnabled, dest);
		}
		int knights = value.Knights;
		if (knights != 0) {
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
			ProtoWriter.WriteInt32(knights, dest);
		}
		bool merchantsEnabled = value.MerchantsEnabled;
		if (merchantsEnabled) {
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(merchantsEnabled, dest);
		}
		int merchants = value.Merchants;
		if (merchants != 0) {
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
			ProtoWriter.WriteInt32(merchants, dest);
		}
	}
	/// <summary>
	/// Fills the passed Cost, or a new one; since false flags and zero amounts are never written,
	/// merging into an existing Cost keeps, for example, a PremiumEnabled of true when field 3 is
	/// absent.
	/// </summary>
	private static Sugar.Quests.Cost Read(global::Sugar.Quests.Cost value, ProtoReader source) {
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				case 1: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					value.StandardEnabled = source.ReadBoolean();
					break;
				}
				case 2: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					value.Standard = source.ReadInt32();
					break;
				}
				case 3: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					value.PremiumEnabled = source.ReadBoolean();
					break;
				}
				case 4: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					value.Premium = source.ReadInt32();
					break;
				}
				case 5: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					value.ItemEnabled = source.ReadBoolean();
					break;
				}
				case 6: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					// A null string keeps the current Item.
					string text = source.ReadString();
					if (text != null) {
						value.Item = text;
					}
					break;
				}
				case 7: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					value.KnightsEnabled = source.ReadBoolean();
					break;
				}
				case 8: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					value.Knights = source.ReadInt32();
					break;
				}
				case 9: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					value.MerchantsEnabled = source.ReadBoolean();
					break;
				}
				case 10: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					value.Merchants = source.ReadInt32();
					break;
				}
				default: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
					}
					source.SkipField();
					break;
				}
			}
		}
		if (value == null) {
			ProtoReader.NoteObject(value = new global::Sugar.Quests.Cost(), source);
		}
		return value;
	}
	/// <summary>
	/// Writes a standalone units value as field 1 with Turns, Hours, Days and Weeks as 0 to 3;
	/// unlike the Duration writer, Turns is written too.
	/// </summary>
	private static void Write(global::Sugar.Quests.DurationUnits value, ProtoWriter dest) {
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
	/// Reads the integer at the reader's current field, so the field header must already have been
	/// consumed; the value argument is not used and the result depends only on the wire number.
	/// </summary>
	private static Sugar.Quests.DurationUnits Read(global::Sugar.Quests.DurationUnits value, ProtoReader source) {
		Sugar.Quests.DurationUnits result;
		int wireValue = source.ReadInt32();
		switch (wireValue) {
			case 0: {
				result = global::Sugar.Quests.DurationUnits.Turns;
				break;
			}
			case 1: {
				result = global::Sugar.Quests.DurationUnits.Hours;
				break;
			}
			case 2: {
				result = global::Sugar.Quests.DurationUnits.Days;
				break;
			}
			case 3: {
				result = global::Sugar.Quests.DurationUnits.Weeks;
				break;
			}
			default: {
				source.ThrowEnumException(typeof(global::Sugar.Quests.DurationUnits), wireValue);
				// Not reached at run time because the call above throws. It keeps result definitely
				// assigned for the return.
				result = global::Sugar.Quests.DurationUnits.Turns;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// Writes a Duration; Turns is wire 0 and is left out as the default, so only Hours, Days or
	/// Weeks reach the switch. For example, 3 Days writes field 1 as 2 and field 2 as 3.
	/// </summary>
	private static void Write(Sugar.Quests.Duration value, ProtoWriter dest) {
		if (value.GetType() != typeof(global::Sugar.Quests.Duration)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Sugar.Quests.Duration), value.GetType());
		}
		global::Sugar.Quests.DurationUnits units = value.Units;
		if (units != global::Sugar.Quests.DurationUnits.Turns) {
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			switch (units) {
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
					ProtoWriter.ThrowEnumException(dest, units);
					break;
			}
		}
		// A Value of 0 is omitted, so a zero amount in Turns writes no fields at all.
		int amount = value.Value;
		if (amount != 0) {
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(amount, dest);
		}
	}
	/// <summary>
	/// Fills the passed Duration, or a new one; Units is assigned only when field 1 appears, so a
	/// stream without it leaves the existing Units.
	/// </summary>
	private static Sugar.Quests.Duration Read(global::Sugar.Quests.Duration value, ProtoReader source) {
		// The local starts at Turns and carries the last decoded unit; it is copied into value
		// only after a field 1 read.
		Sugar.Quests.DurationUnits units = global::Sugar.Quests.DurationUnits.Turns;
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				case 1: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Duration(), source);
					}
					int wireValue = source.ReadInt32();
					switch (wireValue) {
						case 0: {
							units = global::Sugar.Quests.DurationUnits.Turns;
							break;
						}
						case 1: {
							units = global::Sugar.Quests.DurationUnits.Hours;
							break;
						}
						case 2: {
							units = global::Sugar.Quests.DurationUnits.Days;
							break;
						}
						case 3: {
							units = global::Sugar.Quests.DurationUnits.Weeks;
							break;
						}
						default: {
							source.ThrowEnumException(typeof(global::Sugar.Quests.DurationUnits), wireValue);
							break;
						}
					}
					// An unmapped wire number throws in the switch above before this assignment,
					// so Units is never set to an unchecked value.
					value.Units = units;
					break;
				}
				case 2: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Duration(), source);
					}
					value.Value = source.ReadInt32();
					break;
				}
				default: {
					if (value == null) {
						ProtoReader.NoteObject(value = new global::Sugar.Quests.Duration(), source);
					}
					source.SkipField();
					break;
				}
			}
		}
		// An empty message with a null argument still produces a new Duration rather than null.
		if (value == null) {
			ProtoReader.NoteObject(value = new global::Sugar.Quests.Duration(), source);
		}
		return value;
	}
}
