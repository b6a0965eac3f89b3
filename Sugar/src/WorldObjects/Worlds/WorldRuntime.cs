/*
 * Holds a world's runtime record: timer and state strings, three bounds values, and lists of its
 * spaces, plots and items, which the constructor fills with starting values.
 */
using Message = System.String;
using System;
using System.Collections.Generic;
using Sugar.WorldObjects.Plots;
using Sugar.WorldObjects.Spaces;
using Sugar.Common;

namespace Sugar.WorldObjects.Worlds
{
	public class WorldRuntime : Entity
	{
		public string TimerState { get; set; }
		public string State { get; set; }
		public float BoundsX { get; set; }
		public float BoundsY { get; set; }
		public float BoundsZ { get; set; }

		/// <summary>
		/// The three lists carry the Ignore attribute, unlike the scalar properties above.
		/// </summary>
		[Ignore]
		public List<SpaceRuntime> Spaces { get; set; }
		[Ignore]
		public List<PlotRuntime> Plots { get; set; }
		[Ignore]
		public List<ItemRuntime> Items { get; set; }
		
		/// <summary>
		/// Defaults mark the world as not started and not set, with empty lists.
		/// </summary>
		public WorldRuntime() : base()
		{
			TimerState = "NotStarted";
			State = "NotSet";
			// The lists start empty rather than null, so callers can add to them without a null
			// check.
			Spaces = new List<SpaceRuntime>();
			Plots = new List<PlotRuntime>();
			Items = new List<ItemRuntime>();
		}
	}
}
