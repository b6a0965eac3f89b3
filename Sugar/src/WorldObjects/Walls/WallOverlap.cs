/*
 * An overlap span, given by start and length, tagged with the other wall that shares it.
 * GetPartition asks the build-mode partition manager for the first partition whose wall controller
 * is that other wall, and returns null if none matches.
 */
using Sugar.Common;
using Sugar.WorldObjects.BuildMode.Partitions;
using System.Linq;

namespace Sugar.WorldObjects.Walls
{
    public class WallOverlap : Overlap
    {
        public WallOverlap(Overlap overlap, WallController otherWall) : this(overlap.Start, overlap.Length, otherWall)
        {
        }

        public WallOverlap(float start, float length, WallController otherWall) : base(start, length)
        {
            OtherWall = otherWall;
        }

        public WallController OtherWall { get; set; }

        public PartitionController GetPartition()
        {
            var pm = Application.SystemServices.SystemManager.BuildModeManager.PartitionManager;
            return pm.Controllers.FirstOrDefault(p => p.WallController == OtherWall);
        }
    }
}
