/*
 * Switches the world between normal play and build mode and handles the room edits made there.
 * Entering creates a blueprint for the world controller, sets wall states, hides items and spaces,
 * narrows the world camera's raycaster mask and turns on the world's build-mode edges. Exiting
 * discards any selected room's pending edit, destroys the blueprint and reverses those steps. It
 * then calls Init again, which builds new Room and Partition managers and re-reads the camera
 * defaults. The camera's event mask and background colour are shared state: ToggleItemsAndSpaces
 * sets them outright, and UpdateRaycasterEventMask then flips only the wall bit.
 */
using System.Linq;
using Sugar.Balancing;
using Sugar.Commands;
using Sugar.Common;
using Sugar.Common.Serialization;
using Sugar.WorldObjects.BuildMode.Blueprints;
using Sugar.WorldObjects.BuildMode.Partitions;
using Sugar.WorldObjects.BuildMode.Rooms;
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Items.Specialty.Tree;
using Sugar.WorldObjects.Spaces;
using Sugar.WorldObjects.Walls;
using UnityEngine;

namespace Sugar.WorldObjects.BuildMode
{
    public class BuildModeManager
    {
        /// <summary>
        /// Fetched once, when the manager is constructed and before Init runs, and reused for every
        /// mode switch.
        /// </summary>
        private ICamera worldCamera = Application.SystemServices.SceneResources.WorldCamera;
        private LayerMask defaultEventMask;
        private Color defaultSkyboxColor;
        private readonly Color buildmodeSkyboxColor = new Color32(67, 78, 118, 255);

        public BlueprintManager BlueprintManager { get; set; }
        public RoomManager RoomManager { get; set; }
        public PartitionManager PartitionManager { get; set; }

        private void Start()
        {
            
        }

        public BuildModeManager()
        {
            Init();
        }

        private void Init()
        {
            BlueprintManager = new BlueprintManager();
            RoomManager = new RoomManager(new RenderedRoomFactory());
            PartitionManager = new PartitionManager(new RenderedPartitionFactory());

            // Captured on every Init. Because ExitBuildMode calls Init after restoring, the saved
            // defaults are the mask and colour as they stand just after leaving build mode.
            defaultEventMask = worldCamera.Raycaster.eventMask;
            defaultSkyboxColor = worldCamera.Camera.backgroundColor;
        }
        public void EnterBuildMode()
        {
            var blueprintController = BlueprintManager.Create(Application.SystemServices.SystemManager.WorldsManager.WorldController);
            blueprintController.CreateChildren();
            Application.SystemServices.SystemManager.WallsManager.SetWallStates(true);
            // Order matters: this call replaces the mask with the build-mode layers, and the next
            // call clears the wall bit from that result.
            ToggleItemsAndSpaces(false);
            UpdateRaycasterEventMask(true);
            UpdateWorldEdges(true);
        }
        public void ExitBuildMode()
        {
            // A pending room edit is rolled back before the blueprint that holds it is destroyed.
            if (BlueprintManager.BlueprintController.SelectedRoom != null)
                DiscardChanges();

            BlueprintManager.Destroy();
                // Restores the saved default mask first; UpdateRaycasterEventMask then sets the
                // wall bit on top of it.
                ToggleItemsAndSpaces(true);
                UpdateRaycasterEventMask(false);
                UpdateWorldEdges(false);

            // Replaces BlueprintManager, RoomManager and PartitionManager with new instances, so
            // this manager no longer holds the room and partition controllers from the session
            // just ended.
            Init();
            Application.SystemServices.GlobalData.SetWalls();
        }
        public void Close()
        {
            BlueprintManager.Destroy();
        }

        private void UpdateRaycasterEventMask(bool buildMode)
        {
            var raycaster = worldCamera.Raycaster;
            // A single-bit mask for the "Wall" layer; if Wall were layer 9 this would be 512.
            // Clearing the bit stops the raycaster from hitting walls, and setting it lets hits
            // through again.
            int wallLayer = 1 << LayerMask.NameToLayer("Wall");
            if (buildMode)
            {
                raycaster.eventMask &= ~wallLayer;
            }
            else
            {
                raycaster.eventMask |= wallLayer;
            }
        }


        private void UpdateWorldEdges(bool buildMode)
        {
            var renderedWorld = Application.SystemServices.SystemManager.WorldsManager.WorldController.RenderedWorld;
            if (buildMode)
            {
                renderedWorld.EnterBuildMode();
            }
            else
            {
                renderedWorld.ExitBuildMode();
            }
        }

