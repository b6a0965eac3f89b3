/*
 * A tutorial step that teaches dragging the first room's east wall outward, mirroring the
 * south-wall step with a larger limit and a camera pan. Setup saves the east wall's layer name,
 * raises its children, arrows and draggable to the tutorial world-camera layer, and caps the wall
 * distance at the south wall's length plus tilesMoved. It then starts the finger animation and
 * guide, subscribes to forced stops, and pans and zooms toward the room as it will look once
 * widened. A stop with the maximum exceeded restores the layers and completes the step. Cleanup
 * also re-enables the room accept button that Setup disabled.
 */
namespace Sugar.Tutorial
{
    using System.Linq;
    using UnityEngine;
    using Application = Sugar.Application;
    using Sugar.UI;
    using Sugar.UI.Tutorial;
    using Sugar.WorldObjects;
    using Sugar.WorldObjects.BuildMode.Partitions;
    using Sugar.WorldObjects.BuildMode.Rooms;
    using Sugar.Common;
    using DG.Tweening;

    public class DragSecondWall : RoomModificationStep
    {
        /// <summary>
        /// Drives the drag cap, the guide length (minus 2) and the widening assumed by the camera
        /// target.
        /// </summary>
        private int tilesMoved = 50; // num tiles to move the wall when dragging.

        /// <summary>
        /// Saved as a name in Setup and turned back into an index by the stop handler and by
        /// Cleanup.
        /// </summary>
        private string partitionLayer;

        private int dragAnimationLength = 16; // const

        private TutorialFingerDragScript fingerDragScript = null; // tutorial grey hand drag

        private TutorialRoomGuideScript roomGuideScript = null; // the tutorial black and white arrows

        /// <summary>
        /// Shifts the given center by 0.6 along +x and -0.6 along z. For example, (5,0,5) becomes
        /// (5.6,0,4.4).
        /// </summary>
        public static Vector3 GetCameraPanToPosition(Vector3 greatHallWorldCenter)
        {
            const float offSet = 0.6f;
            Vector3 offset = new Vector3(offSet, 0, -offSet);
            Vector3 pTo = greatHallWorldCenter + offset;
            return pTo;
        }

        public override void Setup()
        {
            if(!this.IsReady)
            {
                this.DisableRayCaster();
                this.DisableRoomAcceptButton();

                // set up the direction for wipon room dragging
                RoomController roomController = Application.SystemServices.SystemManager.BuildModeManager.RoomManager.Controllers.First();

                // store the partition layer
                partitionLayer = LayerMask.LayerToName(roomController.EastPartition.RenderedObject.UnityGameObject.layer);

                // bring the wall up above the drag UI
                string layerName = Application.SystemServices.SystemManager.TutorialManager.WorldCameraLayerName; // I decided not to use LayerUI since the text might hide the wall drag handle
                int layer = LayerMask.NameToLayer(layerName);
                // Only direct children change layer here; the root object's layer is set in
                // Cleanup.
                foreach (Transform tform in roomController.EastPartition.RenderedObject.UnityGameObject.transform)
                    tform.gameObject.layer = layer;
                MoveWallArrowsToLayer(roomController.EastPartition, layer);

                // add the drag restrictions
                roomController.MaximumWallDistanceTiles = Common.Constants.ToTiles(roomController.SouthPartition.Length) + tilesMoved;

                this.SetupFingerDrag(roomController.EastPartition, new Vector3(1,0,0), false);
                this.SetupRoomGuide(roomController.EastPartition, new Vector3(0,90,0));

                Draggable draggable = roomController.EastPartition.RenderedObject.UnityGameObject.GetComponentInChildren<Draggable>();
                draggable.gameObject.layer = layer; // looks weird if it's not on the same layer
                // Removed inside the handler only on an exceeded stop.
                draggable.OnForceStopDrag += this.HandleOnForceStopDragging;  // when the wall reaches its limit
                ICamera worldCamera = Application.SystemServices.SceneResources.WorldCamera;

                Vector3 gh = roomController.RenderedRoom.WorldPosition;
                Vector2 tilesize = roomController.RenderedRoom.GetSize();
                // Takes half of the room's size after adding tilesMoved to x, converted to meters.
                // For example, a size of (10,8) tiles becomes half of (60,0,8) tiles in meters, so
                // the target is the center of the widened room.
                Vector3 tilesizeMeters = Common.Constants.ToMeters(new Vector3(tilesize.x + tilesMoved, 0, tilesize.y)) / 2.0f;
                Vector3 pTo = GetCameraPanToPosition(gh + tilesizeMeters);
                // The pan and the zoom are started together and run at the same time.
                worldCamera.PanTo(pTo, 2.5f, Ease.InOutCubic);
                worldCamera.ZoomOut(this.StepInfo.CameraPanTo.Y, 0.5f, Ease.InOutQuad);
            
                this.IsReady = true;
            }
        }

