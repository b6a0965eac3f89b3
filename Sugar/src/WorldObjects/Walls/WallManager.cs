/*
 * Creates, loads, saves and tears down wall controllers, keyed by id in one dictionary that every
 * method shares. Load streams stored wall records through Create(WallRuntime), which builds the
 * rendered mesh, re-creates and parents the wall's items, doors and windows, and attaches interior
 * and exterior textures, falling back to a "wall0010" texture. Destroy sends a wall's children to
 * storage or back to the world, removes the wall and queues its id, so Save deletes that record
 * before saving the remaining walls. Close drops all controllers without queuing deletions.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Sugar.Common;
using Sugar.WorldObjects.Items;
using UnityEngine;

namespace Sugar.WorldObjects.Walls
{
    public class WallManager : BaseControllerManager
    {
        private const string storageClass = "Wall";
        /// <summary>
        /// Keyed by wall Id; Create(WallRuntime) uses Dictionary.Add, so building a second
        /// controller for an id already present throws.
        /// </summary>
        private readonly Dictionary<int, WallController> controllers = new Dictionary<int, WallController>();
        /// <summary>
        /// Ids of destroyed walls; Save issues a delete for each one before saving the walls that
        /// remain.
        /// </summary>
        private List<int> deletedRecords = new List<int>();

        public WallManager(RenderedWallScriptFactory renderedFactory)
        {
            RenderedFactory = renderedFactory;
        }

        public string StorageClass
        {
            get { return storageClass; }
        }

        /// <summary>
        /// Builds a fresh list on each call, so a list already returned is unaffected when the
        /// dictionary changes later.
        /// </summary>
        public List<WallController> Controllers
        {
            get { return controllers.Values.ToList(); }
        }

        public RenderedWallScriptFactory RenderedFactory { get; protected set; }

        /// <summary>
        /// Coroutine that yields after every 20 records, skipped or created, to spread the work
        /// over frames; 45 records yield twice, after the 20th and 40th.
        /// </summary>
        public IEnumerator Load()
        {
            var count = 0;
            var dataCollection = Application.SystemServices.SystemManager.GameDataManager.Load<WallRuntime>();
            foreach (var data in dataCollection)
            {
                // Skipping ids already loaded keeps a repeated Load from throwing in
                // Dictionary.Add.
                if (!controllers.ContainsKey(data.Id)) Create(data);

                if (++count >= 20)
                {
                    count = 0;
                    yield return null;
                }
            }
        }


        /// <summary>
        /// Only controllers that implement IGameData&lt;WallRuntime&gt; contribute data; any others
        /// are left out of the save.
        /// </summary>
        public void Save()
        {
            var walls = new List<WallRuntime>();

            foreach (var controller in controllers.Values) {
                var dataItem = controller as IGameData<WallRuntime>;
                if (dataItem != null)
                {
                    walls.Add(dataItem.GetData());
                }
            }

            IGameDataManager gameDataManager = Application.SystemServices.SystemManager.GameDataManager;

            // Queued deletions run before the surviving walls are saved.
            foreach(int recordId in deletedRecords) {
                gameDataManager.Delete<WallRuntime>(recordId);
            }
            gameDataManager.Save<WallRuntime>(walls);
        }

        /// <summary>
        /// The controller is expected to be a WallController; any other type makes wallController
        /// null and the first member access throws. Destroyed is flagged before anything else is
        /// torn down.
        /// </summary>
        public void Destroy(BaseController controller)
        {
            controller.Destroyed = true;
            var wallController = controller as WallController;
            var systemManager = Application.SystemServices.SystemManager;

            Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(controller.RenderedObject);

            // reparent coffers to the world & place doors, windows and wall items in storage
            var itemsToStore = new List<Object2DController >(wallController.WallItems.Cast<Object2DController>());
            // Adds every descendant of each wall item, so nested items are stored along with their
            // parents.
            foreach(var item in wallController.WallItems)
            {
                item.RecursivelyGetChildren(itemsToStore);
            }
            var worldController = systemManager.WorldsManager.WorldController;
            // Coffers, matched on AssetType ignoring case, are removed from the storage list and
            // reparented to the world instead of being stored.
            var cofferItems = itemsToStore.Where(x => x.ToolData.AssetType.Equals("coffer", System.StringComparison.OrdinalIgnoreCase)).ToList();
            foreach(var cofferItem in cofferItems) {
                itemsToStore.Remove(cofferItem);
                cofferItem.Parent = worldController;
                worldController.RenderedObject.LocalGrid.PlaceWorldPointOnMovementPlane(cofferItem.RenderedObject.WorldPosition);
            }

            // Doors and windows are added after the coffer filter, and their own children are not
            // gathered.
            itemsToStore.AddRange(wallController.Doors.Cast<Object2DController>());
            itemsToStore.AddRange(wallController.Windows.Cast<Object2DController>());

            foreach(var item in itemsToStore) {
                systemManager.ItemsManager.PlaceInStorage(item);
            }

            // store textures that are not baked-in, destroy baked-in ones
            if(wallController.InteriorTexture.ToolData.Name != "wall0010") {
                systemManager.TextureItemManager.PlaceInStorage(wallController.InteriorTexture);
            }
            else {
                systemManager.TextureItemManager.Destroy(wallController.InteriorTexture);
            }
            if(wallController.ExteriorTexture.ToolData.Name != "wall0010") {
                systemManager.TextureItemManager.PlaceInStorage(wallController.ExteriorTexture);
            }
            else {
                systemManager.TextureItemManager.Destroy(wallController.ExteriorTexture);
            }
            
            // Children are cleared and the wall unparented before its GameObject is destroyed; the
            // id is then queued for Save and dropped from the dictionary.
            wallController.RemoveAll();
            wallController.Parent = null;
            Object.Destroy(controller.RenderedObject.UnityGameObject);
            deletedRecords.Add(controller.Id);
            controllers.Remove(controller.Id);

            // Clears the global selection if it still points at the wall just destroyed.
            if(Application.SystemServices.GlobalData.SelectedItem == controller) {
                Application.SystemServices.GlobalData.SetSelectedItem(null);
            }
        }

        /// <summary>
        /// Also clears RenderedFactory, so Create(WallRuntime) would fail at CreateRenderedMesh
        /// afterwards. No ids are queued, so stored wall records survive Close, and wall items and
        /// textures are not sent to storage.
        /// </summary>
        public void Close()
        {
            RenderedFactory = null;
            
            foreach (var controller in controllers.Values) {
                if(Application.SystemServices.GlobalData.SelectedItem == controller) {
                    Application.SystemServices.GlobalData.SetSelectedItem(null);
                }
                controller.RemoveAll();
                controller.Parent = null;

                Object.Destroy(controller.RenderedObject.UnityGameObject);
            }
            controllers.Clear();
        }

        /// <summary>
        /// Returns null when no record is stored for the id; it does not check whether a controller
        /// for that id already exists.
        /// </summary>
        public BaseController Create(int id)
        {
            var existingData = Application.SystemServices.SystemManager.GameDataManager.Get<WallRuntime> (id);
            if (existingData == null)
            {
                return null;
            }
            return Create(existingData);
        }

        /// <summary>
        /// Only brand-new walls get a generated id and run CreatedCommand; walls rebuilt from
        /// stored data skip both.
        /// </summary>
        public WallController Create(Vector3 localPosition, float length, string direction) {
            var wall = new WallRuntime();
            wall.LocalPosition = localPosition;
            wall.Length = length;
            wall.Direction = direction;
            wall.Id = Application.SystemServices.PlayerService.GenerateId();


            var controller = Create(wall);
            controller.CreatedCommand.Execute();
            return controller;
        }

        /// <summary>
        /// The controller is registered before its children are created. The mesh is chosen by
        /// Direction, and each child list is replaced with an empty one before the stored items are
        /// re-created and parented to this wall.
        /// </summary>
        public WallController Create(WallRuntime data)
        {
            var controller = new WallController(data);
            controllers.Add(controller.Id, controller);

            var renderObject = RenderedFactory.CreateRenderedMesh(data.Direction);
            controller.RenderedWall = renderObject;
            renderObject.WallController = controller;

            controller.WallItems = new List<ItemController>();
            foreach (var itemData in data.WallItems)
            {
                var item = Application.SystemServices.SystemManager.ItemsManager.Create(itemData);
                // Items for which ItemsManager.Create returns null are silently dropped.
                if (item != null) item.Parent = controller;
            }

            controller.Doors = new List<ItemController>();
            foreach (var itemData in data.Doors)
            {
                var item = Application.SystemServices.SystemManager.ItemsManager.Create(itemData);
                if (item != null) item.Parent = controller;
            }
            
            controller.Windows = new List<ItemController>();
            foreach (var itemData in data.Windows)
            {
                var item = Application.SystemServices.SystemManager.ItemsManager.Create(itemData);
                if (item != null) item.Parent = controller;
            }
            
            // Position, direction and the immediate mesh update are applied only after every child
            // has been parented.
            Application.SystemServices.SystemManager.SetParentController(controller);
            renderObject.LocalPosition = data.LocalPosition;
            renderObject.SetDirection(data.Direction);
            renderObject.UpdateImmediately(false);
            renderObject.UpdateLocalGrids();

            
            bool foundTexture = false;
            // A positive stored id first looks for an existing texture controller, then creates
            // one from the id; an id of 0 or less, or a null from both, falls through to the
            // default below.
            if(data.InteriorItemId > 0) {
                var interiorTexture = Application.SystemServices.SystemManager.TextureItemManager.Find(data.InteriorItemId) ?? Application.SystemServices.SystemManager.TextureItemManager.Create(data.InteriorItemId);
                if(interiorTexture != null) {
                    // The cast throws InvalidCastException if the found controller is not a
                    // TextureItemController.
                    controller.InteriorTexture = (Sugar.WorldObjects.Items.Specialty.TextureItem.TextureItemController) interiorTexture;
                    foundTexture = true;
                }
            }
            if(!foundTexture) {
                var interiorTexture = Application.SystemServices.SystemManager.TextureItemManager.Create("wall0010");
                interiorTexture.State.Set("Normal");
                controller.InteriorTexture = interiorTexture;
            }

            // Reset so the exterior texture is resolved independently of the interior result.
            foundTexture = false;
            if(data.ExteriorItemId > 0) {
                var exteriorTexture = Application.SystemServices.SystemManager.TextureItemManager.Find(data.ExteriorItemId) ?? Application.SystemServices.SystemManager.TextureItemManager.Create(data.ExteriorItemId);
                if(exteriorTexture != null) {
                    controller.ExteriorTexture = (Sugar.WorldObjects.Items.Specialty.TextureItem.TextureItemController) exteriorTexture;
                    foundTexture = true;
                }
            }
            if(!foundTexture) {
                var exteriorTexture = Application.SystemServices.SystemManager.TextureItemManager.Create("wall0010");
                exteriorTexture.State.Set("Normal");
                controller.ExteriorTexture = exteriorTexture;
            }
            return controller;
        }

        [System.Obsolete]
        private Material GetExteriorMaterial(WallController controller, ITextureRepository textureRepository)
        {
            // Builds a Diffuse material from the first image of the exterior texture; First()
            // throws if that texture has no images.
            return new Material(Shader.Find("Diffuse"))
            {
                mainTexture = textureRepository.GetTexture(controller.ExteriorTexture.ToolData.Images.First().FileId).SourceTexture
            };
        }

        [System.Obsolete]
        private Material GetInteriorMaterial(WallController controller, ITextureRepository textureRepository)
        {
            // Same as GetExteriorMaterial, using the interior texture.
            return new Material(Shader.Find("Diffuse"))
            {
                mainTexture = textureRepository.GetTexture(controller.InteriorTexture.ToolData.Images.First().FileId).SourceTexture
            };
        }

        /// <summary>
        /// Points every item, door and window of the wall, and both of its textures, back at this
        /// wall.
        /// </summary>
        private void SetParents(WallController controller)
        {
            controller.WallItems.ForEach(wall => wall.Parent = controller);
            controller.Doors.ForEach(door => door.Parent = controller);
            controller.Windows.ForEach(window => window.Parent = controller);
            controller.InteriorTexture.Parent = controller;
            controller.ExteriorTexture.Parent = controller;
        }


        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public BaseController Find(int id)
        {
            if (!controllers.ContainsKey(id))
            {
                return null;
            }
            return controllers[id];
        }

        /// <summary>
        /// true raises and false collapses every wall, iterating over a snapshot taken from
        /// Controllers.
        /// </summary>
        public void SetWallStates(bool setToUp) {
            if(setToUp) {
                foreach(var wall in Controllers) {
                    wall.Raise();
                }
            }
            else {
                foreach(var wall in Controllers) {
                    wall.Collapse();
                }
            }
        }
    }
}
