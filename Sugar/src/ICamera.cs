using Sugar.Commands;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar
{
    /// <summary>
    /// Orientation is in degrees the Root was rotated, and Zoom is the distance from camera to
    /// world.
    /// </summary>
    public interface ICamera
    {

        /// <summary>
        /// Retrieve or set the position of the camera
        /// </summary>
        Vector3 Position { get; set; }

        /// <summary>
        /// Retrieve or set the orientation of the camera, indicates the number of degrees the Root gameobject was rotated to align to this position
        /// </summary>
        int Orientation { get; set; }

        /// <summary>
        /// Retrieve or set the distance from camera to game world, often referred to as camera zoom
        /// </summary>
        float Zoom { get; set; }

        /// <summary>
        /// Returns the ratio of camera zoom to max camera zoom (allowable max zoom)
        /// </summary>
        float ZoomRatio { get; }

        /// <summary>
        /// Returns a reference to the camera as a GameObject 
        /// </summary>
        GameObject UnityGameObject { get;  }

        /// <summary>
        /// Returns a reference to the camera rig (parent of camera)
        /// </summary>
        GameObject Root { get; }

        /// <summary>
        /// Returns a reference to the camera
        /// </summary>
        Camera Camera { get; }

        /// <summary>
        /// Returns a reference to a physics raycaster (needed for raycaster events))
        /// </summary>
        PhysicsRaycaster Raycaster { get; }

        /// <summary>
        /// Returns a command that fires whenever the orientation property is set
        /// </summary>
        ICommand OrientationChangedCommand { get;  }

        /// <summary>
        /// Rotates the game world around the camera pivot point
        /// </summary>
        void RotateRoot(float degrees);

        /// <summary>
        /// Move the camera anywhere along the xyz axis handy for fancy camera techniques
        /// </summary>
        void Translate(Vector3 delta, Space space);

        /// <summary>
        /// Take a 2-d screen point and convert it to the new camera world space
        /// </summary>
        Vector3 ScreenDeltaToWorldDelta(Vector2 screenDelta, Vector3 movementNormal);

        /// <summary>
        /// Take a 3-d point and convert it to the new camera world space
        /// </summary>
        Vector3 WorldToScreenPoint(Vector3 worldPoint);

        /// <summary>
        /// Smoothly translate the gameworld to the designaged world location
        /// </summary>
        Tween PanTo(Vector3 location);

        /// <summary>
        /// Smoothly translate the gameworld to the designaged world location
        /// optical override for duration, designate the length of time it takes to arrive at the location
        /// </summary>
        Tween PanTo(Vector3 location, float duration);

        /// <summary>
        /// Smoothly translate the gameworld to the designaged world location
        /// optical override for duration, designate the length of time it takes to arrive at the location
        /// optical override for easing
        /// </summary>
        Tween PanTo(Vector3 location, float duration, Ease easeType);

        /// <summary>
        /// Smoothly translate the gameworld to the designaged world location
        /// optical override for duration, designate the length of time it takes to arrive at the location
        /// optical override for easing
        /// optical override for zoom, include zoom or zoomout in translate
        /// opticla override for zoom ease type
        /// </summary>
        Tween PanTo(Vector3 location, float duration, Ease easeType, float zoom, Ease zoomEase);

        /// <summary>
        /// Smoothly translate the gameworld to the designaged world location
        /// optical override for duration, designate the length of time it takes to arrive at the location
        /// optical override for easing
        /// optical override for zoom, include zoom or zoomout in translate
        /// opticla override for zoom ease type
        /// optical override for zoom overshoot, designate the overshoot of the zoom level
        /// optical override for zoom midpoint, designate the percentage of time at which zoom reaches a maximum, bug
        /// </summary>
        Tween PanTo(Vector3 location, float duration, Ease easeType, float zoom, float zoomOvershoot, float zoomMidpoint);

        /// <summary>
        /// Zoom the camera out to a desired zoom  level (some more zoomed out that default)
        /// </summary>
        Tween ZoomOut(float zoom);

        /// <summary>
        /// Zoom the camera out to a desired zoom  level (some more zoomed out that default)
        /// with a duration override
        /// </summary>
        Tween ZoomOut(float zoom, float duration);

        /// <summary>
        /// Zoom the camera out to a desired zoom  level (some more zoomed out that default)
        /// with a duration override
        /// with an easing override
        /// </summary>
        Tween ZoomOut(float zoom, float duration, Ease easeType);

    }
}
