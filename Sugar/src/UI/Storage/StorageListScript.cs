/*
 * Shows the stored items in a horizontal scroll list. Storage controllers with the same name are
 * merged into one slot that shows their count. LoadItems counts controllers by name, sorts the
 * distinct names, sizes the content and rewinds the scroll. ScrollUpdate turns the content offset
 * into the leftmost slot index, and UpdateQueue takes pooled objects for the slots near the view
 * and returns the rest. activeObjects maps each filled slot index to its object; UpdateQueue reads
 * uniqueItems, so LoadItems must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.AbstractObjects.Storages;
using Sugar.Common;
using Sugar.UI.Store;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;

namespace Sugar.UI.Storage
{
    public class StorageListScript : MonoBehaviour
    {
        private const float padding = 10;
        private const float itemWidth = 181;

        public ScrollRect ScrollRect;
        public RectTransform ContainerTransform;
        public PoolScript ItemPool;

        /// <summary>
        /// Worked out once from Screen.width and then cached, so a later change of screen width
        /// doesn't change it.
        /// </summary>
        private int? maxVisible;
        /// <summary>
        /// Left slot index from the last rebuild; null forces the next UpdateQueue call to rebuild.
        /// </summary>
        private int? currentIndex;
        private List<StorageController> allItems;
        private List<string> uniqueItems;

        /// <summary>
        /// Number of storage controllers per name, shown on the merged slot.
        /// </summary>
        private Dictionary<string, int> itemCounts = new Dictionary<string, int>();

        public string CurrentSubcategoryIdentifier { get; set; }

        private readonly Dictionary<int, GameObject> activeObjects = new Dictionary<int, GameObject>();

        public void ScrollUpdate(Vector2 position)
        {
            if (activeObjects.Count > 0)
            {
                // Scrolling right moves the content left, so the x is negated. For example, x of
                // -400 gives 400 / 191 = 2.09, which floors to slot 2.
                var offset = -ContainerTransform.localPosition.x;
                var leftIndex = Convert.ToInt32(Math.Floor(offset / GetItemSize()));
                // Pulling past the left edge gives a negative offset, which is clamped to the
                // first slot.
                if (leftIndex < 0)
                    leftIndex = 0;
                UpdateQueue(leftIndex);
            }
        }

        //refresh the sub category manually resetting the scroller
        //avoids the subcategory changing over time issue -- distance between clickable items
        public void LoadItems()
        {
            // Iterates over a copy because ReleaseItem removes entries from activeObjects during
            // the loop.
            foreach (var activeObject in activeObjects.ToList())
                ReleaseItem(activeObject.Key, activeObject.Value);

            allItems = Application.SystemServices.SystemManager.StorageManager.Controllers.ToList();

            //mege multiple assets if they are the same
            itemCounts.Clear();
            // For example, three controllers named "Barn" leave one key "Barn" with a count of 3.
            foreach (var asset in allItems)
            {
                if (!itemCounts.ContainsKey(asset.Name))
                    itemCounts.Add(asset.Name, 0);
                itemCounts[asset.Name] = itemCounts[asset.Name] + 1;
            }
            // Slot order is the names sorted with the default string comparison, so the order
            // doesn't depend on the order of the controllers.
            uniqueItems = itemCounts.Keys.ToList();
            uniqueItems.Sort();

            // For example, 5 distinct names give 10 + 5 × 191 = 965 units of content width.
            var contentWidth = padding + uniqueItems.Count * GetItemSize();
            ScrollRect.velocity = UnityEngine.Vector2.zero; //needed to avoid problems in windows editor
            ContainerTransform.sizeDelta = new Vector2(contentWidth, ContainerTransform.sizeDelta.y);
            ScrollRect.horizontalNormalizedPosition = 0;
            // Clearing the cached index makes UpdateQueue(0) rebuild even when the last left slot
            // was also 0.
            currentIndex = null;
            UpdateQueue(0);
        }

        private void ReleaseItem(int index, GameObject activeObject)
        {
            ItemPool.Return(activeObject);
            activeObjects.Remove(index);
        }

        private int GetMaxVisible()
        {
            if (!maxVisible.HasValue)
            {
                // For example, a screen 1920 wide gives 1920 / 191 = 10.05, which rounds up to 11
                // and then becomes 14 slots.
                maxVisible = Convert.ToInt32(Math.Ceiling(Screen.width / GetItemSize())) + 1 + 2; // add 3 for padding, to avoid glitches while scrolling
            }
            return maxVisible.Value;
        }

        private void Add(int index)
        {
            if (!activeObjects.ContainsKey(index))
            {
                //find the asset with this name
                var itemName = uniqueItems[index];
                // The first controller with that name stands for the whole group; the group's size
                // is passed next to it.
                var item = allItems.FirstOrDefault(i => i.Name == itemName);
                var obj = ItemPool.Get();

                obj.GetComponent<StoreItemScript>().Initialize(item, itemCounts[itemName]);

                obj.transform.SetParent(ContainerTransform, false);
                obj.transform.localScale = UnityEngine.Vector3.one;

                var itemSize = GetItemSize();
                // Slots sit one item size apart after the left padding; slot 3 lands at 10 + 3 ×
                // 191 = 583.
                var pos = padding + (index) * itemSize;
                obj.transform.localPosition = new Vector2(pos, 0);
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

        //called from the scrollinfo to lazily load items temporarily
        public void UpdateQueue(int leftIndex)
        {
            // The rebuild is skipped while the left slot is unchanged, so small scrolls inside one
            // slot cost nothing.
            if (!currentIndex.HasValue || currentIndex.Value != leftIndex)
            {
                var maxVisible = GetMaxVisible();
                int firstVisibleIndex = leftIndex;
                int lastVisibleIndex = leftIndex + maxVisible;

                var length = uniqueItems.Count;

                for (int i = 0; i < length; i++)
                {
                    // When all names fit within maxVisible, every slot stays filled whatever the
                    // scroll. Otherwise only the slots from leftIndex up to leftIndex + maxVisible
                    // - 1 are kept; for example, left 2 with 14 visible keeps slots 2 to 15.
                    if (length <= maxVisible || (i >= firstVisibleIndex && i < lastVisibleIndex))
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
    }
}
