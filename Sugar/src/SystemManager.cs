/*
 * Builds and holds the game's managers for one session, loads and saves player data through them,
 * and routes lookups by storage class. Fourteen managers register themselves, through their
 * property setters, in baseControllerManagers keyed by StorageClass; that registry backs Find,
 * Create, Destroy and SetCameraOrientation. A LoadUserData player message starts LoadUserData as a
 * coroutine, which loads the managers one after another and posts progress, completion or failure
 * messages, while SaveData writes them back. Close shuts down timers, empties the registry, closes
 * and nulls the managers and drops the message listener, so the instance cannot be used
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sugar.AbstractObjects.Storages;
using Sugar.AbstractObjects.Timers;
using Sugar.Common;
using Sugar.ContextualMessages;
using Sugar.Dialogs;
using Sugar.Effects;
using Sugar.Quests;
using Sugar.Services.Engine;
using Sugar.Services.Player;
using Sugar.Tasks;
using Sugar.Tutorial;
using Sugar.UI.LoadingScreen;
using Sugar.WorldObjects;
using Sugar.WorldObjects.BuildMode;
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Floors;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.Items.Specialty.TextureItem;
using Sugar.WorldObjects.Items.Specialty.TextureItemManager;
using Sugar.WorldObjects.Plots;
using Sugar.WorldObjects.Spaces;
using Sugar.WorldObjects.Walls;
using Sugar.WorldObjects.Worlds;
using Sugar.WorldObjects.RenderOrderManager;
using Sugar.DailyRewards;
using UnityEngine;

namespace Sugar
{
    /// <summary>
    /// The constructor wires every manager; Close tears them down, and no member re-creates them
    /// afterwards.
    /// </summary>
    public class SystemManager
    {
        public TaskManager TasksManager { get; protected set; }
        public QuestManager QuestManager { get; protected set; }
        private CofferManager cofferManager;
        public CofferManager CofferManager
        {
            get { return cofferManager; }
            // Besides storing the value, the setter registers the manager under its StorageClass.
            // Dictionary.Add throws if that key is already present, so assigning this property
            // twice, or assigning two managers that share a StorageClass, fails. A null value
            // fails when StorageClass is read. The other registering setters below follow the same
            // rule.
            protected set
            {
                cofferManager = value;
                baseControllerManagers.Add(cofferManager.StorageClass, cofferManager);
            }
        }

        /// <summary>
        /// Registry keyed by StorageClass strings. Find, Create and Destroy index it directly, so a
        /// key that was never registered, or any key after Close clears it, raises
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, BaseControllerManager> baseControllerManagers = new Dictionary<string, BaseControllerManager>();

        public ITimerManager TimerManager { get; protected set; }
        private WorldManager worldsManager;
        public WorldManager WorldsManager
        {
            get { return worldsManager; }
            protected set
            {
                worldsManager = value;
                baseControllerManagers.Add(worldsManager.StorageClass, worldsManager);
            }
        }
        private DialogManager dialogManager;
        public DialogManager DialogManager { get { return dialogManager; } set { dialogManager = value; } }
        private ContextualMessageManager contextualMessageManager;
        public ContextualMessageManager ContextualMessageManager { get { return contextualMessageManager; } set { contextualMessageManager = value; } }
        private StorageManager storageManager;
        public StorageManager StorageManager
        {
            get { return storageManager; }
            protected set
            {
                storageManager = value;
                baseControllerManagers.Add(storageManager.StorageClass, storageManager);
            }
        }
        private TreeManager treeManager;
        public TreeManager TreeManager
        {
            get { return treeManager; }
            protected set
            {
                treeManager = value;
                baseControllerManagers.Add(treeManager.StorageClass, treeManager);
            }
        }
        private CampManager campManager;
        public CampManager CampManager
        {
            get { return campManager; }
            protected set
            {
                campManager = value;
                baseControllerManagers.Add(campManager.StorageClass, campManager);
            }
        }
        private TextureItemManager textureItemManager;
        public TextureItemManager TextureItemManager
        {
            get { return textureItemManager; }
            protected set
            {
                textureItemManager = value;
                baseControllerManagers.Add(textureItemManager.StorageClass, textureItemManager);
            }
        }
        public IGameDataManager GameDataManager { get; protected set; }
        private ItemManager itemsManager;
        public ItemManager ItemsManager
        {
            get { return itemsManager; }
            protected set
            {
                itemsManager = value;
                baseControllerManagers.Add(itemsManager.StorageClass, itemsManager);
            }
        }
        private TerrainManager terrainManager;
        public TerrainManager TerrainManager
        {
            get { return terrainManager; }
            protected set
            {
                terrainManager = value;
                baseControllerManagers.Add(terrainManager.StorageClass, terrainManager);
            }
        }
        private WallManager wallsManager;
        public WallManager WallsManager
        {
            get { return wallsManager; }
            protected set
            {
                wallsManager = value;
                baseControllerManagers.Add(wallsManager.StorageClass, wallsManager);
            }
        }
        private FloorManager floorsManager;
        public FloorManager FloorsManager
        {
            get { return floorsManager; }
            protected set
            {
                floorsManager = value;
                baseControllerManagers.Add(floorsManager.StorageClass, floorsManager);
            }
        }
        private SpaceManager spacesManager;
        public SpaceManager SpacesManager
        {
            get { return spacesManager; }
            protected set
            {
                spacesManager = value;
                baseControllerManagers.Add(spacesManager.StorageClass, spacesManager);
            }
        }
        private PlotManager plotsManager;
        public PlotManager PlotsManager
        {
            get { return plotsManager; }
            protected set
            {
                plotsManager = value;
                baseControllerManagers.Add(plotsManager.StorageClass, plotsManager);
            }
        }
        private NpcManager npcManager;
        public NpcManager NpcManager
        {
            get { return npcManager; }
            protected set
            {
                npcManager = value;
                baseControllerManagers.Add(npcManager.StorageClass, npcManager);
            }
        }
        private SpecialtyItemManager specialtyItemManager;
        public SpecialtyItemManager SpecialtyItemManager
        {
            get { return specialtyItemManager; }
            protected set
            {
                specialtyItemManager = value;
                baseControllerManagers.Add(specialtyItemManager.StorageClass, specialtyItemManager);
            }
        }
        private DailyRewardsManager dailyRewardsManager;
        public DailyRewardsManager DailyRewardsManager
        {
            get { return dailyRewardsManager; }
            // This setter only stores the value, so the daily rewards manager is not in the
            // registry and cannot be reached through Find, Create or Destroy.
            protected set { dailyRewardsManager = value; }
        }
        public TutorialManager TutorialManager { get; protected set; }
        private BuildModeManager buildModeManager;
        public BuildModeManager BuildModeManager
        {
            get
            {
                return buildModeManager;
            }
            protected set
            {
                buildModeManager = value;
            }
        }
        /// <summary>
        /// Static, so one render order manager is shared by every SystemManager instance, and
        /// assigning the property on any instance replaces it for all of them.
        /// </summary>
        private static RenderOrderManager renderOrderManager;
        public RenderOrderManager RenderOrderManager
        {
            get
            {
                return renderOrderManager; 
            }
            protected set
            {
                renderOrderManager = value;
            }
        }
        private EffectsManager effectsManager;
        public EffectsManager EffectsManager
        {
            get { return effectsManager; }
            protected set { effectsManager = value; }
        }

        public SystemManager(IRepositories repositories)
        {
            // Listeners which may be required before new game/load user data
            CreateListeners();
            GameDataManager = new GameDataManager();
            // Created only when absent. A SystemManager built after another one was closed reuses
            // the existing instance, whose nodes Close removed.
            if (renderOrderManager == null)
            {
                renderOrderManager = new RenderOrderManager(1000);
            }
            // One renderedObject2DFactory is shared by six managers: items, coffers, trees, NPCs,
            // terrain and specialty items.
            var renderedObject2DFactory = new RenderedObject2DFactory(repositories.ArtAssetObjectRepository, repositories.TextureRepository);
            var renderedTextureItemFactory = new RenderedTextureItemFactory(repositories.ArtAssetObjectRepository, repositories.TextureRepository);
            // Each assignment through a registering setter adds one registry entry, so each must
            // run exactly once per instance.
            ItemsManager = new ItemManager(renderedObject2DFactory);
            FloorsManager = new FloorManager(new RenderedFloorFactory());
            WallsManager = new WallManager(new RenderedWallFactory());
            PlotsManager = new PlotManager(new RenderedPlotFactory());
            SpacesManager = new SpaceManager(new RenderedSpaceFactory());
            WorldsManager = new WorldManager(new RenderedWorldFactory());
            BuildModeManager = new BuildModeManager();
            DialogManager = new DialogManager(repositories.DialogRepository, repositories.SpeakerRepository, repositories.PortraitRepository);
            ContextualMessageManager = new ContextualMessageManager();
            CofferManager = new CofferManager(renderedObject2DFactory);
            StorageManager = new StorageManager();
            TreeManager = new TreeManager(renderedObject2DFactory);
            NpcManager = new NpcManager(renderedObject2DFactory);
            TerrainManager = new TerrainManager(renderedObject2DFactory);
            EffectsManager = new EffectsManager();
            var renderedCampFactory = new RenderedCampFactory();
            CampManager = new CampManager(renderedCampFactory);
            TextureItemManager = new TextureItemManager(renderedTextureItemFactory);
            SpecialtyItemManager = new SpecialtyItemManager(renderedObject2DFactory);
            DailyRewardsManager = new DailyRewardsManager();
            CreateTutorial();
            QuestManager = new QuestManager(repositories.QuestRepository);
            TasksManager = new TaskManager();
            TimerManager = new TimerManager();
            DialogManager.NextClicked += DialogManagerNextClickedHandler;
        }

        private void CreateListeners()
        {
            Messages.Listen(MessageType.Player, PlayerMessage.LoadUserData, RunLoadUserData);
        }

        private void RemoveListeners()
        {
            Messages.Remove(MessageType.Player, PlayerMessage.LoadUserData, RunLoadUserData);
        }

        private void DialogManagerNextClickedHandler(string dialogName, int messageIndex)
        {
            if (dialogName == "General0003: A Palace d3" && messageIndex == 1)
            {
                // Picks the first plot whose First flag is set.
                var plot = Application.SystemServices.SystemManager.PlotsManager.Controllers.Find(x => x.First);
                var renderedPlot = plot.RenderedPlot;
                // Unity's bool conversion is false for a destroyed or missing object, so the pan
                // is skipped when the plot has no live rendering.
                if (renderedPlot)
                {
                    Application.SystemServices.SceneResources.WorldCamera.PanTo(renderedPlot.Center, 10f, Ease.InOutSine, 2.5f, 1.1f, 0.5f);
                }
            }

            if (dialogName == "General0005: An Aspiring d3" && messageIndex == 13)
            {
                // The pan target is the camp's world position, plus its box collider centre
                // rotated into world space by TransformDirection, plus a fixed offset. Example:
                // position (10,0,10) and a rotated centre of (0,1,0) give (8.6,1,11.4).
                var knightCamp = Application.SystemServices.SystemManager.CampManager.GetKnightCamp();
                var around = knightCamp.RenderedObject.WorldPosition;
                var localRotation = knightCamp.RenderedObject.UnityGameObject.transform.TransformDirection(knightCamp.RenderedObject.BoxCollider.center);
                var damping = new Vector3(-1.4f, 0f, 1.4f);
                var target = around + localRotation + damping;
                Application.SystemServices.SceneResources.WorldCamera.PanTo(target, 5f, Ease.InOutSine, 2.5f, 1.1f, 0.5f);
            }
        }

        private IEnumerator LoadItems()
        {
            // Items finish loading before the camera orientation is applied to them, because the
            // coroutine is awaited first.
            yield return Application.SystemServices.RunAsCoroutine(ItemsManager.Load);
            ItemsManager.SetCameraOrientation(Application.SystemServices.SceneResources.WorldCamera.Orientation);
        }

        private void RunLoadUserData()
        {
            // Fire-and-forget: the message handler returns at once, and the routine reports its
            // outcome through messages.
            Application.SystemServices.RunAsCoroutine(LoadUserDataRoutine);
        }

        private IEnumerator LoadUserDataRoutine()
        {
            // Runs LoadUserData as a coroutine typed to int; the routine waits on CoCoroutine
            // until that coroutine ends.
            var loadCoroutine = Application.SystemServices.RunAsCoroutine<int>(LoadUserData);
            yield return loadCoroutine.CoCoroutine;
            try
            {
                // GetValue is inside the try, so an exception it raises causes Exception and
                // LoadUserDataFailed to be posted in place of LoadUserDataComplete.
                loadCoroutine.GetValue();
                Messages.Post(MessageType.Player, PlayerMessage.LoadUserDataComplete);
            }
            catch (Exception ex)
            {
                Messages.Post(MessageType.Engine, EngineMessage.Exception, ex);
                Messages.Post(MessageType.Player, PlayerMessage.LoadUserDataFailed, ex);
            }
        }

        /// <summary>
        /// Loads each manager's saved data strictly in sequence, because every step yields on the
        /// previous coroutine. Worlds load before the camera, and the camera before any orientation
        /// is applied. The six IncrementProgressBar posts of 5 add 30 to the loading bar in total.
        /// </summary>
        public IEnumerator LoadUserData()
        {
            var systemServices = Application.SystemServices;
            // Records the last saved id before loading starts; SaveData records it again after
            // every save.
            systemServices.PlayerService.SetLastSavedId();
            yield return systemServices.RunAsCoroutine(WorldsManager.Load);
            // The camera is loaded here, after worlds, so that its Orientation can be passed to
            // WorldsManager.
            systemServices.SceneResources.LoadCamera();
            WorldsManager.SetCameraOrientation(systemServices.SceneResources.WorldCamera.Orientation);
            yield return systemServices.RunAsCoroutine(PlotsManager.Load);
            yield return systemServices.RunAsCoroutine(TerrainManager.Load);
            Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, 5f);
            yield return systemServices.RunAsCoroutine(SpacesManager.Load);
            yield return systemServices.RunAsCoroutine(WallsManager.Load);
            yield return systemServices.RunAsCoroutine(FloorsManager.Load);
            Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, 5f);
            yield return systemServices.RunAsCoroutine(LoadItems);
            Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, 5f);
            yield return systemServices.RunAsCoroutine(NpcManager.Load);
            yield return systemServices.RunAsCoroutine(CampManager.Load);

            Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, 5f);
            // Tasks are not loaded while visiting, and the timers below are not started then
            // either.
            if (!systemServices.VisitService.Visiting)
            {
                yield return systemServices.RunAsCoroutine(TasksManager.Load);
            }

            // Quests and everything after them load whether or not the player is visiting.
            yield return systemServices.RunAsCoroutine(QuestManager.Load);

            yield return systemServices.RunAsCoroutine(CofferManager.Load);
            Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, 5f);

            yield return systemServices.RunAsCoroutine(TreeManager.Load);
            yield return systemServices.RunAsCoroutine(StorageManager.Load);
            yield return systemServices.RunAsCoroutine(TextureItemManager.Load);
            yield return systemServices.RunAsCoroutine(SpecialtyItemManager.Load);

            if (!systemServices.VisitService.Visiting)
            {
                TimerManager.StartTimers();
            }
            Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, 5f);
        }

        /// <summary>
        /// Order matters. Timers are shut down before the managers they may touch are closed, and
        /// the registry is cleared so that Find, Create and Destroy no longer reach closed
        /// managers. Each remaining manager is closed and then nulled, so its property returns null
        /// afterwards.
        /// </summary>
        public void Close()
        {
            TimerManager.Shutdown();
            baseControllerManagers.Clear();
            QuestManager.Close();
            TasksManager.Close();
            GameDataManager = null;
            itemsManager.Close();
            itemsManager = null;
            floorsManager.Close();
            floorsManager = null;
            wallsManager.Close();
            wallsManager = null;
            plotsManager.Close();
            plotsManager = null;
            buildModeManager.Close();
            buildModeManager = null;
            spacesManager.Close();
            spacesManager = null;
            // The dialog manager is only nulled; no Close call is made on it.
            dialogManager = null;
            cofferManager.Close();
            cofferManager = null;
            storageManager.Close();
            storageManager = null;
            treeManager.Close();
            treeManager = null;
            npcManager.Close();
            npcManager = null;
            terrainManager.Close();
            terrainManager = null;
            campManager.Close();
            campManager = null;
            textureItemManager.Close();
            textureItemManager = null;
            specialtyItemManager.Close();
            specialtyItemManager = null;
            worldsManager.Close();
            worldsManager = null;
            // The static render order manager is emptied but kept, so a later SystemManager reuses
            // it.
            RenderOrderManager.RemoveAllNodes();
            QuestManager = null;
            TasksManager = null;
            TimerManager = null;
            // Removing the listener stops further LoadUserData messages from starting a load on
            // this closed instance.
            RemoveListeners();
            // Forces a full garbage collection after the references above are dropped.
            GC.Collect();
        }

        /// <summary>
        /// Saves the camera first, then each manager in a fixed order, and finally records the last
        /// saved id. Passing false leaves the timers running, so the game can save without pausing
        /// them.
        /// </summary>
        public void SaveData(bool stopTimers = true)
        {
            Application.SystemServices.SceneResources.SaveCamera();
            if (stopTimers)
            {
                TimerManager.StopTimers();
            }
            WorldsManager.Save();
            ItemsManager.Save();
            TerrainManager.Save();
            TextureItemManager.Save();
            FloorsManager.Save();
            WallsManager.Save();
            PlotsManager.Save();
            SpacesManager.Save();
            StorageManager.Save();
            TasksManager.Save();
            NpcManager.Save();
            CofferManager.Save();
            TreeManager.Save();
            QuestManager.Save();
            SpecialtyItemManager.Save();
            CampManager.Save();
            Application.SystemServices.PlayerService.SetLastSavedId();
        }

        /// <summary>
        /// Looks up the manager registered for objectType and asks it for the controller with this
        /// id. An unregistered type throws KeyNotFoundException.
        /// </summary>
        public BaseController Find(string objectType, int id)
        {
            BaseController controller = baseControllerManagers[objectType].Find(id);
            return controller;
        }

        /// <summary>
        /// Same routing as Find, but asks the manager to create the controller.
        /// </summary>
        public BaseController Create(string objectType, int id)
        {
            BaseController controller = baseControllerManagers[objectType].Create(id);
            return controller;
        }

        /// <summary>
        /// The repository key is the lower-cased asset name, so lookups ignore case. Null is
        /// returned when no asset matches.
        /// </summary>
        public Object2DController CreateObject2D(string assetName, bool restore = false, bool setState = true)
        {
            ArtAssetObject artAssetObject;
            var returnValue = Application.SystemServices.Repositories.ArtAssetObjectRepository.TryGetValue(assetName.ToLower(), out artAssetObject);
            if (returnValue)
            {
                var controller = CreateObject2D(artAssetObject, restore, setState);
                return controller;
            }
            return null;
        }

        /// <summary>
        /// Chooses the manager from the lower-cased asset type. Walls and floors go to
        /// TextureItemManager, and tree, coffer, terrain, npc and special go to their own managers,
        /// which always create and ignore restore. Any other type goes to ItemsManager. setState is
        /// used only on the ItemsManager restore path.
        /// </summary>
        public Object2DController CreateObject2D(ArtAssetObject artObject, bool restore = false, bool setState = true, bool taskConsumed = true)
        {
            Object2DController controller;
            switch (artObject.AssetType.ToLower())
            {
                case "wall":
                case "floor":
                    // Restore passes taskConsumed through to the texture item manager; create
                    // ignores it.
                    controller = restore ? TextureItemManager.Restore(artObject.Name, taskConsumed) : TextureItemManager.Create(artObject.Name);
                    break;
                case "tree":
                    controller = TreeManager.Create(artObject.Name);
                    break;
                case "coffer":
                    controller = CofferManager.Create(artObject.Name);
                    break;
                case "terrain":
                    controller = TerrainManager.Create(artObject.Name);
                    break;
                case "npc":
                    controller = NpcManager.Create(artObject.Name);
                    break;
                case "special":
                    controller = SpecialtyItemManager.Create(artObject.Name);
                    break;
                // Anything not matched above, including an empty type, is handled as a plain item.
                default:
                    if (restore)
                    {
                        controller = ItemsManager.Restore(artObject.Name, setState);
                        // Only the restore path marks the item as task-consumed, and only when
                        // taskConsumed is true, which is the default.
                        if (taskConsumed)
                        {
                            controller.TaskConsumed = true;
                        }
                    }
                    else
                    {
                        controller = ItemsManager.Create(artObject.Name);
                    }
                    break;
            }
            return controller;
        }

        public void Destroy(BaseController controller)
        {
            // Null is ignored. Otherwise the controller's own StorageClass picks the manager, so
            // the class must be registered.
            if (controller != null)
            {
                baseControllerManagers[controller.StorageClass].Destroy(controller);
            }
        }

        /// <summary>
        /// Attaches the controller to its recorded parent, or to world 1 when it has none.
        /// </summary>
        public void SetParentController(BaseController controller)
        {
            // An empty type or an id of zero or below counts as having no parent. For example,
            // ParentType "plot" with ParentId 0 still goes to world 1.
            if (string.IsNullOrEmpty(controller.ParentType) || controller.ParentId <= 0)
            {
                controller.Parent = WorldsManager.Create(1);
            }
            else
            {
                // An existing parent is preferred. Otherwise the parent manager is asked to create
                // one with that id, and only if both return null does the fallback below apply.
                var parent = Find(controller.ParentType, controller.ParentId) ?? Create(controller.ParentType, controller.ParentId);
                if (parent != null)
                {
                    controller.Parent = parent;
                }
                else
                {
                    Application.LogError("Warning", "SetParentController", "Parent set to an object not in existance in the database!");
                    // The parent fields are rewritten to match world 1, so the stored data no
                    // longer points at the missing parent.
                    controller.ParentType = string.Empty;
                    controller.ParentId = 1;
                    // The type has just been set to an empty string, so the controller is attached
                    // to world 1 as the first branch does.
                    controller.Parent = WorldsManager.Create(1);
                }
            }
        }

        /// <summary>
        /// Passes the orientation to each registered manager that implements ICameraOrientation,
        /// then to the storage manager through the global SystemServices instance, without the
        /// interface check.
        /// </summary>
        public void SetCameraOrientation(int orientation)
        {
            var enumerator = baseControllerManagers.Values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var cameraOrientationControllerManager = enumerator.Current as ICameraOrientation;
                if (cameraOrientationControllerManager != null)
                {
                    cameraOrientationControllerManager.SetCameraOrientation(orientation);
                }
            }
            Application.SystemServices.SystemManager.StorageManager.SetCameraOrientation(orientation);
        }

        /// <summary>
        /// Returns a new dictionary that holds the same manager references, so callers can add or
        /// remove keys without changing this registry.
        /// </summary>
        public Dictionary<string, BaseControllerManager> GetBaseControllerManagers()
        {
            return new Dictionary<string, BaseControllerManager>(baseControllerManagers);
        }

        /// <summary>
        /// Called from the constructor after the other managers are built; it only creates the
        /// tutorial manager.
        /// </summary>
        private void CreateTutorial()
        {
            TutorialManager = new TutorialManager();
        }        
    }
}
