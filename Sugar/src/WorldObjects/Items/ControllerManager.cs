/*
 * Keeps the live controllers of one type keyed by their id, building each one with its rendered
 * object from a data record and tearing them down again. Create links controller and rendered
 * object to each other, copies the record's placement and flags onto them, and registers the
 * controller. Load and Save move the whole set between memory and the game data manager. Destroy
 * queues the id for deletion and subtracts prestige before ShallowDestroy, which only undoes the
 * in-memory and scene side. Create needs RenderedFactory, which Close sets to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sugar.AbstractObjects;
using Sugar.AbstractObjects.Storages;

namespace Sugar.WorldObjects.Items
{
    public class ControllerManager<TControllerType, TDataType>  where TControllerType : Object2DController, IGameData<TDataType>, new() where TDataType : Object2D, new()
    {
        /// <summary>
        /// Keyed by controller Id. Values are typed as the base controller, so Controllers and Find
        /// cast them back to TControllerType.
        /// </summary>
        internal readonly Dictionary<int, Object2DController> ControllersDictionary = new Dictionary<int, Object2DController>();

        /// <summary>
        /// Ids queued by Destroy; Save deletes each from storage and then empties the list.
        /// </summary>
        public List<int> deletedRecords = new List<int>();

        public ControllerManager(IRenderedObject2DFactory renderedFactory)
        {
            RenderedFactory = renderedFactory;
        }

        public IRenderedObject2DFactory RenderedFactory { get; set; }

        public List<TControllerType> Controllers {
            // Builds a new list on every read, so adding to or removing from the result leaves the
            // dictionary unchanged.
            get { return new List<TControllerType>(ControllersDictionary.Values.Cast<TControllerType>()); }
        }

        /// <summary>
        /// If a controller with the same Id is already registered, a new controller and rendered
        /// object are still built and returned, but the dictionary keeps the earlier one.
        /// </summary>
        public TControllerType Create(TDataType data)
        {
            var controller = new TControllerType();
            var renderedObject2D = RenderedFactory.CreateRenderedObject2D(data.Name);

            // Controller and rendered object are linked in both directions before the data is
            // applied.
            controller.RenderedItem = renderedObject2D;
            renderedObject2D.Object2DController = controller;

            controller.SetData(data);
            Application.SystemServices.SystemManager.SetParentController(controller);

            renderedObject2D.LocalPosition = data.LocalPosition;
            renderedObject2D.SetLocalOrientation(data.LocalOrientation);
            renderedObject2D.Object2DController.Immutable = data.Immutable;
            renderedObject2D.Object2DController.PlotObject = data.PlotObject;
            
            if (!ControllersDictionary.ContainsKey(controller.Id))
            {
                ControllersDictionary.Add(controller.Id, controller);
            }

            return controller;
        }

        public TControllerType Create(string name)
        {
            var data = new TDataType();
            data.Name = name;
            // A new name-only record gets a fresh id from the player service before it is built.
            data.Id = Application.SystemServices.PlayerService.GenerateId();
            TControllerType controller = Create(data);
            return controller;
        }

        public TControllerType Create(int id)
        {
            var data = Application.SystemServices.SystemManager.GameDataManager.Find<TDataType>(id);
            // No stored record with this id: nothing is built and the caller gets null.
            if (data == null)
            {
                return null;
            }

            return Create(data);
        }

        /// <summary>
        /// Runs as an iterator so the caller can spread the work over several steps. It yields null
        /// after every 50 records. Already registered ids are skipped but still counted. For 120
        /// records it yields after the 50th and the 100th, and then ends after the last 20 without
        /// a final yield.
        /// </summary>
        public IEnumerator Load()
        {
            var dataCollection = Application.SystemServices.SystemManager.GameDataManager.Load<TDataType>();
            var count = 0;
            foreach (var data in dataCollection)
            {
                if (!ControllersDictionary.ContainsKey(data.Id))
                {
                    Create(data);
                }
                
                count++;
                if (count >= 50)
                {
                    count = 0;
                    yield return null;
                }
            }
        }

        public void Save()
        {
            var collection = new List<TDataType>();
            foreach (Object2DController controller in ControllersDictionary.Values)
            {
                // Only controllers that expose IGameData of this record type contribute a record
                // to the save.
                var gameDataController = controller as IGameData<TDataType>;
                if (gameDataController != null)
                {
                    TDataType data = gameDataController.GetData();
                    collection.Add(data);
                }
            }

            IGameDataManager gameDataManager = Application.SystemServices.SystemManager.GameDataManager;
            // Queued deletions are applied before the current set is saved.
            foreach (int id in deletedRecords)
            {
                gameDataManager.Delete<TDataType>(id);
            }

            deletedRecords.Clear();
            Application.SystemServices.SystemManager.GameDataManager.Save(collection);
        }

        public TControllerType Find(int id)
        {
            if (!ControllersDictionary.ContainsKey(id))
            {
                return null;
            }

            // Also returns null when the stored controller is not a TControllerType.
            return (ControllersDictionary[id] as TControllerType);
        }

        public void Destroy(TControllerType controller)
        {
            var object2D = controller as Object2DController;
            if (object2D != null)
            {
                deletedRecords.Add(object2D.Id);
                // Prestige is taken back only for objects whose state is "Normal".
                if (object2D.State.Current == "Normal")
                {
                    Application.SystemServices.GlobalData.SubstractPrestige(controller.ToolData.Quality);
                }

                ShallowDestroy(controller);
            }
        }

        /// <summary>
        /// Removes the controller from the scene and from this manager without queuing a storage
        /// delete. It marks the controller destroyed, drops it as the selected item, detaches its
        /// children and its parent, unregisters its windows and render-order node, destroys the
        /// rendered object and clears five command handler lists so no subscriber keeps running on
        /// it.
        /// </summary>
        public void ShallowDestroy(TControllerType controller)
        {
            var object2D = controller as Object2DController;
            if (object2D != null)
            {
                controller.Destroyed = true;
                if (Application.SystemServices.GlobalData.SelectedItem == controller)
                {
                    Application.SystemServices.GlobalData.SetSelectedItem(null);
                }

                object2D.RemoveAll();
                object2D.Parent = null;
                // The Equals(null) test also catches a rendered object whose own equality reports
                // it as already gone, even though the reference is not null.
                if (object2D.RenderedObject != null && !object2D.RenderedObject.Equals(null))
                {
                    Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(object2D.RenderedItem);
                    Application.SystemServices.SystemManager.RenderOrderManager.RemoveObject2DNode(object2D.RenderedItem);
                    object2D.RenderedObject.Destroy();
                }
                
                ControllersDictionary.Remove(object2D.Id);

                controller.ClickCommand.ClearHandlers();
                controller.CreatedCommand.ClearHandlers();
                controller.InteractiveStateChangeCommand.ClearHandlers();
                controller.NewStateEnteredCommand.ClearHandlers();
                controller.StateChangeCommand.ClearHandlers();
            }
        }

        public void Close()
        {
            RenderedFactory = null;

            // Controllers is a copy, so ShallowDestroy can remove entries from the dictionary
            // while this loop runs.
            foreach (TControllerType controller in Controllers)
            {
                ShallowDestroy(controller);
            }

            Controllers.Clear();
        }

        public void SetCameraOrientation(int rotation)
        {
            // Passes the same rotation value to every rendered item.
            foreach (Object2DController controller in ControllersDictionary.Values)
            {
                controller.RenderedItem.SetCameraOrientation(rotation);
            }
        }

        /// <summary>
        /// The floaters are attached to the rendered item, so they are shown before the controller
        /// is destroyed. The storage entry is flagged as a reward when the asset type is "reward"
        /// in any letter case. It also inherits the controller's TaskConsumed value.
        /// </summary>
        public StorageController PlaceInStorage(Object2DController controller)
        {
            var prestige = Application.SystemServices.GlobalData.ConvertQualityToPrestige(controller.ToolData.Quality);
            var effectsManager = Application.SystemServices.SystemManager.EffectsManager;
            effectsManager.Float(effectsManager.PrestigeFloater, prestige, controller.RenderedItem, 0, true);
            effectsManager.Float(effectsManager.TextFloater, "in storage", controller.RenderedItem, 1);

            StorageController storageController = Application.SystemServices.SystemManager.StorageManager.Create(
                controller.ToolData.Name, controller.StorageClass, controller.ToolData.AssetType.ToLower() == "reward");
            storageController.TaskConsumed = controller.TaskConsumed;

            Application.SystemServices.SystemManager.Destroy(controller);
            return storageController;
        }
    }
}
