/*
 * Shows the items granted by a bundle purchase. SetUnlockedItems clears the container, adds one
 * thumbnail per item ID and queues a layout refresh, which Update performs on its second frame.
 * OkButtonHandler closes the window and, outside the tutorial, switches the game into the design
 * state with the storage arrow shown.
 */
using System.Collections.Generic;
using Sugar.Services.IAPStore;
using Sugar.UI.LevelUp;
using UnityEngine;

namespace Sugar.UI.IAPStore
{
    public class ItemBundleRewardCanvasScript : BaseCanvas
    {
        public GameObject ItemContainer;
        bool updateQueued;
        int updateCount;

        public static ItemBundleRewardCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/IAPStore/Prefabs/ItemBundleRewardCanvas"));

            var canvasScript = canvasObject.GetComponent<ItemBundleRewardCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            // During the tutorial, the canvas is also moved to the UI layer after the base
            // initialization.
            if (Application.SystemServices.SystemManager.TutorialManager.TutorialRunning)
            {
                Application.SystemServices.SystemManager.TutorialManager.MoveToUILayer(canvasObject);
            }
            return canvasScript;
        }

        public void SetUnlockedItems(IEnumerable<string> itemIDs)
        {
            // Children are copied to a list before being destroyed; Destroy takes effect at the
            // end of the frame, so the old items stay in the container until then.
            List<Transform> childrenToDestroy = new List<Transform>();

            foreach (Transform childTransform in ItemContainer.transform)
            {
                childrenToDestroy.Add(childTransform);
            }

            childrenToDestroy.ForEach(t => Object.Destroy(t.gameObject));

            foreach (var id in itemIDs)
            {
                // Each ID must exist in the art asset repository; thumbnails are built at a
                // preferred height of 100, and parenting with false keeps the prefab's local
                // layout values.
                var item = UnlockedItemScript.Create(Application.SystemServices.Repositories.ArtAssetObjectRepository[id], 100);
                item.transform.SetParent(ItemContainer.transform, false);
                item.transform.localScale = Vector3.one;
            }

            updateQueued = true;
        }

        #region Event handlers
        void Update()
        {
            if (updateQueued)
            {
                // The post-increment delays the refresh by one frame: the first Update sees 0 and
                // only counts, the second sees 1, rebuilds, and resets both fields.
                if (updateCount++ > 0)
                {
                    updateQueued = false;
                    updateCount = 0;

                    // Forces a layout recalculation
                    foreach (Transform child in ItemContainer.transform)
                    {
                        child.gameObject.SetActive(false);
                        child.gameObject.SetActive(true);
                    }
                }
            }
            
        }

        public void OkButtonHandler()
        {
            Window.Close();

			if (!Application.SystemServices.SystemManager.TutorialManager.TutorialRunning)
			{
				if (Application.SystemServices.GlobalData.GameState.Current == "Build")
				{
					Application.SystemServices.GlobalData.GameState.Set("Normal");
				}
				Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
				Application.SystemServices.GlobalData.GameState.Set("Design");
				var hudCanvas = Application.SystemServices.SceneResources.UIManager.HudDesignCanvas as HudDesignCanvasScript;
				hudCanvas.ShowStorageArrow();
            }

        }

        #endregion
    }
}
