/*
 * Instantiates the BuildModeLockedCanvas prefab from Resources and runs the shared base
 * initialization with the caller's layer and sorting order.
 */
using UnityEngine;

namespace Sugar.UI.HudMain
{
    public class BuildModeLockedCanvasScript : BaseCanvas
    {
        public static BuildModeLockedCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/HUD - Main/Prefabs/BuildModeLockedCanvas"));

            var canvasScript = canvasObject.GetComponent<BuildModeLockedCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }
    }
}