        public void ToggleItemsAndSpaces(bool on)
        {
            var systemManager = Application.SystemServices.SystemManager;
            var world = systemManager.WorldsManager.WorldController;

            world.ToggleItems(on);
            world.ToggleSpaces(on);
            world.RenderedWorld.Renderer.enabled = on;
            world.RenderedWorld.SetTerrainDetailVisibility(on);

            // Terrain
            foreach (var coffer in systemManager.CofferManager.Controllers)
            {
                coffer.RenderedItem.UpdateShaderState();
                coffer.RenderedItem.UnityGameObject.SetVisible(on);
            }
            // For these groups only the shader state is refreshed; coffers are the one group that
            // is also shown or hidden here.
            systemManager.TerrainManager.Controllers.ForEach(x => x.RenderedItem.UpdateShaderState());
            systemManager.TreeManager.Controllers.ForEach(x => x.RenderedItem.UpdateShaderState());
            systemManager.SpecialtyItemManager.Controllers.ForEach(x => x.RenderedItem.UpdateShaderState());
            systemManager.CampManager.Controllers.ForEach(x => x.RenderedCamp.UpdateShaderState());

            // Among ordinary items, only those in the "Accept" state get a shader refresh.
            var itemsInSale = systemManager.ItemsManager.Controllers.Where(x => x.State.Current == "Accept");
            foreach (var item in itemsInSale)
            {
                item.RenderedItem.UpdateShaderState();
            }

            if (on)
            {
                // Restore the event mask and sky color
                worldCamera.Raycaster.eventMask = defaultEventMask;
                worldCamera.Camera.backgroundColor = defaultSkyboxColor;
            }
            else
            {
                // Limit the event mask and use the build mode sky color
                LayerMask mask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("World")) | (1 << LayerMask.NameToLayer("BlockingScreen"));
                worldCamera.Raycaster.eventMask = mask;
                worldCamera.Camera.backgroundColor = buildmodeSkyboxColor;
            }
        }

        public void CreateNewSpace(RoomType roomType)
        {
            var systemManager = Application.SystemServices.SystemManager;
            var spaceController = systemManager.SpacesManager.Create(roomType.Name);
            // Positions a footprint of the space's width by height; the result's Success flag is
            // passed to SelectRoom below.
            var placementResult = RoomPlacement.PositionRoom(new Vector2(spaceController.Shape.Width, spaceController.Shape.Height));
            spaceController.RenderedSpace.WorldPosition = placementResult.WorldLocation;
            // set up space state
            spaceController.State.Set("Preview");
            // The new space's walls follow the global wall state: they are raised for "Up" and
            // collapsed for any other value.
            if (Application.SystemServices.GlobalData.WallState.Current == "Up")
            {
                spaceController.RaiseWalls();
            }
            else // current state == down
            {
                spaceController.CollapseWalls();
            }

            var roomController = systemManager.BuildModeManager.RoomManager.Create(spaceController);
            roomController.Parent = systemManager.BuildModeManager.BlueprintManager.BlueprintController;

            // update the base cost for the room - this is the cost to add our room, not including + or - amounts due to partitions
            var priceMultiplier = 1 +
                Constants.RoomBaseCostModifier * Mathf.Pow(systemManager.SpacesManager.Controllers.Count - 1, 1.5f);
            roomController.BaseCost = Mathf.RoundToInt(roomType.Cost * priceMultiplier) / 10 * 10; // round down to a multiple of 10.
            roomController.Cost = roomController.BaseCost;
            // The space's own object is hidden; the room controller created above is what gets
            // selected.
            spaceController.RenderedObject.UnityGameObject.SetVisible(false);

            systemManager.BuildModeManager.RoomManager.SelectRoom(roomController, placementResult.Success);
        }

        public void DiscardChanges()
        {
            var selectedRoom = BlueprintManager.BlueprintController.SelectedRoom;
            if (selectedRoom != null)
            {
                // A space still in "Preview", as CreateNewSpace leaves it, is removed entirely
                // along with its room; any other room is handed to RoomManager.DiscardChanges to
                // revert the edit.
                if (selectedRoom.SpaceController.State.Current == "Preview")
                {
                    // delete the room
                    RoomManager.Destroy(selectedRoom);
                    Application.SystemServices.SystemManager.SpacesManager.Destroy(selectedRoom.SpaceController);
                }
                else
                {
                    RoomManager.DiscardChanges(selectedRoom);
                }
                RoomManager.DeselectRoom();
            }
            
            // This reset happens even when no room was selected.
            BlueprintManager.BlueprintController.State.Set("NotSet");
        }
        public void DeleteSelectedRoom()
        {
            var selectedRoom = BlueprintManager.BlueprintController.SelectedRoom;
            if (selectedRoom != null)
            {
                RoomManager.Destroy(selectedRoom);
                Application.SystemServices.SystemManager.SpacesManager.Destroy(selectedRoom.SpaceController);
                RoomManager.DeselectRoom();
            }
            
            BlueprintManager.BlueprintController.State.Set("NotSet");
        }
        public void TogglePreviewMode()
        {
            var state = BlueprintManager.BlueprintController.State.Current;
            if (state == "Preview")
            {
                // Passes true only when the blueprint is currently in "Preview".
                BlueprintManager.TogglePreviewMode(true);
            }
            else
            {
                BlueprintManager.TogglePreviewMode(false);
            }
        }

        public void UpdateCollinearity()
        {
            // every time we add or remove a structure, 
            // need to update the wall length to go around the collinear structures
            EnterBuildMode();
            
            foreach (var room in RoomManager.Controllers)
            {
                room.UpdateCollinearity();
            }

            ExitBuildMode();
            // Posted only after build mode has been left again.
            Messages.Post(MessageType.BuildMode, BuildModeMessage.CollinearityUpdated);
        }
    }
}
