using System.Collections.Generic;
using ProtoBuf;

namespace Sugar.Quests
{
	/// <summary>
	/// Conditions for a quest to be visible or started. Each check counts only when its Enabled
	/// flag is set; operators are "=", "&gt;", "&gt;=", "&lt;", "&lt;=".
	/// </summary>
	[ProtoContract]
	public class Requirement
	{
		[ProtoMember(1)]
		public bool RoomCountEnabled { get; set; }

		[ProtoMember(2)]
		public string RoomCountOperator { get; set; }

		[ProtoMember(3)]
		public int RoomCount { get; set; }

		[ProtoMember(4)]
		public bool PlotCountEnabled { get; set; }

		[ProtoMember(5)]
		public string PlotCountOperator { get; set; }

		[ProtoMember(6)]
		public int PlotCount { get; set; }

		[ProtoMember(7)]
		public bool LevelEnabled { get; set; }

		[ProtoMember(8)]
		public string LevelOperator { get; set; }

		[ProtoMember(9)]
		public int Level { get; set; }

		[ProtoMember(10)]
		public bool TasksEnabled { get; set; }

		[ProtoMember(11)]
		public List<Task> Tasks { get; set; }

		[ProtoMember(12)]
		public bool QuestsEnabled { get; set; }

		[ProtoMember(13)]
		public List<Quest> Quests { get; set; }

		[ProtoMember(14)]
		public bool ItemsEnabled { get; set; }

		[ProtoMember(15)]
		public List<Item> Items { get; set; }

		[ProtoMember(16)]
		public bool RoomsEnabled { get; set; }

		[ProtoMember(17)]
		public List<Room> Rooms { get; set; }

		[ProtoContract]
		public class Item
		{
			[ProtoMember(1)]
			public string Name { get; set; }
		}

		[ProtoContract]
		public class Quest
		{
			[ProtoMember(1)]
			public string QuestId { get; set; }

			[ProtoMember(2)]
			public string Type { get; set; }
		}

		[ProtoContract]
		public class Room
		{
			[ProtoMember(1)]
			public string Name { get; set; }
		}

		[ProtoContract]
		public class Task
		{
			[ProtoMember(1)]
			public string TaskId { get; set; }

			[ProtoMember(2)]
			public string GroupId { get; set; }
		}
	}
}
