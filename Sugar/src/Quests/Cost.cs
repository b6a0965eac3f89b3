/*
 * A protobuf description of what a quest costs. It covers standard currency, premium currency, an
 * item, knights and merchants, and each amount has its own enabled flag.
 */
using ProtoBuf;

namespace Sugar.Quests
{
	[ProtoContract]
	public class Cost
	{
		[ProtoMember(1)]
		public bool StandardEnabled { get; set; }

		[ProtoMember(2)]
		public int Standard { get; set; }

		[ProtoMember(3)]
		public bool PremiumEnabled { get; set; }

		[ProtoMember(4)]
		public int Premium { get; set; }

		[ProtoMember(5)]
		public bool ItemEnabled { get; set; }

		[ProtoMember(6)]
		public string Item { get; set; }

		[ProtoMember(7)]
		public bool KnightsEnabled { get; set; }

		[ProtoMember(8)]
		public int Knights { get; set; }

		[ProtoMember(9)]
		public bool MerchantsEnabled { get; set; }

		[ProtoMember(10)]
		public int Merchants { get; set; }

		/// <summary>
		/// Prints all ten fields, flags included, so a disabled amount still appears with its
		/// value.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[Cost: StandardEnabled={0}, Standard={1}, PremiumEnabled={2}, Premium={3}, ItemEnabled={4}, Item={5}, KnightsEnabled={6}, Knights={7}, MerchantsEnabled={8}, Merchants={9}]",
				StandardEnabled, Standard, PremiumEnabled, Premium, ItemEnabled, Item, KnightsEnabled, Knights, MerchantsEnabled, Merchants);
		}
	}
}
