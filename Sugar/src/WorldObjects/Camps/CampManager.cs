/*
 * Manages camps: builds them from camp JSON or stored records, keeps them keyed by id, and tears
 * them down, saves them and upgrades them. Every create path ends in the private
 * Create(CampRuntime, bool). That method renders the camp, sets its spawn points, registers it
 * and, when given, spawns the camp's items from the tool data. Destroy queues the camp's id in
 * deleteList, and the next Save deletes those stored records. A camp level-up destroys the old
 * camp and builds the next level's camp from "Camps/{Type}{Level}" at the same position and
 * orientation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sugar.Common;
using Sugar.Commands;
using Sugar.AbstractObjects;
using Sugar.Tools.CampConfiguration;
using Sugar.WorldObjects.Camps.Components;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Items.Specialty.Tree;

using UnityEngine;

namespace Sugar.WorldObjects.Camps
{
    public class CampManager : BaseControllerManager, ICameraOrientation
    {
        public IRenderedCampFactory RenderedFactory { get; set; }

        public string StorageClass
        {
            get { return "Camp"; }
        }

        /// <summary>
        /// Returns a new list on each call, so code that adds to or clears this list never changes
        /// ControllersDictionary.
        /// </summary>
        public List<CampController> Controllers
        {
            get { return new List<CampController>(ControllersDictionary.Values); }
        }

        /// <summary>
        /// Camps keyed by controller id. Create, Load and Find all check or use this map, so a camp
        /// id appears here at most once.
        /// </summary>
        internal readonly Dictionary<int, CampController> ControllersDictionary = new Dictionary<int, CampController>();

        public int KnightCount { get { return Application.SystemServices.SystemManager.NpcManager.KnightCount; } }
        public int AvailableKnights { get { return Application.SystemServices.SystemManager.NpcManager.AvailableKnights; } }

        public int MerchantCount { get { return Application.SystemServices.SystemManager.NpcManager.MerchantCount; } }
        public int AvailableMerchants { get { return Application.SystemServices.SystemManager.NpcManager.AvailableMerchants; } }

        /// <summary>
        /// Ids of camps removed by Destroy, kept until Save deletes their stored records; Close
        /// doesn't add to it.
        /// </summary>
        private List<int> deleteList = new List<int>();

        public CampManager(IRenderedCampFactory renderedFactory)
        {
            RenderedFactory = renderedFactory;
        }

        /// <summary>
        /// Deserializes the JSON into CampToolData and builds a new camp from it, giving it fresh
        /// ids as the CampToolData overload does.
        /// </summary>
        public CampController Create(string jsonCampToolData)
        {
            var campToolData = GetCampToolDataFromJson(jsonCampToolData);
            var controller = Create(campToolData);

            return controller;
        }

        // Used by starter placement
        public CampController Create(CampToolData campToolData)
        {
            // Copies type, level, size and position from the tool data into a new runtime record;
            // the camp's Name is set to its Type.
            var data = new CampRuntime();
            data.Name = campToolData.Type;
            data.Shape = new ShapeRuntime(0, 0, campToolData.Width, campToolData.Height);
            data.Type = campToolData.Type;
            data.Level = campToolData.Level;
            data.LocalPosition = new Vector3(campToolData.XPosition, campToolData.YPosition, campToolData.ZPosition);

            // Generate Ids based on this object
            data.Id = Application.SystemServices.PlayerService.GenerateId();
            // The shape is linked back to its camp through ParentId and ParentType, and ShapeId
            // mirrors the shape's own id so Save and Create(int) can pair camp and shape records
            // again.
            data.Shape.ParentId = data.Id;
            data.Shape.ParentType = data.StorageClass;
            data.Shape.Id = Application.SystemServices.PlayerService.GenerateId();
            data.ShapeId = data.Shape.Id;
            // Passing true skips the per-level resource lookup, so the size set above is kept; the
            // items therefore come from the given tool data on the next line.
            var controller = Create(data, true);
            LoadCampData(campToolData, controller);

            return controller;
        }

        public BaseController Create(int id)
        {
            // Rebuilds one camp from storage and returns null when no camp record has this id.
            var dataManager = Application.SystemServices.SystemManager.GameDataManager;
            var campToolData = dataManager.Get<CampRuntime>(id);

            if (campToolData == null)
            {
                return null;
            }

            // The stored camp record holds only ShapeId, so its shape is fetched separately before
            // the camp is built.
            campToolData.Shape = dataManager.Get<ShapeRuntime>(campToolData.ShapeId);

            var campController = Create(campToolData);
            return campController;
        }

        public CampController Create(CampRuntime data)
        {
            return Create(data, false);
        }

        /// <summary>
        /// Shared builder: when campTool is false the camp's size and items come from the resource
        /// for its Type and Level. For example, type "KnightCamp" at level 2 reads
        /// "Camps/KnightCamp2".
        /// </summary>
        private CampController Create(CampRuntime data, bool campTool)
        {
            CampToolData campToolData = null;
            if (!campTool)
            {
                campToolData = GetCampToolData(data.Type, data.Level);
                data.Shape.Width = campToolData.Width;
                data.Shape.Height = campToolData.Height;
            }
            else
            {
                // Falls back to a 40 by 40 shape when the caller gave none.
                data.Shape = data.Shape ?? new ShapeRuntime(0, 0, 40, 40);
            }

            var controller = new CampController();
            // Data is set before rendering because the rendered camp is built from data.Shape and
            // data.Type and then placed from data.LocalPosition.
            controller.SetData(data);

            // Create the 3D object and set .Camp link
            controller.RenderedCamp = RenderedFactory.CreateRenderedCamp(data.Shape, data.Type);
            // Back link so code holding only the rendered camp can reach its controller.
            controller.RenderedCamp.CampController = controller;

            // Set this as manager
            Application.SystemServices.SystemManager.SetParentController(controller);

            controller.RenderedCamp.LocalPosition = data.LocalPosition;
            controller.RenderedCamp.SetLocalOrientation(data.LocalOrientation);

            // Render the Object2D
            controller.RenderedCamp.UpdateMesh();

            SetSpawnPoints(controller);

            // If the id is already registered the earlier controller stays in the map, and this
            // new one is returned but not tracked.
            if (!ControllersDictionary.ContainsKey(controller.Id))
            {
                ControllersDictionary.Add(controller.Id, controller);
            }

            if (campToolData != null)
            {
                LoadCampData(campToolData, controller);
            }

            // Every camp built here gets the level-up handler; Destroy and Close clear it again.
            SubscribeLevelUpCommand(controller);
            
            return controller;
        }

        private ItemController CreateItem(string name, CampController camp)
        {
            ItemController itemController = new ItemController();

            var repositories = Application.SystemServices.Repositories;
            // A new render factory is built for each item from the shared art and texture
            // repositories.
            var renderFactory = new RenderedObject2DFactory(repositories.ArtAssetObjectRepository,
                repositories.TextureRepository);
            var renderedItem =renderFactory.CreateRenderedObject2D(name);
            itemController.RenderedItem = renderedItem;
            renderedItem.Object2DController = itemController;
            // Gives the item's game object a ForwardPressScript that holds the camp's rendered
            // object.
            var tapScript = renderedItem.UnityGameObject.AddComponent<ForwardPressScript>();
            tapScript.RenderedCamp = camp.RenderedCamp;
         
            ItemRuntime data = new ItemRuntime(name);
            itemController.SetData(data);

            return itemController;
        }

        /// <summary>
        /// Spawn positions are local to the camp, and merchant camps use a different layout from
        /// all other camps. Points 3 and 4 share the same rotation value in both layouts.
        /// </summary>
        private void SetSpawnPoints(CampController campController)
        {
            // Load local positions 
            if (campController.IsMerchantCamp)
            {
                campController.SpawnPoint1 = new Vector3(1.090909f, 0f, 0f);
                campController.SpawnPoint2 = new Vector3(1.727273f, 0f, 0f);
                campController.SpawnPoint3 = new Vector3(2.727273f, 0f, 1.272727f);
                campController.SpawnPoint4 = new Vector3(2.727273f, 0f, 1.909091f);
                campController.SpawnRotation3 = 3;
                campController.SpawnRotation4 = 3;
            }
            else
            {
                campController.SpawnPoint1 = new Vector3(1.545455f, 0f, 0f);
                campController.SpawnPoint2 = new Vector3(2f, 0f, 0f);
                campController.SpawnPoint3 = new Vector3(2.636364f, 0f, 1.454545f);
                campController.SpawnPoint4 = new Vector3(2.636364f, 0f, 1.909091f); 
                campController.SpawnRotation3 = 3;
                campController.SpawnRotation4 = 3;
            }
        }

        /// <summary>
        /// Coroutine that yields once per stored camp record, which spreads the loading over
        /// several frames. Camps already in the map are skipped.
        /// </summary>
        public IEnumerator Load()
        {
            var dataManager = Application.SystemServices.SystemManager.GameDataManager;
            var data = dataManager.Load<CampRuntime>();
            var shapeData = dataManager.FindAll<ShapeRuntime>();

            foreach (var campData in data)
            {
                if (!ControllersDictionary.ContainsKey(campData.Id))
                {
                    // First throws if no shape record has the camp's ShapeId, which stops the
                    // loading.
                    campData.Shape = shapeData.First(x => x.Id == campData.ShapeId);
                    Create(campData);
                }
                yield return null;
            }
        }

        // Uses name of file and Resource.Load to build Camp
        private CampToolData GetCampToolData(string campType, int campLevel)
        {
            // The resource name is the type followed by the level, for example "MerchantCamp" and
            // 1 give "MerchantCamp1"; GetCampToolDataJson adds the "Camps/" folder.
            var campFileName = string.Format("{0}{1}", campType, campLevel);
            var jsonTool = GetCampToolDataJson(campFileName);
            return GetCampToolDataFromJson(jsonTool);
        }

        private void LoadCampData(CampToolData toolData, CampController controller)
        {
            // Each listed item gets a new controller in state "NotSet" and is parented to the camp
            // at the local position and orientation from the tool data.
            foreach (var item in toolData.Items)
            {

                var itemController = CreateItem(item.Name, controller);
                itemController.State.Initialize("NotSet");
                SetParentLocalPositionAndOrientation(controller, item, itemController);
            }
        }

        private static void SetParentLocalPositionAndOrientation(BaseController campController, Object2DCampToolData item, Object2DController object2DController)
        {
            object2DController.Parent = campController;

            object2DController.RenderedItem.LocalPosition = new Vector3(item.XPosition, item.YPosition, item.ZPosition);
            object2DController.RenderedItem.SetLocalOrientation(item.LocalOrientation);
        }

        /// <summary>
        /// Collects the item, tree and coffer controllers whose ParentType and ParentId match the
        /// given parent, in that order.
        /// </summary>
        private static List<Object2DController> FindChildren(string parentStorageClass, int parentId)
        {
            var tapeLibrary = new List<Object2DController>();

            var controllers = Application.SystemServices.SystemManager.ItemsManager.Controllers
                .FindAll(x => x.ParentType == parentStorageClass && x.ParentId == parentId);

            if (controllers.Count > 0)
            {
                tapeLibrary.AddRange(controllers);
            }

            var trees = Application.SystemServices.SystemManager.TreeManager.Controllers
                .FindAll(x => x.ParentType == parentStorageClass && x.ParentId == parentId);

            if (trees.Count > 0)
            {
                tapeLibrary.AddRange(trees);
            }

            var coffers = Application.SystemServices.SystemManager.CofferManager.Controllers
                .FindAll(x => x.ParentType == parentStorageClass && x.ParentId == parentId);

            if (coffers.Count > 0)
            {
                tapeLibrary.AddRange(coffers);
            }

            return tapeLibrary;
        }

        /// <summary>
        /// Marks any controller destroyed, but only a CampController is torn down further.
        /// </summary>
        public void Destroy(BaseController controller)
        {
            controller.Destroyed = true;
            var camp = controller as CampController;
            if (camp != null)
            {
                // Clears the level-up handlers first, so this camp can no longer trigger an
                // upgrade.
                camp.CampLevelUpCommand.ClearHandlers();
                var ui = Application.SystemServices.SceneResources.UIManager;
                ui.RemoveParentedWindows(camp.RenderedCamp);

                foreach (var item in camp.Items)
                {
                    // Each item leaves the render order before its game object is destroyed.
                    Application.SystemServices.SystemManager.RenderOrderManager.RemoveObject2DNode(item.RenderedItem);
                    UnityEngine.Object.Destroy(item.RenderedObject.UnityGameObject);
                }

                camp.Items.Clear();
                camp.Parent = null;

                UnityEngine.Object.Destroy(camp.RenderedObject.UnityGameObject);
                // Queued so the next Save deletes the stored record; without this the camp would
                // come back on the next Load.
                deleteList.Add(camp.Id);
                ControllersDictionary.Remove(camp.Id);

                // Clears the global selection when the destroyed camp is the selected item.
                if (object.ReferenceEquals(Application.SystemServices.GlobalData.SelectedItem, controller))
                {
                    Application.SystemServices.GlobalData.SetSelectedItem(null);
                }
            }
        }

        /// <summary>
        /// Tears down every camp like Destroy, but doesn't queue ids for deletion, so stored
        /// records stay. It also clears RenderedFactory, so Create can't render a camp until the
        /// factory is set again.
        /// </summary>
        public void Close()
        {
            // Destroy all the camps!!
            RenderedFactory = null;
            // Controllers is a copy, so removing entries from ControllersDictionary inside this
            // loop is allowed.
            foreach (var item in Controllers)
            {
                var camp = item as CampController;
                if (camp != null)
                {
                    camp.CampLevelUpCommand.ClearHandlers();
                    var ui = Application.SystemServices.SceneResources.UIManager;
                    ui.RemoveParentedWindows(camp.RenderedObject);
                    foreach (var camItem in camp.Items)
                    {
                        Application.SystemServices.SystemManager.RenderOrderManager.RemoveObject2DNode(camItem.RenderedItem);
                        UnityEngine.Object.Destroy(camItem.RenderedObject.UnityGameObject);
                    }
                    camp.Items.Clear();
                    camp.Parent = null;

                    UnityEngine.Object.Destroy(camp.RenderedObject.UnityGameObject);
                    ControllersDictionary.Remove(camp.Id);

                    if (object.ReferenceEquals(Application.SystemServices.GlobalData.SelectedItem, item))
                    {
                        Application.SystemServices.GlobalData.SetSelectedItem(null);
                    }
                }
            }

            Controllers.Clear();
        }

        /// <summary>
        /// Saves every camp and its shape as two lists. Queued deletions are applied and cleared
        /// before the writes.
        /// </summary>
        public void Save()
        {
            List<CampRuntime> campData = new List<CampRuntime>();
            List<ShapeRuntime> shapeData = new List<ShapeRuntime>();
            foreach (var controller in ControllersDictionary.Values)
            {
                var gameData = controller as IGameData<CampRuntime>;
                if (gameData != null)
                {
                    var data = gameData.GetData();

                    // Re-syncs ShapeId in case the shape object was replaced since the camp was
                    // created.
                    data.ShapeId = data.Shape.Id;
                    campData.Add(data);
                    shapeData.Add(data.Shape);
                }
            }

            var dataManager = Application.SystemServices.SystemManager.GameDataManager;
            foreach (var id in deleteList)
            {
                dataManager.Delete<CampRuntime>(id);
            }

            deleteList.Clear();

            Application.SystemServices.SystemManager.GameDataManager.Save(campData);
            Application.SystemServices.SystemManager.GameDataManager.Save(shapeData);
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public BaseController Find(int id)
        {
            if (!ControllersDictionary.ContainsKey(id))
                return null;

            return ControllersDictionary[id];
        }

        public string GetCampToolDataJson(string campFileName)
        {
            string resourceFilename = string.Format("Camps/{0}", campFileName);
            // Resources.Load returns null for a missing asset, so .text then throws.
            var jsonCampToolData = Resources.Load<TextAsset>(resourceFilename);
            return jsonCampToolData.text;
        }

        public CampToolData GetCampToolDataFromJson(string jsonCampToolData)
        {
            return Utility.Deserialize<CampToolData>(jsonCampToolData);
        }

        /// <summary>
        /// Returns the first camp of type "KnightCamp" in dictionary order, or null if none exists;
        /// GetMerchantCamp does the same for "MerchantCamp".
        /// </summary>
        public CampController GetKnightCamp()
        {
            return Controllers.Find(x => x.Type == "KnightCamp");
        }

        public CampController GetMerchantCamp()
        {
            return Controllers.Find(x => x.Type == "MerchantCamp");
        }

        /// <summary>
        /// Passes the rotation to each item of each camp.
        /// </summary>
        public void SetCameraOrientation(int rotation)
        {
            foreach (var campController in ControllersDictionary.Values)
            {
                campController.Items.ForEach(x => x.RenderedItem.SetCameraOrientation(rotation));
            }
        }

        private void SubscribeLevelUpCommand(CampController controller)
        {
            controller.CampLevelUpCommand.AddHandler(CampLevelUpCommandHandler);
        }

        /// <summary>
        /// Upgrade flow: the sender is the level-up command, and its Owner is the camp. The cost is
        /// read at the current level, for example a level 0 camp pays AdventurerCosts[0].Price
        /// before level 1 is built.
        /// </summary>
        private void CampLevelUpCommandHandler(object sender)
        {
            var command = sender as ICommand;
            var camp = command.Owner as CampController;

            var currentLevel = camp.Level;
            var nextLevel = currentLevel + 1;

            // The build sound plays only when the camp goes from level 0 to level 1.
            if (nextLevel ==1) {
                Application.SystemServices.AudioManager.PlaySound ("buildcamp");
            }

            // Bank1 is the default, so any currency other than "Premium" or "Wood" is charged to
            // Bank1.
            var currencyBank = Application.SystemServices.GlobalData.Bank1; 
            switch (camp.UpgradeCostCurrency)
            {
                case "Gold":
                {
                    currencyBank = Application.SystemServices.GlobalData.Bank1; 
                    break;
                }
                case "Premium":
                {
                    currencyBank = Application.SystemServices.GlobalData.Bank2; 
                    break;
                }
                case "Wood":
                {
                    currencyBank = Application.SystemServices.GlobalData.Bank3; 
                    break;
                }
            }

            var costToBuild = camp.BalancingData.AdventurerCosts[camp.Level].Price;
            currencyBank.Balance -= costToBuild;

            // Pose is captured before Destroy, which destroys the old camp's game object.
            var rotation = camp.RenderedCamp.LocalOrientation;
            var pos = camp.RenderedCamp.LocalPosition;

            // Destroy queues the old id for deletion at the next Save, and the upgraded camp gets
            // a new id through Create.
            Destroy(camp);
            var resourceFilename = string.Format("Camps/{0}{1}", camp.Type, nextLevel);
            var jsonCampToolData = Resources.Load<TextAsset>(resourceFilename);
            var newCamp = Create(jsonCampToolData.text);
            // Places the new camp where the old one was, replacing the position that Create took
            // from the tool data.
            newCamp.RenderedCamp.SetLocalOrientation(rotation);
            newCamp.RenderedCamp.LocalPosition = pos;
            
            // Queues a navigation update for the new camp's game object.
            Application.SystemServices.NavManager.QueueUpdate(newCamp.RenderedCamp.UnityGameObject);

            // Each upgrade creates one NPC: a Knight for a knight camp, a Merchant for any other
            // camp.
            if (camp.IsKnightCamp)
            {
                Application.SystemServices.SystemManager.NpcManager.CreateType("Knight");
            }
            else
            {
                Application.SystemServices.SystemManager.NpcManager.CreateType("Merchant");
            }

            //If the next camp can allow for completion, show completion indicator
            foreach (var item in Application.SystemServices.SystemManager.QuestManager.Quests)
            {
                var state = item.State.Current;
                switch(state)
                {
                    case "Completed":
                        {
                            item.ShowCompletedIndicators();
                            break;
                        }
                }
            }
        }
    }
}
