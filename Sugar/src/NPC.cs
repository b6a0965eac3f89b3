/*
 * Protobuf-serializable record of a non-player character, with its room, class type, name,
 * uniqueness flag and required task count, plus constructor defaults.
 */
using ProtoBuf;

namespace Sugar {
	[ProtoContract]
	public class Npc {

		public Npc() {
			ClassType = "Adventurer";
			Name = "Knight";
			RequiredTasks = 0;
			Unique = false;
		}

		[ProtoMember(1)]
		public string Room { get; set; }

		[ProtoMember(2)]
		public string ClassType { get; set; }

		[ProtoMember(3)]
		public string Name { get; set; }

		[ProtoMember(4)]
		public bool Unique { get; set; }

        [ProtoMember(5)]
		public int RequiredTasks { get; set; }

	}

}
