using System.Linq;
using Sugar.UI.Store;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;

namespace Sugar.Tasks.RoomTasks
{
    /// <summary>
    /// Taken when a store purchase is confirmed, before the store's place is forgotten. If the
    /// purchase went toward a room task and the active room tasks still lack items, consuming it
    /// opens the store again where the player was shopping, so buying for the task goes on.
    /// </summary>
    public class StoreUIOpener
    {
        private Object2DController item;
        private readonly string category;
        private readonly string subcategory;

        public StoreUIOpener(Object2DController item)
        {
            this.item = item;
            var store = Application.SystemServices.SceneResources.UIManager.StoreCanvas as IStoreCanvas;
            category = store.LastCategoryName;
            subcategory = store.LastSubcategoryName;
        }

        /// <summary>
        /// Call once the purchase is done (the item's state set and the buy window closed); the
        /// opener is spent afterwards.
        /// </summary>
        public void ConsumeAndDispose()
        {
            Global global = Application.SystemServices.GlobalData;
            if (item != null && category != null && ServedRoomTask() && global.GameState.Current == "Design"
                && string.IsNullOrEmpty(global.RunningTutorial)
                && Application.SystemServices.SystemManager.TasksManager.ActiveRoomTasks.Any(t => !t.CheckComplete() && !t.PendingItemsWillComplete()))
            {
                var store = Application.SystemServices.SceneResources.UIManager.StoreCanvas as IStoreCanvas;
                store.LastCategoryName = category;
                store.LastSubcategoryName = subcategory;
                global.GameSubState.Set("Store");
            }
            item = null;
        }

        private bool ServedRoomTask()
        {
            var itemController = item as ItemController;
            return item.TaskConsumed || (itemController != null && itemController.LinkedRoomObjective != null);
        }
    }
}
