/*
 * Protobuf-serializable quest reward, holding a store name, a repeat flag, a sell value and
 * currency, and a rarity string.
 */
using ProtoBuf;

namespace Sugar.WorldObjects.Items {
	[ProtoContract]
	public class QuestReward {

		[ProtoMember(1)]
		public string StoreName { get; set; }

		[ProtoMember(2)]
		public bool Repeatable { get; set; }

		[ProtoMember(3)]
		public int SellValue { get; set; }

		[ProtoMember(4)]
		public string SellCurrency { get; set; }

		[ProtoMember(5)]
		public string Rarity { get; set; }
	}
}
