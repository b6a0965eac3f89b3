/*
 * Tracks items waiting on a room objective, keyed by item. Each item has a PendingItemLinker whose
 * DestroyLink callback removes it from the map. Count is kept by hand next to the dictionary.
 * Positional access uses ElementAt, so index order follows dictionary enumeration. Saving writes
 * item ids joined by '-', and DeserializeToIds returns only those ids.
 */
using System.Linq;
using System.Text;
using System.Collections.Generic;

using Sugar.WorldObjects.Items;

namespace Sugar.Tasks.RoomTasks
{
    public class PendingItemsList
    {
        public int Count { get; protected set; }
        /// <summary>
        /// Each lookup enumerates the dictionary from the start to reach the index.
        /// </summary>
        public PendingItemLinker this[int index] { get { return itemLinkMap.ElementAt<KeyValuePair<ItemController, PendingItemLinker>>(index).Value; } }
        protected Dictionary<ItemController, PendingItemLinker> itemLinkMap;
        protected const char SERIALIZATION_DELIMITER = '-';

        public PendingItemsList()
        {
            itemLinkMap = new Dictionary<ItemController, PendingItemLinker>();
            Count = 0;
        }

        /// <summary>
        /// An item already linked is ignored, so it stays tied to its first objective.
        /// </summary>
        public void LinkItem(ItemController itemController, RoomObjective roomObjective)
        {
            if (!itemLinkMap.ContainsKey(itemController))
            {
                var linker = new PendingItemLinker(itemController, roomObjective, DestroyLink);
                itemLinkMap.Add(itemController, linker);
                ++Count;
            }
        }

        /// <summary>
        /// Called back by the linker. The key check stops a removed linker from lowering Count a
        /// second time.
        /// </summary>
        protected void DestroyLink(PendingItemLinker linker)
        {
            if (itemLinkMap.ContainsKey(linker.ItemController))
            {
                itemLinkMap.Remove(linker.ItemController);
                --Count;
            }
        }

        /// <summary>
        /// Goes through the linker so the item's own link is removed too. The linker then calls
        /// DestroyLink here to drop the entry.
        /// </summary>
        public void UnlinkItem(ItemController itemController)
        {
            if (itemLinkMap.ContainsKey(itemController))
            {
                var linker = itemLinkMap[itemController];
                linker.DestroyLink();
            }
        }

        /// <summary>
        /// Uses a strict &gt;, so ties keep the earlier item. With remaining times 500, 900 and
        /// 900, the second item is returned. When the list is empty, it returns false with null.
        /// </summary>
        public bool TryGetLongestDeliveryItem(out ItemController itemController)
        {
            itemController = null;
            bool result = false;

            if (Count > 0)
            {
                itemController = this[0].ItemController;
                result = true;
                long longestTime = itemController.DeliveryTimer.TimeRemaining;

                for (int i = 1; i < Count; ++i)
                {
                    var linker = this[i];
                    var otherController = linker.ItemController;

                    if (otherController.DeliveryTimer.TimeRemaining > longestTime)
                    {
                        longestTime = otherController.DeliveryTimer.TimeRemaining;
                        itemController = otherController;
                    }
                }
            }

            return result;
        }

        public bool Contains(ItemController itemController)
        {
            return itemLinkMap.ContainsKey(itemController);
        }

        public List<ItemController> ToItemList()
        {
            List<ItemController> itemList = new List<ItemController>(Count);

            for (int i = 0; i < Count; ++i)
            {
                var linker = this[i];
                var itemController = linker.ItemController;

                itemList.Add(itemController);
            }

            return itemList;
        }

        /// <summary>
        /// Item ids 4, 17 and 9 give "4-17-9". An empty list gives "".
        /// </summary>
        public string SerializeToString()
        {
            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < Count; ++i)
            {
                var linker = this[i];
                var itemController = linker.ItemController;

                if (i > 0)
                {
                    builder.Append(SERIALIZATION_DELIMITER);
                }

                builder.Append(itemController.Id);
            }

            return builder.ToString();
        }

        /// <summary>
        /// "4-17-9" gives [4, 17, 9]. int.Parse throws on a token that is not a number.
        /// </summary>
        public static List<int> DeserializeToIds(string serializedString)
        {
            if (string.IsNullOrEmpty(serializedString))
            {
                return new List<int>();
            }

            var tokens = serializedString.Split(SERIALIZATION_DELIMITER);
            var itemIds = new List<int>(tokens.Length);

            for (int i = 0; i < tokens.Length; ++i)
            {
                itemIds.Add(int.Parse(tokens[i]));
            }

            return itemIds;
        }
    }
}
