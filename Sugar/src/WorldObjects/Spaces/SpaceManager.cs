namespace Sugar.WorldObjects.Spaces
{
    using Sugar.AbstractObjects;
    using Sugar.Common;
    using Sugar.Tasks.RoomTasks;
    using Sugar.WorldObjects.Items;
    using Sugar.WorldObjects.Walls;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;
    using Application = Sugar.Application;
    using Floors;

    /// <summary>
    /// Space Manager.
    /// </summary>
    public class SpaceManager : BaseControllerManager
    {
        /// <summary>
        /// The storage class name.
        /// </summary>
        private const string storageClass = "Space";

        /// <summary>
        /// The controllers of Spaces/rooms
        /// </summary>
        private readonly Dictionary<int, SpaceController> controllers = new Dictionary<int, SpaceController>();

        /// <summary>
        /// The deleted records that have not been persisted to CloudMine.
        /// </summary>
        private List<int> deletedRecords = new List<int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaceManager"/> class.
        /// </summary>
        public SpaceManager(RenderedSpaceScriptFactory renderedFactory)
        {
            this.RenderedFactory = renderedFactory;
        }

        /// <summary>
        /// Gets the list of controllers.
        /// </summary>
        /// <value>The controllers.</value>
        public List<SpaceController> Controllers
        {
            get { return this.controllers.Values.ToList(); }
        }

        /// <summary>
        /// Gets or sets the destroyed space callback
        /// </summary>
        public Action<object> DestroyedSpace { get; set; }

        /// <summary>
        /// Gets the storage class.
        /// </summary>
        public string StorageClass
        {
            get
            {
                return storageClass;
            }
        }

        /// <summary>
        /// Gets or sets the rendered factory.
        /// </summary>
        /// <value>The rendered factory.</value>
        public RenderedSpaceScriptFactory RenderedFactory { get; protected set; }

        /// <summary>
        /// Determines whether [can destroy] the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns><c>true</c> if [can destroy] the specified controller; otherwise, <c>false</c>.</returns>
        public bool CanDestroy(SpaceController controller)
        {
            // A space may be destroyed only while at least one other space with the same Room flag
            // remains; the count includes the one passed in.
            return this.controllers.Count(x => x.Value.Room == controller.Room) > 1;
        }

        /// <summary>
        /// Destroys the specified controller. Please use CanDestroy or the scripts that do this to make sure you can't crash the game this way.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public void Destroy(BaseController controller)
        {
            controller.Destroyed = true;
            
            var spaceController = (SpaceController)controller;

            // Remove the window from the parent
            Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(controller.RenderedObject);

            // Send event notification
            if (DestroyedSpace != null)
            {
                // Listeners are notified before the walls, floor and items are torn down, so they
                // can still read the space's contents.
                DestroyedSpace(spaceController);
            }

            // Loop through and handle items
            var systemManager = Application.SystemServices.SystemManager;
            // Items and walls are copied first because storing or destroying them detaches them
            // from the live lists.
            var itemControllers = new List<ItemController>(spaceController.Items);
            foreach (var itemController in itemControllers)
            {
                systemManager.ItemsManager.PlaceInStorage(itemController);
            }

            // Loop Through and destroy Walls
            // Destroy Floor
            var wallControllers = new List<WallController>(spaceController.Walls);
            foreach (var wallController in wallControllers)
            {
                systemManager.WallsManager.Destroy(wallController);
            }

            // Floor is passed without a null check, although the data overload can leave a space
            // without one.
            systemManager.FloorsManager.Destroy(spaceController.Floor);

            // The delivery timer is removed and its handlers cleared so an expiring timer cannot
            // act on a destroyed space.
            systemManager.TimerManager.Remove(spaceController.DeliveryTimer);
            spaceController.DeliveryTimerExpiredCommand.ClearHandlers();

            // Room tasks are destroyed before RemoveAll and the parent reset, while the space is
            // still linked.
            systemManager.TasksManager.Destroy(controller as SpaceController);
            controller.RemoveAll();            
            controller.Parent = null;

            UnityEngine.Object.Destroy(controller.RenderedObject.UnityGameObject);

            this.controllers.Remove(controller.Id);
            this.deletedRecords.Add(controller.Id);

            if (Application.SystemServices.GlobalData.SelectedItem == controller)
            {
                Application.SystemServices.GlobalData.SetSelectedItem(null);
            }
        }

        /// <summary>
        /// Closes this instance and removes the state in prep for a new load.
        /// </summary>
        public void Close()
        {
            this.RenderedFactory = null;
            foreach (var space in this.controllers.Values)
            {
                var spaceController = space;

                var systemManager = Application.SystemServices.SystemManager;
                // Close tears down timers and children but, unlike Destroy, records no deletions,
                // since the saved data is kept for the next load.
                systemManager.TimerManager.Remove(spaceController.DeliveryTimer);
                spaceController.DeliveryTimerExpiredCommand.ClearHandlers();

                spaceController.RemoveAll();
                spaceController.Parent = null;
                UnityEngine.Object.Destroy(spaceController.RenderedObject.UnityGameObject);

                if (Application.SystemServices.GlobalData.SelectedItem == spaceController)
                {
                    Application.SystemServices.GlobalData.SetSelectedItem(null);
                }
            }

            this.controllers.Clear();
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        /// <returns>System.Object.</returns>
        public IEnumerator Load()
        {
            // Called on every level start/load
            var counter = 0;

            var systemManager = Application.SystemServices.SystemManager;
            var manager = systemManager.GameDataManager;
            // Yields one frame after every ten spaces; the shape lookup runs only for new spaces
            // and throws if the shape is missing.
            var shapes = manager.FindAll<ShapeRuntime>().ToList();
            var spaceRuntimes = manager.Load<SpaceRuntime>();
            foreach (var space in spaceRuntimes)
            {
                if (!this.controllers.ContainsKey(space.Id))
                {
                    var space1 = space;
                    space.Shape = shapes.First(x => x.Id == space1.ShapeId);
                    this.Create(space);
                }

                counter++;
                if (counter < 10)
                {
                    continue;
                }

                counter = 0;
                yield return null;
            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            var spaces = new List<SpaceRuntime>();
            var shapes = new List<ShapeRuntime>();
            foreach (var controller in this.controllers.Values)
            {
                // A direct cast throws on a controller that does not implement the interface, so
                // the null check below only skips a null result.
                var data = (IGameData<SpaceRuntime>)controller;
                if (data == null)
                {
                    continue;
                }

                var runtime = data.GetData();
                spaces.Add(runtime);
                shapes.Add(runtime.Shape);
            }

            var manager = Application.SystemServices.SystemManager.GameDataManager;

            // The deleted list is not cleared, and space shapes are not deleted, so a destroyed
            // space leaves its shape record behind.
            foreach (var id in this.deletedRecords)
            {
                manager.Delete<SpaceRuntime>(id);
            }

            // Spaces are written before their shapes here, the reverse of the plot manager's
            // order.
            manager.Save(spaces);
            manager.Save(shapes);
        }

        /// <summary>
        /// Creates the space controller with the specified Identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>BaseController.</returns>
        public BaseController Create(int id)
        {
            var manager = Application.SystemServices.SystemManager.GameDataManager;
            var data = manager.Get<SpaceRuntime>(id);
            if (data == null)
            {
                return null;
            }

            data.Shape = manager.Get<ShapeRuntime>(data.ShapeId);
            return this.Create(data);
        }

        /// <summary>
        /// Creates the space controller by name (for newly built Spaces).
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>SpaceController.</returns>
        public SpaceController Create(string name)
        {
            // Create Space
            // Create Walls
            var feet = name.Equals("hallway", StringComparison.OrdinalIgnoreCase) ? 22f : 36f;
            var wallLength = Constants.ToMeters(feet);
            var spaceRuntime = new SpaceRuntime
                                   {
                                       Name = name,
                                       Items = new List<ItemRuntime>(),
                                       Id = Application.SystemServices.PlayerService.GenerateId(),
                                   };

            spaceRuntime.Shape = new ShapeRuntime
                                     {
                                         Top = 0,
                                         Left = 0,
                                         Width = wallLength,
                                         Height = wallLength,
                                         Id = Application.SystemServices.PlayerService.GenerateId(),
                                         ParentId = spaceRuntime.Id,
                                         ParentType = StorageClass,
                                     };

            // The shape id is set here because new spaces are saved with their ShapeId, unlike
            // plots, which set it at save time.
            spaceRuntime.ShapeId = spaceRuntime.Shape.Id;
            var spaceController = this.Create(spaceRuntime);

            // Create Walls for the Space
            var wallManager = Application.SystemServices.SystemManager.WallsManager;
            var floorManager = Application.SystemServices.SystemManager.FloorsManager;
            var height = spaceRuntime.Shape.Height;
            var width = spaceRuntime.Shape.Width;
            // Walls sit at the midpoints of the square's edges: for a 36-foot room converted to
            // metres L, south at (L/2,0,0), west at (0,0,L/2), north at (L/2,0,L), east at
            // (L,0,L/2).
            var mid = wallLength / 2;
            var controller = wallManager.Create(new Vector3(mid, 0, 0), width, "s");
            controller.Parent = spaceController;

            controller = wallManager.Create(new Vector3(0, 0, height / 2), height, "w");
            controller.Parent = spaceController;

            controller = wallManager.Create(new Vector3(mid, 0, height), width, "n");
            controller.Parent = spaceController;

            controller = wallManager.Create(new Vector3(wallLength, 0, height / 2), height, "e");
            controller.Parent = spaceController;

            var floorController = floorManager.Create(spaceController.Shape);
            floorController.Parent = spaceController;

            // CreatedCommand fires only after walls and floor are attached, so handlers see a
            // complete room.
            spaceController.CreatedCommand.Execute();

            return spaceController;
        }

        /// <summary>
        /// Creates the space controller from serialized data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>SpaceController.</returns>
        public SpaceController Create(SpaceRuntime data)
        {
            var controller = new SpaceController(data);
            // The space is registered before its walls, floor and items are created, so lookups
            // from them during creation can find it.
            this.controllers.Add(controller.Id, controller);

            var wallManager = Application.SystemServices.SystemManager.WallsManager;
            var floorManager = Application.SystemServices.SystemManager.FloorsManager;
            var itemManager = Application.SystemServices.SystemManager.ItemsManager;

            // Every space built here is flagged as a room, which CanDestroy relies on when
            // counting.
            controller.Room = true;

            var renderedSpace = this.RenderedFactory.CreateRenderedMesh(data);
            controller.RenderedSpace = renderedSpace;
            renderedSpace.SpaceController = controller;
            renderedSpace.UpdateCollider();

            // Set the walls
            controller.Walls = new List<WallController>();
            // Existing wall controllers are reused by id before new ones are made, so reloading
            // does not duplicate them; null entries are skipped.
            foreach (var wall in data.Walls)
            {
                if (wall == null)
                {
                    continue;
                }

                var found = wallManager.Find(wall.Id);
                found = found ?? wallManager.Create(wall);
                found.Parent = controller;
            }

            // Set the Space shape.
            controller.Shape = data.Shape;

            // Set the floor
            if (data.Floor != null)
            {
                var found = floorManager.Find(data.Floor.Id);
                found = found ?? floorManager.Create(data.Floor);
                found.Parent = controller;
            }

            controller.Items = new List<ItemController>();
            // Items is iterated without a null check, so serialized data must carry a list, even
            // an empty one.
            foreach (var item in data.Items)
            {
                var found = itemManager.Find(item.Id) ?? itemManager.Create(item);
                found.Parent = controller;
            }

            // Link this space to the Location
            Application.SystemServices.SystemManager.SetParentController(controller);
            // Position and orientation are applied after the space is linked to its parent, so
            // they are relative to it.
            renderedSpace.LocalPosition = data.LocalPosition;
            renderedSpace.SetLocalOrientation(data.LocalOrientation);

            return controller;
        }

        /// <summary>
        /// Sets the parents.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void SetParents(SpaceController controller)
        {
            controller.Walls.ForEach(w => w.Parent = controller);
            if (controller.Floor != null)
            {
                controller.Floor.Parent = controller;
            }
        }

        /// <summary>
        /// Finds the controller with the specified identifier
        /// </summary>
        /// <param name="id">The space identifier</param>
        /// <returns>SpaceController.</returns>
        public BaseController Find(int id)
        {
            return this.controllers.ContainsKey(id) ? this.controllers[id] : null;
        }

        /// <summary>
        /// Finds as matching space controllers by name
        /// </summary>
        /// <param name="name">The name of the space</param>
        /// <returns>all SpaceControllers with the name</returns>
        public List<SpaceController> FindAllByName(string name)
        {
            var spaces = this.controllers.Where(space => space.Value.Name == name).Select(space => space.Value);
            return spaces.ToList();
        }

        /// <summary>
        /// Assigns the task complete handlers to tasks.
        /// </summary>
        public void AssignTaskCompleteHandlersToTasks()
        {
            foreach (var space in this.Controllers)
            {
                // Only tasks whose ParentId equals this space's id get the space's completion
                // handler; calling this twice adds handlers twice.
                var tasks = Application.SystemServices.SystemManager.TasksManager.ActiveRoomTasks.FindAll(x => x.ParentId == space.Id);
                if (tasks != null && tasks.Count > 0)
                {
                    var spaceController = space;

                    foreach (var roomTask in tasks)
                    {
                        roomTask.CompletedCommand.AddHandler(spaceController.TaskCompletedHandler);
                    }
                }
            }
        }
    }
}
