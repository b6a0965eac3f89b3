/*
 * Links an item to a room objective. Construction registers the link on the item. DestroyLink
 * unregisters it from the item, calls the owner's callback to drop it, and then clears both
 * references.
 */
using System;

using Sugar.WorldObjects.Items;

namespace Sugar.Tasks.RoomTasks
{
    public class PendingItemLinker
    {
        public ItemController ItemController { get; protected set; }
        public RoomObjective RoomObjective { get; protected set; }

        private Action<PendingItemLinker> destroyLinkDelegate;

        public PendingItemLinker(ItemController itemController, RoomObjective roomObjective, Action<PendingItemLinker> destroyLinkDelegate)
        {
            this.ItemController = itemController;
            this.RoomObjective = roomObjective;
            this.destroyLinkDelegate = destroyLinkDelegate;
            ItemController.LinkRoomObjective(this);
        }

        /// <summary>
        /// The callback runs before ItemController is cleared, because PendingItemsList looks the
        /// link up by linker.ItemController.
        /// </summary>
        public void DestroyLink()
        {
            ItemController.UnlinkRoomObjective(this);
            destroyLinkDelegate(this);
            this.ItemController = null;
            this.RoomObjective = null;
        }
    }
}
