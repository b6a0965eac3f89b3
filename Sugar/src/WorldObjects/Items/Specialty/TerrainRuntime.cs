/*
 * Object2D runtime data for terrain: a timer state string, which both constructors start as
 * "NotStarted", and a remaining time.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Items.Specialty {
	public class TerrainRuntime : Object2D {

		public TerrainRuntime() {
			TimerState = "NotStarted";
		}

		public TerrainRuntime(string name) : base(name) {
			TimerState = "NotStarted";
		}

		public string TimerState { get; set; }

		public long TimeRemaining { get; set; }
	}

}
