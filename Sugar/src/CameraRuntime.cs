/*
 * An Entity holding a camera's orientation, X, Y and Z position, and zoom.
 */
using UnityEngine;

namespace Sugar {
	public class CameraRuntime : Entity {
		public int Orientation { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Z { get; set; }
		public float Zoom { get; set; }
	}
}
