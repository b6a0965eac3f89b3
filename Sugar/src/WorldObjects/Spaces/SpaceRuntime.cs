/*
 * Holds a space's stored data: state strings, a position split into three floats, orientation,
 * name, task count and floor and shape IDs. Object references to items, walls, floor and shape,
 * plus a LocalPosition view, sit alongside these and are marked [Ignore].
 */
using Sugar.AbstractObjects;
using Sugar.WorldObjects.Walls;
using System.Collections.Generic;
using Sugar.WorldObjects.Floors;
using UnityEngine;

namespace Sugar.WorldObjects.Spaces
{
	public class SpaceRuntime : Entity
	{
		private FloorRuntime floor;
		private ShapeRuntime shape;
		

		public string State { get; set; }

		public string TimerState { get; set; }

		[Ignore]
		public Vector3 LocalPosition
		{
			get { return new Vector3(XPosition, YPosition, ZPosition); }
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

		public int LocalOrientation { get; set; }

		[Ignore]
		public List<ItemRuntime> Items { get; set; }

		public string Name { get; set; }

		[Ignore]
		public List<WallRuntime> Walls { get; set; }

		/// <summary>
		/// The shown code keeps FloorId and Floor separate, and likewise ShapeId and Shape; setting
		/// one does not update the other.
		/// </summary>
		public int FloorId { get; set; }

		[Ignore]
		public FloorRuntime Floor
		{
			get { return floor; }
			set { floor = value; }
		}

		public int ShapeId { get; set; }

		[Ignore]
		public ShapeRuntime Shape
		{
			get { return shape; }
			set { shape = value; }
		}

		public int CompletedTasks { get; set; }

		/// <summary>
		/// Defaults are empty lists, TimerState "NotStarted", State "NotSet" and a shape at the
		/// origin with equal width and height.
		/// </summary>
		public SpaceRuntime()
		{
			Items = new List<ItemRuntime>();
			Walls = new List<WallRuntime>();
			TimerState = "NotStarted";
			State = "NotSet";

			Shape = new ShapeRuntime
			{
				Top = 0,
				Left = 0,
				Width = 0.90909094f,
				Height = 0.90909094f
			};
		}
	}
}
