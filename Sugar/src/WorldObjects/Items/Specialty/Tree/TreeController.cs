/*
 * Runs a tree item that grows on a growth timer and can be felled by tapping while it is selected.
 * ClickHandler decides whether the base click runs, then either raises the seed or wood pile
 * command or passes the tap to TapTree, which counts taps against a tap timer. The fifth tap runs
 * ChoppedDownCommand, whose handler stops both timers and sets state NotGrowing. SetData must run
 * before any tap, because it creates both timers and loads ToolData, which the click paths and the
 * CanExecute checks read. GetData writes the same fields back, along with the growth timer's
 * remaining time and state.
 */
using Sugar;
using Sugar.AbstractObjects.Timers;
using Sugar.Commands;
using Sugar.Effects;
using Sugar.Tutorial;
using Sugar.UI;
using Sugar.UI.SelectedTree;
using System;
using UnityEngine;

namespace Sugar.WorldObjects.Items.Specialty.Tree
{
    /// <summary>
    /// Tree that grows on a timer and falls after five taps made inside a tap window; tree0001 and
    /// tree0002 only raise commands.
    /// </summary>
    public class TreeController : Object2DController, IGameData<TreeRuntime>
    {
        /// <summary>
        /// Plain wrapper over taps. TapTree increments through it and then compares the field,
        /// which holds the same value.
        /// </summary>
        public int Taps
        {
            get
            {
                return this.taps;
            }
            set
            {
                this.taps = value;
            }
        }

        /// <summary>
        /// A TreeChoppedDownCommand with ChoppedDownHandler attached in the constructor; TapTree
        /// executes it on the fifth counted tap.
        /// </summary>
        public ICommand ChoppedDownCommand { get; set; }

        /// <summary>
        /// SetData gives this command the timer manager and the growth timer. This class attaches
        /// no handler to it.
        /// </summary>
        public ITimerCommand GrowthTimerExpiredCommand { get; set; }

        public ICommand SeedTappedCommand { get; set; }

        public ICommand WoodPileTappedCommand { get; set; }

        /// <summary>
        /// Fires when the tap window runs out; the constructor wires it to TapTimerExpiredHandler.
        /// </summary>
        public ICommand TapTimerExpiredCommand { get; set; }

        /// <summary>
        /// Stays null for seedlings and tree0001, because SetData creates it only for other trees.
        /// </summary>
        public ITimer TapTimer { get; set; }

        /// <summary>
        /// Stays null when there is no timer manager, or when the saved timer state is neither
        /// Start nor Stop and is not NotStarted with a non-zero growth time.
        /// </summary>
        public ITimer GrowthTimer { get; set; }

        /// <summary>
        /// This and the next two properties are copied from the runtime data and written back
        /// unchanged; this class never reads them otherwise.
        /// </summary>
        public string CustomGrowInto { get; set; }

        public int CustomYield { get; set; }

        public bool CustomReplantable { get; set; }

        /// <summary>
        /// The getter uses TransformPoint, so the offset is scaled and rotated and then added to
        /// the position. The setter uses TransformDirection, which applies rotation only.
        /// </summary>
        public Vector3 WorldCenterPosition
        {
            get
            {
                return base.RenderedItem.UnityGameObject.transform.TransformPoint(this.HalfBoundsMeters);
            }
            set
            {
                Transform transform = base.RenderedItem.UnityGameObject.transform;
                // Moves the origin so the centre lands on the given point, using the object's own
                // rotation.
                transform.position = value - transform.TransformDirection(this.HalfBoundsMeters);
            }
        }

        /// <summary>
        /// Bounds of (44, 30, 66) give (2, 0, 3).
        /// </summary>
        private Vector3 HalfBoundsMeters {
            get {
                // Divides the bounds by 22 to convert them to metres and drops the height, giving
                // a flat half-extent from origin to centre.
                Vector3 bounds = this.Bounds / 22f;
                bounds.y = 0f;
                return bounds;
            }
        }

