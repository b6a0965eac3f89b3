/*
 * Hand-written protobuf-net encoding and decoding for ArtAssetObject, plus the encoder for its
 * nested Npc message. Each Write method emits fields in ascending tag order and leaves out any
 * field whose value is null, false or zero. Nested messages and list elements are handed to the
 * Write and Read overloads for their own types, wrapped in sub-item tokens. Read walks the
 * incoming field headers and merges them into an existing object, or into one it creates on the
 * first field. Unknown tags are skipped. The tag numbers in each Write must match the case labels
 * in the matching Read, or values land in the wrong property.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Sugar;
using Sugar.Common;
using Sugar.WorldObjects.Items;

public sealed partial class ProtoSerializer : TypeModel
{
	/// <summary>
	/// Encodes every ArtAssetObject property under a fixed tag from 1 to 39. Defaults are never
	/// written, so a decoder cannot tell an omitted field from one that held null, false or 0;
	/// reading into a fresh object gives those properties their defaults.
	/// </summary>
	private static void Write(ArtAssetObject value, ProtoWriter writer)
	{
		// Only ArtAssetObject's own properties are encoded here, so an instance of a derived type
		// is rejected instead of being written partially.
		if (value.GetType() != typeof(ArtAssetObject)) TypeModel.ThrowUnexpectedSubtype(typeof(ArtAssetObject), value.GetType());
		SimpleVector3 bounds = value.Bounds;
		// One token variable serves every nested message below; each StartSubItem is closed by its
		// EndSubItem before the next one opens.
		SubItemToken token;
		if (bounds != null)
		{
			// Nested messages use WireType.String, which is length-delimited; StartSubItem and
			// EndSubItem bracket the payload so its length can be recorded around the bytes
			// written by the SimpleVector3 overload.
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			token = ProtoWriter.StartSubItem(bounds, writer);
			Write(bounds, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		string name = value.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(name, writer);
		}
		string assetType = value.AssetType;
		if (assetType != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(assetType, writer);
		}
		bool buyable = value.Buyable;
		// Booleans are written only when true, so false costs no bytes on the wire and relies on
		// the reader's default.
		if (buyable)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(buyable, writer);
		}
		string category = value.Category;
		if (category != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			ProtoWriter.WriteString(category, writer);
		}
		string currency = value.Currency;
		if (currency != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(currency, writer);
		}
		long deliveryTime = value.DeliveryTime;
		// DeliveryTime is a long, so it goes through WriteInt64 rather than WriteInt32 like the
		// other numeric fields.
		if (deliveryTime != 0)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
			ProtoWriter.WriteInt64(deliveryTime, writer);
		}
		bool door = value.Door;
		if (door)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(door, writer);
		}
		List<Image> images = value.Images;
		if (images != null)
		{
			// Images is a repeated field written unpacked: each element gets its own tag-9 header
			// and sub-item. A list of three images produces three tag-9 entries, and an empty list
			// writes nothing, the same as null.
			foreach (Image image in images)
			{
				ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
				token = ProtoWriter.StartSubItem(image, writer);
				Write(image, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		bool interactable = value.Interactable;
		if (interactable)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(interactable, writer);
		}
		int level = value.Level;
		if (level != 0)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
			ProtoWriter.WriteInt32(level, writer);
		}
		bool outdoorOnly = value.OutdoorOnly;
		if (outdoorOnly)
		{
			ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(outdoorOnly, writer);
		}
		bool pets = value.Pets;
		if (pets)
		{
			ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(pets, writer);
		}
		int prestigeStars = value.PrestigeStars;
		if (prestigeStars != 0)
		{
			ProtoWriter.WriteFieldHeader(14, WireType.Variant, writer);
			ProtoWriter.WriteInt32(prestigeStars, writer);
		}
		int price = value.Price;
		if (price != 0)
		{
			ProtoWriter.WriteFieldHeader(15, WireType.Variant, writer);
			ProtoWriter.WriteInt32(price, writer);
		}
		int quality = value.Quality;
		if (quality != 0)
		{
			ProtoWriter.WriteFieldHeader(16, WireType.Variant, writer);
			ProtoWriter.WriteInt32(quality, writer);
		}
		bool rug = value.Rug;
		if (rug)
		{
			ProtoWriter.WriteFieldHeader(17, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(rug, writer);
		}
		string set = value.Set;
		if (set != null)
		{
			ProtoWriter.WriteFieldHeader(18, WireType.String, writer);
			ProtoWriter.WriteString(set, writer);
		}
		int southOffset = value.SouthOffset;
		if (southOffset != 0)
		{
			ProtoWriter.WriteFieldHeader(19, WireType.Variant, writer);
			ProtoWriter.WriteInt32(southOffset, writer);
		}
		bool stackable = value.Stackable;
		if (stackable)
		{
			ProtoWriter.WriteFieldHeader(20, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(stackable, writer);
		}
		SimpleVector3 stacking = value.Stacking;
		if (stacking != null)
		{
			ProtoWriter.WriteFieldHeader(21, WireType.String, writer);
			token = ProtoWriter.StartSubItem(stacking, writer);
			Write(stacking, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		string storeName = value.StoreName;
		if (storeName != null)
		{
			ProtoWriter.WriteFieldHeader(22, WireType.String, writer);
			ProtoWriter.WriteString(storeName, writer);
		}
		string storeType = value.StoreType;
		if (storeType != null)
		{
			ProtoWriter.WriteFieldHeader(23, WireType.String, writer);
			ProtoWriter.WriteString(storeType, writer);
		}
		string subcategory = value.Subcategory;
		if (subcategory != null)
		{
			ProtoWriter.WriteFieldHeader(24, WireType.String, writer);
			ProtoWriter.WriteString(subcategory, writer);
		}
		string thumbnailFileId = value.ThumbnailFileId;
		if (thumbnailFileId != null)
		{
			ProtoWriter.WriteFieldHeader(25, WireType.String, writer);
			ProtoWriter.WriteString(thumbnailFileId, writer);
		}
		bool upgradable = value.Upgradable;
		if (upgradable)
		{
			ProtoWriter.WriteFieldHeader(26, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(upgradable, writer);
		}
		bool wall = value.Wall;
		if (wall)
		{
			ProtoWriter.WriteFieldHeader(27, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(wall, writer);
		}
		bool window = value.Window;
		if (window)
		{
			ProtoWriter.WriteFieldHeader(28, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(window, writer);
		}
		int woodNeeded = value.WoodNeeded;
		if (woodNeeded != 0)
		{
			ProtoWriter.WriteFieldHeader(29, WireType.Variant, writer);
			ProtoWriter.WriteInt32(woodNeeded, writer);
		}
		int xp = value.XP;
		if (xp != 0)
		{
			ProtoWriter.WriteFieldHeader(30, WireType.Variant, writer);
			ProtoWriter.WriteInt32(xp, writer);
		}
		int yield = value.Yield;
		if (yield != 0)
		{
			ProtoWriter.WriteFieldHeader(31, WireType.Variant, writer);
			ProtoWriter.WriteInt32(yield, writer);
		}
		int growthTime = value.GrowthTime;
		if (growthTime != 0)
		{
			ProtoWriter.WriteFieldHeader(32, WireType.Variant, writer);
			ProtoWriter.WriteInt32(growthTime, writer);
		}
		string growInto = value.GrowInto;
		if (growInto != null)
		{
			ProtoWriter.WriteFieldHeader(33, WireType.String, writer);
			ProtoWriter.WriteString(growInto, writer);
		}
		bool seedling = value.Seedling;
		if (seedling)
		{
			ProtoWriter.WriteFieldHeader(34, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(seedling, writer);
		}
		bool finalState = value.FinalState;
		if (finalState)
		{
			ProtoWriter.WriteFieldHeader(35, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(finalState, writer);
		}
		bool replantable = value.Replantable;
		if (replantable)
		{
			ProtoWriter.WriteFieldHeader(36, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(replantable, writer);
		}
		Npc npc = value.Npc;
		if (npc != null)
		{
			ProtoWriter.WriteFieldHeader(37, WireType.String, writer);
			token = ProtoWriter.StartSubItem(npc, writer);
			Write(npc, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		QuestReward questReward = value.QuestReward;
		if (questReward != null)
		{
			ProtoWriter.WriteFieldHeader(38, WireType.String, writer);
			token = ProtoWriter.StartSubItem(questReward, writer);
			Write(questReward, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		int order = value.Order;
		if (order != 0)
		{
			ProtoWriter.WriteFieldHeader(39, WireType.Variant, writer);
			ProtoWriter.WriteInt32(order, writer);
		}
	}

	/// <summary>
	/// Returns the object it filled: the passed-in instance when one is given, otherwise a new one.
	/// Passing an existing instance merges the stream into it, and fields absent from the stream
	/// keep their current values.
	/// </summary>
	private static ArtAssetObject Read(ArtAssetObject value, ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns 0 at the end of the message or current sub-item, which ends the
		// loop.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// The object is created on the first field header. NoteObject registers it with the
			// reader as soon as it exists, before any nested reads run.
			if (value == null)
			{
				value = new ArtAssetObject();
				ProtoReader.NoteObject(value, reader);
			}
			SubItemToken token;
			switch (field)
			{
			// The current Bounds is passed in so the nested read can merge into it. The property
			// is replaced only when the nested read returns a non-null result.
			case 1:
			{
				SimpleVector3 bounds = value.Bounds;
				token = ProtoReader.StartSubItem(reader);
				bounds = Read(bounds, reader);
				ProtoReader.EndSubItem(token, reader);
				if (bounds != null)
				{
					value.Bounds = bounds;
				}
				break;
			}
			case 2:
			{
				// The null check leaves the existing Name in place if ReadString yields null; the
				// other string cases follow the same rule.
				string text = reader.ReadString();
				if (text != null)
				{
					value.Name = text;
				}
				break;
			}
			case 3:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					value.AssetType = text;
				}
				break;
			}
			case 4:
				value.Buyable = reader.ReadBoolean();
				break;
			case 5:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					value.Category = text;
				}
				break;
			}
			case 6:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					value.Currency = text;
				}
				break;
			}
			case 7:
				value.DeliveryTime = reader.ReadInt64();
				break;
			case 8:
				value.Door = reader.ReadBoolean();
				break;
			case 9:
			{
				// Appends to the existing list instead of replacing it, so reading into an object
				// that already holds two images and decoding three more leaves five.
				List<Image> existing = value.Images;
				List<Image> images = existing ?? new List<Image>();
				// The field number is kept so that TryReadFieldHeader below consumes the next
				// header only if it is also tag 9. A run of consecutive tag-9 entries is read in
				// one pass; the first different header stays unread for the outer loop.
				int fieldNumber = reader.FieldNumber;
				do
				{
					token = ProtoReader.StartSubItem(reader);
					// Each element is decoded into a new Image, because null is passed instead of
					// an existing element.
					Image image = Read((Image)null, reader);
					ProtoReader.EndSubItem(token, reader);
					images.Add(image);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				// The property is set only when a new list was created. When a list already
				// existed, the items were added to it in place.
				if (images != existing)
				{
					value.Images = images;
				}
				break;
			}
			case 10:
				value.Interactable = reader.ReadBoolean();
				break;
			case 11:
				value.Level = reader.ReadInt32();
				break;
			case 12:
				value.OutdoorOnly = reader.ReadBoolean();
				break;
			case 13:
				value.Pets = reader.ReadBoolean();
				break;
			case 14:
				value.PrestigeStars = reader.ReadInt32();
				break;
			case 15:
				value.Price = reader.ReadInt32();
				break;
			case 16:
				value.Quality = reader.ReadInt32();
				break;
			case 17:
				value.Rug = reader.ReadBoolean();
				break;
			case 18:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					value.Set = text;
				}
				break;
			}
			case 19:
				value.SouthOffset = reader.ReadInt32();
				break;
			case 20:
				value.Stackable = reader.ReadBoolean();
				break;
			case 21:
			{
				SimpleVector3 stacking = value.Stacking;
				token = ProtoReader.StartSubItem(reader);
				// Stacking follows the same merge-then-replace-if-non-null pattern as Bounds.
				stacking = Read(stacking, reader);
				ProtoReader.EndSubItem(token, reader);
				if (stacking != null)
				{
					value.Stacking = stacking;
				}
				break;
			}
			case 22:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					value.StoreName = text;
				}
				break;
			}
			case 23:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					value.StoreType = text;
				}
				break;
			}
			case 24:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					value.Subcategory = text;
				}
				break;
			}
			case 25:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					value.ThumbnailFileId = text;
				}
				break;
			}
			case 26:
				value.Upgradable = reader.ReadBoolean();
				break;
			case 27:
				value.Wall = reader.ReadBoolean();
				break;
			case 28:
				value.Window = reader.ReadBoolean();
				break;
			case 29:
				value.WoodNeeded = reader.ReadInt32();
				break;
			case 30:
				value.XP = reader.ReadInt32();
				break;
			case 31:
				value.Yield = reader.ReadInt32();
				break;
			case 32:
				value.GrowthTime = reader.ReadInt32();
				break;
			case 33:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					value.GrowInto = text;
				}
				break;
			}
			case 34:
				value.Seedling = reader.ReadBoolean();
				break;
			case 35:
				value.FinalState = reader.ReadBoolean();
				break;
			case 36:
				value.Replantable = reader.ReadBoolean();
				break;
			case 37:
			{
				Npc npc = value.Npc;
				token = ProtoReader.StartSubItem(reader);
				// The existing Npc is passed to its Read overload for merging, and the result is
				// kept only when it is non-null.
				npc = Read(npc, reader);
				ProtoReader.EndSubItem(token, reader);
				if (npc != null)
				{
					value.Npc = npc;
				}
				break;
			}
			case 38:
			{
				QuestReward questReward = value.QuestReward;
				token = ProtoReader.StartSubItem(reader);
				questReward = Read(questReward, reader);
				ProtoReader.EndSubItem(token, reader);
				if (questReward != null)
				{
					value.QuestReward = questReward;
				}
				break;
			}
			case 39:
				value.Order = reader.ReadInt32();
				break;
			// Tags outside 1 to 39 are skipped, so streams carrying extra fields still decode the
			// known ones.
			default:
				reader.SkipField();
				break;
			}
		}
		// An empty message with no field headers still returns a new, registered instance, so a
		// successful read never returns null.
		if (value == null)
		{
			value = new ArtAssetObject();
			ProtoReader.NoteObject(value, reader);
		}
		return value;
	}

	/// <summary>
	/// Encodes Npc's five properties under tags 1 to 5 with the same omit-default rule: null
	/// strings, false and zero are left out.
	/// </summary>
	private static void Write(Npc value, ProtoWriter writer)
	{
		// As with ArtAssetObject, an object whose runtime type is derived from Npc is rejected,
		// because only Npc's own fields are encoded.
		if (value.GetType() != typeof(Npc)) TypeModel.ThrowUnexpectedSubtype(typeof(Npc), value.GetType());
		string room = value.Room;
		if (room != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(room, writer);
		}
		string classType = value.ClassType;
		if (classType != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(classType, writer);
		}
		string name = value.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(name, writer);
		}
		bool unique = value.Unique;
		if (unique)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(unique, writer);
		}
		int requiredTasks = value.RequiredTasks;
		// A RequiredTasks of 0 is omitted and reads back as the receiving object's current value.
		if (requiredTasks != 0)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			ProtoWriter.WriteInt32(requiredTasks, writer);
		}
	}
}
