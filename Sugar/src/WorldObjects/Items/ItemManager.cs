/*
 * Manages items by handing storage, lookup, loading and saving to a generic ControllerManager,
 * with item-specific steps around those calls. Whenever an item is destroyed or stored, or the
 * manager is closed, its delivery timer is removed and its expiry handlers are cleared. Items made
 * through Create(string) also raise CreatedCommand and notify the tutorial hook. Storing an item
 * records its state, store time and remaining delivery time on the storage controller, and then
 * shallow-destroys the item.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using Sugar.Common;
using Sugar.AbstractObjects.Storages;
using Sugar.Tutorial;

namespace Sugar.WorldObjects.Items
{
    public class ItemManager : BaseControllerManager, ICameraOrientation
    {
        private const string storageClass = "Item";

        private readonly ControllerManager<ItemController, ItemRuntime> manager;
        private INotifyTutorial notifyTutorial = new NotifyTutorial();

        public Tutorial.INotifyTutorial NotifyTutorial
        {
            get { return notifyTutorial; }
        }

        public string StorageClass
        {
            get { return storageClass; }
        }

        public List<ItemController> Controllers
        {
            // Returns a new list, so callers can change it without touching the wrapped manager.
            get { return new List<ItemController>(manager.Controllers.Cast<ItemController>()); }
        }

        public ItemManager(IRenderedObject2DFactory renderedFactory)
        {
            manager = new ControllerManager<ItemController, ItemRuntime>(renderedFactory);
        }

        /// <summary>
        /// Runs the wrapped load through RunAsCoroutine, waits for that coroutine to finish, then
        /// reads its value.
        /// </summary>
        public IEnumerator Load()
        {
            var tryCatchCoroutine = 
                Application.SystemServices.RunAsCoroutine<int>(manager.Load);
            yield return tryCatchCoroutine.CoCoroutine;
                tryCatchCoroutine.GetValue();
        }

        public void Save()
        {
            manager.Save();
        }

        public void SetCameraOrientation(int rotation)
        {
            manager.SetCameraOrientation(rotation);
        }

        public BaseController Create(int id)
        {
            return manager.Create(id);
        }

        public ItemController Create(string name)
        {
            ItemController controller = manager.Create(name);
            controller.CreatedCommand.Execute();
            // Notify is optional, and a missing delegate skips the tutorial step. Close sets the
            // notifier to null, so this overload needs a manager that has not been closed.
            if (notifyTutorial.Notify != null)
            {
                notifyTutorial.Notify(controller);
            }
            return controller;
        }

        /// <summary>
        /// Unlike Create(string), this raises no CreatedCommand and sends no tutorial notice.
        /// Doors, windows and walls are marked Restoring even when setState is false.
        /// </summary>
        public ItemController Restore(string name, bool setState = true)
        {
            ItemController controller = manager.Create(name);
            if (setState) controller.Restoring = true;
            if (controller.ToolData.Door || controller.ToolData.Window || controller.ToolData.Wall)
            {
                controller.Restoring = true;
            }
            return controller;
        }

        public ItemController Create(ItemRuntime data)
        {
            // The name is matched in lower case against the art asset repository. An unknown name
            // logs a warning and returns null.
            if (!Application.SystemServices.Repositories.ArtAssetObjectRepository.ContainsKey(data.Name.ToLower()))
            {
                Application.LogWarning("Attempting to create an item that does not exist in tool repository.");
                return null;
            }
            return manager.Create(data);
        }

        public void Destroy(BaseController controller)
        {
            ItemController itemController = controller as ItemController;
            // Controllers of any other type are ignored.
            if(itemController!=null)
                this.Destroy(itemController);
        }

        public void Destroy(ItemController controller)
        {
            controller.DestroyLinkedRoomObjective();
            Application.SystemServices.SystemManager.TimerManager.Remove(controller.DeliveryTimer);
            controller.DeliveryTimerExpiredCommand.ClearHandlers();
            manager.Destroy(controller);
        }

        public BaseController Find(int id)
        {
            return manager.Find(id);
        }

        public void Close()
        {
            notifyTutorial = null;
            foreach (ItemController controller in manager.Controllers)
            {
                Application.SystemServices.SystemManager.TimerManager.Remove(controller.DeliveryTimer);
                controller.DeliveryTimerExpiredCommand.ClearHandlers();
            }

            manager.Close();
        }
        public void PlaceInStorage(Object2DController controller)
        {
            StorageController storageController = manager.PlaceInStorage(controller);
            // Any Object2DController is stored with its current state, but only an ItemController
            // also gets timer handling.
            storageController.ItemState = controller.State.Current;
            ItemController itemController = controller as ItemController;
            if (itemController != null)
            {
                Application.SystemServices.SystemManager.TimerManager.Remove(itemController.DeliveryTimer);
                itemController.DeliveryTimerExpiredCommand.ClearHandlers();
                // StoredTime is the engine clock cut to whole seconds. TimeRemaining is read after
                // the timer has been removed from the timer manager. Only the controller is then
                // shallow-destroyed.
                storageController.StoredTime = (long)Application.SystemServices.EngineService.CurrentTimeInSeconds;
                storageController.TimeRemaining = itemController.DeliveryTimer.TimeRemaining;
                manager.ShallowDestroy(itemController);
            }
        }
    }
}
