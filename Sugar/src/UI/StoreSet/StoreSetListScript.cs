/*
 * Shows a horizontally scrolling row of store items, one for each distinct asset name in the
 * loaded set, with only the columns near the viewport holding pooled objects. LoadItems returns
 * all active items, rebuilds the sorted name list, sizes the container, scrolls back to the left
 * and fills the first window. Scroll events map the container offset to a left column, and
 * UpdateQueue swaps pooled items in and out. Locked assets get the locked item view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.UI.Store;
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.StoreSet
{
    public class StoreSetListScript : MonoBehaviour
    {
        public ScrollRect ScrollRect;
        public RectTransform ContainerTransform;
        public Common.PoolScript ItemPool;

        private const float padding = 10.0f;
        private const float itemWidth = 181.0f;
        
        public string CurrentSubcategoryIdentifier { get; set; }

        /// <summary>
        /// Maps a column index to the pooled item currently shown for it.
        /// </summary>
        private readonly Dictionary<int, GameObject> activeObjects = new Dictionary<int, GameObject>();

        /// <summary>
        /// Counts how many assets in the current set share each name.
        /// </summary>
        private Dictionary<string, int> itemCounts = new Dictionary<string, int>();

        public void ScrollUpdate(Vector2 position)
        {
            if (activeObjects.Count <= 0)
            {
                return;
            }
            
            // Content moves left as the user scrolls right, so the offset is negated; at x = -400
            // the left column is floor(400 / 191) = 2.
            float contentPosition = -ContainerTransform.localPosition.x;
            int leftIndex = Convert.ToInt32(Math.Floor(contentPosition / GetItemSize()));
            if (leftIndex < 0)
            {
                leftIndex = 0;
            }
            
            UpdateQueue(leftIndex);
        }

        public void LoadItems(List<ArtAssetObject> set)
        {
            currentSet = set;

            // Copied because ReleaseItem removes entries during the loop.
            var activeItemsCopy = new List<KeyValuePair<int, GameObject>>(activeObjects);
            foreach (var item in activeItemsCopy)
            {
                ReleaseItem(item.Key, item.Value);
            }
            
            itemCounts.Clear();
            foreach (var asset in currentSet)
            {
                if (!itemCounts.ContainsKey(asset.Name))
                {
                    itemCounts.Add(asset.Name, 0);
                }
                itemCounts[asset.Name]++;
            }
            // Duplicate names collapse to one column, and sorting fixes the column order.
            uniqueItems = new List<string>(itemCounts.Keys);
            uniqueItems.Sort();

            // A leading padding of 10 plus 191 per column means 12 names give a width of 2302.
            var containerLength = padding + uniqueItems.Count * GetItemSize();
            
            // Velocity is zeroed so inertia from the previous set does not carry the new list away
            // from the start.
            ScrollRect.velocity = Vector2.zero;
            ContainerTransform.sizeDelta = new Vector2(containerLength, ContainerTransform.sizeDelta.y);
            ScrollRect.horizontalNormalizedPosition = 0.0f;
            
            // Cleared so UpdateQueue(0) runs even when column 0 was already current.
            currentIndex = null;
            UpdateQueue(0);
        }

        private void ReleaseItem(int index, GameObject activeObject)
        {
            ItemPool.Return(activeObject);
            activeObjects.Remove(index);
        }

        private int? maxVisible;
        
        private int GetMaxVisible()
        {
            if (maxVisible == null)
            {
                // Adds three spare columns beyond the screen width; a 1920-wide screen gives
                // ceil(10.05) + 3 = 14. The result is cached after the first call.
                maxVisible = Convert.ToInt32(Math.Ceiling(Screen.width / GetItemSize())) + 3;
            }

            return maxVisible.Value;
        }
        
        private void Add(int index)
        {
            if (activeObjects.ContainsKey(index))
            {
                return;
            }

            var itemName = uniqueItems[index];
            // A column shows the first asset in the set with that name.
            var asset = currentSet.FirstOrDefault(i => i.Name == itemName);

            var storeItem = ItemPool.Get();
            // An asset counts as locked while the player's current level is below its Level.
            if (!IsLocked(asset))
            {
                storeItem.GetComponent<StoreItemScript>().Initialize(asset, true);
            }
            else
            {
                storeItem.GetComponent<StoreLockedItemScript>().Initialize(asset);                
            }
            storeItem.transform.SetParent(ContainerTransform, false);
            storeItem.transform.localScale = Vector3.one;
            var size = GetItemSize();
            // Column 3 sits at 10 + 3 * 191 = 583.
            var horizontalPosition = padding + index * size;
            storeItem.transform.localPosition = new Vector2(horizontalPosition, 0.0f);
            storeItem.gameObject.SetActive(true);

            activeObjects.Add(index, storeItem);
        }

        private bool IsLocked(ArtAssetObject asset)
        {
            return Application.SystemServices.GlobalData.Level.CurrentLevel < asset.Level;
        }

        private void Remove(int index)
        {
            if (!activeObjects.ContainsKey(index))
            {
                return;
            }

            ReleaseItem(index, activeObjects[index]);
        }

        private float GetItemSize()
        {
            return itemWidth + padding;
        }

        private List<ArtAssetObject> currentSet;
        private List<string> uniqueItems;

        private int? currentIndex;

        public void UpdateQueue(int leftIndex)
        {
            if (currentIndex.HasValue && currentIndex.Value == leftIndex)
            {
                return;
            }
            
            var maxVisibleItems = GetMaxVisible();
            var start = leftIndex;
            var end = leftIndex + maxVisibleItems;

            var count = uniqueItems.Count;
            for (var i = 0; i < count; i++)
            {
                // When the whole list fits within the visible count, every column stays active
                // regardless of scroll position.
                if (count <= maxVisibleItems || (i >= start && i < end))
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
