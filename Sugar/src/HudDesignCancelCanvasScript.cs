/*
 * Cancels design-mode item placement from a HUD canvas built from a prefab: the cancel handler
 * turns placement off, clears the game sub-state and the store's placed-item handler, and restores
 * the wall state.
 */
using Sugar.AbstractObjects;
using Sugar.UI;
using Sugar.UI.Store;
using Sugar.WorldObjects.Items;
using UnityEngine;

namespace Sugar
{
    public class HudDesignCancelCanvasScript : BaseCanvas
    {
        public static HudDesignCancelCanvasScript Create(string layer, int sortingOrder)
        {
            // Loads the prefab from Resources and hands its component to Initialize with the
            // caller's layer and sorting order.
            var gameObject = (GameObject)Instantiate(Resources.Load("UI/HUD - Design/Prefabs/HudDesignCancelCanvas"));
            var script = gameObject.GetComponent<HudDesignCancelCanvasScript>();
            Initialize(script, layer, sortingOrder);
            return script;
        }

        public void OnCancelButtonClicked()
        {
            ItemPlacement.Mode = ItemPlacement.PlacementMode.None;
            Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
            StoreItemScript.ClearItemPlacedHandler();
            Application.SystemServices.GlobalData.RestoreWallState();
        }
    }
}
