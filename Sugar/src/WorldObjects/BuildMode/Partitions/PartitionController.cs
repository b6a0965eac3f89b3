/*
 * Build-mode controller for one wall of a room, linking the WallController and RoomController it
 * was made from. Length starts at the wall's length. AdjustLength changes it and also adds to
 * amountChanged; ApplyChanges turns that amount into a sideways shift of the wall's doors, windows
 * and wall items and then zeroes it, while DiscardChanges only zeroes it. StoreDoors checks the
 * same items against the current Length and sends any that fall outside the interior to storage.
 * GetAdjacentPartition finds neighbouring partitions of the room by matching endpoints.
 */
using System;
using System.Collections.Generic;
using Sugar.Common;
using Sugar.Commands;
using Sugar.WorldObjects.BuildMode.Rooms;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Walls;
using UnityEngine;

namespace Sugar.WorldObjects.BuildMode.Partitions
{
    public class PartitionController : BaseController
    {
        public RenderedPartitionScript RenderedPartition
        {
            get { return RenderedObject as RenderedPartitionScript; }
            set { RenderedObject = value; }
        }
        public WallController           WallController  { get; set; }
        public RoomController           RoomController  { get; set; }
        public string                   Direction
            {
                get { return WallController.Direction; }
            }
        public float                    Length { get; set; }
        public bool                     Anchored { get; set; }
        public List<GameObject>         AdjacentCorners { get; set; }

        /// <summary>
        /// The net length change since the last ApplyChanges or DiscardChanges; neither method
        /// resets Length itself.
        /// </summary>
        private float amountChanged;

        public PartitionController(WallController wallController,
            RoomController roomController)
        {
            // Uses the base default constructor, so this controller gets its own new Command
            // objects.
            Init(wallController, roomController);
        }
        public PartitionController(WallController wallController,
            RoomController roomController,
            ICommand stateChangeCommand,
            ICommand newStateEnteredCommand,
            ICommand clickCommand,
            ICommand createdCommand,
            ICommand interactiveStateChanged)
            :base(stateChangeCommand, newStateEnteredCommand, clickCommand, createdCommand, interactiveStateChanged)
        {
            Init(wallController, roomController);
        }

        private void Init(WallController wallController, RoomController roomController)
        {
            WallController = wallController;
            RoomController = roomController;
            Length = wallController.Length;
            // Needs RoomController set first, because the corners are read from it.
            SetAdjacentCorners();
        }

        private void SetAdjacentCorners()
        {
            AdjacentCorners = new List<GameObject>();

            // Matching ignores case, and a direction other than n, e, s or w leaves the list
            // empty. Corners are added in pairs, e.g. "e" gives NE and then SE.
            switch (Direction.ToLower())
            {
                case "n":
                    AdjacentCorners.Add(RoomController.NWCorner);
                    AdjacentCorners.Add(RoomController.NECorner);
                    break;
                case "e":
                    AdjacentCorners.Add(RoomController.NECorner);
                    AdjacentCorners.Add(RoomController.SECorner);
                    break;
                case "s":
                    AdjacentCorners.Add(RoomController.SWCorner);
                    AdjacentCorners.Add(RoomController.SECorner);
                    break;
                case "w":
                    AdjacentCorners.Add(RoomController.SWCorner);
                    AdjacentCorners.Add(RoomController.NWCorner);
                    break;
            }
        }
        public void AdjustLength(float amount)
        {
            // Both values move together: calls of +1 and then -0.5 raise Length by 0.5 and leave
            // amountChanged at 0.5.
            Length += amount;
            amountChanged += amount;
        }
        public PartitionController GetAdjacentPartition(bool start)
        {
            PartitionController adjacentPartition = null;
            // With start true, this partition's start point is compared with each partition's end
            // point, and the reverse for false; the first match wins, and null is returned when
            // nothing matches.
            var currentPoint = start ? RenderedPartition.GetStart() : RenderedPartition.GetEnd();

            // get the adjoining partition
            foreach (var partition in RoomController.Partitions)
            {
                var otherPoint = start ? partition.RenderedPartition.GetEnd() : partition.RenderedPartition.GetStart();
                if (otherPoint == currentPoint)
                {
                    adjacentPartition = partition;
                    break;
                }
            }

            return adjacentPartition;
        }
        public void ClearSharedEdges()
        {
            var firstAdjacent = GetAdjacentPartition(true);
            var secondAdjacent = GetAdjacentPartition(false);

            // Each neighbour's shared start and end sources are cleared only if they point at this
            // partition's wall.
            if (firstAdjacent.WallController.SharedStartSource == WallController) firstAdjacent.WallController.SharedStartSource = null;
            if (firstAdjacent.WallController.SharedEndSource == WallController) firstAdjacent.WallController.SharedEndSource = null;
            if (secondAdjacent.WallController.SharedStartSource == WallController) secondAdjacent.WallController.SharedStartSource = null;
            if (secondAdjacent.WallController.SharedEndSource == WallController) secondAdjacent.WallController.SharedEndSource = null;
        }

