/*
 * Holds the protobuf-serializable description of one art asset: its placement size and stacking,
 * its store, price and reward data, plant growth-chain fields, and an optional Npc and
 * QuestReward. The constructor builds Bounds, Stacking and Npc up front. ToString formats many of
 * the fields for logging. IsNpc reads AssetType, and NpcBehavior.AddBehavior reads Name to pick
 * which behavior component to attach.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Sugar.Common;

namespace Sugar.WorldObjects.Items
{
	[ProtoContract]
	public class ArtAssetObject
	{
		/// <summary>
		/// Images and QuestReward stay null. Bounds, Stacking and Npc start as empty objects, so a
		/// message that leaves those fields out still gives non-null values.
		/// </summary>
		public ArtAssetObject()
		{
			Stacking = new SimpleVector3();
			Bounds = new SimpleVector3();
			Npc = new Npc();
		}

		/// <summary>
		/// The ProtoMember numbers are the wire tags. Renumbering or reusing one makes data
		/// serialized earlier load into the wrong property.
		/// </summary>
		[ProtoMember(1)]
		public SimpleVector3 Bounds { get; set; }

		[ProtoMember(2)]
		public string Name { get; set; }

		[ProtoMember(3)]
		public string AssetType { get; set; }

		[ProtoMember(4)]
		public bool Buyable { get; set; }

		[ProtoMember(5)]
		public string Category { get; set; }

		[ProtoMember(6)]
		public string Currency { get; set; }

		[ProtoMember(7)]
		public long DeliveryTime { get; set; }

		[ProtoMember(8)]
		public bool Door { get; set; }

		[ProtoMember(9)]
		public List<Image> Images { get; set; }

		[ProtoMember(10)]
		public bool Interactable { get; set; }

		[ProtoMember(11)]
		public int Level { get; set; }

		[ProtoMember(12)]
		public bool OutdoorOnly { get; set; }

		[ProtoMember(13)]
		public bool Pets { get; set; }

		[ProtoMember(14)]
		public int PrestigeStars { get; set; }

		[ProtoMember(15)]
		public int Price { get; set; }

		[ProtoMember(16)]
		public int Quality { get; set; }

		[ProtoMember(17)]
		public bool Rug { get; set; }

		[ProtoMember(18)]
		public string Set { get; set; }

		[ProtoMember(19)]
		public int SouthOffset { get; set; }

		[ProtoMember(20)]
		public bool Stackable { get; set; }

		[ProtoMember(21)]
		public SimpleVector3 Stacking { get; set; }

		[ProtoMember(22)]
		public string StoreName { get; set; }

		[ProtoMember(23)]
		public string StoreType { get; set; }

		[ProtoMember(24)]
		public string Subcategory { get; set; }

		[ProtoMember(25)]
		public string ThumbnailFileId { get; set; }

		[ProtoMember(26)]
		public bool Upgradable { get; set; }

		[ProtoMember(27)]
		public bool Wall { get; set; }

		[ProtoMember(28)]
		public bool Window { get; set; }

		[ProtoMember(29)]
		public int WoodNeeded { get; set; }

		[ProtoMember(30)]
		public int XP { get; set; }

		[ProtoMember(31)]
		public int Yield { get; set; }

		[ProtoMember(32)]
		public int GrowthTime { get; set; }

		[ProtoMember(33)]
		public string GrowInto { get; set; }

		[ProtoMember(34)]
		public bool Seedling { get; set; }

		/// <summary>
		/// Final state in a potential chain of objects.
		/// </summary>
		[ProtoMember(35)]
		public bool FinalState { get; set; }

		/// <summary>
		/// Indicates the object will grow into itself.
		/// </summary>
		[ProtoMember(36)]
		public bool Replantable { get; set; }

		[ProtoMember(37)]
		public Npc Npc { get; set; }

		[ProtoMember(38)]
		public QuestReward QuestReward { get; set; }

		[ProtoMember(39)]
		public int Order { get; set; }

		/// <summary>
		/// Prints a subset of the fields. Set, SouthOffset, StoreType, ThumbnailFileId, WoodNeeded,
		/// Replantable, Npc, QuestReward and Order are not included. Images prints as the list's
		/// type name, not its entries.
		/// </summary>
		public override string ToString()
		{
			return string.Format(
				"[ArtAssetObject: Bounds={0}, Name={1}, AssetType={2}, Buyable={3}, Category={4}, Currency={5}, DeliveryTime={6}, Door={7}, Images={8}, Interactable={9}, Level={10}, OutdoorOnly={11}, Pets={12}, PrestigeStars={13}, Price={14}, Quality={15}, Rug={16}, Stackable={17}, Stacking={18}, StoreName={19}, Subcategory={20}, Upgradable={21}, Wall={22}, Window={23}, XP={24}, Yield={25}, GrowthTime={26}, GrowInto={27}, Seedling={28}, FinalState={29}]",
				Bounds,
				Name,
				AssetType,
				Buyable,
				Category,
				Currency,
				DeliveryTime,
				Door,
				Images,
				Interactable,
				Level,
				OutdoorOnly,
				Pets,
				PrestigeStars,
				Price,
				Quality,
				Rug,
				Stackable,
				Stacking,
				StoreName,
				Subcategory,
				Upgradable,
				Wall,
				Window,
				XP,
				Yield,
				GrowthTime,
				GrowInto,
				Seedling,
				FinalState
			);
		}

		public bool IsNpc()
		{
			// Compares with the invariant culture, ignoring case, so "NPC" and "npc" both match. A
			// null AssetType compares as less than "npc" and gives false.
			return String.Compare(AssetType, "npc", StringComparison.InvariantCultureIgnoreCase) == 0;
		}
	}
}
