/*
 * Converts level, starting-resource, subcategory and dialog data to and from the protobuf wire
 * format using protobuf-net's ProtoWriter and ProtoReader. Each object Write method first rejects
 * derived types, then emits only members that differ from their zero, null or false default, each
 * under a fixed field number. Each object Read method loops over field headers until the reader
 * reports none left, creates its target only when needed and registers it with NoteObject before
 * filling it, and skips field numbers it does not know. Dialog nests its messages as
 * length-prefixed sub-items handled by the Message overloads, and the three enum pairs map named
 * members to wire numbers 0 to 2. A type's Read and Write must agree on field numbers for data to
 * round-trip.
 */
using System;

public sealed partial class ProtoSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Merges fields into obj, or into a new ExpLevel when obj is null: field 1 sets Number, field
	/// 2 sets XP, and any other field is skipped.
	/// </summary>
	private static Sugar.Balancing.ExpLevel Read(Sugar.Balancing.ExpLevel obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		// ReadFieldHeader yields 0 at the end of the current message or sub-item, which ends the
		// loop; fields may come in any order, and a repeated field overwrites the earlier value.
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber == 2)
				{
					if (obj == null)
					{
						// The object is created lazily on the first field and noted with the
						// reader before any member is assigned.
						ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.ExpLevel(), source);
					}
					obj.XP = source.ReadInt32();
					continue;
				}
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.ExpLevel(), source);
				}
				// Unknown field numbers are skipped rather than rejected, so data carrying extra
				// fields still loads.
				source.SkipField();
			}
			else
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.ExpLevel(), source);
				}
				obj.Number = source.ReadInt32();
			}
		}
		// With no fields at all a default ExpLevel is still created, so the method never returns
		// null.
		if (obj == null)
		{
			ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.ExpLevel(), source);
		}
		return obj;
	}

	/// <summary>
	/// Writes Level as field 1, Number as field 2 and Cost as field 3, all as varints.
	/// </summary>
	private static void Write(Sugar.Balancing.PlotLevel obj, ProtoBuf.ProtoWriter dest)
	{
		// The comparison is exact, so an instance of a derived type throws instead of being
		// written with only these fields.
		if (obj.GetType() != typeof(Sugar.Balancing.PlotLevel))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Balancing.PlotLevel), obj.GetType());
		}
		int level = obj.Level;
		// Zero is omitted, and on read the property then keeps whatever value a new object starts
		// with. Example: Level 3, Number 0, Cost 50 produces the bytes 08 03 18 32, with no entry
		// for Number.
		if (level != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(level, dest);
		}
		int number = obj.Number;
		if (number != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(number, dest);
		}
		int cost = obj.Cost;
		if (cost != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(cost, dest);
		}
	}

	/// <summary>
	/// Reverses the PlotLevel writer. Tracing 08 03 18 32: field 1 takes the outer else branch and
	/// sets Level to 3, then field 3 fails the checks for 1 and 2 and sets Cost to 50, and Number
	/// is never touched.
	/// </summary>
	private static Sugar.Balancing.PlotLevel Read(Sugar.Balancing.PlotLevel obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber == 2)
				{
					if (obj == null)
					{
						ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.PlotLevel(), source);
					}
					obj.Number = source.ReadInt32();
					continue;
				}
				if (fieldNumber != 3)
				{
					if (obj == null)
					{
						ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.PlotLevel(), source);
					}
					source.SkipField();
				}
				else
				{
					if (obj == null)
					{
						ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.PlotLevel(), source);
					}
					obj.Cost = source.ReadInt32();
				}
			}
			else
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.PlotLevel(), source);
				}
				obj.Level = source.ReadInt32();
			}
		}
		if (obj == null)
		{
			ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.PlotLevel(), source);
		}
		return obj;
	}

	/// <summary>
	/// Writes Gold, Gems and Wood as varint fields 1, 2 and 3, leaving out any that are zero.
	/// </summary>
	private static void Write(Sugar.Balancing.StartingConfig obj, ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(Sugar.Balancing.StartingConfig))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Balancing.StartingConfig), obj.GetType());
		}
		int gold = obj.Gold;
		if (gold != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(gold, dest);
		}
		int gems = obj.Gems;
		if (gems != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(gems, dest);
		}
		int wood = obj.Wood;
		if (wood != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(wood, dest);
		}
	}

	/// <summary>
	/// Reads fields 1 to 3 into Gold, Gems and Wood; when obj is passed in, only the fields present
	/// in the data change and the rest keep their current values.
	/// </summary>
	private static Sugar.Balancing.StartingConfig Read(Sugar.Balancing.StartingConfig obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber == 2)
				{
					if (obj == null)
					{
						ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.StartingConfig(), source);
					}
					obj.Gems = source.ReadInt32();
					continue;
				}
				if (fieldNumber != 3)
				{
					if (obj == null)
					{
						ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.StartingConfig(), source);
					}
					source.SkipField();
				}
				else
				{
					if (obj == null)
					{
						ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.StartingConfig(), source);
					}
					obj.Wood = source.ReadInt32();
				}
			}
			else
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.StartingConfig(), source);
				}
				obj.Gold = source.ReadInt32();
			}
		}
		if (obj == null)
		{
			ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.StartingConfig(), source);
		}
		return obj;
	}

	/// <summary>
	/// Writes Name as string field 1 whenever it is not null, so an empty string is still written,
	/// and Order as varint field 2 when non-zero.
	/// </summary>
	private static void Write(Sugar.Balancing.Subcategory obj, ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(Sugar.Balancing.Subcategory))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Balancing.Subcategory), obj.GetType());
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(name, dest);
		}
		int order = obj.Order;
		if (order != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(order, dest);
		}
	}

	private static Sugar.Balancing.Subcategory Read(Sugar.Balancing.Subcategory obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber == 2)
				{
					if (obj == null)
					{
						ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.Subcategory(), source);
					}
					obj.Order = source.ReadInt32();
					continue;
				}
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.Subcategory(), source);
				}
				source.SkipField();
			}
			else
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.Subcategory(), source);
				}
				// A null result leaves Name as it was instead of clearing it.
				string text = source.ReadString();
				if (text != null)
				{
					obj.Name = text;
				}
			}
		}
		if (obj == null)
		{
			ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Balancing.Subcategory(), source);
		}
		return obj;
	}

	/// <summary>
	/// Writes Name as field 1 and every entry of Messages as its own field 2 record. A null list
	/// and an empty list both write nothing for field 2, so the reader cannot tell them apart.
	/// </summary>
	private static void Write(Sugar.Dialogs.Dialog obj, ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(Sugar.Dialogs.Dialog))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Dialogs.Dialog), obj.GetType());
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(name, dest);
		}
		System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message> messages = obj.Messages;
		if (messages != null)
		{
			using (System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message>.Enumerator enumerator = messages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Sugar.Dialogs.Dialog.Message current = enumerator.Current;
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
					// The order header, StartSubItem, nested Write, EndSubItem must hold: the
					// token lets the writer place the length prefix in front of the message's
					// bytes once they are known.
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(current, dest);
					Write(current, dest);
					ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}

	/// <summary>
	/// Reads Name from field 1 and appends one Message per field 2 record, skipping any other
	/// field.
	/// </summary>
	private static Sugar.Dialogs.Dialog Read(Sugar.Dialogs.Dialog obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber == 2)
				{
					if (obj == null)
					{
						ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Dialogs.Dialog(), source);
					}
					// An existing list is reused, so when merging into a Dialog that already has
					// messages the new ones are appended after them; a list is created only if the
					// property is null.
					System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message> messages = obj.Messages;
					System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message> original = messages;
					if (messages == null)
					{
						messages = new System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message>();
					}
					// The current field number is kept so the do-while can take consecutive field
					// 2 records in one pass; TryReadFieldHeader moves on only when the next header
					// has that number. Example: three field 2 records in a row give three Adds in
					// one pass, while records split by a field 1 are taken over two outer passes
					// that append to the same list.
					int expectedField = source.FieldNumber;
					do
					{
						ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
						// Each message is read into a fresh object, passing null, bounded by its
						// sub-item so it cannot read past its own length.
						messages.Add(Read((Sugar.Dialogs.Dialog.Message)null, source));
						ProtoBuf.ProtoReader.EndSubItem(token, source);
					}
					while (source.TryReadFieldHeader(expectedField));
					// The property is assigned only when a new list was made; a reused list was
					// already filled in place.
					if (messages != original)
					{
						obj.Messages = messages;
					}
					continue;
				}
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Dialogs.Dialog(), source);
				}
				source.SkipField();
			}
			else
			{
				if (obj == null)
				{
					ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Dialogs.Dialog(), source);
				}
				string text = source.ReadString();
				if (text != null)
				{
					obj.Name = text;
				}
			}
		}
		if (obj == null)
		{
			ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Dialogs.Dialog(), source);
		}
		return obj;
	}

	/// <summary>
	/// Always writes field 1; Left, Right and Center become 0, 1 and 2, and any other value, NotSet
	/// included, goes to ThrowEnumException.
	/// </summary>
	private static void Write(Sugar.Dialogs.Dialog.SpeakerOrientation value, ProtoBuf.ProtoWriter dest)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		switch (value)
		{
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(dest, value);
			break;
		case Sugar.Dialogs.Dialog.SpeakerOrientation.Left:
			ProtoBuf.ProtoWriter.WriteInt32(0, dest);
			break;
		case Sugar.Dialogs.Dialog.SpeakerOrientation.Right:
			ProtoBuf.ProtoWriter.WriteInt32(1, dest);
			break;
		case Sugar.Dialogs.Dialog.SpeakerOrientation.Center:
			ProtoBuf.ProtoWriter.WriteInt32(2, dest);
			break;
		}
	}

	/// <summary>
	/// result starts at its default so it is assigned on every path the compiler can see, including
	/// the ThrowEnumException branch. Wire 0, 1 and 2 give Left, Right and Center; any other number
	/// goes to ThrowEnumException, so a wire value of 2 returns Center.
	/// </summary>
	private static Sugar.Dialogs.Dialog.SpeakerOrientation Read(Sugar.Dialogs.Dialog.SpeakerOrientation value, ProtoBuf.ProtoReader source)
	{
		Sugar.Dialogs.Dialog.SpeakerOrientation result = default(Sugar.Dialogs.Dialog.SpeakerOrientation);
		int wireValue = source.ReadInt32();
		switch (wireValue)
		{
		default:
			source.ThrowEnumException(typeof(Sugar.Dialogs.Dialog.SpeakerOrientation), wireValue);
			break;
		case 0:
			result = Sugar.Dialogs.Dialog.SpeakerOrientation.Left;
			break;
		case 1:
			result = Sugar.Dialogs.Dialog.SpeakerOrientation.Right;
			break;
		case 2:
			result = Sugar.Dialogs.Dialog.SpeakerOrientation.Center;
			break;
		}
		return result;
	}

	/// <summary>
	/// Always writes field 1, with Center as 0, Top as 1 and Bottom as 2; any other value goes to
	/// ThrowEnumException.
	/// </summary>
	private static void Write(Sugar.Dialogs.Dialog.VerticalAlignment value, ProtoBuf.ProtoWriter dest)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		switch (value)
		{
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(dest, value);
			break;
		case Sugar.Dialogs.Dialog.VerticalAlignment.Center:
			ProtoBuf.ProtoWriter.WriteInt32(0, dest);
			break;
		case Sugar.Dialogs.Dialog.VerticalAlignment.Top:
			ProtoBuf.ProtoWriter.WriteInt32(1, dest);
			break;
		case Sugar.Dialogs.Dialog.VerticalAlignment.Bottom:
			ProtoBuf.ProtoWriter.WriteInt32(2, dest);
			break;
		}
	}

	/// <summary>
	/// Wire 0, 1 and 2 give Center, Top and Bottom; any other number goes to ThrowEnumException.
	/// </summary>
	private static Sugar.Dialogs.Dialog.VerticalAlignment Read(Sugar.Dialogs.Dialog.VerticalAlignment value, ProtoBuf.ProtoReader source)
	{
		Sugar.Dialogs.Dialog.VerticalAlignment result = default(Sugar.Dialogs.Dialog.VerticalAlignment);
		int wireValue = source.ReadInt32();
		switch (wireValue)
		{
		default:
			source.ThrowEnumException(typeof(Sugar.Dialogs.Dialog.VerticalAlignment), wireValue);
			break;
		case 0:
			result = Sugar.Dialogs.Dialog.VerticalAlignment.Center;
			break;
		case 1:
			result = Sugar.Dialogs.Dialog.VerticalAlignment.Top;
			break;
		case 2:
			result = Sugar.Dialogs.Dialog.VerticalAlignment.Bottom;
			break;
		}
		return result;
	}

	/// <summary>
	/// Always writes field 1, with Center as 0, Left as 1 and Right as 2; any other value goes to
	/// ThrowEnumException.
	/// </summary>
	private static void Write(Sugar.Dialogs.Dialog.HorizontalAlignment value, ProtoBuf.ProtoWriter dest)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		switch (value)
		{
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(dest, value);
			break;
		case Sugar.Dialogs.Dialog.HorizontalAlignment.Center:
			ProtoBuf.ProtoWriter.WriteInt32(0, dest);
			break;
		case Sugar.Dialogs.Dialog.HorizontalAlignment.Left:
			ProtoBuf.ProtoWriter.WriteInt32(1, dest);
			break;
		case Sugar.Dialogs.Dialog.HorizontalAlignment.Right:
			ProtoBuf.ProtoWriter.WriteInt32(2, dest);
			break;
		}
	}

	/// <summary>
	/// Wire 0, 1 and 2 give Center, Left and Right; any other number goes to ThrowEnumException.
	/// </summary>
	private static Sugar.Dialogs.Dialog.HorizontalAlignment Read(Sugar.Dialogs.Dialog.HorizontalAlignment value, ProtoBuf.ProtoReader source)
	{
		Sugar.Dialogs.Dialog.HorizontalAlignment result = default(Sugar.Dialogs.Dialog.HorizontalAlignment);
		int wireValue = source.ReadInt32();
		switch (wireValue)
		{
		default:
			source.ThrowEnumException(typeof(Sugar.Dialogs.Dialog.HorizontalAlignment), wireValue);
			break;
		case 0:
			result = Sugar.Dialogs.Dialog.HorizontalAlignment.Center;
			break;
		case 1:
			result = Sugar.Dialogs.Dialog.HorizontalAlignment.Left;
			break;
		case 2:
			result = Sugar.Dialogs.Dialog.HorizontalAlignment.Right;
			break;
		}
		return result;
	}

	/// <summary>
	/// Writes up to seventeen fields: strings when not null, integers when non-zero, booleans when
	/// true, and the three enums when they differ from the one member each skips. Field numbers run
	/// from 1 to 17 in the order written.
	/// </summary>
	private static void Write(Sugar.Dialogs.Dialog.Message obj, ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(Sugar.Dialogs.Dialog.Message))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Dialogs.Dialog.Message), obj.GetType());
		}
		string id = obj.Id;
		if (id != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(id, dest);
		}
		string title = obj.Title;
		if (title != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(title, dest);
		}
		string portraitFileId = obj.PortraitFileId;
		if (portraitFileId != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(portraitFileId, dest);
		}
		Sugar.Dialogs.Dialog.SpeakerOrientation speakerOrientation = obj.SpeakerOrientation;
		// NotSet, the member with underlying value 0, is never written. On read the property then
		// keeps the constructor's value.
		if (speakerOrientation != Sugar.Dialogs.Dialog.SpeakerOrientation.NotSet)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
			// Only reached when the value is not NotSet; Left, Right and Center become 0, 1 and 2,
			// and any other value goes to ThrowEnumException.
			switch (speakerOrientation)
			{
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(dest, speakerOrientation);
				break;
			case Sugar.Dialogs.Dialog.SpeakerOrientation.Left:
				ProtoBuf.ProtoWriter.WriteInt32(0, dest);
				break;
			case Sugar.Dialogs.Dialog.SpeakerOrientation.Right:
				ProtoBuf.ProtoWriter.WriteInt32(1, dest);
				break;
			case Sugar.Dialogs.Dialog.SpeakerOrientation.Center:
				ProtoBuf.ProtoWriter.WriteInt32(2, dest);
				break;
			}
		}
		string body = obj.Body;
		if (body != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(body, dest);
		}
		string response = obj.Response;
		if (response != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(response, dest);
		}
		Sugar.Dialogs.Dialog.VerticalAlignment verticalAlignment = obj.VerticalAlignment;
		// As with speaker orientation, the member with underlying value 0 (wire 0) is skipped.
		if (verticalAlignment != Sugar.Dialogs.Dialog.VerticalAlignment.Top)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest);
			// Within field 7, Center writes 1 and Bottom writes 2; any value outside the three
			// members goes to ThrowEnumException.
			switch (verticalAlignment)
			{
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(dest, verticalAlignment);
				break;
			case Sugar.Dialogs.Dialog.VerticalAlignment.Center:
				ProtoBuf.ProtoWriter.WriteInt32(1, dest);
				break;
			case Sugar.Dialogs.Dialog.VerticalAlignment.Top:
				ProtoBuf.ProtoWriter.WriteInt32(0, dest);
				break;
			case Sugar.Dialogs.Dialog.VerticalAlignment.Bottom:
				ProtoBuf.ProtoWriter.WriteInt32(2, dest);
				break;
			}
		}
		Sugar.Dialogs.Dialog.HorizontalAlignment horizontalAlignment = obj.HorizontalAlignment;
		// Left is left out; when present, field 8 holds 1 for Center and 2 for Right, and any
		// other value goes to ThrowEnumException.
		if (horizontalAlignment != Sugar.Dialogs.Dialog.HorizontalAlignment.Left)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, dest);
			switch (horizontalAlignment)
			{
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(dest, horizontalAlignment);
				break;
			case Sugar.Dialogs.Dialog.HorizontalAlignment.Center:
				ProtoBuf.ProtoWriter.WriteInt32(1, dest);
				break;
			case Sugar.Dialogs.Dialog.HorizontalAlignment.Left:
				ProtoBuf.ProtoWriter.WriteInt32(0, dest);
				break;
			case Sugar.Dialogs.Dialog.HorizontalAlignment.Right:
				ProtoBuf.ProtoWriter.WriteInt32(2, dest);
				break;
			}
		}
		// X, Y, Height and Width go to fields 9 to 12 and are left out when zero, so a zero
		// coordinate or size reads back as the new object's starting value.
		int x = obj.X;
		if (x != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(x, dest);
		}
		int y = obj.Y;
		if (y != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(y, dest);
		}
		int height = obj.Height;
		if (height != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(height, dest);
		}
		int width = obj.Width;
		if (width != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(width, dest);
		}
		string speakerName = obj.SpeakerName;
		if (speakerName != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(speakerName, dest);
		}
		string variantName = obj.VariantName;
		if (variantName != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(variantName, dest);
		}
		// Only true is written, as field 15 with varint 1; false produces no bytes.
		bool mask = obj.Mask;
		if (mask)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteBoolean(mask, dest);
		}
		// Field numbers from 16 upward need a two-byte tag: field 16 as a varint gives (16 << 3) =
		// 128, written as 80 01.
		int fontSize = obj.FontSize;
		if (fontSize != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(fontSize, dest);
		}
		// Like Mask, ContinueButton is written only when true, here as field 17.
		bool continueButton = obj.ContinueButton;
		if (continueButton)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteBoolean(continueButton, dest);
		}
	}
}
