/*
 * Declares the handler signature for partition drag events: a sender plus PartitionDraggedArgs.
 */
using UnityEngine;
using Sugar.AbstractObjects;
using Sugar.WorldObjects.Plots;

namespace Sugar.WorldObjects.BuildMode.Partitions
{
    public delegate void PartitionDraggedHandler (object Sender, PartitionDraggedArgs args);
}
