/*
 * Object2D runtime data for an NPC, holding a type string, a quest id and a room owner id.
 */
using System;
using UnityEngine;

namespace Sugar.WorldObjects.Items.Specialty {
	public class NpcRuntime : Object2D {

		public NpcRuntime() { }

		public NpcRuntime(string name) : base(name) { }

		public string Type { get; set; }

		public int QuestId { get; set; }

		public int RoomOwnerId { get; set; }

	}


}
