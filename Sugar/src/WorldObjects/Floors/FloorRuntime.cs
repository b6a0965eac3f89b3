/*
 * Stored floor record holding state strings, a local position kept as three float fields behind a
 * Vector3 property, a shape id with an [Ignore]d ShapeRuntime reference, and a floor item id.
 */
using Sugar.AbstractObjects;
using Sugar.Common;
using UnityEngine;
using Sugar.WorldObjects.Camps;

namespace Sugar.WorldObjects.Floors
{
	public class FloorRuntime : Entity
	{
		public string State { get; set; }
		public string TimerState { get; set; }

		[Ignore]
		public Vector3 LocalPosition
		{
			get
			{
				return new Vector3(XPosition, YPosition, ZPosition);
			}
			set
			{
				XPosition = value.x;
				YPosition = value.y;
				ZPosition = value.z;
			}
		}
		public float XPosition { get; set; }
		public float YPosition { get; set; }
		public float ZPosition { get; set; }
		public int ShapeId { get; set; }
		ShapeRuntime shape;
		[Ignore]
		public ShapeRuntime Shape { get { return shape; } set { shape = value; } }
		public int FloorItemId { get; set; }
	}
}
