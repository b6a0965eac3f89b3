/*
 * Runs one camp in the world: its type, level and balancing data, and whether it may be clicked,
 * dragged or upgraded, judged from the global game state, sub state and player level. A click can
 * build the camp, open its knight or merchant window, or show a locked-camp notice. Child
 * Object2DController items are kept in a list, and each added item's click, drag and press events
 * are sent on to the camp's rendered object until it is removed. State changes push Active or
 * Inactive onto every item. GetData and SetData convert to and from CampRuntime, and SetData also
 * finds the balancing entry that UpgradeCost and CanUpgrade read.
 */
namespace Sugar.WorldObjects.Camps
{
    using System.Collections.Generic;
    using Sugar;
    using Sugar.AbstractObjects;
    using Sugar.Commands;
    using Sugar.UI;
    using Sugar.UI.Camps;
    using Sugar.WorldObjects.Items;
    using UnityEngine;
    using Application = Sugar.Application;
    using UnityEngine.EventSystems;

    public class CampController : BaseController, IGameData<CampRuntime>, IDragHandler
    {
        /// <summary>
        /// Built in the constructor with this camp as its owner; Upgrade runs it only after
        /// CanUpgrade passes.
        /// </summary>
        public ICommand CampLevelUpCommand { get; set; }

        public ShapeRuntime Shape { get; set; }

        /// <summary>
        /// Stays null until SetData finds a matching balancing entry, so UpgradeCost and CanUpgrade
        /// above level 0 need SetData to have run with a known type.
        /// </summary>
        public Balancing.Camp BalancingData { get; set; }

        public RenderedCampScript RenderedCamp
        {
            get { return this.RenderedObject as RenderedCampScript; }
            set { this.RenderedObject = value; }
        }

        public IState RenderState { get; set; }

