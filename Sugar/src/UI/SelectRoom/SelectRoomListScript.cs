/*
 * Keeps a scrolling vertical list of room buttons in which only the rows near the viewport hold
 * pooled objects. The room list is built once from the balancing room types, ordered by level
 * lock, and building it also sizes the container. Scrolling maps the container offset to a top
 * row, and UpdateQueue takes pooled buttons for rows inside the visible window and returns the
 * rest. ScrollUpdate does nothing until some row is active, so UpdateQueue has to be called
 * directly first. ClearRooms returns every button and clears the cached top row so the next
 * UpdateQueue redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.UI.Store;
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.SelectRoom
{
    public class SelectRoomListScript : MonoBehaviour
    {
        public ScrollRect ScrollRect;
        public RectTransform ContainerTransform;
        public Common.PoolScript ItemPool;

        private const float padding = 20.0f;
        private const float itemHeight = 188.0f;
        
        /// <summary>
        /// Chooses which layer handling is applied to each button as it is placed.
        /// </summary>
        public static bool TutorialMode { get; set; }

        /// <summary>
        /// Maps a row index to the pooled button currently shown for it.
        /// </summary>
        private readonly Dictionary<int, GameObject> activeObjects = new Dictionary<int, GameObject>();

        public void ClearRooms()
        {
            // Iterates a copy because ReleaseItem removes entries from the dictionary.
            var activeItemsCopy = new List<KeyValuePair<int, GameObject>>(activeObjects);
            foreach (var item in activeItemsCopy)
            {
                ReleaseItem(item.Key, item.Value);
            }

            ContainerTransform.anchoredPosition = new Vector2(padding, 0.0f);
            // Clearing the cached top row stops the next UpdateQueue from skipping as unchanged.
            currentIndex = null;
        }

        private List<RoomButtonPanelScript.ButtonInfo> CreateRooms()
        {
            var rooms = new List<RoomButtonPanelScript.ButtonInfo>();
            var backgroundIndex = 0;
            foreach (var roomType in Application.SystemServices.Repositories.Balancing.RoomTypes.OrderBy(x => x.LevelLock))
            {
                var room = new RoomButtonPanelScript.ButtonInfo
                {
                    Name = roomType.Name,
                    PrimaryText = roomType.Name,
                    Selected = false,
                    LockLevel = roomType.LevelLock,
                    Background = (RoomButtonPanelScript.BackgroundEnum)backgroundIndex
                };
                rooms.Add(room);
                // Backgrounds cycle through three values, so rows 0, 1, 2, 3 get 0, 1, 2, 0.
                backgroundIndex = (backgroundIndex + 1) % 3;
            }

            // Each row takes 208 units plus one trailing padding of 20, so 10 rooms give a height
            // of 2100.
            var height = rooms.Count() * GetItemSize() + padding;
            ContainerTransform.sizeDelta = new Vector2(ContainerTransform.sizeDelta.x, height);

            return rooms;
        }
        
        private List<RoomButtonPanelScript.ButtonInfo> allRooms;

        public List<RoomButtonPanelScript.ButtonInfo> GetAllRooms()
        {
            // Built on first use and kept afterwards; ClearRooms does not reset it.
            if (allRooms == null)
            {
                allRooms = CreateRooms();
            }

            return allRooms;
        }

        public void ScrollUpdate(Vector2 position)
        {
            if (activeObjects.Count <= 0)
            {
                return;
            }

            var contentPosition = ContainerTransform.anchoredPosition.y;
            // Rows are 208 apart, so an offset of 500 gives top row 2; negative offsets from
            // overscroll clamp to 0.
            var topIndex = Convert.ToInt32(Math.Floor(contentPosition / GetItemSize()));
            if (topIndex < 0)
            {
                topIndex = 0;
            }

            UpdateQueue(topIndex);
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
                // One extra row covers rows cut off at the edges; a 1080-pixel screen gives
                // ceil(5.19) + 1 = 7. The result is cached, so later screen size changes are not
                // seen.
                maxVisible = Convert.ToInt32(Math.Ceiling(Screen.height / GetItemSize())) + 1;
            }

            return maxVisible.Value;
        }

        private void Add(int index)
        {
            if (activeObjects.ContainsKey(index))
            {
                return;
            }

            RoomButtonPanelScript.ButtonInfo room = GetAllRooms()[index];

            var storeItem = ItemPool.Get();
            storeItem.GetComponent<RoomButtonPanelScript>().Initialize(room);
            storeItem.transform.SetParent(ContainerTransform, false);
            storeItem.transform.localScale = Vector3.one;
            var size = GetItemSize();
            // Row 2 sits 2 * 208 + 20 = 436 below the container's origin.
            var verticalPosition = index * size + padding;

            storeItem.transform.localPosition = new Vector2(0, -verticalPosition);

            if (TutorialMode)
            {
                Application.SystemServices.SystemManager.TutorialManager.MoveToUILayer(storeItem);
            }
            else
            {
                Application.SystemServices.SystemManager.TutorialManager.MoveToLayer(storeItem, "UI");
            }
            storeItem.gameObject.SetActive(true);

            activeObjects.Add(index, storeItem);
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
            return itemHeight + padding;
        }

        private bool IsLocked(ArtAssetObject asset)
        {
            return Application.SystemServices.GlobalData.Level.CurrentLevel < asset.Level;
        }

        private int? currentIndex;

        public void UpdateQueue(int topIndex)
        {
            // Skips all work when the top row has not changed since the last pass.
            if (currentIndex.HasValue && currentIndex.Value == topIndex)
            {
                return;
            }

            var maxVisibleItems = GetMaxVisible();
            var start = topIndex;
            var end = topIndex + maxVisibleItems;

            var rooms = GetAllRooms();
            // Walks every room so rows leaving the window are returned to the pool, not only those
            // entering it.
            for (int i = 0; i < rooms.Count; i++)
            {
                if (i >= start && i < end)
                {
                    Add(i);
                }
                else
                {
                    Remove(i);
                }
            }

            currentIndex = topIndex;
        }

        public IEnumerable<GameObject> GetActiveItems()
        {
            return activeObjects.Values;
        }

        public void ScrollToRoom(string roomName)
        {
            var rooms = GetAllRooms();

            // First throws when no room has the given name.
            var selectedItemIndex = rooms.IndexOf(rooms.First(r => r.Name == roomName));
            // 208 equals itemHeight plus padding.
            var height = 208f;

            var position = selectedItemIndex * height;

            var parentSize = ((RectTransform)transform).sizeDelta.y;
            // Subtracting half the leftover viewport height centres the row; a viewport of 800
            // gives a shift of (800 - 208) / 2 = 296.
            var verticalShift = (parentSize - itemHeight - padding) / 2.0f;

            position -= verticalShift;

            var containerSize = ContainerTransform.sizeDelta.y;
            // Divides by the scrollable range; row 5 in a 20-room list (container 4180) gives
            // (1040 - 296) / (4180 - 800) ≈ 0.22, and because 1 is the top, the final position is
            // about 0.78.
            var normalizedScrollPosition = position / (containerSize - parentSize);

            ScrollRect.verticalNormalizedPosition = 1.0f - normalizedScrollPosition;
        }
    }
}
