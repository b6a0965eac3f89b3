/*
 * Creates, tracks and destroys partition controllers, each paired with a rendered object from the
 * factory passed to the constructor. Destroy marks the controller Destroyed, destroys its rendered
 * partition and removes it from Controllers. PartitionDragged raises OnPartitionDragged only when
 * a listener is set and the move is non-zero.
 */
using System;
using System.Collections.Generic;
using Sugar.Common;
using Sugar.WorldObjects.Walls;
using Sugar.WorldObjects.BuildMode.Rooms;

namespace Sugar.WorldObjects.BuildMode.Partitions
{
    public class PartitionManager
    {
        public Action<object, PartitionDraggedArgs> OnPartitionDragged { get; set; }
        public List<PartitionController>            Controllers
        {
            get { return controllers; }
        }
        public RenderedPartitionFactory             RenderedPartitionFactory { get; protected set; }
        
        private List<PartitionController> controllers = new List<PartitionController>();

        public PartitionManager(RenderedPartitionFactory renderedPartitionFactory)
        {
            RenderedPartitionFactory = renderedPartitionFactory;
        }
        public PartitionController Create(WallController wallController, RoomController roomController)
        {
            var controller           = new PartitionController(wallController, roomController);
            controller.WallController = wallController;
            // The factory reads the wall's direction to name the object, so WallController must be
            // set before this call.
            controller.RenderedPartition = RenderedPartitionFactory.Create(controller);
            Controllers.Add(controller);
            return controller;
        }
        public void Destroy(PartitionController controller)
        {
            controller.Destroyed = true;
            controller.RenderedPartition.Destroy();
            // Controllers returns this same list, so callers see the removal immediately.
            controllers.Remove(controller);
        }
        public void PartitionDragged(PartitionController partition, int tilesMoved)
        {
            if (OnPartitionDragged != null && tilesMoved != 0)
            {
                OnPartitionDragged(this, new PartitionDraggedArgs { Partition = partition, TilesMoved = tilesMoved });
            }
        }
    }
}
