/*
 * Event data: the dragged partition and how many tiles it moved.
 */
namespace Sugar.WorldObjects.BuildMode.Partitions
{
    public class PartitionDraggedArgs
    {
        public PartitionController Partition { get; set; }
        public int TilesMoved { get; set; }
    }
}
