/*
 * Turns a space into an editable room for build mode, and writes the edited room back into the
 * space. Create builds a room controller and its rendered room from a space, matches the space's
 * rotation and position, adds the room to Controllers and hides the space. Destroy removes the
 * room's partitions and rendered room, then prunes wall overlaps among the partitions that were
 * collinear with them. ApplyChanges copies the room's transform and size back to the space,
 * applies the partitions, sends items that no longer fit to storage, and queues navigation
 * updates. DiscardChanges rebuilds the room from the space. The selection methods deselect every
 * room before selecting one and keep the blueprint's selection in step.
 */
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.UI.ItemStored;
using Sugar.WorldObjects.BuildMode.Partitions;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Spaces;
using UnityEngine;

namespace Sugar.WorldObjects.BuildMode.Rooms
{
    public class RoomManager
    {
        /// <summary>
        /// Create appends to this list and Destroy removes from it. ResetRooms, SelectRoom and
        /// DeselectRoom iterate it. The property exposes the list itself, so callers can change it
        /// directly.
        /// </summary>
        private List<RoomController> controllers = new List<RoomController>();
        public List<RoomController> Controllers { get { return controllers; } }

        public RenderedRoomFactory RenderedRoomFactory { get; protected set; }

        public RoomManager(RenderedRoomFactory renderedRoomFactory)
        {
            RenderedRoomFactory = renderedRoomFactory;
        }

        /// <summary>
        /// Sets up the rendered room in a fixed order: back-reference, Initialize at the tile size,
        /// partitions and corners, then rotation and position, then shading. Only after that is the
        /// room added to Controllers and the space hidden.
        /// </summary>
        public RoomController Create(SpaceController spaceController)
        {
            var roomController = new RoomController(spaceController);

            var roomName = roomController.SpaceController.Name;
            // Converts shape units to tiles. ApplyChanges does the reverse by dividing the
            // rendered room's size by TilesPerMeter.
            var roomWidthInTiles = Constants.ToTiles(spaceController.Shape.Width);
            var roomHeightInTiles = Constants.ToTiles(spaceController.Shape.Height);

            roomController.RenderedRoom = RenderedRoomFactory.Create(roomName);
            roomController.RenderedRoom.RoomController = roomController;
            roomController.RenderedRoom.Initialize(roomWidthInTiles, roomHeightInTiles);
            roomController.CreatePartitionsAndCorners();

            // Only the world Y euler angle is copied, so the room matches the space's heading
            // about the vertical axis.
            var copyRotation = spaceController.RenderedObject.UnityGameObject.transform.rotation.eulerAngles.y;
            roomController.Rotate(copyRotation, true);

            // The position is copied after the rotation, so the room ends up at the space's world
            // position.
            roomController.RenderedRoom.UnityGameObject.transform.position = spaceController.RenderedObject.UnityGameObject.transform.position;
            roomController.RenderedRoom.ShadeRest();

            Controllers.Add(roomController);

            // The space is hidden so that only the room is drawn in its place.
            spaceController.RenderedSpace.SetVisible(false);

            return roomController;
        }

