/*
 * Holds the game-wide session data: the three banks, the level, the game, sub and wall states, the
 * current selection, prestige, tutorial progress and completed task ids. The constructor creates
 * the banks, commands and states and subscribes Load to the LoadGlobalData player message. Load
 * reads the level, banks and global record from the game data manager, and Save writes them back.
 * State changes flow through commands into GameStateChangeHandler, GameSubStateChangeHandler and
 * WallStateChangeHandler, which open and close UI windows, switch build mode, show or hide NPCs
 * and set the walls. Selling items credits the banks, shows floaters, destroys the controller and
 * removes door overlaps from the walls.
 */
using Sugar.AbstractObjects;
using Sugar.AbstractObjects.Levels;
using Sugar.Commands;
using Sugar.Common;
using Sugar.Effects;
using Sugar.Systems.Tutorial;
using Sugar.Tasks;
using GeneralTasks = Sugar.Tasks.GeneralTasks;
using Sugar.UI;
using Sugar.UI.InsufficientResources;
using Sugar.UI.SelectRoom;
using Sugar.UI.Store;
using Sugar.UI.StoreSet;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.Items.Specialty.TextureItem;
using Sugar.WorldObjects.Items.Specialty.TextureItemManager;
using Sugar.WorldObjects.Walls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace Sugar
{
    /// <summary>
    /// Object-valued properties such as Level, the banks and the three states keep the first
    /// non-null instance they receive. Later non-null assignments are passed into that instance
    /// through SetData, Update or Current instead of replacing it, and null assignments are
    /// ignored.
    /// </summary>
    public class Global : IGlobalData
    {
        /// <summary>
        /// Task ids restored from the saved "|"-joined string. They are held here until
        /// CompleteTasks passes them to the task manager and clears the list.
        /// </summary>
        private readonly List<string> completedTasks = new List<string>();



        /// <summary>
        /// Fallback step that LoadGlobalData uses when the saved TutorialAStep is null or empty.
        /// The A2, B and C constants below play the same role for their tutorials.
        /// </summary>
        public const string FirstTutorialAStep = "1";

        public const string FirstTutorialA2Step = "21";

        public const string FirstTutorialBStep = "1";

        public const string FirstTutorialCStep = "1";

        /// <summary>
        /// Amount of gold it costs to buy a jewel
        /// </summary>
        private const int GoldPerJewelExchange = 10;

        /// <summary>
        /// LoadLevel replaces this field directly and Close sets it to null. Save and Close call
        /// methods on it without a null check, so a level must have been loaded or assigned first.
        /// </summary>
        private LevelController level;

        /// <summary>
        /// InitializeBanks creates the three banks at balance 0. LoadBankData overwrites them from
        /// stored data, SaveBankData saves all three, and the sell methods credit Bank1 and Bank2.
        /// </summary>
        private Bank bank1;

        private Bank bank2;

        private Bank bank3;

        /// <summary>
        /// Created by InitializeState with "Loading" and GameStateChangeCommand, which is the
        /// command GameStateChangeHandler is attached to.
        /// </summary>
        private IState gameState;

        private IState gameSubState;

        private IState wallState;

        /// <summary>
        /// Snapshot written by SaveWallState and applied by RestoreWallState. It starts as "Down",
        /// so a restore without an earlier save sets the wall state to Down. Close sets it to null.
        /// </summary>
        private string savedWallState = "Down";

        /// <summary>
        /// A weak reference does not keep the selected object from being garbage-collected. It is
        /// read through SelectedItem, which yields null once the target is gone.
        /// </summary>
        private WeakReference selectedItem;

        private int prestige;

        private int unlockedPlotCount;

        /// <summary>
        /// Zero means no id has been assigned yet. SaveGlobalData generates one on the first save
        /// and stores it here, so later saves reuse the same id.
        /// </summary>
        private int globalDataId;

        /// <summary>
        /// Name of the dialog given to SetAttentionDialog. It is saved and loaded with the global
        /// record.
        /// </summary>
        private string attentionDialog;

        /// <summary>
        /// Cached formatted form of prestige, refreshed only by the Prestige setter. It stays null
        /// until Prestige is first assigned.
        /// </summary>
        private string prestigeText;



        /// <summary>
        /// Counts how often the dedicated insufficient-gold window has been shown.
        /// ShowInsufficientResourcesUI uses that window only while this is below 2, and the value
        /// is saved and loaded with the global record.
        /// </summary>
        public int NeedMoreGoldFirstTime
        {
            get;
            protected set;
        }

        /// <summary>
        /// Carried through SaveGlobalData and LoadGlobalData unchanged; no other code here reads
        /// it.
        /// </summary>
        public int PushNotificationPromptStatus { get; set; }

        /// <summary>
        /// Gets or sets the Level
        /// </summary>
        /// <value>
        /// The Level
        /// </value>
        public LevelController Level
        {
            get
            {
                return this.level;
            }
            set
            {
                // A null value is ignored. The first non-null level is stored as is. After that,
                // the assigned level's runtime data is copied into the existing controller through
                // IGameData<LevelRuntime>, so the stored controller object stays the same.
                if (value != null)
                {
                    if (level != null)
                    {
                        ((IGameData<LevelRuntime>)level).SetData(((IGameData<LevelRuntime>)value).GetData());
                    }
                    else
                    {
                        level = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the bank1.
        /// </summary>
        /// <value>
        /// The bank1.
        /// </value>
        public Bank Bank1
        {
            get
            {
                return bank1;
            }

            set
            {
                // Same rule as Level. Null is ignored, the first bank is stored, and later banks
                // are passed to Update on the existing instance, so anything holding the old Bank1
                // object still holds the one in use.
                if (value != null)
                {
                    if (bank1 != null)
                    {
                        bank1.Update(value);
                    }
                    else
                    {
                        bank1 = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the bank2.
        /// </summary>
        /// <value>
        /// The bank2.
        /// </value>
        public Bank Bank2
        {
            get
            {
                return bank2;
            }

            set
            {
                // Same store-once, then Update rule as Bank1.
                if (value != null)
                {
                    if (bank2 != null)
                    {
                        bank2.Update(value);
                    }
                    else
                    {
                        bank2 = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the bank3.
        /// </summary>
        /// <value>
        /// The bank3.
        /// </value>
        public Bank Bank3
        {
            get
            {
                return bank3;
            }

            set
            {
                // Same store-once, then Update rule as Bank1.
                if (value != null)
                {
                    if (bank3 != null)
                    {
                        bank3.Update(value);
                    }
                    else
                    {
                        bank3 = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the state of the game.
        /// </summary>
        /// <value>
        /// The state of the game.
        /// </value>
        public IState GameState
        {
            get
            {
                return gameState;
            }
            set
            {
                // Null is ignored. Once a state exists, only the assigned value's Current is
                // copied onto it, so the existing State and its change command are kept and the
                // assigned object's own command is not used.
                if (value != null)
                {
                    if (gameState != null)
                    {
                        gameState.Current = value.Current;
                    }
                    else
                    {
                        gameState = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the state of the game sub.
        /// </summary>
        /// <value>
        /// The state of the game sub.
        /// </value>
        public IState GameSubState
        {
            get
            {
                return gameSubState;
            }
            set
            {
                if (value != null)
                {
                    // Same rule as GameState: after the first assignment only Current is copied.
                    if (gameSubState != null)
                    {
                        gameSubState.Current = value.Current;
                    }
                    else
                    {
                        gameSubState = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the state of the wall.
        /// </summary>
        /// <value>
        /// The state of the wall.
        /// </value>
        public IState WallState
        {
            get
            {
                return wallState;
            }
            set
            {
                if (value != null)
                {
                    // Same rule as GameState. InitializeState creates the first WallState through
                    // this setter.
                    if (wallState != null)
                    {
                        wallState.Current = value.Current;
                    }
                    else
                    {
                        wallState = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public object SelectedItem
        {
            get
            {
                // Returns null when nothing was selected, when null was selected, or when the
                // target has been garbage-collected.
                if (selectedItem != null && selectedItem.IsAlive)
                {
                    return selectedItem.Target;
                }
                return null;
            }
            protected set
            {
                // When the selection moves to a different object, the old one, if still alive, is
                // set to "NotSelected" first; selecting the same object again skips this. Both
                // casts here assume the object is a BaseController.
                if (selectedItem != null && selectedItem.IsAlive && selectedItem.Target != value)
                {
                    BaseController baseController = selectedItem.Target as BaseController;
                    baseController.InteractiveState.Set("NotSelected");
                }
                // Null is wrapped too, which makes IsAlive false so the getter returns null.
                selectedItem = new WeakReference(value);
                if (value != null)
                {
                    BaseController baseController = value as BaseController;
                    baseController.InteractiveState.Set("Selected");
                }
            }
        }

        
        /// <summary>
        /// Public entry point, since the SelectedItem setter is protected. The assignment runs the
        /// deselect and select steps of the setter.
        /// </summary>
        public void SetSelectedItem(object obj)
        {
            SelectedItem = obj;
        }


        /// <summary>
        /// Returns the string cached by the Prestige setter rather than formatting again. It is
        /// null before the first Prestige assignment.
        /// </summary>
        public string GetPrestigeAsText()
        {
            return prestigeText;
        }


        /// <summary>
        /// Gets or sets the prestige.
        /// </summary>
        /// <value>
        /// The prestige.
        /// </value>
        public int Prestige
        {
            get
            {
                return prestige;
            }
            set
            {
                prestige = value;
                // The "n0" format adds group separators and no decimals. For example, 1234567
                // becomes "1,234,567" under a culture that uses commas; the current culture
                // decides the separator.
                prestigeText = String.Format("{0:n0}", prestige);
            }
        }

        /// <summary>
        /// Gets or sets the unlocked plot count.
        /// </summary>
        /// <value>
        /// The unlocked plot count.
        /// </value>
        public int UnlockedPlotCount
        {
            get
            {
                return unlockedPlotCount;
            }
            // UnlockedPlot increments the backing field directly instead of going through this
            // setter.
            set
            {
                unlockedPlotCount = value;
            }
        }

        /// <summary>
        /// Exposes the live list, so callers can add to or clear it directly.
        /// GetCompletedTaskString joins this same list when saving.
        /// </summary>
        public List<string> CompletedTasks => completedTasks;

        /// <summary>
        /// Set from the saved record on load. SaveGlobalData writes the current engine time rather
        /// than this property, and ElapsedTimeInSecondsSinceLastShutdown subtracts this value from
        /// the current time.
        /// </summary>
        public long StopTime { get; set; }
        public bool ToolDataUpdated { get; set; }
        public bool InitialGoldCollected { get; set; }
        public bool InitialGemsCollected { get; set; }
        public bool InitialWoodCollected { get; set; }
        /// <summary>
        /// InitializeState creates all three commands and Close clears them. The game and sub-state
        /// handlers are attached in InitializeState, and the wall handler in RegisterHandlers.
        /// </summary>
        public ICommand GameStateChangeCommand { get; set; }
        public ICommand GameSubStateChangeCommand { get; set; }

        public ICommand WallStateChangeCommand { get; set; }

        /// <summary>
        /// The tutorial triggers, steps and completion flags are copied to GlobalData by
        /// SaveGlobalData and back by LoadGlobalData. Empty loaded steps are replaced by the
        /// First*Step constants.
        /// </summary>
        public bool TriggerTutorialB { get; set; }

        public bool TriggerTutorialA2 { get; set; }

        public bool TriggerTutorialC { get; set; }

        public string TutorialAStep { get; set; }

        public string TutorialA2Step { get; set; }

        public string TutorialBStep { get; set; }

        public string TutorialCStep { get; set; }

        public bool IsTutorialCCompleted { get; set; }

        public bool IsTutorialACompleted { get; set; }

        public bool IsTutorialA2Completed { get; set; }

        public bool IsTutorialBCompleted { get; set; }

        public string RunningTutorial { get; set; }

        /// <summary>
        /// Saved and loaded next to the DailyRewardsManager's current day, which is kept in that
        /// manager rather than here.
        /// </summary>
        public long NextDailyRewardTimestamp { get; set; }


        #region Game Startup/Shutdown

        /// <summary>
        /// The order matters. Initialize creates WallStateChangeCommand, and RegisterHandlers then
        /// attaches a handler to it; reversing these two calls would call AddHandler on a null
        /// command.
        /// </summary>
        public Global()
        {
            CreateListeners();

            Initialize();

            RegisterHandlers();
        }

        private void CreateListeners()
        {
            // Load runs whenever a LoadGlobalData player message is posted. RemoveListeners,
            // called from Close, removes the same subscription with the same arguments.
            Messages.Listen(MessageType.Player, Services.Player.PlayerMessage.LoadGlobalData, Load);
        }

        private void RemoveListeners()
        {
            Messages.Remove(MessageType.Player, Services.Player.PlayerMessage.LoadGlobalData, Load);
        }

        #endregion

        #region Bank

        /// <summary>
        /// Assigns stored banks in the order FindAll returns them: one bank fills Bank1, two fill
        /// Bank1 and Bank2, three fill all three. With none, or with more than three, no case
        /// assigns anything and the current banks stay. Because of the setters, existing banks
        /// receive Update instead of being replaced.
        /// </summary>
        public void LoadBankData()
        {
            IGameDataManager gameDataManager = Application.SystemServices.SystemManager.GameDataManager;
            IEnumerable<Bank> banks = gameDataManager.FindAll<Bank>();
            switch (banks.Count())
            {
                case 0:
                {
                    return;
                }

                case 3:
                {
                    Bank1 = banks.ElementAt(0);
                    Bank2 = banks.ElementAt(1);
                    Bank3 = banks.ElementAt(2);
                    return;
                }

                case 2:
                {
                    Bank1 = banks.ElementAt(0);
                    Bank2 = banks.ElementAt(1);
                    return;
                }

                case 1:
                {
                    Bank1 = banks.ElementAt(0);
                    break;
                }
            }
        }

        /// <summary>
        /// Called from Initialize. On a fresh instance the bank fields are null, so the setters
        /// store these new objects directly.
        /// </summary>
        private void InitializeBanks()
        {
            Bank1 = new Bank("bank1", 0);
            Bank2 = new Bank("bank2", 0);
            Bank3 = new Bank("bank3", 0);
        }

        #endregion

        #region GameState/GameSubState

        /// <summary>
        /// Commands are created before the states that take them. WallState goes through its
        /// setter, while gameState and gameSubState are written to the fields and so are replaced
        /// outright. Only the game and sub-state handlers are attached here.
        /// </summary>
        private void InitializeState()
        {
            WallStateChangeCommand = new Command();
            GameStateChangeCommand = new Command();
            GameSubStateChangeCommand = new Command();
            WallState = new State("NotSet", WallStateChangeCommand);
            gameState = new State("Loading", GameStateChangeCommand);
            gameSubState = new State("NotSet", GameSubStateChangeCommand);
            GameStateChangeCommand.AddHandler(GameStateChangeHandler);
            GameSubStateChangeCommand.AddHandler(GameSubStateChangeHandler);
        }

        /// <summary>
        /// Runs when GameStateChangeCommand fires. It first handles leaving Design or Build for
        /// Normal, using Previous, and then resets shared UI. It then applies the new state's setup
        /// and HUD, and finally notifies the contextual message manager.
        /// </summary>
        protected void GameStateChangeHandler(object sender)
        {
            ISystemServices services = Application.SystemServices;

            if (GameState.Current == "Normal" && GameState.Previous == "Design")
            {
                // Leaving Design discards any unbought preview items and textures before the sub
                // state is reset.
                RemovePreviewItems();
                GameSubState.Set("NotSet");
            }
            else if (GameState.Current == "Normal" && GameState.Previous == "Build")
            {
                // Leaving Build resets the sub state, closes the room construction window and
                // tells BuildModeManager to exit build mode.
                GameSubState.Set("NotSet");
                Application.SystemServices.SceneResources.UIManager.RoomConstructionCanvas.GetWindow().Close(true);
                Application.SystemServices.SystemManager.BuildModeManager.ExitBuildMode();
            }
            SlideoutPanelCanvasScript panel = Application.SystemServices.SceneResources.UIManager.SlideoutPanelCanvas as SlideoutPanelCanvasScript;
            panel.EnableCameraButton();
            // Every game state change clears the selection. Through the setter, this also marks a
            // live previously selected item as NotSelected.
            SelectedItem = null;
            IContextualMessageManager contextualMessageManager = Application.SystemServices.SystemManager.ContextualMessageManager;
            switch (services.GlobalData.GameState.Current)
            {
                case "Build":
                {
                    Application.SystemServices.SystemManager.BuildModeManager.EnterBuildMode();
                    // Build and Design hide every NPC. Normal instead calls ReturnToNormalMode on
                    // the NPC manager.
                    Application.SystemServices.SystemManager.NpcManager.Controllers.ForEach(delegate (NpcController x)
                    {
                        x.Hidden = true;
                    });
                    OpenHud("Build");
                    break;
                }

                case "Design":
                {
                    Application.SystemServices.SystemManager.NpcManager.Controllers.ForEach(delegate (NpcController x)
                    {
                        x.Hidden = true;
                    });
                    OpenHud("Design");
                    break;
                }

                case "Normal":
                {
                    Application.SystemServices.SystemManager.NpcManager.ReturnToNormalMode();
                    IStoreCanvas storeCanvas = Application.SystemServices.SceneResources.UIManager.StoreCanvas as IStoreCanvas;
                    // Forgets the store's last category, subcategory and scroll positions when
                    // returning to Normal.
                    storeCanvas.LastCategoryName = null;
                    storeCanvas.LastSubcategoryName = null;
                    storeCanvas.ResetScrollPositions();
                    OpenHud("Normal");
                    break;
                }

                case "Visiting":
                {
                    OpenHud("Visiting");
                    IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
                    // Visiting also hides all indicators after opening its HUD.
                    indicatorCanvas.HideAll();
                    break;
                }

                case "Camera":
                {
                    OpenHud("Camera");
                    break;
                }
            }
            contextualMessageManager.GameStateChanged();
        }

        /// <summary>
        /// Cancels a pending texture purchase first, then destroys each item and texture controller
        /// whose state is "Preview". FindAll returns separate lists, so Destroy runs over copies
        /// rather than over Controllers itself. Called when leaving Design and when the Design sub
        /// state returns to NotSet.
        /// </summary>
        private void RemovePreviewItems()
        {
            ItemManager itemsManager = Application.SystemServices.SystemManager.ItemsManager;
            TextureItemManager textureItemManager = Application.SystemServices.SystemManager.TextureItemManager;
            CancelPendingTextures();
            List<ItemController> itemsToRemove = itemsManager.Controllers.FindAll((ItemController x) => x.State.Current == "Preview");
            itemsToRemove.ForEach(itemsManager.Destroy);
            List<TextureItemController> texturesToRemove = textureItemManager.Controllers.FindAll((TextureItemController x) => x.State.Current == "Preview");
            texturesToRemove.ForEach(textureItemManager.Destroy);
        }

        /// <summary>
        /// Chooses windows by the pair of game state and sub state; pairs not handled change
        /// nothing but the camera button. That button is enabled first and disabled again by the
        /// D_Place, PlacingTexturesOrWall and Design Preview sub states. A NotSet sub state in any
        /// game state ends with extra cleanup after the switch.
        /// </summary>
        protected void GameSubStateChangeHandler(object sender)
        {
            UIManager uiManager = Application.SystemServices.SceneResources.UIManager;
            SlideoutPanelCanvasScript panel = uiManager.SlideoutPanelCanvas as SlideoutPanelCanvasScript;
            panel.EnableCameraButton();
            switch (gameState.Current)
            {
                case "Build":
                {
                    // RoomSelection shows the room picker with a refreshed description. Build and
                    // Preview show the construction window, and NotSet returns to the build HUD.
                    // The slideout panel is closed in every Build sub state.
                    switch (gameSubState.Current)
                    {
                        case "RoomSelection":
                        {
                            uiManager.HudBuildCanvas.GetWindow().Close(true);
                            SelectRoomCanvasScript canvas = uiManager.RoomsCanvas as SelectRoomCanvasScript;
                            canvas.UpdateDescriptionText();
                            canvas.GetWindow().Open(true);
                            break;
                        }

                        case "Build":
                        {
                            uiManager.HudBuildCanvas.GetWindow().Close(true);
                            uiManager.RoomConstructionCanvas.GetWindow().Open(true);
                            break;
                        }

                        case "Preview":
                        {
                            uiManager.RoomConstructionCanvas.GetWindow().Open(true);
                            break;
                        }

                        case "NotSet":
                        {
                            uiManager.HudBuildCanvas.GetWindow().Open(true);
                            uiManager.RoomConstructionCanvas.GetWindow().Close(true);
                            uiManager.RoomsCanvas.GetWindow().Close(true);
                            break;
                        }
                    }
                    uiManager.SlideoutPanelCanvas.GetWindow().Close(true);
                    break;
                }

                case "Design":
                {
                    switch (gameSubState.Current)
                    {
                        // Store replaces the design HUDs, the slideout panel, storage and store
                        // sets with the store window.
                        case "Store":
                        {
                            uiManager.HudDesignCanvas.GetWindow().Close(true);
                            uiManager.HudDesignCancelCanvas.GetWindow().Close(true);
                            uiManager.SlideoutPanelCanvas.GetWindow().Close(true);
                            uiManager.StoreCanvas.GetWindow().Open(true);
                            uiManager.StorageCanvas.GetWindow().Close(true);
                            StoreSetCanvasScript storeSetCanvas = Application.SystemServices.SceneResources.UIManager.StoreSetCanvas as StoreSetCanvasScript;
                            storeSetCanvas.GetWindow().Close(true);
                            break;
                        }

                        case "NotSet":
                        {
                            uiManager.HudDesignCancelCanvas.GetWindow().Close(true);
                            uiManager.HudDesignCanvas.GetWindow().Open(true);
                            uiManager.SlideoutPanelCanvas.GetWindow().Open(true);
                            uiManager.StorageCanvas.GetWindow().Close(true);
                            uiManager.StoreCanvas.GetWindow().Close(true);
                            uiManager.StoreSetCanvas.GetWindow().Close(true);
                            uiManager.TextureBuyCancelCanvas.GetWindow().Close(true);
                            RemovePreviewItems();
                            break;
                        }

                        case "D_Place":
                        {
                            // Reads the field directly. A collected target is null and fails the
                            // type test, so the texture sell window opens only for a live selected
                            // texture.
                            if (selectedItem != null && selectedItem.Target is TextureItemController)
                            {
                                uiManager.TextureSellStorageCanvas.GetWindow().Open(true);
                            }
                            uiManager.HudDesignCanvas.GetWindow().Close(true);
                            uiManager.StorageCanvas.GetWindow().Close(true);
                            uiManager.StoreCanvas.GetWindow().Close(true);
                            uiManager.StoreSetCanvas.GetWindow().Close(true);
                            uiManager.HudDesignCancelCanvas.GetWindow().Open(true);
                            uiManager.SlideoutPanelCanvas.GetWindow().Open(true);
                            panel.DisableCameraButton();
                            break;
                        }

                        case "PlacingTexturesOrWall":
                        {
                            uiManager.HudDesignCanvas.GetWindow().Close(true);
                            uiManager.HudDesignCancelCanvas.GetWindow().Open(true);
                            uiManager.SlideoutPanelCanvas.GetWindow().Open(true);
                            uiManager.StorageCanvas.GetWindow().Close(true);
                            panel.DisableCameraButton();
                            break;
                        }

                        case "Preview":
                        {
                            // A selected texture in preview gets the texture buy or cancel window
                            // bound to its controller. Any other preview gets the generic design
                            // cancel window instead.
                            if (selectedItem != null && selectedItem.Target is TextureItemController)
                            {
                                uiManager.HudDesignCancelCanvas.GetWindow().Close(true);
                                TextureItemController controller = selectedItem.Target as TextureItemController;
                                TextureBuyCancelCanvasScript canvas = uiManager.TextureBuyCancelCanvas as TextureBuyCancelCanvasScript;
                                canvas.TextureItemController = controller;
                                canvas.GetWindow().Open(true);
                            }
                            else
                            {
                                uiManager.HudDesignCancelCanvas.GetWindow().Open(true);
                            }
                            uiManager.HudDesignCanvas.GetWindow().Close(true);
                            uiManager.SlideoutPanelCanvas.GetWindow().Open(true);
                            uiManager.StorageCanvas.GetWindow().Close(true);
                            uiManager.StoreCanvas.GetWindow().Close(true);
                            uiManager.StoreSetCanvas.GetWindow().Close(true);
                            panel.DisableCameraButton();
                            break;
                        }
                    }
                    break;
                }

                case "Normal":
                {
                    // Tasks and MyKingdom each open their own window and hide the main HUD. Any
                    // other sub state, including NotSet, restores the main HUD and the slideout
                    // panel.
                    switch (gameSubState.Current)
                    {
                        case "Tasks":
                        {
                            uiManager.TaskCanvas.GetWindow().Open(true);
                            uiManager.HudDesignCancelCanvas.GetWindow().Close(true);
                            uiManager.MyKingdomCanvas.GetWindow().Close(true);
                            uiManager.SlideoutPanelCanvas.GetWindow().Close(true);
                            uiManager.HudMainCanvas.GetWindow().Close(false);
                            break;
                        }

                        case "MyKingdom":
                        {
                            uiManager.MyKingdomCanvas.GetWindow().Open(true);
                            uiManager.HudMainCanvas.GetWindow().Close(true);
                            uiManager.HudDesignCancelCanvas.GetWindow().Close(true);
                            uiManager.SlideoutPanelCanvas.GetWindow().Close(true);
                            uiManager.TaskCanvas.GetWindow().Close(true);
                            break;
                        }

                        default:
                        {
                            uiManager.HudMainCanvas.GetWindow().Open(true);
                            uiManager.HudDesignCancelCanvas.GetWindow().Close(true);
                            uiManager.MyKingdomCanvas.GetWindow().Close(true);
                            uiManager.SlideoutPanelCanvas.GetWindow().Open(true);
                            uiManager.TaskCanvas.GetWindow().Close(true);
                            break;
                        }
                    }
                    break;
                }
            }
            // Runs for every game state: it closes the texture sell and design cancel windows,
            // clears the selection and drops any pending placement object.
            if (gameSubState.Current == "NotSet")
            {
                uiManager.TextureSellStorageCanvas.GetWindow().Close(true);
                uiManager.HudDesignCancelCanvas.GetWindow().Close(true);
                SelectedItem = null;
                ItemPlacement.ClearPendingObject();
            }
            Application.SystemServices.SystemManager.ContextualMessageManager.GameStateChanged();
        }

        /// <summary>
        /// Goes through the canvas's cancel button handler, so the same steps run as when the
        /// player presses cancel. It does nothing when no texture is pending.
        /// </summary>
        private void CancelPendingTextures()
        {
            TextureItemController pendingTexture = Application.SystemServices.SystemManager.TextureItemManager.GetPendingTexture();
            if (pendingTexture != null)
            {
                TextureBuyCancelCanvasScript canvas = Application.SystemServices.SceneResources.UIManager.TextureBuyCancelCanvas as TextureBuyCancelCanvasScript;
                canvas.OnCancelButtonClicked();
            }
        }

        /// <summary>
        /// Closes the other HUD canvases and opens the one for the given state; an unknown name
        /// does nothing. Design also opens the slideout panel and closes storage. Visiting leaves
        /// the camera HUD and the slideout panel as they were.
        /// </summary>
        private void OpenHud(string state)
        {
            UIManager ui = Application.SystemServices.SceneResources.UIManager;
            switch (state)
            {
                case "Build":
                {
                    ui.HudCameraCanvas.GetWindow().Close(true);
                    ui.HudDesignCanvas.GetWindow().Close(true);
                    ui.HudMainCanvas.GetWindow().Close(true);
                    ui.HudVisitingCanvas.GetWindow().Close(true);
                    ui.SlideoutPanelCanvas.GetWindow().Close(true);
                    ui.HudBuildCanvas.GetWindow().Open(true);
                    break;
                }

                case "Camera":
                {
                    ui.HudBuildCanvas.GetWindow().Close(true);
                    ui.HudDesignCanvas.GetWindow().Close(true);
                    ui.HudMainCanvas.GetWindow().Close(true);
                    ui.HudVisitingCanvas.GetWindow().Close(true);
                    ui.SlideoutPanelCanvas.GetWindow().Close(true);
                    ui.HudCameraCanvas.GetWindow().Open(true);
                    break;
                }

                case "Design":
                {
                    ui.HudBuildCanvas.GetWindow().Close(true);
                    ui.HudCameraCanvas.GetWindow().Close(true);
                    ui.HudMainCanvas.GetWindow().Close(true);
                    ui.HudVisitingCanvas.GetWindow().Close(true);
                    ui.StorageCanvas.GetWindow().Close(true);
                    ui.HudDesignCanvas.GetWindow().Open(true);
                    ui.SlideoutPanelCanvas.GetWindow().Open(true);
                    break;
                }

                case "Normal":
                {
                    ui.HudBuildCanvas.GetWindow().Close(true);
                    ui.HudCameraCanvas.GetWindow().Close(true);
                    ui.HudDesignCanvas.GetWindow().Close(true);
                    ui.HudVisitingCanvas.GetWindow().Close(true);
                    ui.HudMainCanvas.GetWindow().Open(true);
                    ui.SlideoutPanelCanvas.GetWindow().Open(true);
                    break;
                }

                case "Visiting":
                {
                    ui.HudBuildCanvas.GetWindow().Close(true);
                    ui.HudDesignCanvas.GetWindow().Close(true);
                    ui.HudMainCanvas.GetWindow().Close(true);
                    ui.HudVisitingCanvas.GetWindow().Open(true);
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Banks are created before states. The constructor runs this once, before
            // RegisterHandlers.
            InitializeBanks();
            InitializeState();
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // Requires level and all three banks to be non-null, since their handlers are cleared
            // without checks. After the references are dropped, the null fields let the Level and
            // bank setters store fresh objects again.
            RemoveListeners();
            bank1.ClearHandlers();
            bank2.ClearHandlers();
            bank3.ClearHandlers();
            GameStateChangeCommand.ClearHandlers();
            GameSubStateChangeCommand.ClearHandlers();
            WallStateChangeCommand.ClearHandlers();
            level.ExperienceChangedCommand.ClearHandlers();
            level.LevelUpCommand.ClearHandlers();
            level = null;
            bank1 = null;
            bank2 = null;
            bank3 = null;
            selectedItem = null;
            savedWallState = null;
            attentionDialog = null;
        }

        #region Event handlers

        /// <summary>
        /// Registers the event handlers.
        /// </summary>
        private void RegisterHandlers()
        {
            // Uses WallStateChangeCommand, so it must run after InitializeState has created it.
            WallStateChangeCommand.AddHandler(WallStateChangeHandler);
        }
        #endregion

        #region Save/Load
        /// <summary>
        /// Saves the global data.
        /// </summary>
        private void SaveGlobalData()
        {
            // Builds a new GlobalData snapshot on each call. The id is generated on the first save
            // and cached in globalDataId. StopTime is taken from the engine clock at save time.
            // State owned by other managers is also gathered: the daily reward day, collapsed
            // contextual messages and pending dialog names.
            IGameDataManager gameDataManager = Application.SystemServices.SystemManager.GameDataManager;
            GlobalData gameData = new GlobalData();
            gameData.Id = globalDataId == 0 ? Application.SystemServices.PlayerService.GenerateId() : globalDataId;
            gameData.UnlockedPlotCount = UnlockedPlotCount;
            gameData.Prestige = Prestige;
            gameData.WallState = WallState.Current;
            gameData.StopTime = (long)Application.SystemServices.EngineService.CurrentTimeInSeconds;
            gameData.TriggerTutorialB = TriggerTutorialB;
            gameData.TriggerTutorialA2 = TriggerTutorialA2;
            gameData.TriggerTutorialC = TriggerTutorialC;
            gameData.TutorialAStep = TutorialAStep = TutorialAStep;
            gameData.IsTutorialACompleted = IsTutorialACompleted;
            gameData.TutorialA2Step = TutorialA2Step;
            gameData.IsTutorialA2Completed = IsTutorialA2Completed;
            gameData.TutorialBStep = TutorialBStep;
            gameData.IsTutorialBCompleted = IsTutorialBCompleted;
            gameData.TutorialCStep = TutorialCStep;
            gameData.IsTutorialCCompleted = IsTutorialCCompleted;
            gameData.RunningTutorial = RunningTutorial;
            gameData.InitialGoldCollected = InitialGoldCollected;
            gameData.InitialGemsCollected = InitialGemsCollected;
            gameData.InitialWoodCollected = InitialWoodCollected;
            gameData.PushNotificationPromptStatus = PushNotificationPromptStatus;
            gameData.AttentionDialog = GetAttentionDialog();
            gameData.NeedMoreGoldFirstTime = NeedMoreGoldFirstTime;
            gameData.CurrentDailyDay = Application.SystemServices.SystemManager.DailyRewardsManager.GetCurrentDay();
            gameData.NextDailyRewardTimestamp = NextDailyRewardTimestamp;
            gameData.CollapsedContextualMessages = Application.SystemServices.SystemManager.ContextualMessageManager.GetCollapsedContextualMessages();
            gameData.PendingDialogs = Application.SystemServices.SceneResources.UIManager.GetPendingDialogNames();
            gameData.CompletedTasks = GetCompletedTaskString();
            globalDataId = gameData.Id;
            gameDataManager.Save(gameData);
        }

        private string GetCompletedTaskString()
        {
            // Joins ids with "|" and puts no separator before the first one. For example,
            // ["t1","t2","t3"] gives "t1|t2|t3" and an empty list gives "". LoadGlobalData splits
            // on the same character, so an id that contains "|" would come back as two entries.
            StringBuilder builder = new StringBuilder();
            var len = CompletedTasks.Count();
            for (var k = 0; k < len; k++)
            {
                if (k > 0)
                {
                    builder.Append("|");
                }
                var s = CompletedTasks[k];
                builder.Append(s);
            }
            var completedTaskString = builder.ToString();
            return completedTaskString;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            // Saves in this order: the level runtime, then the banks, then the global record, each
            // through its own GameDataManager.Save call.
            IGameDataManager gameDataManager = Application.SystemServices.SystemManager.GameDataManager;
            gameDataManager.Save(((IGameData<LevelRuntime>)level).GetData());
            SaveBankData();
            SaveGlobalData();
        }

        /// <summary>
        /// Saves the bank data.
        /// </summary>
        private void SaveBankData()
        {
            IGameDataManager gameDataManager = Application.SystemServices.SystemManager.GameDataManager;
            // A bank with Id 0 gets a generated id before saving. The id is written back onto the
            // Bank, so later saves reuse it.
            Bank1.Id = Bank1.Id == 0 ? Application.SystemServices.PlayerService.GenerateId() : Bank1.Id;
            Bank2.Id = Bank2.Id == 0 ? Application.SystemServices.PlayerService.GenerateId() : Bank2.Id;
            Bank3.Id = Bank3.Id == 0 ? Application.SystemServices.PlayerService.GenerateId() : Bank3.Id;
            gameDataManager.Save(Bank1);
            gameDataManager.Save(Bank2);
            gameDataManager.Save(Bank3);
        }

        private void LoadLevel()
        {
            IGameDataManager gameDataManager = Application.SystemServices.SystemManager.GameDataManager;
            // Uses the first stored LevelRuntime. With none, it starts a new runtime at level 1.
            // It writes the field directly, so unlike the Level setter it replaces the controller
            // object.
            IEnumerable<LevelRuntime> runtimes = gameDataManager.FindAll<LevelRuntime>();
            if (runtimes.Any())
            {
                level = new LevelController(runtimes.First());
            }
            else
            {
                LevelRuntime runtime = new LevelRuntime();
                runtime.Current = 1;
                level = new LevelController(runtime);
            }
        }

        private void LoadGlobalData()
        {
            IGameDataManager gameDataManager = Application.SystemServices.SystemManager.GameDataManager;
            // Only the first GlobalData record is read. With none, every property keeps its
            // current value.
            IEnumerable<GlobalData> globalDatas = gameDataManager.FindAll<GlobalData>();
            if (globalDatas.Any())
            {
                GlobalData gameData = globalDatas.First();
                UnlockedPlotCount = gameData.UnlockedPlotCount;
                Prestige = gameData.Prestige;
                // A saved "NotSet" is turned into "Down", so NotSet never comes back from a load.
                if (gameData.WallState != "NotSet")
                {
                    WallState.Set(gameData.WallState);
                }
                else
                {
                    WallState.Set("Down");
                }
                StopTime = gameData.StopTime;
                globalDataId = gameData.Id;
                // For example, a saved TutorialA2Step of "" or null becomes "21", while a saved
                // "7" is kept.
                TutorialAStep = String.IsNullOrEmpty(gameData.TutorialAStep) ? FirstTutorialAStep : gameData.TutorialAStep;
                TutorialA2Step = String.IsNullOrEmpty(gameData.TutorialA2Step) ? FirstTutorialA2Step : gameData.TutorialA2Step;
                TutorialBStep = String.IsNullOrEmpty(gameData.TutorialBStep) ? FirstTutorialBStep : gameData.TutorialBStep;
                TutorialCStep = String.IsNullOrEmpty(gameData.TutorialCStep) ? FirstTutorialCStep : gameData.TutorialCStep;
                TriggerTutorialB = gameData.TriggerTutorialB;
                TriggerTutorialA2 = gameData.TriggerTutorialA2;
                TriggerTutorialC = gameData.TriggerTutorialC;
                IsTutorialACompleted = gameData.IsTutorialACompleted;
                IsTutorialA2Completed = gameData.IsTutorialA2Completed;
                IsTutorialBCompleted = gameData.IsTutorialBCompleted;
                IsTutorialCCompleted = gameData.IsTutorialCCompleted;
                RunningTutorial = gameData.RunningTutorial;
                InitialGoldCollected = gameData.InitialGoldCollected;
                InitialGemsCollected = gameData.InitialGemsCollected;
                InitialWoodCollected = gameData.InitialWoodCollected;
                NeedMoreGoldFirstTime = gameData.NeedMoreGoldFirstTime;
                Application.SystemServices.SystemManager.DailyRewardsManager.SetCurrentDay(gameData.CurrentDailyDay);
                NextDailyRewardTimestamp = gameData.NextDailyRewardTimestamp;

                PushNotificationPromptStatus = gameData.PushNotificationPromptStatus;

                SetAttentionDialog(gameData.AttentionDialog);
                // While visiting, the completed tasks, collapsed messages and pending dialogs in
                // this record are not applied.
                if (!Application.SystemServices.VisitService.Visiting)
                {
                    var tasks = gameData.CompletedTasks ?? string.Empty;
                    // For example, "t1|t2" appends "t1" and "t2" after any ids already in the
                    // list.
                    CompletedTasks.AddRange(tasks.Split('|').ToList());
                    gameData.CompletedTasks = string.Empty;
                    Application.SystemServices.SystemManager.ContextualMessageManager.SetCollapsedContextualMessages(gameData.CollapsedContextualMessages);
                    Application.SystemServices.SceneResources.UIManager.LoadPendingDialogs(gameData.PendingDialogs);
                }
            }
        }

        /// <summary>
        /// Passes each stored id to TasksManager.CompleteTask in list order, then empties the list
        /// so a later call does not complete the same ids again. The count is read once, before the
        /// loop.
        /// </summary>
        public void CompleteTasks()
        {
            var count = CompletedTasks.Count();
            for (var i = 0; i < count; i++)
            {
                var task = CompletedTasks[i];
                Application.SystemServices.SystemManager.TasksManager.CompleteTask(task);
            }
            CompletedTasks.Clear();
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public void Load()
        {
            try
            {
                // Setting Loading and NotSet before reading lets handlers see a loading state. Any
                // exception then skips the remaining steps and is posted as both an engine
                // exception and a load failure. LoadGlobalDataComplete is posted in either case,
                // so that message alone does not mean the load succeeded.
                GameState.Set("Loading");
                GameSubState.Set("NotSet");
                LoadLevel();

                LoadBankData();

                LoadGlobalData();
            }
            catch (Exception exception)
            {
                Messages.Post(MessageType.Engine, Services.Engine.EngineMessage.Exception, exception);
                Messages.Post(MessageType.Player, Services.Player.PlayerMessage.LoadUserDataFailed, exception);
            }
            Messages.Post(MessageType.Player, Services.Player.PlayerMessage.LoadGlobalDataComplete);
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Wall states changed handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void WallStateChangeHandler(object sender)
        {
            // Attached by RegisterHandlers, so every WallStateChangeCommand execution reapplies
            // the walls.
            SetWalls();
        }



        public void SetWalls()
        {
            // "Up" closes the walls, while "Down" and "NotSet" open them. Any other value leaves
            // isClosed at its initial true.
            bool isClosed = true;
            switch (WallState.Current)
            {
                case "Up":
                {
                    isClosed = true;
                    break;
                }

                case "Down":
                {
                    isClosed = false;
                    break;
                }

                case "NotSet":
                {
                    isClosed = false;
                    break;
                }
            }
            Application.SystemServices.SystemManager.WallsManager.SetWallStates(isClosed);
        }

        public int AddPrestige(int quality)
        {
            // For example, quality 4 adds 20 and returns 20. PlayerPrestige general tasks are
            // activated even when the amount is 0.
            int earnedPrestige = ConvertQualityToPrestige(quality);
            Prestige += earnedPrestige;
            Application.SystemServices.SystemManager.TasksManager.ActivateGeneralTasks(GeneralTasks.GeneralTriggerTypes.PlayerPrestige);
            return earnedPrestige;
        }

        public int SubstractPrestige(int quality)
        {
            // Mirrors AddPrestige but subtracts. Nothing here keeps Prestige from going below
            // zero.
            int earnedPrestige = ConvertQualityToPrestige(quality);
            Prestige -= earnedPrestige;
            Application.SystemServices.SystemManager.TasksManager.ActivateGeneralTasks(GeneralTasks.GeneralTriggerTypes.PlayerPrestige);
            return earnedPrestige;
        }

        public int ConvertQualityToPrestige(int quality)
        {
            // Each quality step is worth 5 prestige: 1→5, 2→10, 3→15, 4→20, 5→25. Any other value,
            // including 0 or negatives, gives 0.
            switch (quality)
            {
                case 5:
                {
                    return 25;
                }

                case 4:
                {
                    return 20;
                }

                case 3:
                {
                    return 15;
                }

                case 2:
                {
                    return GoldPerJewelExchange;
                }

                case 1:
                {
                    return 5;
                }
            }
            return 0;
        }

        /// <summary>
        /// Unlockeds the plot.
        /// </summary>
        public void UnlockedPlot()
        {
            // For example, going from 2 to 3 plots activates PlotsUnlocked tasks and then checks
            // for completion with PlotUnlocked = 3.
            unlockedPlotCount++;
            _ = Application.SystemServices.SceneResources.UIManager.PlotUnlockedBannerCanvas;
            TaskManager tasks = Application.SystemServices.SystemManager.TasksManager;
            tasks.ActivateGeneralTasks(GeneralTasks.GeneralTriggerTypes.PlotsUnlocked);
            GeneralTasks.GeneralObjectiveEvalArgs evalArgs = new GeneralTasks.GeneralObjectiveEvalArgs();
            evalArgs.PlotUnlocked = unlockedPlotCount;
            tasks.CheckForGeneralTaskCompletion(evalArgs);

            if (unlockedPlotCount == 1)
            {
                _ = Application.SystemServices.SceneResources.UIManager.ClearPlotCanvas;
            }
        }

        private void SellRewardItem(Object2DController controller)
        {
            // The bank display is locked around the balance change. Standard credits Bank1 and
            // Premium credits Bank2. For any other currency nothing is credited, but the floater
            // still shows SellValue and the controller is still destroyed.
            int value = CalculateSellRewardItem(controller);
            Messages.Post(MessageType.Bank, BankMessage.LockDisplay);
            switch (controller.ToolData.QuestReward.SellCurrency)
            {
                case "Standard":
                {
                    Application.SystemServices.GlobalData.Bank1.Balance += value;
                    break;
                }

                case "Premium":
                {
                    Application.SystemServices.GlobalData.Bank2.Balance += value;
                    break;
                }
            }
            Messages.Post(MessageType.Bank, BankMessage.UnlockDisplay);
            EffectsManager effects = Application.SystemServices.SystemManager.EffectsManager;
            effects.Float(effects.StandardFloater, controller.ToolData.QuestReward.SellValue, controller.RenderedItem).GetComponentInChildren<UnityEngine.TextMesh>();
            Application.SystemServices.SystemManager.Destroy(controller);
        }

        private int CalculateSellRewardItem(Object2DController controller)
        {
            // Both known currencies return the reward's SellValue unchanged; any other currency
            // returns 0.
            switch (controller.ToolData.QuestReward.SellCurrency)
            {
                case "Standard":
                    return controller.ToolData.QuestReward.SellValue;
                case "Premium":
                    return controller.ToolData.QuestReward.SellValue;
            }
            return 0;
        }

        private void SellStandardItem(Object2DController controller, string currency, float percentOff)
        {
            // Proceeds always go to Bank1, because premium prices are already converted to gold in
            // CalculateSellStandardItem. Gold and prestige floaters rise over the item before its
            // controller is destroyed.
            int solid = CalculateSellStandardItem(controller, currency, percentOff);
            Messages.Post(MessageType.Bank, BankMessage.LockDisplay);
            Application.SystemServices.GlobalData.Bank1.Balance += solid;
            Messages.Post(MessageType.Bank, BankMessage.UnlockDisplay);
            int earnedPrestige = ConvertQualityToPrestige(controller.ToolData.Quality);
            EffectsManager effects = Application.SystemServices.SystemManager.EffectsManager;
            effects.Float(effects.StandardFloater, solid, controller.RenderedItem);
            effects.Float(effects.PrestigeFloater, earnedPrestige, controller.RenderedItem, 1, true);
            Application.SystemServices.SystemManager.Destroy(controller);
        }

        private int CalculateSellStandardItem(Object2DController controller, string currency, float percentOff)
        {
            // Standard pays price × percentOff / 100, and Premium first multiplies the price by
            // GoldPerJewelExchange. For example, price 200 at 50 gives 100, and premium price 5 at
            // 50 gives 5 × 10 × 50 / 100 = 25. The int cast truncates, so price 3 at 50 gives 1.
            // Other currencies give 0.
            int result = 0;
            switch (currency)
            {
                case "Standard":
                    result = (int)(controller.ToolData.Price * percentOff / 100.0);
                    break;

                case "Premium":
                    result = (int)(controller.ToolData.Price * GoldPerJewelExchange * percentOff / 100.0);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Sells the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public void Sell(Object2DController controller)
        {
            // A null controller is ignored. AssetType is compared to "reward" without regard to
            // case, and any other type is sold at Constants.ItemSellPercent.
            if (controller != null)
            {
                if (controller.ToolData.AssetType.ToLower() != "reward")
                {
                    SellStandardItem(controller, controller.ToolData.Currency, Constants.ItemSellPercent);
                }
                else
                {
                    if (controller.ToolData.AssetType.ToLower() == "reward")
                    {
                        SellRewardItem(controller);
                    }
                }
                if (controller is ItemController)
                {
                    ItemController itemController = controller as ItemController;
                    // A sold door is removed from every wall's DoorOverlaps, comparing the
                    // overlap's Door by reference.
                    if (itemController.ToolData.Door)
                    {
                        foreach (WallController wallController in Application.SystemServices.SystemManager.WallsManager.Controllers)
                        {
                            // Matches are collected first and removed afterwards, because removing
                            // from a standard collection while foreach enumerates it throws.
                            // UpdateNeeded(true) is called once for each overlap removed.
                            List<DoorOverlap> doorsToRemove = new List<DoorOverlap>();
                            foreach (DoorOverlap doorOverlap in wallController.DoorOverlaps)
                            {
                                if (doorOverlap.Door == controller)
                                {
                                    doorsToRemove.Add(doorOverlap);
                                }
                            }
                            foreach (DoorOverlap doorOverlap in doorsToRemove)
                            {
                                wallController.DoorOverlaps.Remove(doorOverlap);
                                wallController.RenderedWall.UpdateNeeded(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculates how much this item is worth.
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The value of the item</returns>
        public int CalculateSell(Object2DController item)
        {
            // Uses the same branching and rates as Sell but only computes the amount, with no
            // bank, effect or destroy side effects. A null item gives 0.
            int result = 0;
            if (item != null)
            {
                if (item.ToolData.AssetType.ToLower() != "reward")
                {
                    result = CalculateSellStandardItem(item, item.ToolData.Currency, Constants.ItemSellPercent);
                }
                else
                {
                    if (item.ToolData.AssetType.ToLower() == "reward")
                    {
                        result = CalculateSellRewardItem(item);
                    }
                }
            }
            return result;
        }

        public void RestoreWallState()
        {
            // Applies whatever SaveWallState last stored, or "Down" if it was never called.
            WallState.Set(savedWallState);
        }

        public void SaveWallState()
        {
            savedWallState = WallState.Current;
        }

        public string GetAttentionDialog()
        {
            return attentionDialog;
        }

        public void SetAttentionDialog(string dialogName)
        {
            // Also pushes the name to the main HUD at once, so that canvas must exist whenever
            // this is called, including from LoadGlobalData.
            attentionDialog = dialogName;
            HudMainCanvasScript hud = Application.SystemServices.SceneResources.UIManager.HudMainCanvas as HudMainCanvasScript;
            hud.SetAttentionDialog(attentionDialog);
        }

        public ICanvas ShowInsufficientResourcesUI(string currencyType)
        {
            ICanvas iUICoreCanvas;
            // The first two Standard shortfalls use the dedicated gold window and restore the
            // saved wall state. From the third on, Standard falls through to the generic window.
            // The generic window is set for Premium or Wood, and for Standard or any other value
            // it is set to standard. The canvas that was opened is returned.
            if (currencyType == "Standard" && NeedMoreGoldFirstTime < 2)
            {
                iUICoreCanvas = Application.SystemServices.SceneResources.UIManager.InsufficientGoldCanvas;
                iUICoreCanvas.GetWindow().Open(true);
                NeedMoreGoldFirstTime += 1;
                RestoreWallState();
            }
            else
            {
                InsufficientResourcesCanvasScript script = Application.SystemServices.SceneResources.UIManager.InsufficientResourcesCanvas as InsufficientResourcesCanvasScript;
                switch (currencyType)
                {
                    case "Premium":
                    {
                        script.SetPremium();
                        break;
                    }

                    case "Wood":
                    {
                        script.SetWood();
                        break;
                    }

                    default:
                    {
                        script.SetStandard();
                        break;
                    }
                }
                script.GetWindow().Open(true);
                iUICoreCanvas = script;
            }
            return iUICoreCanvas;
        }

        public long ElapsedTimeInSecondsSinceLastShutdown()
        {
            // For example, a current time of 1000 s and a StopTime of 400 give 600. StopTime is
            // passed through Math.Abs before subtracting.
            long elapsed = (long)Application.SystemServices.EngineService.CurrentTimeInSeconds - Math.Abs(Application.SystemServices.GlobalData.StopTime);
            return elapsed;
        }

        public bool Preloading()
        {
            // True only while the game state is "Loading" and the sub state is "Preloading"; any
            // other pair gives false.
            bool returnValue = false;
            if (Application.SystemServices.GlobalData.GameState.Current == "Loading" && Application.SystemServices.GlobalData.GameSubState.Current == "Preloading")
            {
                returnValue = true;
            }
            return returnValue;
        }
        #endregion
    }
}