        /// <summary>
        /// Commands are built here, before SetData, because SetData assigns the timer manager and
        /// timer into GrowthTimerExpiredCommand. The CanExecute lambdas read ToolData only when
        /// they are evaluated, so they rely on SetData having run.
        /// </summary>
        public TreeController() {
            this.ChoppedDownCommand = new TreeChoppedDownCommand(this);
            this.GrowthTimerExpiredCommand = new TimerCommand(this);
            this.TapTimerExpiredCommand = new Command(this);
            this.SeedTappedCommand = new Command(this);
            this.WoodPileTappedCommand = new Command(this);
            // The seed command fires only for tree0001 and the wood pile command only for
            // tree0002.
            this.SeedTappedCommand.CanExecute = () => this.ToolData.Name == "tree0001";
            this.WoodPileTappedCommand.CanExecute = () => this.ToolData.Name == "tree0002";
            this.TapTimerExpiredCommand.AddHandler(this.TapTimerExpiredHandler);
            this.ChoppedDownCommand.AddHandler(this.ChoppedDownHandler);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the commands exist before SetData wires the
        /// growth timer command.
        /// </summary>
        public TreeController(TreeRuntime data) : this() {
            this.SetData(data);
        }

        /// <summary>
        /// Selected keeps the item's indicator controls. NotSelected and every other value,
        /// including null, remove them, and only NotSelected also resets taps.
        /// </summary>
        protected override void InteractiveStateChangeHandler(object sender) {
            base.InteractiveStateChangeHandler(sender);
            IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
            string current = this.InteractiveState.Current;
            if (current != null) {
                if (current == "Selected"){
                    return;
                }
                // Deselecting resets the tap progress and stops the tap window.
                if (current == "NotSelected") {
                    this.Taps = 0;
                    if (this.TapTimer != null) { this.TapTimer.Set("Stop"); }
                    indicatorCanvas.Remove(base.RenderedItem);
                    return;
                }
            }
            indicatorCanvas.Remove(base.RenderedItem);
        }

        /// <summary>
        /// Trace for a selected tree: tap 1 sets Taps to 1 with no sound and may open the window.
        /// Taps 2 to 4 chop. Tap 5 runs ChoppedDownCommand and returns before any window opens.
        /// Taps then stays at 5, so further taps do nothing until deselection or tap expiry resets
        /// it.
        /// </summary>
        private void TapTree() {
            if (Application.SystemServices.GlobalData.SelectedItem == this) {
                // Each tap restarts the five-second window. The fifth tap fells the tree; taps two
                // to four play a chop.
                if (this.Taps < REQUIRED_TAPS) {
                    this.TapTimer.TimeRemaining = TAPS_EXPIRATION_SECONDS;
                    // The tap timer is started only during tutorial B, so outside it the window
                    // never expires.
                    if (Application.SystemServices.GlobalData.RunningTutorial == TutorialModeEnum.B.ToString()) {
                        this.TapTimer.State.Set("Start");
                    }
                    this.Taps++;
                    if (this.taps == REQUIRED_TAPS) {
                        this.ChoppedDownCommand.Execute();
                        return;
                    } else if (this.Taps > 1) {
                        Application.SystemServices.AudioManager.PlaySound("chop", false, false, false, null);
                        this.SpawnChop();
                    }

                    IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
                    // The tree window opens only for ordinary, non-plot, non-seedling trees.
                    if (!base.PlotObject && !ToolData.Seedling && ToolData.Name != "tree0001" && ToolData.Name != "tree0002") {
                        SelectedTreeWindowScript control = indicatorCanvas.CreateControl<SelectedTreeWindowScript>(this) as SelectedTreeWindowScript;
                        control.Open(true);
                    }

                }
            } else if (this.TapTimer.State.Current != "Start") {
                // An unselected tree only rearms the tap window, and only if it is not already
                // started; the tap is not counted.
                this.TapTimer.TimeRemaining = TAPS_EXPIRATION_SECONDS;
                if (Application.SystemServices.GlobalData.RunningTutorial == TutorialModeEnum.B.ToString()) {
                    this.TapTimer.State.Set("Start");
                }
            }
        }

        /// <summary>
        /// Pushes the new tint to the shader straight away rather than waiting for another state
        /// update.
        /// </summary>
        private void Shade(Color shade) {
            base.RenderedItem.Shade = shade;
            base.RenderedItem.UpdateShaderState();
        }

        /// <summary>
        /// Design mode lets non-plot trees reach the base click. Other modes need tutorial A2
        /// completed or running, or a non-replantable tree, and no visit in progress.
        /// </summary>
        protected override void ClickHandler(object sender) {
            if (Application.SystemServices.GlobalData.GameState.Current == "Design") {
                if (!PlotObject) {
                    base.ClickHandler(sender);
                }
            } else if (Application.SystemServices.SystemManager.TutorialManager.IsCompleted(TutorialModeEnum.A2) || !this.ToolData.Replantable || Application.SystemServices.SystemManager.TutorialManager.TutorialA2Running) {
                if (!Application.SystemServices.VisitService.Visiting) {
                    base.ClickHandler(sender);
                }
            }

            // This name check runs whatever the game state, so the tree0001 and tree0002 commands
            // are raised even in Design mode or during a visit.
            if (ToolData.Name == "tree0001") 
            {
                this.SeedTappedCommand.Execute();
            } 
            else if (ToolData.Name == "tree0002") 
            {
                this.WoodPileTappedCommand.Execute();
            } 
            else 
            {
                // Seedlings, Tool mode and visits never count taps.
                if ((!this.ToolData.Seedling && Application.SystemServices.GlobalData.GameState.Current != "Tool") && !Application.SystemServices.VisitService.Visiting) {
                    if (!base.PlotObject) {
                        if (Application.SystemServices.SystemManager.TutorialManager.IsCompleted(TutorialModeEnum.A2) || !this.ToolData.Replantable || Application.SystemServices.SystemManager.TutorialManager.TutorialA2Running) {
                            this.TapTree();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the ChopBurst prefab from Resources on each chop, then parents it to the tree so
        /// it follows the tree's transform.
        /// </summary>
        private void SpawnChop() {
            Vector3 worldCenter = (base.RenderedObject as RenderedObject2DScript).GetWorldCenter();
            // Raises the burst by one eighth of the item's height.
            Vector3 splatOffset = new Vector3(0f, base.RenderedItem.Bounds.y * 0.125f, 0f);
            Vector3 originOfSplat = worldCenter + splatOffset;

            GameObject chopBurst = UnityEngine.Object.Instantiate(Resources.Load("Effects/ChopBurst"), originOfSplat, Quaternion.identity) as GameObject;
            chopBurst.transform.parent = base.RenderedObject.UnityGameObject.transform;
        }

        /// <summary>
        /// Selection is cleared only if this tree still holds it, so an expiry never deselects a
        /// different item.
        /// </summary>
        protected void TapTimerExpiredHandler(object sender) {
            this.Taps = 0;
            this.TapTimer.State.Set("Stop");
            Global global = Application.SystemServices.GlobalData;
            if (global.SelectedItem == this) {
                global.SetSelectedItem(null);
            }
        }

        /// <summary>
        /// GrowthTimer needs the null check that TapTimer lacks, because it may never have been
        /// created. This handler only runs after TapTree has used TapTimer.
        /// </summary>
        protected void ChoppedDownHandler(object sender) {
            Application.SystemServices.AudioManager.PlaySound("woodcollect", false, false, false, null);
            // Both timers are stopped before the state changes, so no expiry fires on a felled
            // tree.
            this.TapTimer.State.Set("Stop");
            if (this.GrowthTimer != null) {
                this.GrowthTimer.State.Set("Stop");
            }
            this.TapTimer.State.Set("Stop");
            this.State.Set("NotGrowing");
        }

        /// <summary>
        /// Parent must be set, because ParentType is read from it. Tap count and tap timer are not
        /// saved, so a reloaded tree starts with no taps.
        /// </summary>
        public TreeRuntime GetData() {
            TreeRuntime data = new TreeRuntime(this.ToolData.Name) { 
                Id = base.Id, 
                ParentId = base.ParentId, 
                ParentType = base.Parent.StorageClass, 
                State = this.State.Current, 
                InteractiveState = base.InteractiveState.Current, 
                LocalPosition = base.RenderedObject.LocalPosition, 
                LocalOrientation = base.RenderedItem.GetLocalOrientation(), 
                Immutable = base.Immutable, 
                PlotObject = base.PlotObject,
                GrowInto = this.CustomGrowInto,
                Yield = this.CustomYield,
                Replantable = this.CustomReplantable
            };
            // Without a growth timer, TimeRemaining and TimerState keep whatever defaults
            // TreeRuntime gives them.
            if (this.GrowthTimer != null) {
                data.TimeRemaining = this.GrowthTimer.TimeRemaining;
                data.TimerState = this.GrowthTimer.State.Current;
            }
            return data;
        }

        /// <summary>
        /// Null data leaves the controller untouched. The name is lower-cased before the repository
        /// lookup.
        /// </summary>
        public void SetData(TreeRuntime data) {
            if (data != null) {
                this.ToolData = Application.SystemServices.Repositories.ArtAssetObjectRepository[data.Name.ToLower()];               
                this.Bounds = this.ToolData.Bounds.ToVector3();
                this.Id = data.Id;
                this.ParentId = data.ParentId;
                this.ParentType = data.ParentType;
                this.CustomGrowInto = data.GrowInto;
                this.CustomYield = data.Yield;
                this.CustomReplantable = data.Replantable;

                ITimerManager timerManager = Application.SystemServices.SystemManager.TimerManager;
                if (timerManager != null) {
                    this.GrowthTimerExpiredCommand.TimerManager = timerManager;
                    // A saved timer resumes with its remaining time. A timer that never started
                    // gets the growth time scaled by a random 1.0 to 1.2 factor, for example 100
                    // seconds gives 100 to 120.
                    if (data.TimerState == "Start" || data.TimerState == "Stop") {
                        this.GrowthTimer = timerManager.CreateTimer(data.TimeRemaining, this.GrowthTimerExpiredCommand, data.TimerState);
                    } else if (data.TimerState == "NotStarted" && this.ToolData.GrowthTime != 0) {
                        float variance = UnityEngine.Random.Range(1f, 1.20f);
                        long seconds = (long)(this.ToolData.GrowthTime * variance);
                        this.GrowthTimer = timerManager.CreateTimer(seconds, this.GrowthTimerExpiredCommand, data.TimerState);
                        this.GrowthTimer.Name = this.ToolData.Name + " TreeController.GrowthTimer";
                    }
                    if (this.GrowthTimer != null && data.TimerState != "Stop") {
                        // A growth timer is started here unless it was saved as Stop.
                        this.GrowthTimer.State.Set("Start");                         
                    }
                    // The command's Timer is assigned even when GrowthTimer is null.
                    this.GrowthTimerExpiredCommand.Timer = this.GrowthTimer;
                }

                // Seedlings and tree0001 have no tap timer; TapTree and the handlers dereference
                // it without a null check.
                if (!ToolData.Seedling && ToolData.Name != "tree0001") {
                    // Created in the NotStarted state. TapTree sets its remaining time on every
                    // tap and starts it only under tutorial B.
                    this.TapTimer = new Timer(TAPS_EXPIRATION_SECONDS, this.TapTimerExpiredCommand, "NotStarted");
                    this.TapTimer.Name = "TapTimer";
                }

                // State is initialised last so handlers see the data and timers already set.
                this.State.Initialize(data.State);
                this.InteractiveState.Initialize(data.InteractiveState);
            }
        }

        /// <summary>
        /// The same three modes that CoffeeController-style items accept; any other game state
        /// blocks clicks even if the base allows them.
        /// </summary>
        public override bool CanClick() {
            bool can = base.CanClick();
            if (!can) {
                return can;
            }
            string current = Application.SystemServices.GlobalData.GameState.Current;
            can = current == "Normal" || current == "Tool" || current == "Design";
            return can;
        }

        /// <summary>
        /// Trees can be dragged only in Tool mode, which is narrower than the modes in which they
        /// can be clicked.
        /// </summary>
        public override bool CanDrag() {
            bool can = base.CanDrag();
            if (!can) {
                return can;
            }
            string current = Application.SystemServices.GlobalData.GameState.Current;
            can = current == "Tool";
            return can;
        }

        public const int WOOD_COLLECT_EXPIRATION_SECONDS = 5;
        /// <summary>
        /// Number of counted taps that fells a tree.
        /// </summary>
        private const int REQUIRED_TAPS = 5;
        /// <summary>
        /// Value written to TapTimer.TimeRemaining on every tap, so each tap restarts the full
        /// window.
        /// </summary>
        private const int TAPS_EXPIRATION_SECONDS = 5;
        private int taps;
    }
}
