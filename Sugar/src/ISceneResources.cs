/*
 * Gives the scene's UI manager, input script, world camera and UI camera. LoadCamera and
 * SaveCamera load and store the camera.
 */
using Sugar.Common;
using Sugar.UI;
using UnityEngine;

namespace Sugar
{
    public interface ISceneResources
    {
        UIManager UIManager { get; }
        IInputManagerScript InputManagerScript { get; }
        ICamera WorldCamera { get; }
        Camera UICamera { get; set; }

        void LoadCamera();
        void SaveCamera();
    }
}
