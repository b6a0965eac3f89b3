using System;

public sealed partial class ProtoSerializer : ProtoBuf.Meta.TypeModel
{
	private static Sugar.Balancing.ExpLevel Read(Sugar.Balancing.ExpLevel a, ProtoBuf.ProtoReader b)
	{
		int num;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop. The caller's EndSubItem then checks the length was consumed exactly.
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (num != 1)
			{
				if (num == 2)
				{
					// The instance is created lazily on the first field and registered with
					// NoteObject before its fields are set, so the reader tracks it like every
					// other object it builds.
					if (a == null)
					{
						Sugar.Balancing.ExpLevel expLevel;
						expLevel = (a = new Sugar.Balancing.ExpLevel());
						ProtoBuf.ProtoReader.NoteObject(expLevel, b);
					}
					int num2 = b.ReadInt32();
					a.XP = num2;
					continue;
				}
				if (a == null)
				{
					Sugar.Balancing.ExpLevel expLevel2;
					expLevel2 = (a = new Sugar.Balancing.ExpLevel());
					ProtoBuf.ProtoReader.NoteObject(expLevel2, b);
				}
				// Unknown field numbers are skipped, so data written with extra fields still
				// loads.
				b.SkipField();
			}
			else
			{
				if (a == null)
				{
					Sugar.Balancing.ExpLevel expLevel3;
					expLevel3 = (a = new Sugar.Balancing.ExpLevel());
					ProtoBuf.ProtoReader.NoteObject(expLevel3, b);
				}
				int num2 = b.ReadInt32();
				a.Number = num2;
			}
		}
		// Empty input still yields a default-constructed instance, never null.
		if (a == null)
		{
			Sugar.Balancing.ExpLevel expLevel4;
			expLevel4 = (a = new Sugar.Balancing.ExpLevel());
			ProtoBuf.ProtoReader.NoteObject(expLevel4, b);
		}
		return a;
	}

	private static void Write(Sugar.Balancing.PlotLevel a, ProtoBuf.ProtoWriter b)
	{
		// Only the exact type is accepted. A subclass instance throws rather than being written
		// with only the base-class fields.
		if (a.GetType() != typeof(Sugar.Balancing.PlotLevel))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Balancing.PlotLevel), a.GetType());
		}
		int num = a.Level;
		// Zero is never written. On read an absent field leaves whatever the constructor set, so
		// if a constructor sets a nonzero default, a stored zero comes back as that default.
		if (num != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(num, b);
		}
		int num2 = a.Number;
		if (num2 != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(num2, b);
		}
		int num3 = a.Cost;
		if (num3 != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(num3, b);
		}
	}

	private static Sugar.Balancing.PlotLevel Read(Sugar.Balancing.PlotLevel a, ProtoBuf.ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (num != 1)
			{
				if (num == 2)
				{
					if (a == null)
					{
						Sugar.Balancing.PlotLevel plotLevel;
						plotLevel = (a = new Sugar.Balancing.PlotLevel());
						ProtoBuf.ProtoReader.NoteObject(plotLevel, b);
					}
					int num2 = b.ReadInt32();
					a.Number = num2;
					continue;
				}
				if (num != 3)
				{
					if (a == null)
					{
						Sugar.Balancing.PlotLevel plotLevel3;
						plotLevel3 = (a = new Sugar.Balancing.PlotLevel());
						ProtoBuf.ProtoReader.NoteObject(plotLevel3, b);
					}
					b.SkipField();
				}
				else
				{
					if (a == null)
					{
						Sugar.Balancing.PlotLevel plotLevel2;
						plotLevel2 = (a = new Sugar.Balancing.PlotLevel());
						ProtoBuf.ProtoReader.NoteObject(plotLevel2, b);
					}
					int num2 = b.ReadInt32();
					a.Cost = num2;
				}
			}
			else
			{
				if (a == null)
				{
					Sugar.Balancing.PlotLevel plotLevel4;
					plotLevel4 = (a = new Sugar.Balancing.PlotLevel());
					ProtoBuf.ProtoReader.NoteObject(plotLevel4, b);
				}
				int num2 = b.ReadInt32();
				a.Level = num2;
			}
		}
		if (a == null)
		{
			Sugar.Balancing.PlotLevel plotLevel5;
			plotLevel5 = (a = new Sugar.Balancing.PlotLevel());
			ProtoBuf.ProtoReader.NoteObject(plotLevel5, b);
		}
		return a;
	}

	private static void Write(Sugar.Balancing.StartingConfig a, ProtoBuf.ProtoWriter b)
	{
		if (a.GetType() != typeof(Sugar.Balancing.StartingConfig))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Balancing.StartingConfig), a.GetType());
		}
		int num = a.Gold;
		if (num != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(num, b);
		}
		int num2 = a.Gems;
		if (num2 != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(num2, b);
		}
		int num3 = a.Wood;
		if (num3 != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(num3, b);
		}
	}

	private static Sugar.Balancing.StartingConfig Read(Sugar.Balancing.StartingConfig a, ProtoBuf.ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (num != 1)
			{
				if (num == 2)
				{
					if (a == null)
					{
						Sugar.Balancing.StartingConfig startingConfig;
						startingConfig = (a = new Sugar.Balancing.StartingConfig());
						ProtoBuf.ProtoReader.NoteObject(startingConfig, b);
					}
					int num2 = b.ReadInt32();
					a.Gems = num2;
					continue;
				}
				if (num != 3)
				{
					if (a == null)
					{
						Sugar.Balancing.StartingConfig startingConfig3;
						startingConfig3 = (a = new Sugar.Balancing.StartingConfig());
						ProtoBuf.ProtoReader.NoteObject(startingConfig3, b);
					}
					b.SkipField();
				}
				else
				{
					if (a == null)
					{
						Sugar.Balancing.StartingConfig startingConfig2;
						startingConfig2 = (a = new Sugar.Balancing.StartingConfig());
						ProtoBuf.ProtoReader.NoteObject(startingConfig2, b);
					}
					int num2 = b.ReadInt32();
					a.Wood = num2;
				}
			}
			else
			{
				if (a == null)
				{
					Sugar.Balancing.StartingConfig startingConfig4;
					startingConfig4 = (a = new Sugar.Balancing.StartingConfig());
					ProtoBuf.ProtoReader.NoteObject(startingConfig4, b);
				}
				int num2 = b.ReadInt32();
				a.Gold = num2;
			}
		}
		if (a == null)
		{
			Sugar.Balancing.StartingConfig startingConfig5;
			startingConfig5 = (a = new Sugar.Balancing.StartingConfig());
			ProtoBuf.ProtoReader.NoteObject(startingConfig5, b);
		}
		return a;
	}

	private static void Write(Sugar.Balancing.Subcategory a, ProtoBuf.ProtoWriter b)
	{
		if (a.GetType() != typeof(Sugar.Balancing.Subcategory))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Balancing.Subcategory), a.GetType());
		}
		string name = a.Name;
		// A null string is omitted, so it reads back as the constructor's value. An empty string
		// is still written.
		if (name != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
			ProtoBuf.ProtoWriter.WriteString(name, b);
		}
		int num = a.Order;
		if (num != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(num, b);
		}
	}

	private static Sugar.Balancing.Subcategory Read(Sugar.Balancing.Subcategory a, ProtoBuf.ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (num != 1)
			{
				if (num == 2)
				{
					if (a == null)
					{
						Sugar.Balancing.Subcategory subcategory;
						subcategory = (a = new Sugar.Balancing.Subcategory());
						ProtoBuf.ProtoReader.NoteObject(subcategory, b);
					}
					int num2 = b.ReadInt32();
					a.Order = num2;
					continue;
				}
				if (a == null)
				{
					Sugar.Balancing.Subcategory subcategory2;
					subcategory2 = (a = new Sugar.Balancing.Subcategory());
					ProtoBuf.ProtoReader.NoteObject(subcategory2, b);
				}
				b.SkipField();
			}
			else
			{
				if (a == null)
				{
					Sugar.Balancing.Subcategory subcategory3;
					subcategory3 = (a = new Sugar.Balancing.Subcategory());
					ProtoBuf.ProtoReader.NoteObject(subcategory3, b);
				}
				string text = b.ReadString();
				// Only a non-null result overwrites the current Name.
				if (text != null)
				{
					a.Name = text;
				}
			}
		}
		if (a == null)
		{
			Sugar.Balancing.Subcategory subcategory4;
			subcategory4 = (a = new Sugar.Balancing.Subcategory());
			ProtoBuf.ProtoReader.NoteObject(subcategory4, b);
		}
		return a;
	}

	private static void Write(Sugar.Dialogs.Dialog a, ProtoBuf.ProtoWriter b)
	{
		if (a.GetType() != typeof(Sugar.Dialogs.Dialog))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Dialogs.Dialog), a.GetType());
		}
		string name = a.Name;
		if (name != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
			ProtoBuf.ProtoWriter.WriteString(name, b);
		}
		System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message> messages = a.Messages;
		// A null list and an empty list both write nothing, so they cannot be told apart after
		// reading.
		if (messages != null)
		{
			using (System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message>.Enumerator enumerator = messages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Elements must be non-null, because the nested Write calls GetType on each
					// one.
					Sugar.Dialogs.Dialog.Message current = enumerator.Current;
					// Each message is a length-prefixed sub-item. StartSubItem and EndSubItem must
					// bracket the nested Write so the length prefix matches its content.
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(current, b);
					Write(current, b);
					ProtoBuf.ProtoWriter.EndSubItem(token, b);
				}
			}
		}
	}

	/// <summary>
	/// Fields may arrive in any order and may repeat. A repeated scalar overwrites the earlier
	/// value, and repeated message runs append to the same list. An instance is always returned,
	/// even for an empty sub-item, because the tail creates one if no field was seen.
	/// </summary>
	private static Sugar.Dialogs.Dialog Read(Sugar.Dialogs.Dialog a, ProtoBuf.ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (num != 1)
			{
				if (num == 2)
				{
					if (a == null)
					{
						Sugar.Dialogs.Dialog dialog;
						dialog = (a = new Sugar.Dialogs.Dialog());
						ProtoBuf.ProtoReader.NoteObject(dialog, b);
					}
					// An existing Messages list is appended to rather than replaced, so reading
					// into a populated Dialog merges the messages.
					System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message> messages = a.Messages;
					System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message> obj = messages;
					if (messages == null)
					{
						messages = new System.Collections.Generic.List<Sugar.Dialogs.Dialog.Message>();
					}
					// Consecutive field-2 entries are read in one pass. TryReadFieldHeader only
					// consumes the next header when it carries the same field number, so any other
					// field drops back to the outer loop.
					int fieldNumber = b.FieldNumber;
					do
					{
						ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(b);
						// Each element is built fresh from null and never reuses an existing
						// Message.
						messages.Add(Read((Sugar.Dialogs.Dialog.Message)null, b));
						ProtoBuf.ProtoReader.EndSubItem(token, b);
					}
					while (b.TryReadFieldHeader(fieldNumber));
					// The property is assigned only when a new list had to be created. If Messages
					// already held a list, it was filled in place.
					obj = ((obj == messages) ? null : messages);
					if (obj != null)
					{
						a.Messages = obj;
					}
					continue;
				}
				if (a == null)
				{
					Sugar.Dialogs.Dialog dialog2;
					dialog2 = (a = new Sugar.Dialogs.Dialog());
					ProtoBuf.ProtoReader.NoteObject(dialog2, b);
				}
				b.SkipField();
			}
			else
			{
				if (a == null)
				{
					Sugar.Dialogs.Dialog dialog3;
					dialog3 = (a = new Sugar.Dialogs.Dialog());
					ProtoBuf.ProtoReader.NoteObject(dialog3, b);
				}
				string text = b.ReadString();
				if (text != null)
				{
					a.Name = text;
				}
			}
		}
		if (a == null)
		{
			Sugar.Dialogs.Dialog dialog4;
			dialog4 = (a = new Sugar.Dialogs.Dialog());
			ProtoBuf.ProtoReader.NoteObject(dialog4, b);
		}
		return a;
	}

	/// <summary>
	/// Unlike the enum fields inside Message, this always writes field 1, including for the zero
	/// member.
	/// </summary>
	private static void Write(Sugar.Dialogs.Dialog.SpeakerOrientation a, ProtoBuf.ProtoWriter b)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
		// Wire numbers are fixed here by member, not by declaration order. Reordering enum members
		// keeps stored data readable, but changing these numbers does not.
		switch (a)
		{
		// Values outside the three named members throw instead of being written as raw numbers.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(b, a);
			break;
		case Sugar.Dialogs.Dialog.SpeakerOrientation.Left:
			ProtoBuf.ProtoWriter.WriteInt32(0, b);
			break;
		case Sugar.Dialogs.Dialog.SpeakerOrientation.Right:
			ProtoBuf.ProtoWriter.WriteInt32(1, b);
			break;
		case Sugar.Dialogs.Dialog.SpeakerOrientation.Center:
			ProtoBuf.ProtoWriter.WriteInt32(2, b);
			break;
		}
	}

	private static Sugar.Dialogs.Dialog.SpeakerOrientation Read(Sugar.Dialogs.Dialog.SpeakerOrientation a, ProtoBuf.ProtoReader b)
	{
		// The default assignment exists only for definite assignment. The default branch throws,
		// so an unmatched value never returns it.
		Sugar.Dialogs.Dialog.SpeakerOrientation result = default(Sugar.Dialogs.Dialog.SpeakerOrientation);
		int value = b.ReadInt32();
		switch (value)
		{
		// An unknown stored number throws rather than producing an undefined enum value. Adding a
		// member means adding it to both Read and Write.
		default:
			b.ThrowEnumException(typeof(Sugar.Dialogs.Dialog.SpeakerOrientation), value);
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

	private static void Write(Sugar.Dialogs.Dialog.VerticalAlignment a, ProtoBuf.ProtoWriter b)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
		switch (a)
		{
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(b, a);
			break;
		case Sugar.Dialogs.Dialog.VerticalAlignment.Center:
			ProtoBuf.ProtoWriter.WriteInt32(0, b);
			break;
		case Sugar.Dialogs.Dialog.VerticalAlignment.Top:
			ProtoBuf.ProtoWriter.WriteInt32(1, b);
			break;
		case Sugar.Dialogs.Dialog.VerticalAlignment.Bottom:
			ProtoBuf.ProtoWriter.WriteInt32(2, b);
			break;
		}
	}

	private static Sugar.Dialogs.Dialog.VerticalAlignment Read(Sugar.Dialogs.Dialog.VerticalAlignment a, ProtoBuf.ProtoReader b)
	{
		Sugar.Dialogs.Dialog.VerticalAlignment result = default(Sugar.Dialogs.Dialog.VerticalAlignment);
		int value = b.ReadInt32();
		switch (value)
		{
		default:
			b.ThrowEnumException(typeof(Sugar.Dialogs.Dialog.VerticalAlignment), value);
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

	private static void Write(Sugar.Dialogs.Dialog.HorizontalAlignment a, ProtoBuf.ProtoWriter b)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
		switch (a)
		{
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(b, a);
			break;
		case Sugar.Dialogs.Dialog.HorizontalAlignment.Center:
			ProtoBuf.ProtoWriter.WriteInt32(0, b);
			break;
		case Sugar.Dialogs.Dialog.HorizontalAlignment.Left:
			ProtoBuf.ProtoWriter.WriteInt32(1, b);
			break;
		case Sugar.Dialogs.Dialog.HorizontalAlignment.Right:
			ProtoBuf.ProtoWriter.WriteInt32(2, b);
			break;
		}
	}

	private static Sugar.Dialogs.Dialog.HorizontalAlignment Read(Sugar.Dialogs.Dialog.HorizontalAlignment a, ProtoBuf.ProtoReader b)
	{
		Sugar.Dialogs.Dialog.HorizontalAlignment result = default(Sugar.Dialogs.Dialog.HorizontalAlignment);
		int value = b.ReadInt32();
		switch (value)
		{
		default:
			b.ThrowEnumException(typeof(Sugar.Dialogs.Dialog.HorizontalAlignment), value);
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

	private static void Write(Sugar.Dialogs.Dialog.Message a, ProtoBuf.ProtoWriter b)
	{
		if (a.GetType() != typeof(Sugar.Dialogs.Dialog.Message))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Dialogs.Dialog.Message), a.GetType());
		}
		string id = a.Id;
		if (id != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
			ProtoBuf.ProtoWriter.WriteString(id, b);
		}
		string title = a.Title;
		if (title != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
			ProtoBuf.ProtoWriter.WriteString(title, b);
		}
		string portraitFileId = a.PortraitFileId;
		if (portraitFileId != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
			ProtoBuf.ProtoWriter.WriteString(portraitFileId, b);
		}
		Sugar.Dialogs.Dialog.SpeakerOrientation speakerOrientation = a.SpeakerOrientation;
		// This compares the underlying value, so whichever member has underlying value 0 is never
		// written. On read the property then keeps the constructor's value.
		if (speakerOrientation != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, b);
			switch (speakerOrientation)
			{
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(b, speakerOrientation);
				break;
			case Sugar.Dialogs.Dialog.SpeakerOrientation.Left:
				ProtoBuf.ProtoWriter.WriteInt32(0, b);
				break;
			case Sugar.Dialogs.Dialog.SpeakerOrientation.Right:
				ProtoBuf.ProtoWriter.WriteInt32(1, b);
				break;
			case Sugar.Dialogs.Dialog.SpeakerOrientation.Center:
				ProtoBuf.ProtoWriter.WriteInt32(2, b);
				break;
			}
		}
		string body = a.Body;
		if (body != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, b);
			ProtoBuf.ProtoWriter.WriteString(body, b);
		}
		string response = a.Response;
		if (response != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, b);
			ProtoBuf.ProtoWriter.WriteString(response, b);
		}
		Sugar.Dialogs.Dialog.VerticalAlignment verticalAlignment = a.VerticalAlignment;
		// As with speaker orientation, the member with underlying value 0 (wire 0) is skipped.
		if (verticalAlignment != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, b);
			switch (verticalAlignment)
			{
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(b, verticalAlignment);
				break;
			case Sugar.Dialogs.Dialog.VerticalAlignment.Center:
				ProtoBuf.ProtoWriter.WriteInt32(1, b);
				break;
			case Sugar.Dialogs.Dialog.VerticalAlignment.Top:
				ProtoBuf.ProtoWriter.WriteInt32(0, b);
				break;
			case Sugar.Dialogs.Dialog.VerticalAlignment.Bottom:
				ProtoBuf.ProtoWriter.WriteInt32(2, b);
				break;
			}
		}
		Sugar.Dialogs.Dialog.HorizontalAlignment horizontalAlignment = a.HorizontalAlignment;
		if (horizontalAlignment != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, b);
			switch (horizontalAlignment)
			{
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(b, horizontalAlignment);
				break;
			case Sugar.Dialogs.Dialog.HorizontalAlignment.Center:
				ProtoBuf.ProtoWriter.WriteInt32(1, b);
				break;
			case Sugar.Dialogs.Dialog.HorizontalAlignment.Left:
				ProtoBuf.ProtoWriter.WriteInt32(0, b);
				break;
			case Sugar.Dialogs.Dialog.HorizontalAlignment.Right:
				ProtoBuf.ProtoWriter.WriteInt32(2, b);
				break;
			}
		}
		// X and Y go out as Int32 varints. A negative coordinate takes ten bytes on the wire, but
		// it round-trips intact.
		int x = a.X;
		if (x != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(x, b);
		}
		int y = a.Y;
		if (y != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(y, b);
		}
		int height = a.Height;
		if (height != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(height, b);
		}
		int width = a.Width;
		if (width != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(width, b);
		}
		string speakerName = a.SpeakerName;
		if (speakerName != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, b);
			ProtoBuf.ProtoWriter.WriteString(speakerName, b);
		}
		string variantName = a.VariantName;
		if (variantName != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, b);
			ProtoBuf.ProtoWriter.WriteString(variantName, b);
		}
		// Only true is written, so a false field reads back as the constructor's value.
		bool mask = a.Mask;
		if (mask)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteBoolean(mask, b);
		}
		int fontSize = a.FontSize;
		if (fontSize != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteInt32(fontSize, b);
		}
		bool continueButton = a.ContinueButton;
		if (continueButton)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, b);
			ProtoBuf.ProtoWriter.WriteBoolean(continueButton, b);
		}
	}
}
