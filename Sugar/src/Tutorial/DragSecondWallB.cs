/*
 * Runs a tutorial step in which the kitchen's EastPartition wall is dragged 12 tiles outward, in
 * the same way as the south-wall step. Setup saves the wall's layer and moves its children, door
 * and arrows onto the tutorial overlay layer. It also limits wall distance, shows a finger-drag
 * hint along positive x and a room guide, and pans the camera for 0.6 seconds. The door's
 * OnForceStopDrag handler restores the layers and completes the step once the maximum is exceeded.
 * Cleanup also turns back on the room accept button that Setup turned off.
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
    public class DragSecondWallB : RoomModificationStep {
        private string partitionLayer;
        private TutorialFingerDragScript fingerDragScript;
        private TutorialRoomGuideScript roomGuideScript;

        /// <summary>
        /// Drag distance in tiles. It feeds the wall limit, the camera target's x extent and the
        /// guide's depth.
        /// </summary>
        private int tilesMoved = 12;
        private int dragAnimationLength = 10;

        public override void Setup() {
            // Only IsReady guards a repeat here. There is no check that the kitchen is selected.
            if (!IsReady) {
                DisableRayCaster();
                DisableRoomAcceptButton();

                RoomController kitchen = GetKitchen();

                // Saved by name so the handler and Cleanup can restore the wall's original layer.
                partitionLayer = LayerMask.LayerToName(kitchen.EastPartition.RenderedObject.UnityGameObject.layer);
                String overlayLayer = Application.SystemServices.SystemManager.TutorialManager.WorldCameraLayerName;
                int layer = LayerMask.NameToLayer(overlayLayer);
                foreach (Transform childTransform in kitchen.EastPartition.RenderedObject.UnityGameObject.transform) {
                    childTransform.gameObject.layer = layer;
                }
                MoveWallArrowsToLayer(kitchen.EastPartition, layer);

                // Example: a 14-tile SouthPartition gives a limit of 14 + 12 = 26 tiles.
                kitchen.MaximumWallDistanceTiles = Constants.ToTiles(kitchen.SouthPartition.Length) + tilesMoved;

                SetupFingerDrag(kitchen.EastPartition, Vector3.right, false);
                SetupRoomGuide(kitchen.EastPartition, new Vector3(0, 90, 0));

                // The door is found by searching the wall and its descendants, and is moved to the
                // overlay layer separately from the direct children.
                Draggable door = kitchen.EastPartition.RenderedObject.UnityGameObject.GetComponentInChildren<Draggable>();
                door.gameObject.layer = layer;
                door.OnForceStopDrag += HandleOnForceStopDragging;

                ICamera camera = Application.SystemServices.SceneResources.WorldCamera;
                Vector3 roomPosition = kitchen.RenderedRoom.WorldPosition;
                Vector2 roomSize = kitchen.RenderedRoom.GetSize();
                // The target is the room's position plus half its size widened by 12 tiles in x. A
                // 10 by 12 tile room gives half of (22, 0, 12) tiles. Unlike the south-wall step
                // there is no z shift, matching the hint's positive-x direction.
                Vector3 centerOffset = Constants.ToMeters(new Vector3(roomSize.x + tilesMoved, 0, roomSize.y)) / 2f;
                Vector3 newCameraPosition = roomPosition + centerOffset;
                const float tweenTime = 0.6f;
                camera.PanTo(newCameraPosition, tweenTime, Ease.InOutCubic);


                IsReady = true;
            }
        }

        private void HandleOnForceStopDragging(bool maximumExceeded) {
            // A stop that did not exceed the maximum is ignored and the step keeps waiting.
            if (maximumExceeded) {
                RoomController kitchen = GetKitchen();
                Draggable door = kitchen.EastPartition.RenderedObject.UnityGameObject.GetComponentInChildren<Draggable>();
                // Detached before completing so the step cannot complete twice.
                door.OnForceStopDrag -= HandleOnForceStopDragging;

                int layer = LayerMask.NameToLayer(partitionLayer);
                foreach (Transform childTransform in kitchen.EastPartition.RenderedObject.UnityGameObject.transform) {
                    childTransform.gameObject.layer = layer;
                }
                door.gameObject.layer = layer;
                MoveWallArrowsToLayer(kitchen.EastPartition, layer);

                CompleteAndNotify();
            }
        }

        public override string Cleanup() {
            // Undoes the DisableRoomAcceptButton call made in Setup.
            EnableRoomAcceptButton();
            RoomController kitchen = GetKitchen();
            fingerDragScript.Destroy();
            roomGuideScript.Destroy();
            kitchen.MaximumWallDistanceTiles = 0;

            int layer = LayerMask.NameToLayer(partitionLayer);
            // Restores the root's layer. The children and door were restored in the handler.
            kitchen.EastPartition.RenderedObject.UnityGameObject.layer = layer;
            MoveWallArrowsToLayer(kitchen.EastPartition, layer);
            return base.Cleanup();
        }

        protected void SetupFingerDrag(PartitionController partitionController, Vector3 direction, bool flipped) {
            fingerDragScript = TutorialFingerDragScript.Create();
            fingerDragScript.StartAnimation(partitionController, direction, dragAnimationLength, flipped);
        }

        protected void SetupRoomGuide(PartitionController partitionController, Vector3 rotation) {
            float wallLength = partitionController.Length;
            Transform transform = partitionController.RenderedPartition.UnityGameObject.transform;
            // Half the wall length minus its depth along negative x, and half the depth along
            // negative z, in the wall's local space.
            Vector3 displacement = new Vector3((wallLength - Constants.WallDepth) / -2f, 0, Constants.WallDepth / -2f);
            Vector3 position = transform.TransformPoint(displacement);
            // A 14-tile wall gives a guide of 12 by 10 tiles.
            roomGuideScript = TutorialRoomGuideScript.Create(position, Constants.ToTiles(wallLength) - 2, tilesMoved - 2, rotation);
        }

        protected void MoveWallArrowsToLayer(PartitionController partitionController, int layer) {
            RenderedPartitionScript renderedPartition = partitionController.RenderedPartition;
            if (renderedPartition != null) {
                renderedPartition.UpArrow.gameObject.layer = layer;
                renderedPartition.DownArrow.gameObject.layer = layer;
            }
        }

        protected RoomController GetKitchen() {
            return Application.SystemServices.SystemManager.BuildModeManager.RoomManager.Controllers.Find(x => x.RoomName == "Kitchen");
        }
    }
}