        public void Destroy(RoomController roomController)
        {
            // prevent event loop
            roomController.Destroyed = true;

            // destroy partitions
            var partitionManager = Application.SystemServices.SystemManager.BuildModeManager.PartitionManager;
            // If a partition is collinear with more than one of this room's partitions, it is
            // added more than once. The overlap pruning and UpdateCollinearity then run for it
            // again.
            var allCollinearPartitions = new List<PartitionController>();
            foreach (var partition in roomController.Partitions)
            {
                // store off the partitions we need to look at to update
                partition.RenderedPartition.GetCollinearPartitions().ForEach(allCollinearPartitions.Add);
                // The collinear partitions are gathered before this call, while the partition's
                // rendered object can still be queried.
                partitionManager.Destroy(partition);
            }

            // destroy rooms
            roomController.RenderedRoom.Destroy();
            Controllers.Remove(roomController);

            // remove overlaps
            {
                // This Select is lazy, so it is evaluated again on every Contains call below. It
                // covers the walls of every collected partition.
                var allOtherWalls = allCollinearPartitions.Select(p => p.WallController);
                foreach (var partition in allCollinearPartitions)
                {
                    // Matches are collected first and removed afterwards, because removing from
                    // WallOverlaps inside the foreach would change the collection while it is
                    // being enumerated.
                    var overlapsOnOtherWallsOfDeadRoom = new List<Walls.WallOverlap>();
                    foreach (var overlap in partition.WallController.WallOverlaps)
                    {
                        if (allOtherWalls.Contains(overlap.OtherWall))
                        {
                            overlapsOnOtherWallsOfDeadRoom.Add(overlap);
                        }
                    }
                    overlapsOnOtherWallsOfDeadRoom.ForEach(o => partition.WallController.WallOverlaps.Remove(o));
                }

                // recalculate collinearity on walls
                allCollinearPartitions.ForEach(p => p.RoomController.UpdateCollinearity());
            }
        }

        /// <summary>
        /// Because the room is rebuilt from its SpaceController, and ApplyChanges is the only
        /// method here that writes to the space, the new room shows the last applied state. The old
        /// controller is not reused, and callers can reach the new one only through Controllers.
        /// </summary>
        public void DiscardChanges(RoomController roomController)
        {
            Destroy(roomController);
            var newRoomController = Create(roomController.SpaceController);
            newRoomController.Parent = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController;
            newRoomController.UpdateCollinearity();
            Application.SystemServices.SystemManager.WorldsManager.WorldController.ToggleSpaces(false);
        }

        /// <summary>
        /// originalBounds is read before the space's transform moves, so the first nav update
        /// covers the area the space left. The QueueUpdate at the end covers the space at its new
        /// place.
        /// </summary>
        public void ApplyChanges(RoomController roomController)
        {
            var space = roomController.SpaceController;

            // grab the location from the original room
            var originalBounds = space.RenderedObject.UnityGameObject.GetComponent<BoxCollider>().bounds;

            // update the world render
            space.RenderedObject.UnityGameObject.transform.position = roomController.RenderedObject.UnityGameObject.transform.position;
            space.RenderedObject.UnityGameObject.transform.rotation = roomController.RenderedObject.UnityGameObject.transform.rotation;

            // and the nav mesh
            Application.SystemServices.NavManager.QueueUpdate(originalBounds);

            // For instance, if TilesPerMeter is 4, a size of (12, 8) gives a width of 3 and a
            // height of 2. Height is taken from the y component.
            var size = (Vector3)(roomController.RenderedRoom.GetSize() / Constants.TilesPerMeter);
            var width = size.x;
            var height = size.y;

            space.Shape.Width = width;
            space.Shape.Height = height;

            space.RenderedSpace.SetLocalOrientation(roomController.RenderedRoom.LocalOrientation);

            // update the partitions
            roomController.Partitions.ForEach(p => p.ApplyChanges());

            // update collinearity
            roomController.UpdateCollinearity();

            // store items
            StoreItems(roomController);

            // update collinearity again for new walls
            roomController.UpdateCollinearity();

            // redraw the space
            roomController.RedrawSpace();

            // let the room manager know the changes were applied
            roomController.RenderedRoom.ChangesApplied(width, height);

            // Runs after the items have been stored and the space redrawn, so only items still on
            // the walls are visited.
            RepositionItems(roomController);

            UpdateItemRenderingOrientation(roomController);

            // Deselects every room, this one included, once the changes are committed.
            ResetRooms();
            // Both costs are zeroed once the changes are applied.
            roomController.BaseCost = 0;
            roomController.Cost = 0;

            Application.SystemServices.NavManager.QueueUpdate(space);
        }

        /// <summary>
        /// Unlike DeselectRoom, this leaves RoomController.SelectedRoom and the blueprint's
        /// selection untouched.
        /// </summary>
        private void ResetRooms()
        {
            foreach (var room in Controllers)
            {
                room.Deselect();
            }
        }

