/*
 * Object2D subtype for specialty items that adds no state of its own, only the two base
 * constructors.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Items.Specialty {
	public class SpecialtyItemRuntime : Object2D {

		public SpecialtyItemRuntime() { }

		public SpecialtyItemRuntime(string name) : base(name) { }

	}
}
