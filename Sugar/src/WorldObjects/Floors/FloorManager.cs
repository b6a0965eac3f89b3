/*
 * Keeps the floors of the current world. It builds floor controllers and their rendered meshes
 * either from stored FloorRuntime records or from a new shape, tracks them by id, and writes them
 * back to game data. Every Create path ends in Create(FloorRuntime), which links the controller to
 * its rendered script, registers it, and gives it a floor texture. Destroy moves a floor's
 * contents into storage or onto the world and records the floor's id. The next Save then deletes
 * that stored record before saving the remaining floors and their shapes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Items.Specialty.TextureItem;
using Sugar.WorldObjects.Worlds;

namespace Sugar.WorldObjects.Floors
{
    public class FloorManager : BaseControllerManager
    {
        private const string storageClass = "Floor";

        /// <summary>
        /// Live floors keyed by controller Id. Create(FloorRuntime) adds entries with
        /// Dictionary.Add, which throws on a repeated id, so Load skips ids already present.
        /// </summary>
        private readonly Dictionary<int, FloorController> controllers = new Dictionary<int, FloorController>();
        /// <summary>
        /// Ids of floors removed by Destroy. Save deletes each of them from game data before it
        /// saves the remaining floors.
        /// </summary>
        private List<int> deletedRecords = new List<int>();

        public FloorManager(RenderedFloorScriptFactory renderedFactory)
        {
            this.RenderedFactory = renderedFactory;
        }

        public List<FloorController> Controllers
        {
            get { return controllers.Values.ToList(); }
        }

        public void Destroy(BaseController controller)
        {
            controller.Destroyed = true;
            FloorController floorController = controller as FloorController;
            SystemManager manager = Application.SystemServices.SystemManager;
            Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(controller.RenderedObject);
            // Starts from the floor's direct Object2Ds. Each of them is handed this same list
            // through RecursivelyGetChildren, so the steps below act on everything gathered there,
            // not only the top level.
            List<Object2DController> childObjects = 
                new List<Object2DController>(floorController.Object2Ds);
            foreach (var obj in floorController.Object2Ds)
            {
                obj.RecursivelyGetChildren(childObjects);
            }
            WorldController worldController = Application.SystemServices.SystemManager.WorldsManager.WorldController;
            {
                    // Coffers are copied into a separate list so they can be removed from
                    // childObjects inside the loop, which keeps them out of storage. The AssetType
                    // match ignores case.
                    List<Object2DController> cofferControllers = new List<Object2DController>(childObjects.Where(x=>x.ToolData.AssetType.Equals("Coffer", StringComparison.OrdinalIgnoreCase)));
                    foreach (Object2DController cofferController in cofferControllers)
                    {
                        childObjects.Remove(cofferController);
                        // A coffer outlives the floor. It is reparented to the world, and its
                        // world position is projected onto the world grid's movement plane and
                        // converted back, so it stays where it stood but on the world's plane.
                        cofferController.Parent = worldController;
                        Vector3 positionOnMovementPlane = worldController.RenderedObject.LocalGrid.PlaceWorldPointOnMovementPlane(cofferController.RenderedObject.WorldPosition);
                        cofferController.RenderedObject.WorldPosition = worldController.RenderedObject.LocalGrid.ToWorldPosition(positionOnMovementPlane);
                    }
                    foreach (Object2DController obj in childObjects)
                    {

                        manager.ItemsManager.PlaceInStorage(obj);
                    }
                    // Create assigns the floor0011 texture when a floor has no texture item of its
                    // own, and that texture is destroyed here. Any other texture is returned to
                    // storage.
                    if (floorController.FloorTexture.ToolData.Name != "floor0011")
                    {
                        manager.TextureItemManager.PlaceInStorage(floorController.FloorTexture);
                    }
                    else
                    {
                        manager.TextureItemManager.Destroy(floorController.FloorTexture);
                    }
                    // The floor is detached only after its contents are handled. Its scene object
                    // is then removed, its id is kept for Save, and it is dropped from the lookup.
                    floorController.RemoveAll();
                    floorController.Parent = null;
                    GameObject.Destroy(controller.RenderedObject.UnityGameObject);
                    deletedRecords.Add(controller.Id);
                    controllers.Remove(controller.Id);
                    if (Application.SystemServices.GlobalData.SelectedItem == controller)
                    {
                        Application.SystemServices.GlobalData.SetSelectedItem(null);
                    }
                }
        }

        public void Close()
        {
            // Tears down every floor without recording deletions, so their stored records remain
            // for the next Load. The dictionary is emptied only after the loop, because removing
            // entries inside the foreach would break the enumeration.
            foreach (var controller in controllers.Values)
            {
                FloorController floorController = controller;
                floorController.RemoveAll();
                floorController.Parent = null;
                floorController.StateChangeCommand.ClearHandlers();
                floorController.ClickCommand.ClearHandlers();
                floorController.CreatedCommand.ClearHandlers();
                floorController.InteractiveStateChangeCommand.ClearHandlers();
                GameObject.Destroy(controller.RenderedObject.UnityGameObject);
                if (Application.SystemServices.GlobalData.SelectedItem == controller)
                {
                    Application.SystemServices.GlobalData.SetSelectedItem(null);
                }
            }
            controllers.Clear();
        }

        public string StorageClass
        {
            get { return storageClass; }
        }

        public RenderedFloorScriptFactory RenderedFactory
        {
            get;
            protected set;
        }

        
        /// <summary>
        /// Creates a controller for each stored FloorRuntime not yet in the dictionary, attaching
        /// its shape by ShapeId first. The counter advances for every record, skipped ones
        /// included, and one frame is yielded per 50 records. With 120 records it pauses after the
        /// 50th and the 100th, then finishes the last 20 without a pause.
        /// </summary>
        public IEnumerator Load()
        {
            const int CoroutineStep = 50;
            int coroutine = 0;

            IGameDataManager gameDataMan = Application.SystemServices.SystemManager.GameDataManager;

            IEnumerable<FloorRuntime> data = gameDataMan.Load<FloorRuntime>();
            IEnumerable<ShapeRuntime> shapes = gameDataMan.FindAll<ShapeRuntime>();

            foreach (FloorRuntime d in data)
            {
                if (!controllers.ContainsKey(d.Id))
                {
                    // Copied to a local for the lambda. Enumerable.First throws if no loaded shape
                    // has the matching id.
                    FloorRuntime data1 = d;
                    d.Shape = shapes.First(x => x.Id == data1.ShapeId);
                    this.Create(d);
                }

                if (++coroutine >= CoroutineStep)
                {
                    coroutine = 0;
                    yield return null;
                }
            }
            
            yield break;
        }

        public void Save()
        {
            List<FloorRuntime> floors = new List<FloorRuntime>();
            List<ShapeRuntime> shapes = new List<ShapeRuntime>();
            // Gathers the current data of each floor and of its shape, so floors and shapes are
            // written by two separate Save calls.
            foreach (FloorController controller in controllers.Values)
            {
                IGameData<FloorRuntime> gameData = controller;
                 if (gameData != null)
                {
                    FloorRuntime data = gameData.GetData();
                    floors.Add(data);
                    shapes.Add(data.Shape);
                }
            }
            IGameDataManager gameDataMan = Application.SystemServices.SystemManager.GameDataManager;

            foreach (int deletedFloor in deletedRecords)
            {
                gameDataMan.Delete<FloorRuntime>(deletedFloor);
            }
            gameDataMan.Save(floors);
            gameDataMan.Save(shapes);
        }

        /// <summary>
        /// Returns null when no stored record has this id. Otherwise it attaches the shape by
        /// ShapeId and hands off to Create(FloorRuntime).
        /// </summary>
        public BaseController Create(int id)
        {
            IGameDataManager gameDataMan = Application.SystemServices.SystemManager.GameDataManager;
            FloorRuntime data = gameDataMan.Find<FloorRuntime>(id);
            if (data == null)
            {
                return null;
            }
            data.Shape = gameDataMan.Get<ShapeRuntime>(data.ShapeId);
            return Create(data);
        }

        /// <summary>
        /// The new record gets a fresh id, initial timer and state strings, and a zero local
        /// position. The shape's bounds are copied into a new ShapeRuntime with its own id,
        /// parented to this floor, so the passed object itself is never attached.
        /// </summary>
        public FloorController Create(ShapeRuntime shape)
        {
            FloorRuntime data = new FloorRuntime();
            data.TimerState = "NotStarted";
            data.State = "NotSet";
            data.Id = Application.SystemServices.PlayerService.GenerateId();
                data.Shape = new ShapeRuntime()
                {
                    Top = shape.Top,
                    Left = shape.Left,
                    Width = shape.Width,
                    Height = shape.Height,
                    Id = Application.SystemServices.PlayerService.GenerateId(),
                    ParentId = data.Id,
                    ParentType = StorageClass
                };
            data.LocalPosition = new Vector3();
            data.ShapeId = data.Shape.Id;
            FloorController controller = Create(data);
            // Only this path raises CreatedCommand; floors rebuilt from stored data do not.
            controller.CreatedCommand.Execute();
            return controller;
        }

        public FloorController Create(FloorRuntime data)
        {
            RenderedFloorScript script = RenderedFactory.CreateRenderedMesh(data);
            FloorController controller = new FloorController(data);
            controller.RenderedFloor = script;
            script.FloorController = controller;
            controllers.Add(controller.Id, controller);
            controller.Shape = data.Shape;
            bool isTextureSet = false;
            // A positive FloorItemId names a texture item, which is found or else created. If
            // neither yields one, or the id is zero or negative, the default floor0011 texture is
            // created in its Normal state.
            if (data.FloorItemId > 0)
            {
                var item = (Application.SystemServices.SystemManager.Find("TextureItem", data.FloorItemId) ??
                            Application.SystemServices.SystemManager.Create("TextureItem", data.FloorItemId));
                if (item != null)
                {
                    controller.FloorTexture = (TextureItemController) item;
                    isTextureSet = true;
                }
            }
            if (!isTextureSet)
            {
                var floorItem=Application.SystemServices.SystemManager.TextureItemManager.Create("floor0011");
                floorItem.State.Set("Normal");
                controller.FloorTexture = floorItem;
            }
            Application.SystemServices.SystemManager.SetParentController(controller);
            script.LocalPosition = data.LocalPosition;
            return controller;
        }

        public BaseController Find(int id)
        {
            if (!controllers.ContainsKey(id))
            {
                return null;
            }
            return controllers[id];
        }

        /// <summary>
        /// Empties the lookup, then deletes every stored FloorRuntime record, so a later Load finds
        /// no floors.
        /// </summary>
        public void Reset()
        {
            Clear();
            IGameDataManager gameDataMan = Application.SystemServices.SystemManager.GameDataManager;
            gameDataMan.Delete(gameDataMan.FindAll<FloorRuntime>().ToList());
        }

        public void Clear()
        {
            controllers.Clear();
        }
    }
}
