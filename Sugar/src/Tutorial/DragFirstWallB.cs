/*
 * Runs a tutorial step in which the player drags the kitchen's SouthPartition wall outward. Setup
 * saves the wall's layer, moves the wall's children, door and arrows onto the tutorial overlay
 * camera layer, caps how far walls may move, starts a finger-drag hint and a room guide, and pans
 * the camera over the enlarged room. The step ends only when the door's Draggable raises
 * OnForceStopDrag with maximumExceeded true. The handler then puts those objects back on the saved
 * layer and calls CompleteAndNotify. Cleanup uses partitionLayer, fingerDragScript and
 * roomGuideScript, so it depends on a Setup that got past its guard.
 */
using System;
using UnityEngine;
using Sugar.Common;
using Sugar.WorldObjects;
using Sugar.WorldObjects.BuildMode.Rooms;
using Sugar.WorldObjects.BuildMode.Partitions;
using Sugar.UI.Tutorial;
using DG.Tweening;

namespace Sugar.Tutorial {
    public class DragFirstWallB : RoomModificationStep {
        private string partitionLayer;
        private TutorialFingerDragScript fingerDragScript;
        private TutorialRoomGuideScript roomGuideScript;

        /// <summary>
        /// Drag distance in tiles. It sets the wall limit, stretches the camera target and sizes
        /// the guide's depth, so changing it changes all three together.
        /// </summary>
        private int tilesMoved = 28;
        /// <summary>
        /// Passed to the finger animation as its length argument.
        /// </summary>
        private int dragAnimationLength = 16;

        public override void Setup() {
            // Does its work once, and only while the kitchen is selected. Otherwise IsReady stays
            // false and a later Setup call tries again.
            if (!IsReady && GetKitchen().Selected) {
                DisableRayCaster();
                DisableRoomAcceptButton();

                RoomController kitchen = GetKitchen();

                // The original layer name is kept so the handler and Cleanup can put the wall back
                // on it.
                partitionLayer = LayerMask.LayerToName(kitchen.SouthPartition.RenderedObject.UnityGameObject.layer);
                String overlayLayer = Application.SystemServices.SystemManager.TutorialManager.WorldCameraLayerName;
                int layer = LayerMask.NameToLayer(overlayLayer);
                // Iterating a Transform visits only its direct children, not deeper descendants.
                foreach (Transform childTransform in kitchen.SouthPartition.RenderedObject.UnityGameObject.transform) {
                    childTransform.gameObject.layer = layer;
                }
                MoveWallArrowsToLayer(kitchen.SouthPartition, layer);

                // Example: an EastPartition of 10 tiles gives a limit of 10 + 28 = 38 tiles.
                kitchen.MaximumWallDistanceTiles = Constants.ToTiles(kitchen.EastPartition.Length) + tilesMoved;

                SetupFingerDrag(kitchen.SouthPartition, new Vector3(0, 0, -1), true);
                SetupRoomGuide(kitchen.SouthPartition, new Vector3(0, 180, 0));

                // GetComponentInChildren also searches the root, and the door may sit below the
                // direct children, so its layer is set on its own.
                Draggable door = kitchen.SouthPartition.RenderedObject.UnityGameObject.GetComponentInChildren<Draggable>();
                door.gameObject.layer = layer;
                door.OnForceStopDrag += HandleOnForceStopDragging;

                ICamera camera = Application.SystemServices.SceneResources.WorldCamera;
                Vector3 roomPosition = kitchen.RenderedRoom.WorldPosition;
                // Moving z back by the drag distance and adding half the size stretched by it aims
                // the camera at the middle of the room as it will be after the drag. For a 10 by
                // 12 tile room, the offset is half of (10, 0, 40) tiles, converted to meters.
                roomPosition.z -= Constants.ToMeters(tilesMoved);
                Vector2 roomSize = kitchen.RenderedRoom.GetSize();
                Vector3 centerOffset = Constants.ToMeters(new Vector3(roomSize.x, 0, roomSize.y + tilesMoved)) / 2f;
                Vector3 newCameraPosition = roomPosition + centerOffset;
                const float tweenTime = 1.4f;
                camera.PanTo(newCameraPosition, tweenTime, Ease.InOutCubic);

                IsReady = true;
            }
        }

        private void HandleOnForceStopDragging(bool maximumExceeded) {
            // A stop without maximumExceeded leaves the step running and the handler still
            // subscribed.
            if (maximumExceeded) {
                RoomController kitchen = GetKitchen();
                Draggable door = kitchen.SouthPartition.RenderedObject.UnityGameObject.GetComponentInChildren<Draggable>();
                // Unsubscribing first keeps a later force stop from completing the step a second
                // time.
                door.OnForceStopDrag -= HandleOnForceStopDragging;

                int layer = LayerMask.NameToLayer(partitionLayer);
                foreach (Transform childTransform in kitchen.SouthPartition.RenderedObject.UnityGameObject.transform) {
                    childTransform.gameObject.layer = layer;
                }
                door.gameObject.layer = layer;
                MoveWallArrowsToLayer(kitchen.SouthPartition, layer);

                CompleteAndNotify();
            }
        }

        public override string Cleanup() {
            RoomController kitchen = GetKitchen();
            fingerDragScript.Destroy();
            roomGuideScript.Destroy();
            // Resets the wall limit that Setup raised.
            kitchen.MaximumWallDistanceTiles = 0;

            int layer = LayerMask.NameToLayer(partitionLayer);
            // Only the root object is set here. Its children and the door go back to this layer in
            // the handler.
            kitchen.SouthPartition.RenderedObject.UnityGameObject.layer = layer;
            MoveWallArrowsToLayer(kitchen.SouthPartition, layer);
            return base.Cleanup();
        }

        protected void SetupFingerDrag(PartitionController partitionController, Vector3 direction, bool flipped) {
            fingerDragScript = TutorialFingerDragScript.Create();
            fingerDragScript.StartAnimation(partitionController, direction, dragAnimationLength, flipped);
        }

        protected void SetupRoomGuide(PartitionController partitionController, Vector3 rotation) {
            float wallLength = partitionController.Length;
            Transform transform = partitionController.RenderedPartition.UnityGameObject.transform;
            // Local offset of half the wall length less the wall depth along negative x, and half
            // the depth along negative z. TransformPoint then maps it from the wall's local space
            // into world space.
            Vector3 displacement = new Vector3((wallLength - Constants.WallDepth) / -2f, 0, Constants.WallDepth / -2f);
            Vector3 position = transform.TransformPoint(displacement);
            // Guide size in tiles. A 10-tile wall gives 10 - 2 = 8 by 28 - 2 = 26.
            roomGuideScript = TutorialRoomGuideScript.Create(position, Constants.ToTiles(wallLength) - 2, tilesMoved - 2, rotation);
        }

        protected void MoveWallArrowsToLayer(PartitionController partitionController, int layer) {
            RenderedPartitionScript renderedPartition = partitionController.RenderedPartition;
            // With no rendered partition there are no arrows to move, so this does nothing.
            if (renderedPartition != null) {
                renderedPartition.UpArrow.gameObject.layer = layer;
                renderedPartition.DownArrow.gameObject.layer = layer;
            }
        }

        protected RoomController GetKitchen() {
            // Finds the room controller whose RoomName is Kitchen. Every method here repeats this
            // lookup rather than caching the controller.
            return Application.SystemServices.SystemManager.BuildModeManager.RoomManager.Controllers.Find(x => x.RoomName == "Kitchen");
        }
    }
}
