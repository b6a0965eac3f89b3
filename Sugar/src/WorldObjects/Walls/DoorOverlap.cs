/*
 * An Overlap span on a wall that also records the door item and the other wall involved.
 */
using Sugar.Common;
using Sugar.WorldObjects.BuildMode.Partitions;
using Sugar.WorldObjects.Items;
using System.Linq;

namespace Sugar.WorldObjects.Walls
{
	public class DoorOverlap : Overlap
	{
		public ItemController Door { get; set; }

		public WallController OtherWall { get; set; }

		public DoorOverlap(Overlap overlap, ItemController door, WallController otherWall) : this(overlap.Start, overlap.Length, door, otherWall)
		{
		}

		public DoorOverlap(float start, float length, ItemController door, WallController otherWall) : base(start, length)
		{
			Door = door;
			OtherWall = otherWall;
		}

		/// <summary>
		/// Returns the first partition controller whose WallController == OtherWall. First throws
		/// InvalidOperationException when no controller matches.
		/// </summary>
		public PartitionController GetPartition()
		{
			var partitionManager = Application.SystemServices.SystemManager.BuildModeManager.PartitionManager;
			return partitionManager.Controllers.First(p => p.WallController == OtherWall);
		}
	}
}
