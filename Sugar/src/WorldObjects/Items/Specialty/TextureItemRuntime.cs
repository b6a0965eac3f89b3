/*
 * Object2D subtype for texture items that adds no state of its own, only the two base
 * constructors.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Items.Specialty {
	public class TextureItemRuntime : Object2D {

		public TextureItemRuntime() { }

		public TextureItemRuntime(string name) : base(name) { }


	}
}
