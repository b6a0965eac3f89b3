/*
 * Models one placeable coffer that accrues income over time, caps it at a capacity and hands it to
 * the player's bank when clicked. A registered timer callback adds the prestige-based Income every
 * ticksPerIncomeGeneration ticks, and a saved timestamp credits time spent away when generation
 * restarts. Every Balance assignment recomputes the Empty/Half/Full state and the collect-icon
 * visibility. Upgrades charge one of two banks and then execute CofferLevelUpCommand, whose
 * handler replaces this controller with a higher-level one. SetData must run before income starts,
 * because Level, Capacity and BalancingData all come from it.
 */
using Sugar.AbstractObjects;
using Sugar.Balancing;
using Sugar.Commands;
using Sugar.Common;
using Sugar.Effects;
using Sugar.UI;
using Sugar.UI.Coffer;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Sugar.WorldObjects.Items.Specialty
{
    public class CofferController : Object2DController, IGameData<CofferRuntime>
    {
        public int Capacity
        {
            get
            {
                return this.capacity;
            }
            set
            {
                // The text form is cached here so CapacityAsText can return it without formatting
                // on every read.
                this.capacity = value;
                this.capacityText = this.capacity.ToString();
            }
        }

        /// <summary>
        /// Executed by Upgrade after payment; the handler attached by CofferManager destroys this
        /// controller and creates the next level in its place.
        /// </summary>
        public ICommand CofferLevelUpCommand { get; set; }

        /// <summary>
        /// Holds the engine time saved by GetData; nonzero means a saved timestamp is still waiting
        /// to be credited by StartIncomeGeneration.
        /// </summary>
        private long TimeSeconds { get; set; }

        public Sugar.Balancing.Coffer BalancingData { get; set; }

        public int Income
        {
            get
            {
                int bucketIncome = 0;
                int prestige = Application.SystemServices.GlobalData.Prestige;
                // Forces the last bucket to match any prestige, so the loop below always ends on
                // some bucket. For example, with thresholds 10 and 20 and a prestige of 15, the
                // second bucket's income is chosen.
                this.BalancingData.Buckets[this.BalancingData.BucketCount - 1].Prestige = int.MaxValue;
                foreach (PrestigeBucket bucket in this.BalancingData.Buckets)
                {
                    if (prestige <= bucket.Prestige)
                    {
                        bucketIncome = bucket.Income;
                        break;
                    }
                }
                // The cached income and its per-minute text are refreshed only when this getter is
                // read, so IncomePerSecond and IncomePerMinute reflect the last value read here.
                if (this.income != bucketIncome)
                {
                    this.income = bucketIncome;
                    this.incomePerMinuteText = string.Format("{0}/min", this.IncomePerMinute);
                }
                return this.income;
            }
        }

        public string IncomePerSecond
        {
            get
            {
                // Worked example: income 6 with 20 ticks per generation gives 0.3, rounded to one
                // decimal as "0.3".
                float incomePerTick = this.income / ((float) ticksPerIncomeGeneration);
                return (Mathf.Round(incomePerTick * 10f) / 10f).ToString();
            }
        }

        public string IncomePerMinute
        {
            get
            {
                // Worked example: income 5 with 20 ticks gives 5*60/20 = 15, so the cached text
                // becomes "15/min".
                return Mathf.RoundToInt((this.income * 60f) / ticksPerIncomeGeneration).ToString();
            }
        }

        public int Balance
        {
            get
            {
                return this.balance;
            }
            set
            {
                this.balance = value;
                this.balanceText = this.balance.ToString();
                // SetState reads the capacity field, so capacity must already be set before the
                // first Balance assignment.
                this.SetState();
                this.UpdateCollectCanvasVisibility();
            }
        }

        public bool UpgradeCostsGold
        {
            get
            {
                // Level 1 and level 2 (next level 2 and 3) split here: only upgrading to level
                // MAX_LEVEL_COSTING_GOLD or below charges Bank1, and later upgrades charge Bank2.
                bool costsGold = true;
                int nextLevel = this.Level + 1;
                if (nextLevel > MAX_LEVEL_COSTING_GOLD) {
                    costsGold = false;
                }
                return costsGold;
            }
        }

        public CofferController() {
            this.CofferLevelUpCommand = new Command(this);
        }

        public CofferController(CofferRuntime data) : this() {
            this.SetData(data);
        }

        public string GetIncomePerMinuteAsText() {
            return this.incomePerMinuteText;
        }

        public string BalanceAsText {
            get {
                return this.balanceText;
            }
        }

        public string CapacityAsText {
            get {
                return this.capacityText;
            }
        }

        public override bool CanClick() {
            bool can = base.CanClick();
            if (!can) {
                return can;
            }
            string current = Application.SystemServices.GlobalData.GameState.Current;
            // Clicks are allowed only in the Normal, Design and Tool game states, and only after
            // the base checks pass.
            can = (current == "Normal") || ((current == "Design") || (current == "Tool"));
            return can;
        }

        public override bool CanDrag() {
            bool can = base.CanDrag();
            if (!can) {
                return can;
            }
            string current = Application.SystemServices.GlobalData.GameState.Current;
            string itemState = base.RenderedItem.Controller.State.Current;
            // Tool mode always allows dragging; Design mode allows it unless the item is in the
            // Delivery or Accept state.
            can = (current == "Tool") || ((current == "Design") && ((itemState != "Delivery") && (itemState != "Accept")));
            return can;
        }

        protected override void InteractiveStateChangeHandler(object sender) {
            base.InteractiveStateChangeHandler(sender);
            string current = base.InteractiveState.Current;
            if (current == "Selected") {
                // A "Selected" state on a coffer that is not the global selection is treated as
                // not selected, so only one coffer shows its panels.
                if (Application.SystemServices.GlobalData.SelectedItem == this) {
                    this.ConfigureAsSelected();
                } else {
                    this.ConfigureAsNotSelected();
                }
            } else if (current == "NotSelected") {
                this.ConfigureAsNotSelected();
            }
        }

        private void ConfigureAsSelected() {
            IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
            // Outside Design mode the rotate panel is hidden, the upgrade panel appears below
            // level 5 and the capacity panel is anchored at the bottom; in Design mode only the
            // rotate panel is shown.
            if (Application.SystemServices.GlobalData.GameState.Current != "Design") {
                IndicatorCanvasControl rotatePanel = indicatorCanvas.CreateControl<CofferRotatePanelScript>(this);
                rotatePanel.Hide();
                if (this.Level < 5) {
                    CofferUpgradePanelScript upgradePanel = indicatorCanvas.CreateControl<CofferUpgradePanelScript>(this) as CofferUpgradePanelScript;
                    upgradePanel.SetUpgradeSprites();
                    upgradePanel.Show();
                }
                IndicatorCanvasControl control = indicatorCanvas.CreateControl<CofferCapacityPanelScript>(this);
                control.AnchorPoint = Sugar.UI.Origin.Bottom;
                control.Show();
            } else {
                indicatorCanvas.CreateControl<CofferUpgradePanelScript>(this).Hide();
                indicatorCanvas.CreateControl<CofferCapacityPanelScript>(this).Hide();
                indicatorCanvas.CreateControl<CofferRotatePanelScript>(this).Show();
            }
        }

        private void ConfigureAsNotSelected() {
            IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
            indicatorCanvas.CreateControl<CofferUpgradePanelScript>(this).Hide();
            indicatorCanvas.CreateControl<CofferCapacityPanelScript>(this).Hide();
            indicatorCanvas.CreateControl<CofferRotatePanelScript>(this).Hide();
            // A coffer deselected at an invalid spot snaps back to its last valid rotation and
            // position, provided it ever had one.
            if (this.RenderedItem.InvalidLocation && this.RenderedItem.HasHadValidLocation()) {
                this.RenderedItem.SetLocalOrientation(this.RenderedItem.GetLastGoodRotation());
                this.RenderedItem.LocalPosition = this.RenderedItem.GetLastGoodPosition();
                this.RenderedItem.SetInvalidLocationFlag(false);
                this.RenderedItem.UpdateShaderState();
            }
            Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
        }

        protected override void StateChangeHandler(object sender) {
            // Mirrors the logical state into the render state, skipping "NotSet" so the visuals
            // keep their last real state.
            if (base.State.Current != "NotSet") {
                this.RenderState.Set(base.State.Current);
            }
        }

        protected override void ClickHandler(object sender) {
            // Collection happens before the base handler runs and only in the Normal game state.
            if (Application.SystemServices.GlobalData.GameState.Current == "Normal") {
                this.Collect();
            }
            base.ClickHandler(sender);
        }

        public CofferRuntime GetData() {
            // TimeSeconds records the current engine time so StartIncomeGeneration can credit the
            // gap after a reload.
            return new CofferRuntime(this.ToolData.Name) { 
                Id = base.Id,
                ParentId = base.ParentId,
                ParentType = base.Parent.StorageClass,
                State = this.State.Current,
                InteractiveState = base.InteractiveState.Current,
                LocalPosition = base.RenderedObject.LocalPosition,
                LocalOrientation = base.RenderedItem.GetLocalOrientation(),
                Balance = this.Balance,
                TimeSeconds = (long) Application.SystemServices.EngineService.CurrentTimeInSeconds,
                Immutable = base.Immutable,
                PlotObject = base.PlotObject
            };
        }

        public void SetData(CofferRuntime data) {
            if (data != null) {
                // The steps are ordered because each depends on the last: the art asset supplies
                // the name, the name supplies Level, and Level-1 indexes Upgrades for Capacity.
                // For example, "Coffer0001" gives level 1 and Upgrades[0].
                this.ToolData = Application.SystemServices.Repositories.ArtAssetObjectRepository[data.Name.ToLower()];
                this.Bounds = this.ToolData.Bounds.ToVector3();
                this.BalancingData = Application.SystemServices.Repositories.Balancing.Coffer;
                this.Level = this.ParseLevelFromName(this.ToolData.Name);
                this.Capacity = this.BalancingData.Upgrades[this.Level - 1].Capacity;
                this.Id = data.Id;
                this.ParentId = data.ParentId;
                this.ParentType = data.ParentType;
                // Balance is assigned after Capacity so that the state thresholds use the right
                // capacity.
                this.Balance = data.Balance;
                this.TimeSeconds = data.TimeSeconds;
                this.State.Initialize(data.State);
                base.InteractiveState.Initialize(data.InteractiveState);
                this.Balance = data.Balance;
            }
        }

        private void SetState() {
            // With capacity 100, a balance of 10 or less is Empty, 11 to 79 is Half and 80 or more
            // is Full.
            float emptyLimit = this.capacity * 0.1f;
            float fullLimit = this.capacity * 0.8f;
            if (this.balance <= emptyLimit) {
                this.State.Set("Empty");
            } else if (this.balance < fullLimit) {
                this.State.Set("Half");
            } else {
                this.State.Set("Full");
            }
        }

        public bool CanUpgrade() {
            bool canUpgrade = false;
            int currentLevel = this.Level;
            // The price comes from the current level's entry, Upgrades[Level-1], and is compared
            // against whichever bank UpgradeCostsGold selects.
            if (currentLevel < this.BalancingData.MaxCofferLevel) {
                int balance;
                if (this.UpgradeCostsGold) {
                    balance = Application.SystemServices.GlobalData.Bank1.Balance;
                } else {
                    balance = Application.SystemServices.GlobalData.Bank2.Balance;
                }
                canUpgrade |= balance >= this.BalancingData.Upgrades[currentLevel - 1].Price;
            }
            return canUpgrade;
        }

        public void Upgrade() {
            // CanUpgrade is checked again so that a direct call cannot overdraw the bank or go
            // past the maximum level.
            if (!this.CanUpgrade())
            {
                return;
            }
            Bank bank;
            if (this.UpgradeCostsGold) {
                bank = Application.SystemServices.GlobalData.Bank1;
            } else {
                bank = Application.SystemServices.GlobalData.Bank2;
            }
            CofferConfiguration configuration = this.BalancingData.Upgrades[this.Level - 1];
            // Payment is taken before the level-up command, because the command's handler destroys
            // this controller.
            bank.Balance -= configuration.Price;
            this.CofferLevelUpCommand.Execute();
        }
        public int Level
        {
            get
            {
                return this.level;
            }
            set
            {
                // A level of 0 is raised to 1, which keeps the Upgrades[Level-1] lookups at index
                // 0 or higher.
                if (value == 0)
                {
                    value++;
                }
                this.level = value;
            }
        }

        private void Add(int income) {
            int balance = this.Balance;
            balance += income;
            // Income beyond capacity is dropped: a balance of 95 plus income 10 with capacity 100
            // stores 100.
            this.Balance = Math.Min(balance, this.Capacity);
        }

        public void Collect() {
            int collected = this.Balance;
            // The balance is zeroed before crediting, which also refreshes the state and hides the
            // collect icon.
            this.Balance = 0;
            if (collected > 0)
            {
                // The bank credit is wrapped in lock and unlock display messages around the
                // balance change.
                Messages.Post(MessageType.Bank, BankMessage.LockDisplay);
                Application.SystemServices.GlobalData.Bank1.Balance += collected;
                Messages.Post(MessageType.Bank, BankMessage.UnlockDisplay);
                Application.SystemServices.AudioManager.PlaySound("coffercollect", false, false, false, null);
                EffectsManager effectsManager = Application.SystemServices.SystemManager.EffectsManager;
                effectsManager.Float(effectsManager.StandardFloater, collected, this.RenderedItem, 0, false).GetComponentInChildren<TextMesh>();
                HudMainCanvasScript hudMainCanvas = Application.SystemServices.SceneResources.UIManager.HudMainCanvas as HudMainCanvasScript;
                if (hudMainCanvas != null) {
                    Camera worldCamera = Application.SystemServices.SceneResources.WorldCamera.Camera;
                    Camera uICamera = Application.SystemServices.SceneResources.UICamera;
                    // The coin animation targets the AddGoldButton rectangle, transformed to world
                    // space, for the flying-coin effect.
                    Vector2 coinTarget = hudMainCanvas.AddGoldButton.rect.center - new Vector2(16f, 16f);
                    effectsManager.CofferCollection(this, collected, hudMainCanvas.AddGoldButton.transform.TransformPoint(coinTarget), worldCamera, uICamera);
                }
            } else if (collected < 0) {
                Debug.LogError("Error: Coffer balance became negative!");
            }
        }

        public void StartIncomeGeneration() {
            // A zero timestamp means nothing is pending; Math.Abs keeps the elapsed time positive
            // even if the clock is earlier than the saved time.
            if (this.TimeSeconds != 0L) {
                long elapsedSeconds = Math.Abs((long) Application.SystemServices.EngineService.CurrentTimeInSeconds - this.TimeSeconds);
                this.AddIncomeForElapsedTime(elapsedSeconds);
            }
            // Registration is what starts regular income; StopIncomeGeneration must unregister the
            // same callback.
            Application.SystemServices.TimerService.Register(this.TimerCallback);
        }

        public void StopIncomeGeneration() {
            Application.SystemServices.TimerService.UnRegister(this.TimerCallback);
        }

        public void AddIncomeForElapsedTime(long elapsedTime) {
            // The timestamp is cleared first so a later StartIncomeGeneration does not credit the
            // same interval twice.
            this.TimeSeconds = 0L;
            // Only whole periods count: 65 elapsed seconds with 20 per period gives 3 periods, so
            // an income of 5 adds 15, clamped by Add.
            int number = (int) (this.Income * (elapsedTime / ticksPerIncomeGeneration));
            this.Add(number);
        }

        private void TimerCallback(ulong time) {
            this.incomeTicks++;
            // Ticks keep counting while the coffer is Full, so once it drops below Full the next
            // callback pays out at once.
            if ((this.State.Current != "Full") && (this.incomeTicks >= ticksPerIncomeGeneration)) {
                this.Add(this.Income);
                this.incomeTicks = 0;
            }
        }

        /// <summary>
        /// Skips to the first digit and parses the rest, so "Coffer0003" gives 3. A name with no
        /// parseable digit suffix gives level 1.
        /// </summary>
        private int ParseLevelFromName(string artAssetName) {
            int digitStart = 0;
            while (digitStart < artAssetName.Length)
            {
                if (char.IsDigit(artAssetName, digitStart))
                {
                    break;
                }
                digitStart++;
            }
            string digits = artAssetName.Substring(digitStart);
            int result;
            if (int.TryParse(digits, out result))
            {
                return result;
            }
            return 1;
        }

        private void UpdateCollectCanvasVisibility()
        {
            IndicatorCanvasControl control = (Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript).CreateControl<CofferCollectPanelScript>(this);
            // The collect panel is created for this coffer on every balance change and shown above
            // it only at DISPLAY_COLLECT_ICON_THRESHOLD (50) or more.
            if (this.Balance >= DISPLAY_COLLECT_ICON_THRESHOLD)
            {
                control.AnchorPoint = Sugar.UI.Origin.Top;
                control.Show();
            }
            else
            {
                control.Hide();
            }
        }

        public const int DISPLAY_COLLECT_ICON_THRESHOLD = 50;
        private const int MAX_LEVEL_COSTING_GOLD = 2;
        /// <summary>
        /// Static and shared by every coffer, so changing it alters the payout period and the
        /// per-second and per-minute rates of all coffers.
        /// </summary>
        public static int ticksPerIncomeGeneration = 20;
        private int balance;
        private int incomeTicks;
        private string capacityText;
        private int income;
        private string incomePerMinuteText;
        private string balanceText;
        /// <summary>
        /// The defaults of level 1 and capacity 100 apply until SetData overwrites them.
        /// </summary>
        private int level = 1;
        private int capacity = 100;
    }
}
