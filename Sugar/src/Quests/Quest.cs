/*
 * A protobuf quest definition. It holds identity, classification, a repeatable flag, a duration,
 * two Requirement objects (one for visibility, one as a prerequisite), a cost, rewards, a starting
 * flag, an ordering value and the id of a replacing quest.
 */
using ProtoBuf;

namespace Sugar.Quests
{
	[ProtoContract]
	public class Quest
	{
		public Quest()
		{
			
		}

		[ProtoMember(1)]
		public string QuestId { get; set; }

		[ProtoMember(2)]
		public string Name { get; set; }

		[ProtoMember(3)]
		public string Type { get; set; }		// Arc, DailyTask, PreBattle

		[ProtoMember(4)]
		public string Subtype { get; set; }		// Tutorial, Builder, Combat

		[ProtoMember(5)]
		public string Description { get; set; }

		[ProtoMember(6)]
		public bool Repeatable { get; set; }

		[ProtoMember(7)]
		public Duration Duration { get; set; }
		
		[ProtoMember(8)]
		public Requirement Visible { get; set; }

		[ProtoMember(9)]
		public Requirement Prereq { get; set; }

		[ProtoMember(10)]
		public Cost Cost { get; set; }

		[ProtoMember(11)]
		public Reward Rewards { get; set; }

		[ProtoMember(12)]
		public bool StartingQuest { get; set; }
		
		[ProtoMember(13)]
		public int Order { get; set; }
		
		/// <summary>
		/// Held as a plain string; nothing here checks that it names an existing quest.
		/// </summary>
		[ProtoMember(14)]
		public string ReplacedBy { get; set; }
		
		/// <summary>
		/// Leaves out QuestId, Subtype, StartingQuest, Order and ReplacedBy, so two quests can
		/// print the same.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[Quest: Name={0}, Type={1}, Description={2}, Repeatable={3}, Duration={4}, Visible={5}, Prereq={6}, Cost={7}, Rewards={8}]", Name, Type, Description, Repeatable, Duration, Visible, Prereq, Cost, Rewards);
		}
	}
}
