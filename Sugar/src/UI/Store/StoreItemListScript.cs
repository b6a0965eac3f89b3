/*
 * Shows one store subcategory in a horizontal scroll list that keeps pooled objects only for slots
 * near the view. Assets above the player's level come from a separate locked-item pool.
 * LoadSubcategory stores the outgoing subcategory's scroll position in
 * StoreCanvas.ScrollPositions, releases all shown objects, orders the new assets by Order, sizes
 * the content and applies the given position. ScrollUpdate and UpdateQueue then add and release
 * objects as the left slot changes. Each added object is moved to a layer chosen by the static
 * TutorialMode flag at the moment it is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;

namespace Sugar.UI.Store
{
    public class StoreItemListScript : MonoBehaviour
    {
        /// <summary>
        /// Static, so one flag covers every instance of this list.
        /// </summary>
        public static bool TutorialMode { get; set; }
        private const float padding = 10;
        private const float itemWidth = 181;

        public StoreCanvasScript StoreCanvas;
        public ScrollRect ScrollRect;
        public RectTransform ContainerTransform;
        public PoolScript ItemPool;
        public PoolScript LockedItemPool;

        private int? maxVisible;
        private int? currentIndex;
        private List<ArtAssetObject> allAssets;
        private readonly Dictionary<int, GameObject> activeObjects = new Dictionary<int, GameObject>();

        public string CurrentSubcategoryIdentifier { get; set; }

        public void ScrollUpdate(Vector2 position)
        {
            if (activeObjects.Count > 0)
            {
                // Same mapping as the storage list: an x of -400 gives 400 / 191 = 2.09, which
                // floors to slot 2.
                var offset = -ContainerTransform.localPosition.x;
                var leftIndex = Convert.ToInt32(Math.Floor(offset / GetItemSize()));
                if (leftIndex < 0)
                    leftIndex = 0;
                UpdateQueue(leftIndex);
            }
        }

        public void LoadSubcategory(string identifier, IEnumerable<ArtAssetObject> assets, ScrollInfo scrollInfo)
        {
            // Must run before CurrentSubcategoryIdentifier is replaced, so the old position is
            // stored under the old key.
            SaveCurrentScrollPosition();

            CurrentSubcategoryIdentifier = identifier;
            foreach (var activeObject in activeObjects.ToList())
                ReleaseItem(activeObject.Key, activeObject.Value);
            // OrderBy is stable, so assets with equal Order keep the order in which they were
            // passed in.
            allAssets = assets.OrderBy(a => a.Order).ToList();
            // For example, 8 assets give 8 × 191 + 10 = 1538 units of width.
            var contentWidth = allAssets.Count * GetItemSize() + padding;
            ScrollRect.velocity = UnityEngine.Vector2.zero; //needed to avoid problems in windows editor
            ContainerTransform.sizeDelta = new Vector2(contentWidth, ContainerTransform.sizeDelta.y);
            ScrollRect.horizontalNormalizedPosition = scrollInfo.Position;
            // Clearing the cached index makes the next UpdateQueue call rebuild, even for left
            // slot 0.
            currentIndex = null;
            UpdateQueue(0);
        }

        //called when we switch storage category
        public void SaveCurrentScrollPosition()
        {
            // Nothing is saved before the first subcategory is loaded, because the identifier is
            // still null or empty.
            if (!String.IsNullOrEmpty(CurrentSubcategoryIdentifier))
            {
                // Overwrites any earlier entry for this subcategory with the current container
                // width and normalized position.
                this.StoreCanvas.ScrollPositions[CurrentSubcategoryIdentifier] =
                    new ScrollInfo()
                    {
                        ContainerSize = this.ContainerTransform.rect.width,
                        Position = this.ScrollRect.horizontalNormalizedPosition
                    };
            }
        }

        private void ReleaseItem(int index, GameObject activeObject)
        {
            // An object counts as locked when it has no StoreItemScript, and it goes back to the
            // locked pool.
            if (activeObject.GetComponent<StoreItemScript>() != null)
            {
                ItemPool.Return(activeObject);
            }
            else
            {
                LockedItemPool.Return(activeObject);
            }
            activeObjects.Remove(index);
        }

        private int GetMaxVisible()
        {
            if (!maxVisible.HasValue)
            {
                // For example, a screen 1920 wide gives 1920 / 191 = 10.05, which rounds up to 11,
                // plus 1, for 12 slots.
                maxVisible = Convert.ToInt32(Math.Ceiling(Screen.width / GetItemSize())) + 1; // add 1 to avoid glitches while scrolling
            }
            return maxVisible.Value;
        }

        private void Add(int index)
        {
            if (!activeObjects.ContainsKey(index))
            {
                var item = allAssets[index];

                GameObject obj;
                // Lock state is checked again on every add, so a level-up shows as unlocked items
                // once their slots are filled again.
                if (!IsLocked(item))
                {
                    obj = ItemPool.Get();
                    obj.GetComponent<StoreItemScript>().Initialize(item, false);
                }
                else
                {
                    obj = LockedItemPool.Get();
                    obj.GetComponent<StoreLockedItemScript>().Initialize(item);
                }

                obj.transform.SetParent(ContainerTransform, false);
                obj.transform.localScale = UnityEngine.Vector3.one;

                var itemSize = GetItemSize();
                // For example, slot 4 is placed at 10 + 4 × 191 = 774.
                var pos = padding + (index) * itemSize;
                obj.transform.localPosition = new Vector2(pos, 0);
                //at this point, tutorial items won't appear cleared by e.g. the finger      
                if (TutorialMode)
                {
                    Application.SystemServices.SystemManager.TutorialManager.MoveToUILayer(obj);
                }
                else
                {
                    Application.SystemServices.SystemManager.TutorialManager.MoveToLayer(obj, "UI");
                }
                obj.gameObject.SetActive(true);
                activeObjects.Add(index, obj);
            }
        }

        private void Remove(int index)
        {
            if (activeObjects.ContainsKey(index))
                ReleaseItem(index, activeObjects[index]);
        }

        private float GetItemSize()
        {
            // it is complicated to take the real size. LayoutElement or ContentSizeFitter is not updated while the game is not running. and littjle hacks doesn't work also
            // hardcoded to 181 it is close enough
            return 181 + 10; //plus the padding
        }

        private bool IsLocked(ArtAssetObject asset)
        {
            // Locked only while the current level is below the asset's level; at level 6 an asset
            // of level 6 is available.
            return Application.SystemServices.GlobalData.Level.CurrentLevel < asset.Level;
        }

        public void UpdateQueue(int leftIndex)
        {
            if (!currentIndex.HasValue || currentIndex.Value != leftIndex)
            {
                int maxVisible = GetMaxVisible();
                int firstVisibleIndex = leftIndex;
                int lastVisibleIndex = leftIndex + maxVisible;
                for (int i = 0; i < allAssets.Count; i++)
                {
                    // No show-all case here, unlike the storage list: only slots inside the window
                    // are filled, however few assets there are.
                    if (i >= firstVisibleIndex && i < lastVisibleIndex)
                    {
                        Add(i);
                    }
                    else
                    {
                        Remove(i);
                    }
                }

                currentIndex = leftIndex;
            }
        }

        public IEnumerable<GameObject> GetActiveItems()
        {
            // Returns the dictionary's live value collection, which changes as slots are added and
            // released.
            return activeObjects.Values;
        }
    }
}