        /// <summary>
        /// Walks the space's walls and skips those whose partition is anchored, then resets the
        /// rendered room's anchor-change state.
        /// </summary>
        private static void RepositionItems(RoomController roomController)
        {
            var itemsToCheck = new List<ItemController>();
            foreach (var wall in roomController.SpaceController.Walls)
            {
                // First throws InvalidOperationException if no partition wraps this wall, so every
                // wall of the space must have a partition in the PartitionManager.
                var partition = Application.SystemServices.SystemManager.BuildModeManager.PartitionManager.Controllers.First(p => p.WallController == wall);
                if (partition.Anchored)
                    continue;

                wall.WallItems.ForEach(itemsToCheck.Add);
                wall.Doors.ForEach(itemsToCheck.Add);
                wall.Windows.ForEach(itemsToCheck.Add);
            }

            roomController.RenderedRoom.ResetAnchorChange();
        }

        /// <summary>
        /// Applies the current world camera orientation to the doors, windows and wall items on
        /// every wall, to the floor's 2D objects, and to the space's items.
        /// </summary>
        private static void UpdateItemRenderingOrientation(RoomController roomController)
        {
            var cameraOrientation = Application.SystemServices.SceneResources.WorldCamera.Orientation;
            foreach (var wall in roomController.SpaceController.Walls)
            {
                foreach (var item in wall.WallItems)
                {
                    item.RenderedItem.SetCameraOrientation(cameraOrientation);
                }

                foreach (var item in wall.Doors)
                {
                    item.RenderedItem.SetCameraOrientation(cameraOrientation);
                }

                foreach (var item in wall.Windows)
                {
                    item.RenderedItem.SetCameraOrientation(cameraOrientation);
                }
            }

            foreach (var item in roomController.SpaceController.Floor.Object2Ds)
            {
                item.RenderedItem.SetCameraOrientation(cameraOrientation);
            }

            foreach (var item in roomController.SpaceController.Items)
            {
                item.RenderedItem.SetCameraOrientation(cameraOrientation);
            }
        }

        /// <summary>
        /// The canvas is cleared once, then three passes run in turn. Each pass gives its own batch
        /// to SendToStorage, which fills the canvas and opens its window when the batch is not
        /// empty.
        /// </summary>
        private static void StoreItems(RoomController roomController)
        {
            var itemStoredCanvas = Application.SystemServices.SceneResources.UIManager.ItemStoredCanvas as ItemStoredCanvasScript;
            itemStoredCanvas.ClearItems();
            StoreRoomItems(roomController);
            StoreInvalidItems();
            StoreWallItems(roomController);
        }

        /// <summary>
        /// First collects world-level items whose collider bounds intersect the space's collider
        /// bounds. Unity bounds are axis-aligned, so a rotated space is tested by its enclosing
        /// box.
        /// </summary>
        private static void StoreRoomItems(RoomController roomController)
        {
            var systemManager = Application.SystemServices.SystemManager;
            var space = roomController.SpaceController;

            var worldItems = new List<ItemController>();
            var roomBounds = space.RenderedObject.UnityGameObject.GetComponent<BoxCollider>().bounds;
            foreach (var item in systemManager.WorldsManager.WorldController.Items)
            {
                var bounds = item.RenderedObject.UnityGameObject.GetComponent<BoxCollider>().bounds;
                if (roomBounds.Intersects(bounds))
                {
                    worldItems.Add(item);
                }
            }

            foreach (var item in space.Floor.Object2Ds)
            {
                var bounds = item.RenderedItem.BoxCollider.bounds;
                // Any result other than Inside sends the object to storage, together with every
                // descendant that is an ItemController. Floor objects that are not ItemControllers
                // are skipped.
                if (space.Floor.RenderedObject.LocalGrid.CheckAgainstBounds(bounds) != Common.Rectangle.BoundsCheck.Inside)
                {
                    var itemController = item as ItemController;
                    if (itemController != null)
                    {
                        worldItems.Add(itemController);

                        var children = new List<Object2DController>();
                        itemController.RecursivelyGetChildren(children);
                        foreach (var child in children)
                        {
                            var itemChild = child as ItemController;
                            if (itemChild != null)
                            {
                                worldItems.Add(itemChild);
                            }
                        }
                    }
                }
            }

            SendToStorage(worldItems);
        }