        public void ApplyChanges()
        {
            // Items move by half the accumulated change, negated on north and west walls: an
            // amountChanged of 2 shifts items on an east wall by +1 and those on a north wall by
            // -1 along local x.
            var offset = amountChanged / 2;
            switch (Direction.ToLower())
            {
                case "n":
                case "w":
                    offset *= -1;
                    break;
            }

            // move all windows, doors, items on the wall
            var itemsToMove = new List<ItemController>();
            WallController.Doors.ForEach(itemsToMove.Add);
            WallController.WallItems.ForEach(itemsToMove.Add);
            WallController.Windows.ForEach(itemsToMove.Add);
            foreach (var item in itemsToMove)
            {
                var localPosition = item.RenderedItem.UnityGameObject.transform.localPosition;
                localPosition.x += offset;
                item.RenderedItem.UnityGameObject.transform.localPosition = localPosition;
            }
            
            // Zeroed so the next edit starts fresh and a repeated call moves nothing.
            amountChanged = 0f;
        }
        /// <summary>
        /// The method to call to discard a change to the room (usually in build mode).
        /// </summary>
        public void DiscardChanges()
        {
            amountChanged = 0f;
        }
        public void StoreDoors()
        {           
            // put doors that are out of bounds in storage
            var roomInteriorLength = Constants.ToTiles(Constants.ToInteriorLength(Length));
            var offset = roomInteriorLength / 2;
            var itemsToMove = new List<ItemController>();
            WallController.Doors.ForEach(itemsToMove.Add);
            WallController.WallItems.ForEach(itemsToMove.Add);
            WallController.Windows.ForEach(itemsToMove.Add);
            foreach (var item in itemsToMove)
            {
                var itemPosition = Constants.ToTiles(item.RenderedItem.UnityGameObject.transform.localPosition.x);
                // Bounds.x is negated to get the width used in the range check.
                var itemWidth = -Constants.ToTiles(item.RenderedItem.Bounds.x);
                var itemStart = itemPosition + offset;
                var itemEnd = itemStart + itemWidth;
                // Example with an interior of 6 tiles (offset 3): an item at x = -4 starts at -1
                // and is sent to storage, while an item at x = 1 with width 1 spans 4 to 5 and
                // stays.
                if (itemStart < 0 || itemEnd > roomInteriorLength)
                {
                    // invalid placement - send the item to storage
                    Utility.SendToStorage(item);
                }
            }
        }
        public override string ToString()
        {
            var roomName = RoomController.RoomName;
            var name = RenderedObject.UnityGameObject.name;
            // Yields "<room name> - Partition (<direction>)" when the object keeps the name the
            // factory gives it.
            return string.Format("{0} - {1}", roomName, name);
        }
    }
}
