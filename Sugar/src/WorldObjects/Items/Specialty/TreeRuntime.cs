/*
 * Object2D runtime data for a tree. It holds a timer state that starts as "NotStarted", the time
 * remaining, what the tree grows into, its yield and whether it can be replanted.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Items.Specialty {
	public class TreeRuntime : Object2D {

		public TreeRuntime() {
			TimerState = "NotStarted";
		}

		public TreeRuntime(string name) : base(name) {
			TimerState = "NotStarted";
		}

		public string TimerState { get; set; }

		public long TimeRemaining { get; set; }

		public string GrowInto { get; set; }

		public int Yield { get; set; }
		public bool Replantable { get; set; }

		/// <summary>
		/// Appends the tree's fields after the base ToString output, separated by a comma.
		/// </summary>
		public override string ToString ()
		{
			string childString = string.Format ("[TreeRuntime: TimerState={0}, TimeRemaining={1}, GrowInto={2}, Yield={3}, Replantable={4}]",
				TimerState, TimeRemaining, GrowInto, Yield, Replantable);

			return string.Format ("{0}, {1}", base.ToString(), childString);
		}
	}

}
