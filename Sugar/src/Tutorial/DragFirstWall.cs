/*
 * A tutorial step that teaches dragging the first room's south wall outward. Setup saves the
 * wall's layer name, moves the wall's children, its arrows and its draggable onto the tutorial
 * world-camera layer, and caps the wall distance at the east wall's length plus tilesMoved. It
 * then starts the finger animation and the room guide, subscribes to forced drag stops and zooms
 * out. A stop with the maximum exceeded restores the layers and completes the step. Cleanup
 * destroys both helpers, sets the cap to 0 and restores the wall layer.
 */
namespace Sugar.Tutorial
{
    using System.Linq;
    using UnityEngine;
    using Application = Sugar.Application;
    using DG.Tweening;
    using Sugar.UI.Tutorial;
    using Sugar.WorldObjects;
    using Sugar.WorldObjects.BuildMode.Partitions;
    using Sugar.WorldObjects.BuildMode.Rooms;

    public class DragFirstWall : RoomModificationStep
    {

        /// <summary>
        /// Used both for the drag cap and, minus 2, for the length of the guide arrows.
        /// </summary>
        private int tilesMoved = 20; // num tiles to move the wall when dragging.

        /// <summary>
        /// Written in Setup and read by the stop handler and by Cleanup, so both depend on Setup
        /// having run.
        /// </summary>
        private string partitionLayer;

        private int dragAnimationLength = 16; //const

        /// <summary>
        /// Created in SetupFingerDrag; Cleanup calls Destroy on it without a null check.
        /// </summary>
        private TutorialFingerDragScript fingerDragScript = null; // tutorial grey hand drag

        private TutorialRoomGuideScript roomGuideScript = null; // the tutorial black and white arrows

        public override void Setup()
        {

            if (!IsReady)
            {
                this.DisableRayCaster();
                this.DisableRoomAcceptButton();

                // set up the direction for wipon room dragging
                RoomController roomController = Application.SystemServices.SystemManager.BuildModeManager.RoomManager.Controllers.FirstOrDefault();

                // store the partition layer
                partitionLayer = LayerMask.LayerToName(roomController.SouthPartition.RenderedObject.UnityGameObject.layer);

                // bring the wall up above the drag UI
                string layerName = Application.SystemServices.SystemManager.TutorialManager.WorldCameraLayerName; // I decided not to use LayerUI since the text might hide the wall drag handle
                int layer = LayerMask.NameToLayer(layerName);
                // Iterating a Transform visits only direct children, not the root object or deeper
                // descendants.
                foreach (Transform tform in roomController.SouthPartition.RenderedObject.UnityGameObject.transform)
                    tform.gameObject.layer = layer;
                MoveWallArrowsToLayer(roomController.SouthPartition, layer);

                // add the drag restrictions
                roomController.MaximumWallDistanceTiles = Common.Constants.ToTiles(roomController.EastPartition.Length) + tilesMoved;

                SetupFingerDrag(roomController.SouthPartition, new Vector3(0, 0, -1), true);
                SetupRoomGuide(roomController.SouthPartition, new Vector3(0, 180, 0));

                // GetComponentInChildren searches this object and its descendants and returns the
                // first match.
                Draggable draggable = roomController.SouthPartition.RenderedObject.UnityGameObject.GetComponentInChildren<Draggable>();
                draggable.gameObject.layer = layer; // looks weird if it's not on the same layer
                // The subscription is removed in the handler only when the maximum is exceeded;
                // otherwise Cleanup leaves it in place.
                draggable.OnForceStopDrag += this.HandleOnForceStopDragging;  // when the wall reaches its limit
                ICamera worldCamera = Application.SystemServices.SceneResources.WorldCamera;
                worldCamera.ZoomOut(this.StepInfo.CameraPanTo.Y, 0.8f, Ease.InOutQuad);
                this.IsReady = true;
            }
        }

        private void HandleOnForceStopDragging(bool maximumExceeded)
        {
            // A stop without the maximum exceeded is ignored, and the step keeps waiting.
            if (maximumExceeded)
            {
                RoomController roomController = Application.SystemServices.SystemManager.BuildModeManager.RoomManager.Controllers.First();
                Draggable draggable = roomController.SouthPartition.RenderedObject.UnityGameObject.GetComponentInChildren<Draggable>();
                draggable.OnForceStopDrag -= HandleOnForceStopDragging;

                // restore the layer
                int layer = LayerMask.NameToLayer(partitionLayer);
                foreach (Transform tform in roomController.SouthPartition.RenderedObject.UnityGameObject.transform)
                    tform.gameObject.layer = layer;
                draggable.gameObject.layer = layer;
                MoveWallArrowsToLayer(roomController.SouthPartition, layer);

                // Runs after the layers are restored, so the wall is back on its own layer when
                // the next step starts.
                this.CompleteAndNotify();
            }
        }

        public override string Cleanup()
        {
            RoomController roomController = Application.SystemServices.SystemManager.BuildModeManager.RoomManager.Controllers.First();

            // destroy on exit
            this.fingerDragScript.Destroy();
            this.roomGuideScript.Destroy();

            // Undoes the cap that Setup set for this wall.
            roomController.MaximumWallDistanceTiles = 0;

            // restore the wall layer
            int layer = LayerMask.NameToLayer(partitionLayer);
            roomController.SouthPartition.RenderedObject.UnityGameObject.layer = layer; // there is only 1 collider, so setting this will clear it for all children (naturally)
            MoveWallArrowsToLayer(roomController.SouthPartition, layer);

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
            // Moves back along local x by half of the length minus the wall depth, and along -z by
            // half the depth. For example, a length of 4 with a depth of 0.2 gives (-1.9,0,-0.1),
            // which TransformPoint then turns into world space.
            Vector3 offset = new Vector3((originalTileLength - Common.Constants.WallDepth) / -2.0f, 0, Common.Constants.WallDepth / -2.0f);
            Vector3 position = partitionTransform.TransformPoint(offset);

            // Both lengths are shortened by 2 tiles. For example, a 10-tile wall gives 8, and
            // tilesMoved of 20 gives 18.
            this.roomGuideScript = TutorialRoomGuideScript.Create(position, Common.Constants.ToTiles(originalTileLength) - 2, this.tilesMoved - 2, rotation);
        }

        protected void MoveWallArrowsToLayer(PartitionController partitionController, int layer)
        {
            RenderedPartitionScript partitionScript = partitionController.RenderedPartition;
            // Setup and Cleanup call this while the rendered partition may be absent; when it is,
            // only the arrows are skipped.
            if (partitionScript != null)
            {
                partitionScript.UpArrow.gameObject.layer = layer;
                partitionScript.DownArrow.gameObject.layer = layer;
            }
        }
    }
}
