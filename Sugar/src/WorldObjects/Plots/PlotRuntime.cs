using Sugar.AbstractObjects;
using UnityEngine;

namespace Sugar.WorldObjects.Plots
{
	/// <summary>
	/// The stored row of one plot. ShapeId is stored; Shape is attached at runtime.
	/// </summary>
	public class PlotRuntime : Entity
	{
		public string State { get; set; }
		public string TimerState { get; set; }
		public bool First { get; set; }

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

		public PlotRuntime()
		{
			TimerState = "NotStarted";
			State = "NotSet";
		}
	}
}