        private void HandleOnForceStopDragging(bool maximumExceeded)
        {
            // A stop that does not exceed the maximum leaves the step waiting.
            if (maximumExceeded)
            {
                RoomController roomController = Application.SystemServices.SystemManager.BuildModeManager.RoomManager.Controllers.First();
                Draggable draggable = roomController.EastPartition.RenderedObject.UnityGameObject.GetComponentInChildren<Draggable>();
                draggable.OnForceStopDrag -= HandleOnForceStopDragging;

                // restore the layer
                int layer = LayerMask.NameToLayer(partitionLayer);
                foreach (Transform tform in roomController.EastPartition.RenderedObject.UnityGameObject.transform)
                    tform.gameObject.layer = layer;
                draggable.gameObject.layer = layer;
                MoveWallArrowsToLayer(roomController.EastPartition, layer);

                // Runs after the layers are restored, so the wall is back on its own layer when
                // the next step starts.
                this.CompleteAndNotify();
            }
        }

        public override string Cleanup()
        {
            // enable the accept button
            this.EnableRoomAcceptButton();

            RoomController roomController = Application.SystemServices.SystemManager.BuildModeManager.RoomManager.Controllers.First();

            // destroy on exit
            this.fingerDragScript.Destroy();
            this.roomGuideScript.Destroy();

            // Undoes the cap that Setup set for this wall.
            roomController.MaximumWallDistanceTiles = 0;

            // restore the wall layer
            int layer = LayerMask.NameToLayer(partitionLayer);
            roomController.EastPartition.RenderedObject.UnityGameObject.layer = layer; // there is only 1 collider, so setting this will clear it for all children (naturally)
            MoveWallArrowsToLayer(roomController.EastPartition, layer);

            return base.Cleanup();
        }

        protected void SetupFingerDrag(PartitionController partitionController, Vector3 direction, bool flipped)
        {
            this.fingerDragScript = TutorialFingerDragScript.Create();
            this.fingerDragScript.StartAnimation(partitionController, direction, this.dragAnimationLength, flipped);
        }

        protected void SetupRoomGuide(PartitionController partitionController, Vector3 rotation)
        {
            float originalTileLength = partitionController.Length;
            Transform partitionTransform = partitionController.RenderedPartition.UnityGameObject.transform;
            // Half of the length minus the wall depth backward along local x, and half the depth
            // along -z. For example, a length of 6 with a depth of 0.2 gives (-2.9,0,-0.1) before
            // TransformPoint.
            Vector3 offset = new Vector3((originalTileLength - Common.Constants.WallDepth) / -2.0f, 0, Common.Constants.WallDepth / -2.0f);
            Vector3 position = partitionTransform.TransformPoint(offset);

            // For example, a 12-tile wall gives a guide of 10, and tilesMoved of 50 gives 48.
            this.roomGuideScript = TutorialRoomGuideScript.Create(position, Common.Constants.ToTiles(originalTileLength) - 2, this.tilesMoved - 2, rotation);
        }

        protected void MoveWallArrowsToLayer(PartitionController partitionController, int layer)
        {
            RenderedPartitionScript partitionScript = partitionController.RenderedPartition;
            // Without a rendered partition there are no arrows to move.
            if(partitionScript != null)
            {
                partitionScript.UpArrow.gameObject.layer = layer;
                partitionScript.DownArrow.gameObject.layer = layer;
            }
        }
    }
}
