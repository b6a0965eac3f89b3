/*
 * Drives the Design Mode HUD: Create loads and instantiates the canvas prefab and applies the
 * given layer and sorting order, and the button handlers request game-state changes or open the
 * storage window. Every handler first removes the tutorial arrow keyed "storageArrow", the same
 * key ShowStorageArrow uses to create it on the storage button.
 */
using static Sugar.Enums;
using UnityEngine;

namespace Sugar
{
    /// <summary>
    /// Design Mode's HUD.
    /// </summary>
    public class HudDesignCanvasScript : UI.BaseCanvas
    {
        public GameObject NewStorageAlert;
        public GameObject StorageButton;

        public static HudDesignCanvasScript Create(string layer, int sortingOrder)
        {
            var go = Instantiate(Resources.Load<GameObject>("UI/HUD - Design/Prefabs/HudDesignCanvas"));
            var helper = go.GetComponent<HudDesignCanvasScript>();
            Initialize(helper, layer, sortingOrder);

            return helper;
        }

        public void OnBackClicked()
        {
            HideStorageArrow();
            // Leaving for the Normal game state ends Design Mode; the arrow is removed first so it
            // doesn't stay on screen.
            Window.NextState(typeof(GameStates), GameStates.Normal.ToString());
        }

        public void OnStoreClicked()
        {
            HideStorageArrow();
            Window.NextState(typeof(GameSubStates), GameSubStates.Store.ToString());
        }

        public void OnStorageClicked()
        {
            HideStorageArrow();
            Application.SystemServices.SceneResources.UIManager.StorageCanvas.GetWindow().Open(true);
        }

        public void ShowNewStorageAlert(bool show)
        {
            NewStorageAlert.SetActive(show);
        }

        public void ShowStorageArrow()
        {
            var info = new Tutorial.ArrowInfo();
            info.Angle = 225f;
            info.Offset = new Common.SimpleVector3(-50, -50, 0);
            info.AnimationType = Tutorial.AnimationTypeEnum.Solid;
            // The key "storageArrow" must match the one HideStorageArrow destroys, or the arrow
            // would never be removed.
            Application.SystemServices.SystemManager.TutorialManager.CreateArrow("storageArrow", info, StorageButton, true);
        }

        public void HideStorageArrow()
        {
            Application.SystemServices.SystemManager.TutorialManager.DestroyArrow("storageArrow");
        }
    }
}