        public string Type
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
            }
        }

        public int Level
        {
            get
            {
                return this.level;
            }

            set
            {
                this.level = value;
            }
        }

        public List<Object2DController> Items
        {
            get
            {
                return this.items;
            }
        }

        public int UpgradeCost
        {
            get
            {
                // Indexed by the current level, so level 0 reads the first cost entry, and Level
                // must stay below the list's count.
                return this.BalancingData.AdventurerCosts[this.Level].Price;
            }
        }

        public string UpgradeCostCurrency
        {
            get
            {
                // Only a merchant camp at level 0 or 1 costs standard currency; a knight camp at
                // any level, or a merchant camp at level 2 or more, costs premium.
                if (this.Level < 2 && this.Type == "MerchantCamp")
                {
                    return "Standard";
                }
                else
                {
                    return "Premium";
                }
            }
        }

        public bool IsKnightCamp
        {
            get
            {
                return this.Type == "KnightCamp";
            }
        }

        public bool IsMerchantCamp
        {
            get
            {
                return this.Type == "MerchantCamp";
            }
        }

        public int UnlockLevel
        {
            get
            {
                // Any type that is not the merchant camp, including the default knight camp,
                // unlocks at level 9.
                if (this.IsMerchantCamp)
                {
                    return MERCHANT_UNLOCK_LEVEL;
                }
                else
                {
                    return KNIGHT_UNLOCK_LEVEL;
                }
            }
        }

        public Vector3 SpawnPoint1 { get; set; }

        public int SpawnRotation1 { get; set; }

        public Vector3 SpawnPoint2 { get; set; }

        public int SpawnRotation2 { get; set; }

        public Vector3 SpawnPoint3 { get; set; }

        public int SpawnRotation3 { get; set; }

        public Vector3 SpawnPoint4 { get; set; }

        public int SpawnRotation4 { get; set; }

        private const int MERCHANT_UNLOCK_LEVEL = 3;
        private const int KNIGHT_UNLOCK_LEVEL = 9;

        /// <summary>
        /// Defaults to the knight camp, so a camp built without data reports IsKnightCamp and
        /// unlocks at level 9.
        /// </summary>
        private string type = "KnightCamp";
        private int level;
        private readonly List<Object2DController> items = new List<Object2DController>();
        private NewQuestWindowScript newQuestWindow;

        public bool PlotObject
        {
            get
            {
                // True when the parent is a plot; plot camps cannot be built, selected in Design
                // or dragged outside Tool.
                return this.Parent is Plots.PlotController;
            }
        }

        public CampController()
        {
            this.Shape = new ShapeRuntime();

            this.CampLevelUpCommand = new Command(this);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the command and a default Shape exist before
        /// SetData replaces Shape.
        /// </summary>
        public CampController(CampRuntime data) : this()
        {
            this.SetData(data);
        }

        protected override void StateChangeHandler(object sender)
        {
            base.StateChangeHandler(sender);

            // Only Inactive and Active are mirrored to the items; any other state leaves their
            // render state as it was.
            switch (this.State.Current)
            {
                case "Inactive":
                    this.Items.ForEach(x => x.RenderState.Set("Inactive"));
                    break;
                case "Active":
                    this.Items.ForEach(x => x.RenderState.Set("Active"));
                    break;
            }
        }

        public override bool CanClick()
        {
            if (!base.CanClick())
            {
                return false;
            }

            // The wall and texture placing sub state blocks clicks before the main game state is
            // checked.
            if (Application.SystemServices.GlobalData.GameSubState.Current == "PlacingTexturesOrWall")
            {
                return false;
            }

            string state = Application.SystemServices.GlobalData.GameState.Current;

            return state == "Normal" ||
                   state == "Tool" ||
                   state == "Design";
        }

        public override bool CanDrag()
        {
            if (!base.CanDrag())
            {
                return false;
            }

            Global global = Application.SystemServices.GlobalData;

            if (global.GameSubState.Current == "Preview")
            {
                return false;
            }

            if (global.GameSubState.Current == "PlacingTexturesOrWall")
            {
                return false;
            }

            string currentState = global.GameState.Current;
            // A camp on a plot can be dragged only in Tool state; in any other state this returns
            // false at once.
            if (this.PlotObject && currentState != "Tool")
            {
                return currentState == "Tool";
            }

            if (global.Level.CurrentLevel < this.UnlockLevel)
            {
                return false;
            }

            // Only the camp that is currently selected can be dragged.
            if (global.SelectedItem != this)
            {
                return false;
            }

            // Since && binds tighter than ||, Tool allows a drag for any camp that got this far,
            // while Design allows it only for a camp not on a plot.
            return
                !this.PlotObject && currentState == "Design" ||
                currentState == "Tool";
        }

        protected override void ClickHandler(object sender)
        {
            string editState = Application.SystemServices.GlobalData.GameState.Current;
            // Outside Tool and Normal, for example in Design, a click selects an unlocked camp
            // that is not on a plot and not yet selected.
            if (this.InteractiveState.Current != "Selected" &&
                editState != "Tool" &&
                editState != "Normal" &&
                Application.SystemServices.GlobalData.Level.CurrentLevel >= this.UnlockLevel && !this.PlotObject)
            {
                Application.SystemServices.GlobalData.SetSelectedItem(this);
            }

            // Level 0 marks an unbuilt camp; in Normal state with the unlock level reached, a
            // click tries to build it, while a plot camp shows a notice instead.
            if (this.Level <= 0 &&
                Application.SystemServices.GlobalData.Level.CurrentLevel >= this.UnlockLevel &&
                editState == "Normal")
            {
                if (this.PlotObject)
                {
                    CampLockedCanvasScript campLockedScript = Application.SystemServices.SceneResources.UIManager.CampLockedCanvas as CampLockedCanvasScript;
                    campLockedScript.Label.text = "Unlock the plot this camp is in to allow building this camp";
                    campLockedScript.Label.fontSize = 34;
                    campLockedScript.GetWindow().Open(true);
                }
                else
                {
                    Application.SystemServices.SystemManager.TutorialManager.DestroyArrow(this);
                    // Upgrade still checks CanUpgrade, so this click does nothing if that check
                    // fails.
                    this.Upgrade();
                }
            }
            else if (editState == "Normal")
            {
                // Here the camp is built or still locked: an unlocked camp opens its own window,
                // and a locked one shows the level it needs.
                if (Application.SystemServices.GlobalData.Level.CurrentLevel >= this.UnlockLevel)
                {
                    if (this.IsKnightCamp)
                    {
                        Application.SystemServices.SceneResources.UIManager.KnightCanvas.GetWindow().Open(true);
                    }
                    else if (this.IsMerchantCamp)
                    {
                        Application.SystemServices.SceneResources.UIManager.MerchantCanvas.GetWindow().Open(true);
                    }
                }
                else if (Application.SystemServices.GlobalData.Level.CurrentLevel < this.UnlockLevel)
                {
                    CampLockedCanvasScript campLockedScript = Application.SystemServices.SceneResources.UIManager.CampLockedCanvas as CampLockedCanvasScript;
                    // Passes the unlock level and camp kind, e.g. 3 and false for a merchant camp.
                    campLockedScript.SetLevel(this.UnlockLevel, this.IsKnightCamp);
                    campLockedScript.GetWindow().Open(true);
                }

                // In Normal state the camp is selected after its window opens, unless already
                // selected.
                if (this.InteractiveState.Current != "Selected")
                {
                    Application.SystemServices.GlobalData.SetSelectedItem(this);
                }
            }
        }

        protected override void InteractiveStateChangeHandler(object sender)
        {
            base.InteractiveStateChangeHandler(sender);

            // Selected shows the selection mesh in Tool, and in Design only for camps not on a
            // plot; in other game states nothing changes.
            switch (this.InteractiveState.Current)
            {
                case "Selected":
                    if (Application.SystemServices.GlobalData.GameState.Current == "Design")
                    {
                        this.RenderedCamp.UpdateShaderState();
                        this.RenderedCamp.ShowSelectionMesh(!this.PlotObject);
                    }
                    else if (Application.SystemServices.GlobalData.GameState.Current == "Tool")
                    {
                        this.RenderedCamp.ShowSelectionMesh(true);
                    }

                    break;
                case "NotSelected":
                    if (Application.SystemServices.GlobalData.GameState.Current == "Tool")
                    {
                        // In Tool state a camp that loses selection also hides its renderer; in
                        // every state the shader is refreshed and the mesh hidden.
                        this.RenderedCamp.Renderer.enabled = false;
                    }

                    this.RenderedCamp.UpdateShaderState();
                    this.RenderedCamp.ShowSelectionMesh(false);
                    break;
            }
        }

        public override void AddChild(BaseController child)
        {
            Object2DController item = child as Object2DController;
            // Children of other types and items already listed are ignored, so each item is
            // subscribed once.
            if (item != null && !this.Items.Contains(item))
            {
                this.SubscribeToForwardDelegates(item);
                this.Items.Add(child as Object2DController);
            }
        }

        public override void RemoveChild(BaseController child)
        {
            Object2DController item = child as Object2DController;

            // The item is unsubscribed even if it was not in the list.
            if (item != null)
            {
                UnsubscribeForwardDelegates(item);
                this.Items.Remove(child as Object2DController);
            }
        }

        public override void RemoveAll()
        {
            // Unsubscribes every item before the list is cleared, so no item keeps forwarding to
            // this camp.
            foreach (Object2DController item in this.items)
            {
                UnsubscribeForwardDelegates(item);
            }

            this.Items.Clear();
        }

        /// <summary>
        /// Determines whether this camp is able to be upgraded.
        /// A merchant camp above level 0 also needs its upgrade task completed.
        /// </summary>
        /// <returns><c>true</c> if this instance can upgrade; otherwise, <c>false</c>.</returns>
        public bool CanUpgrade()
        {
            bool canUpgrade = false;

            if (this.Level == 0)
            {
                canUpgrade = true;
            }
            else if (Level < this.BalancingData.MaxAdventurers)
            {
                Tasks.TaskManager taskManager = Application.SystemServices.SystemManager.TasksManager;
                List<string> completedTasks = taskManager.GetCompletedGeneralTasks();

                // Ensure Merchant camp cannot be upgraded until task sequence is progressed.
                if (this.IsMerchantCamp)
                {
                    // The merchant camp also needs this general task among the completed ones; a
                    // knight camp needs only the cap check.
                    if (completedTasks.Contains("54c8330b3670e57dd6000010"))
                    {
                        canUpgrade = true;
                    }
                }
                else
                {
                    canUpgrade = true;
                }
            }

            return canUpgrade;
        }

        /// <summary>
        /// Checks only the MaxAdventurers cap, without the level 0 or merchant task rules of
        /// CanUpgrade.
        /// </summary>
        public bool CanUpgradeOld()
        {
            bool canUpgrade = false;
            int currentLevel = this.Level;
            if (currentLevel < this.BalancingData.MaxAdventurers)
            {
                canUpgrade = true;
            }

            return canUpgrade;
        }

        public void Upgrade()
        {
            if (this.CanUpgrade() == true)
            {
                this.CampLevelUpCommand.Execute();
            }
        }

        /// <summary>
        /// Shows a 'NEW QUEST' bubble above a merchant camp
        /// Used for tutorial steps
        /// </summary>
        /// <param name="show"></param>
        public void ShowNewQuestAlert(bool show)
        {
            IndicatorCanvasScript indicatorCanvasScript = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;

            if (show)
            {
                // An existing window is shown again; otherwise a new one is made on the indicator
                // canvas for this camp and kept for later calls.
                if (this.newQuestWindow != null)
                {
                    this.newQuestWindow.Show();
                }
                else
                {
                    this.newQuestWindow = indicatorCanvasScript.CreateControl<NewQuestWindowScript>(this) as NewQuestWindowScript;
                }
            }
            else
            {
                // Hiding removes the control and clears the field, so the next show creates a new
                // window.
                indicatorCanvasScript.Remove<NewQuestWindowScript>(RenderedObject);
                this.newQuestWindow = null;
            }
        }

        private void SubscribeToForwardDelegates(Object2DController controller)
        {
            // Needs RenderedCamp to be set; clicks, drags and presses on the item are handed to
            // the camp's rendered object.
            controller.RenderedItem.ForwardClick = this.RenderedCamp.ForwardClickHandler;
            DraggableObject2DScript draggableScript = controller.RenderedItem.UnityGameObject.GetComponent<DraggableObject2DScript>();
            if (draggableScript != null)
            {
                draggableScript.ForwardOnDrag = this.RenderedCamp.ForwardOnDragHandler;
                draggableScript.ForwardOnPress = this.RenderedCamp.ForwardOnPressHandler;
            }
        }

        /// <summary>
        /// Passes the pointer's movement delta on to the input manager, which handles drags on the
        /// camp.
        /// </summary>
        public void OnDrag(PointerEventData data)
        {
            Application.SystemServices.SceneResources.InputManagerScript.HandleDrag(data.delta);
        }


        private static void UnsubscribeForwardDelegates(Object2DController controller)
        {
            controller.RenderedItem.ForwardClick = null;
            // The null check lets an item whose game object is already gone still have its click
            // hook cleared.
            if (controller.RenderedItem.UnityGameObject != null)
            {
                DraggableObject2DScript draggableScript = controller.RenderedItem.UnityGameObject.GetComponent<DraggableObject2DScript>();
                if (draggableScript != null)
                {
                    draggableScript.ForwardOnDrag = null;
                    draggableScript.ForwardOnPress = null;
                }
            }
        }

        public CampRuntime GetData()
        {
            // Needs Parent and RenderedObject to be set; the orientation comes from casting the
            // rendered object to the camp script.
            return new CampRuntime
            {
                Id = Id,
                ParentId = this.Parent.Id,
                ParentType = this.Parent.StorageClass,
                Shape = this.Shape,
                State = this.State.Current,
                Level = this.Level,
                Type = this.Type,
                InteractiveState = this.InteractiveState.Current,
                LocalPosition = this.RenderedObject.LocalPosition,
                LocalOrientation = ((RenderedCampScript)this.RenderedObject).LocalOrientation
            };
        }

        public void SetData(CampRuntime data)
        {
            // Null data leaves the camp unchanged.
            if (data != null)
            {
                this.ParentId = data.ParentId;
                this.ParentType = data.ParentType;
                this.Id = data.Id;
                this.State.Initialize(data.State);
                this.InteractiveState.Initialize(data.InteractiveState);
                this.Level = data.Level;
                this.Type = data.Type;
                this.Shape = data.Shape;

                List<Balancing.Camp> balanceCamps = Application.SystemServices.Repositories.Balancing.Camps;

                // Matches the entry whose CampName plus "Camp" equals the type, e.g. CampName
                // "Merchant" matches "MerchantCamp"; with no match BalancingData becomes null.
                this.BalancingData = balanceCamps.Find(x => x.CampName + "Camp" == data.Type);
            }
        }

        // Used to test a quest, if the camp has a quest that hasn't been viewed, show the alert
        public bool HasUnviewedQuests()
        {
            // Returns true on the first quest not yet viewed whose tool type is "Knight" for a
            // knight camp or "Merchant" for a merchant camp.
            foreach (Quests.QuestController questController in Application.SystemServices.SystemManager
                .QuestManager.QuestsAvailable)
            {
                if (questController.Viewed) continue;
                if (questController.ToolData.Type == "Knight" && this.IsKnightCamp == true)
                {
                    return true;
                }

                if (questController.ToolData.Type == "Merchant" &&
                    this.IsMerchantCamp == true)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
