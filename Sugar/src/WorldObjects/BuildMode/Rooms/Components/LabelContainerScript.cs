/*
 * Holds a room's labels at the center of its footprint and turns them so they stay lined up with
 * the world camera as the room rotates.
 */
using Sugar.Common;
using UnityEngine;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.BuildMode.Rooms.Components
{
    public class LabelContainerScript : RoomComponentScript
    {
        private float totalRotation = 0;
        
        public override void RoomResized(int widthTiles, int depthTiles)
        {
            float widthMeters = Constants.ToMeters(widthTiles);
            float depthMeters = Constants.ToMeters(depthTiles);

            transform.localPosition = new Vector3(widthMeters/2, 0, depthMeters/2);
        }

        public override void RoomRotated(float degrees)
        {
            // Keeps the room's accumulated rotation so the label can undo it.
            totalRotation += degrees;

            const float begin = 90;
            // Camera orientation steps are quarter turns. With orientation 2 and no room rotation,
            // theta is 90; each room rotation is subtracted, and the 90 degree x tilt lays the
            // label flat.
            float to = Application.SystemServices.SceneResources.WorldCamera.Orientation * 90 - begin;
            float theta = to - totalRotation;
            transform.localRotation = Quaternion.Euler(90, theta, 0);
        }
    }
}
