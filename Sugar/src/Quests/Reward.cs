using ProtoBuf;

namespace Sugar.Quests
{
	/// <summary>
	/// A quest's reward table: three weighted chances each for experience, standard and premium
	/// currency, four for the treasure item rarity, and the display values shown before the roll.
	/// </summary>
	[ProtoContract]
	public class Reward
	{
		[ProtoMember(1)]
		public Chance Experience1 { get; set; }

		[ProtoMember(2)]
		public Chance Experience2 { get; set; }

		[ProtoMember(3)]
		public Chance Experience3 { get; set; }

		/// <summary>
		/// Percent chance of a treasure item; the rest of 100 goes to currency.
		/// </summary>
		[ProtoMember(4)]
		public int TreasureProbability { get; set; }

		[ProtoMember(5)]
		public Chance Item1 { get; set; }

		[ProtoMember(6)]
		public Chance Item2 { get; set; }

		[ProtoMember(7)]
		public Chance Item3 { get; set; }

		[ProtoMember(8)]
		public Chance Item4 { get; set; }

		[ProtoMember(9)]
		public Chance Standard1 { get; set; }

		[ProtoMember(10)]
		public Chance Standard2 { get; set; }

		[ProtoMember(11)]
		public Chance Standard3 { get; set; }

		[ProtoMember(12)]
		public Chance Premium1 { get; set; }

		[ProtoMember(13)]
		public Chance Premium2 { get; set; }

		[ProtoMember(14)]
		public Chance Premium3 { get; set; }

		[ProtoMember(15)]
		public int GoldDisplay { get; set; }

		[ProtoMember(16)]
		public int PremiumDisplay { get; set; }

		[ProtoMember(17)]
		public int TreasureDisplay { get; set; }

		[ProtoMember(18)]
		public int XPDisplay { get; set; }

		[ProtoMember(19)]
		public bool MysteryDisplay { get; set; }

		[ProtoMember(20)]
		public string TreasureDisplayText { get; set; }

		public int CurrencyProbability
		{
			get { return 100 - TreasureProbability; }
		}

		/// <summary>
		/// One weighted entry: Value is an amount for currency and experience, a rarity for items.
		/// </summary>
		[ProtoContract]
		public class Chance
		{
			[ProtoMember(1)]
			public int Probability { get; set; }

			[ProtoMember(2)]
			public string Value { get; set; }
		}
	}
}
