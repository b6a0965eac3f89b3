/*
 * Opening the storage window opens its canvas and marks every storage controller as viewed. It
 * then hides the HUD's new-storage alert before running the base window opening with the same
 * animation flag.
 */
using Sugar.AbstractObjects.Storages;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Storage
{
    public class StorageWindowScript : WindowScript
    {
        public StorageCanvasScript StorageCanvas;

        public override void Open(bool allowAnimation = true)
        {
            StorageCanvas.Open();
            Application.SystemServices.SystemManager.StorageManager.Controllers.ForEach(c => c.Viewed = true);
            var hudDesignCanvas = Application.SystemServices.SceneResources.UIManager.HudDesignCanvas as HudDesignCanvasScript;
            hudDesignCanvas.ShowNewStorageAlert(false);
            base.Open(allowAnimation);
        }
    }
}