        /// <summary>
        /// Checks every item in ItemsManager, not only this room's. Any non-null collision result
        /// sends the item to storage.
        /// </summary>
        private static void StoreInvalidItems()
        {
            var invalidItems = new List<ItemController>();
            foreach (var item in Application.SystemServices.SystemManager.ItemsManager.Controllers)
            {
                var collision = item.RenderedItem.InvalidLocationCheck.CheckForCollision();
                if (collision != null)
                {
                    invalidItems.Add(item);
                }
            }
            SendToStorage(invalidItems);
        }

        private static void StoreWallItems(RoomController roomController)
        {
            foreach (var wall in roomController.SpaceController.Walls)
            {
                StoreWallItems(wall);
            }
        }

        /// <summary>
        /// Each door, window and wall item is tested against the local grid of its own parent
        /// object. It is stored if it is not fully inside that grid or if it collides.
        /// </summary>
        private static void StoreWallItems(Walls.WallController wallController)
        {
            var wallItems = new List<ItemController>();
            wallController.Doors.ForEach(wallItems.Add);
            wallController.WallItems.ForEach(wallItems.Add);
            wallController.Windows.ForEach(wallItems.Add);

            var invalidItems = new List<ItemController>();
            foreach (var item in wallItems)
            {
                var wallGrid = item.RenderedObject.Controller.Parent.RenderedObject.LocalGrid;
                var check = wallGrid.CheckAgainstBounds(item.RenderedItem.Collider.bounds);
                if (check != Common.Rectangle.BoundsCheck.Inside || item.RenderedItem.InvalidLocationCheck.CheckForCollision() != null)
                {
                    invalidItems.Add(item);
                }
            }

            SendToStorage(invalidItems);
        }

        /// <summary>
        /// An empty list does nothing, so the canvas window opens only when at least one item is
        /// stored.
        /// </summary>
        private static void SendToStorage(List<ItemController> items)
        {
            if (items.Count > 0)
            {
                var ghosts = new List<IRenderedObject2D>();
                foreach (var item in items)
                {
                    // Every ghost is created in this loop before any item is sent to storage, so
                    // the ghosts are made from the items as they were.
                    ghosts.Add(Application.SystemServices.SystemManager.StorageManager.CreateGhost(item));
                }

                foreach (var t in items)
                {
                    Utility.SendToStorage(t);
                }
                
                var itemStoredCanvas = Application.SystemServices.SceneResources.UIManager.ItemStoredCanvas as ItemStoredCanvasScript;
                itemStoredCanvas.SetItems(items);
                itemStoredCanvas.SetGhosts(ghosts);
                itemStoredCanvas.GetWindow().Open();

                // Doors are the only stored items that queue a nav update, for their own game
                // object.
                for (var i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    if (item.ToolData.Door)
                    {
                        Application.SystemServices.NavManager.QueueUpdate(item.RenderedObject.UnityGameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Deselects every room, selects this one, and mirrors the choice on the blueprint. Invalid
        /// shading is applied after Select, so it is the last shading set.
        /// </summary>
        public void SelectRoom(RoomController selectedRoom, bool validLocation = true)
        {
            Controllers.ForEach(c => c.Deselect());
            selectedRoom.Select(validLocation);
            Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController.SelectRoom(selectedRoom);
            if (!validLocation)
            {
                selectedRoom.RenderedRoom.ShadeInvalid();
            }
        }

        /// <summary>
        /// Clears the static SelectedRoom as well as each room's selection, then clears the
        /// blueprint's selection.
        /// </summary>
        public void DeselectRoom()
        {
            Controllers.ForEach(c => c.Deselect());
            RoomController.SelectedRoom = null;
            Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController.DeselectRoom();
        }
    }
}
