/*
 * Keeps the in-memory registry of storage controllers keyed by id and keeps it in step with
 * GameDataManager. Load builds controllers from stored records, Destroy queues ids for deletion,
 * and Save writes every live controller and deletes the queued ids. It also creates, tracks and
 * destroys ghost render objects that preview an item's placement, and keeps them aligned with the
 * camera orientation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sugar.Commands;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using UnityEngine;

namespace Sugar.AbstractObjects.Storages
{
    // the storages themselves
    public class StorageManager : BaseControllerManager
    {
        public List<IRenderedObject2D> Ghosts { get; set; }
        public string StorageClass { get { return "Storage"; } }

        /// <summary>
        /// Controllers by Id; ids must be unique because Create uses Dictionary.Add, which throws
        /// on a duplicate.
        /// </summary>
        private readonly Dictionary<int, StorageController> controllers = new Dictionary<int, StorageController>();
        /// <summary>
        /// Ids of destroyed controllers, deleted from storage on Save; nothing here removes entries
        /// from this list.
        /// </summary>
        private List<int> deletedRecords = new List<int>();

        public StorageManager()
        {
            Ghosts = new List<IRenderedObject2D>();
        }

        /// <summary>
        /// data must not be null, since its Id is read to register the controller.
        /// </summary>
        public StorageController Create(StorageRuntime data)
        {
            var controller = new StorageController(data, new global::Sugar.Commands.Command());

            controller.Id = data.Id;
            controller.Name = data.Name;

            controllers.Add(controller.Id, controller);

            return controller;
        }

        public BaseController Create(int id)
        {
            // Returns null when no stored record has this id; otherwise builds and registers a
            // controller from that record.
            var data = Application.SystemServices.SystemManager.GameDataManager.Get<StorageRuntime>(id);

            if (data == null)
            {
                return null;
            }

            return Create(data);
        }

        public StorageController Create(string name, string controllerType, bool questReward = false)
        {
            var data = new StorageRuntime()
            {
                Name = name,
                ControllerType = controllerType,
                QuestReward = questReward,
            };

            // The id comes from the player service before the controller is registered under it.
            data.Id = Application.SystemServices.PlayerService.GenerateId();
            var controller = Create(data);

            return controller;
        }

        /// <summary>
        /// Coroutine: it skips ids already registered and yields after every 50 records, so a large
        /// save loads over several frames.
        /// </summary>
        public IEnumerator Load()
        {
            var count = 0;
            var dataManager = Application.SystemServices.SystemManager.GameDataManager;
            foreach (var data in dataManager.FindAll<StorageRuntime>())
            {
                if (!controllers.ContainsKey(data.Id))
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
            var list = new List<StorageRuntime>();
            foreach (var controller in controllers.Values)
            {
                var data = controller as IGameData<StorageRuntime>;

                if (data != null)
                {
                    var gameData = data.GetData();
                    list.Add(gameData);
                }
            }

            var dataManager = Application.SystemServices.SystemManager.GameDataManager;
            // Deletions are applied before the live records are saved.
            foreach (var id in deletedRecords)
            {
                dataManager.Delete<StorageRuntime>(id);
            }

            dataManager.Save(list);
        }

        public void Reset()
        {
            Clear();

            var dataManager = Application.SystemServices.SystemManager.GameDataManager;
            // Clears the in-memory registry, then deletes every stored StorageRuntime record; the
            // deletion queue is left as is.
            dataManager.Delete(dataManager.FindAll<StorageRuntime>().ToList());
        }

        public List<StorageController> Controllers
        {
            // Builds a new list on each read, so callers can iterate it while controllers are
            // added or removed.
            get { return controllers.Values.ToList(); }
        }

        public BaseController Find(int id)
        {
            if (!controllers.ContainsKey(id))
            {
                return null;
            }

            return controllers[id];

        }

        public void Destroy(BaseController controller)
        {
            // Marks the controller destroyed and queues its id; the stored record disappears only
            // on the next Save.
            controller.Destroyed = true;
            controllers.Remove(controller.Id);
            deletedRecords.Add(controller.Id);
        }

        public void Close()
        {
            // Drops only the in-memory controllers; stored records and the deletion queue are
            // untouched.
            Clear();
        }

        public void Clear()
        {
            controllers.Clear();
        }

        // these are for creating a ghosts for placement
        public IRenderedObject2D CreateGhost(ItemController item)
        {
            var repositories = Application.SystemServices.Repositories;
            var renderedObject2dFactory = new RenderedObject2DFactory(repositories.ArtAssetObjectRepository, repositories.TextureRepository);
            var renderedGhost = renderedObject2dFactory.CreateGhost(item.ToolData);
            var ghostGameObject = renderedGhost.UnityGameObject;

            ghostGameObject.name = item.ToolData.StoreName;
            // HACK: while I make the ghost game object point to the button and not the object it will copy the world position of the button and not the item (to the worlds transform)
            ghostGameObject.transform.position = item.RenderedItem.UnityGameObject.transform.position;

            int ghostOrientation;
            if (item.ToolData.Door || item.ToolData.Window)
            {
                // Doors and windows take their parent's orientation: its Y rotation in degrees
                // divided by 90, rounded to the nearest whole quarter turn, so 270 becomes 3.
                ghostOrientation = System.Convert.ToInt32(item.Parent.RenderedObject.UnityGameObject.transform.localEulerAngles.y / 90);
            }
            else
            {
                ghostOrientation = item.RenderedItem.GetLocalOrientation();
            }

            renderedGhost.SetLocalOrientation(ghostOrientation);
            renderedGhost.SetShaderState(ShaderState.Ghost);

            // Parented to the world's root object so it moves with the world.
            ghostGameObject.transform.SetParent(Application.SystemServices.SystemManager.WorldsManager.WorldController.RenderedObject.UnityGameObject.transform);

            // Tracked so SetCameraOrientation can update it and DestroyGhost can remove it.
            Ghosts.Add(renderedGhost);

            return renderedGhost;
        }

        public void DestroyGhost(IRenderedObject2D ghost)
        {
            Ghosts.Remove(ghost);
            // UnityEngine.Object.Destroy removes the scene object; the list entry is dropped
            // first.
            Object.Destroy(ghost.UnityGameObject);
        }

        public void SetCameraOrientation(int orientation)
        {
            Ghosts.ForEach(g => g.SetCameraOrientation(orientation));
        }
    }
}
