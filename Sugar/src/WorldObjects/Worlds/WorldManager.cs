/*
 * Holds the single world controller. Create() loads the first stored world record or builds a
 * default 300 by 300 world, and Create(WorldRuntime) wires up the controller, empty child lists
 * and the rendered world. Find and Create(int) ignore the id and return that same controller.
 * Destroy only flags the controller and queues its id; Save deletes queued records and then saves
 * the current world. Close clears handlers and lists, destroys the rendered object and leaves
 * WorldController null until Create runs again.
 */
using System.Collections.Generic;
using System.Linq;
using Sugar.WorldObjects.Items;
using UnityEngine;

using System.Collections;

namespace Sugar.WorldObjects.Worlds
{
    public class WorldManager : BaseControllerManager, ICameraOrientation
    {
        private const string storageClass = "World";

        public WorldController WorldController { get; protected set; }

        public string StorageClass
        {
            get { return storageClass; }
        }

        public RenderedWorldScriptFactory RenderedWorldFactory { get; protected set; }

        private List<int> deletedRecords = new List<int>();

        public WorldManager(RenderedWorldScriptFactory renderedWorldFactory)
        {
            this.RenderedWorldFactory = renderedWorldFactory;
        }

        public BaseController Find(int id)
        {
            // The id is ignored; the result is null before Create or after Close.
            return WorldController;
        }

        public BaseController Create(int id)
        {
            return WorldController;
        }

        public void Destroy(BaseController controller)
        {
            // The controller is flagged and its id queued, but its rendered object and
            // WorldController stay in place.
            controller.Destroyed = true;
            Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(controller.RenderedObject);
            deletedRecords.Add(controller.Id);
        }

        public void Close()
        {
            // Clearing the handlers stops the commands from calling handlers registered against
            // this world.
            WorldController.ClickCommand.ClearHandlers();
            WorldController.CreatedCommand.ClearHandlers();
            WorldController.InteractiveStateChangeCommand.ClearHandlers();
            WorldController.StateChangeCommand.ClearHandlers();
            WorldController.Spaces.Clear();
            WorldController.Plots.Clear();
            WorldController.Items.Clear();
            WorldController.Parent = null;

            Object.Destroy(WorldController.RenderedObject.UnityGameObject);
            WorldController = null;
        }

        public WorldController Create(WorldRuntime world)
        {
            // Replaces WorldController unconditionally. The child lists start empty, so the items,
            // plots and spaces stored in the record are not rebuilt here; UpdateMesh runs only
            // after RenderedWorld has been assigned.
            WorldController = new WorldController(world);
            WorldController.Bounds = new Vector3(world.BoundsX, world.BoundsY, world.BoundsZ);
            var worldObject = RenderedWorldFactory.CreateRenderedWorld(WorldController);
            WorldController.Plots = new List<Plots.PlotController>();
            WorldController.Items = new List<ItemController>();
            WorldController.Spaces = new List<Spaces.SpaceController>();
            WorldController.RenderedWorld = worldObject;
            WorldController.RenderedWorld.UpdateMesh();

            return WorldController;
        }

        public WorldController Create()
        {
            // Returns the existing controller, so repeated Load or Create calls do not rebuild the
            // world.
            if (WorldController != null) return WorldController;

            var collection = Application.SystemServices.SystemManager.GameDataManager.Load<WorldRuntime>();
            WorldRuntime world;
            if (collection.Any())
            {
                // If several records are stored, only the first one is used.
                world = collection.First();
            }
            else
            {
                world = new WorldRuntime();
                world.Items = new List<ItemRuntime>();
                world.Plots = new List<Plots.PlotRuntime>();
                world.Spaces = new List<Spaces.SpaceRuntime>();
                world.State = "NotSet";
                world.TimerState = "NotStarted";
                world.BoundsX = 300;
                world.BoundsY = 0;
                world.BoundsZ = 300;
                world.Id = Application.SystemServices.PlayerService.GenerateId();
            }

            WorldController = Create(world);
            return WorldController;
        }

        public IEnumerator Load()
        {
            // All of the work is synchronous; the coroutine yields only once, after the world
            // exists.
            Create();
            yield return 1;
        }

        public void Save()
        {
            IGameDataManager gameDataManager = Application.SystemServices.SystemManager.GameDataManager;

            foreach(int recordId in deletedRecords) {
                gameDataManager.Delete<WorldRuntime>(recordId);
            }
            
            // When WorldController is null or does not implement IGameData<WorldRuntime>, only the
            // queued deletions take effect.
            var dataItem = WorldController as IGameData<WorldRuntime>;
            if (dataItem != null)
            {
                WorldRuntime data = dataItem.GetData();

                gameDataManager.Save<WorldRuntime>(data);
            }
        }

        public void SetCameraOrientation(int rotation)
        {
            // Needs a world created first; after Close, WorldController is null and this throws.
            WorldController.RenderedWorld.SetCameraOrientation(rotation);
        }
    }
}
