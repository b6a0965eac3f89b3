/*
 * Runs one quest through its life: it checks whether the quest can be shown, made available and
 * started, takes the start costs and adventurers, times the quest, rolls and pays out its reward,
 * and saves or restores all of this through QuestRuntime. Progress is driven by string states held
 * in State. UpdateQuestsState moves the quest between NotSet, Visible and Available, StartQuest
 * sets InProgress, the timer's expiry sets Completed, and RedeemReward sets Claimed.
 * StateChangeHandler reacts to each of these states. The reward is rolled lazily by GetRewards,
 * cached in a field and saved with the quest so it stays the same across reloads. RedeemReward
 * clears it so the next cycle rolls again.
 */
namespace Sugar.Quests
{
    using UnityEngine;
    using Application = Sugar.Application;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using GeneralTasks = Sugar.Tasks.GeneralTasks;

    using Sugar.UI;
    using Sugar.UI.ContextualItemPanel;
    using Sugar.UI.QuestComplete;
    using Sugar.AbstractObjects;
    using Sugar.AbstractObjects.Storages;
    using Sugar.AbstractObjects.Timers;
    using Sugar.Balancing;
    using Sugar.Commands;
    using Sugar.Common;
    using Sugar.Effects;
    using Sugar.Tasks;
    using Sugar.WorldObjects;
    using Sugar.WorldObjects.Items;
    using Sugar.WorldObjects.Camps;
    using Sugar.WorldObjects.Items.Specialty.TextureItem;
    using Sugar.WorldObjects.Items.Specialty.Npc;
    using Sugar.WorldObjects.Spaces;

    /// <summary>
    /// Quest functions as a state machine
    /// State machine: QuestController.State
    /// Quest Controller holds all the logic regarding a specific quest
    /// Quest Controller will be responsible for processing rewards
    /// QuestRuntime holds the saved state of the Quest Controller
    /// </summary>
    public class QuestController : IEntity, IGameData<QuestRuntime>
    {
        /// <summary>
        /// Marks "no item" in reward names. Item rewards are also treated as absent when the name
        /// is the literal "no_item".
        /// </summary>
        private const string NULL_ITEM = "";

        /// <summary>
        /// Command used to react to state changes. Only the two-argument constructor attaches
        /// StateChangeHandler to it.
        /// </summary>
        public ICommand StateChangeCommand { get; set; }
        /// <summary>
        /// Passed to the timer manager when the quest timer is created. Only the two-argument
        /// constructor attaches TimerExpiredHandler, which moves the quest to Completed.
        /// </summary>
        public ITimerCommand TimerExpiredCommand { get; set; }

        // IGameData
        public int Id { get; set; }
        /// <summary>
        /// Together with ParentType, this is copied to and from QuestRuntime in GetData and
        /// SetData.
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// Stored without the word "Controller", so "CampController" is kept as "Camp".
        /// </summary>
        public string ParentType
        {
            // Starts as an empty string, not null.
            get { return parentType; }

            set
            {
                // A null assignment is ignored and the previous value stays.
                if (value != null)
                {
                    // Every occurrence of "Controller" is removed, not just a suffix.
                    parentType = value.Replace("Controller", string.Empty);
                }
            }
        }

        /// <summary>
        /// Derived from the runtime type name: for this class "QuestController" becomes "Quest".
        /// </summary>
        public string StorageClass
        {
            get { return GetType().Name.Replace("Controller", string.Empty); }
        }

        /// <summary>
        /// The knights and merchants tied to this quest. StartQuest, AddMerchant and AddKnight fill
        /// the list, and the Completed case of StateChangeHandler empties it.
        /// </summary>
        public List<NpcController> AdventurerControllers
        {
            get { return adventurerControllers; }
        }

        // Controllers
        public IState State { get; set; }
        /// <summary>
        /// Stays null until StartQuestTimer creates it. QuestTime and GetRushCost both check for
        /// null first.
        /// </summary>
        public ITimer QuestTimer { get; set; }
        // Data
        public Quest ToolData { get; set; }
        /// <summary>
        /// Seconds left on the quest. While a timer exists, each read copies the timer's remaining
        /// time into the backing field, so GetData saves live progress.
        /// </summary>
        public long QuestTime
        {
            get
            {
                if (QuestTimer != null)
                {
                    questTime = QuestTimer.TimeRemaining;
                }

                return questTime;
            }

            set
            {
                questTime = value;
            }
        }

        /// <summary>
        /// Runs every cost check on each read and stores the answer in canStart. While tutorial B
        /// runs, a read can raise bank balances as a side effect of the currency checks.
        /// </summary>
        public bool CanStart
        {
            get
            {
                canStart = CanStartQuest();
                return canStart;
            }
        }

        /// <summary>
        /// Rolled on first access and cached. The cache comes either from this roll or from saved
        /// data in SetData, and RedeemReward clears it.
        /// </summary>
        public QuestCompletionReward Reward
        {
            get
            {
                if (reward == null)
                {
                    reward = GetRewards();
                }

                return reward;
            }
        }

        /// <summary>
        /// Counts how many times the quest reached Completed. It is raised in StateChangeHandler
        /// and saved by GetData.
        /// </summary>
        public int Completed { get; protected set; }

        /// <summary>
        /// Every placed item and texture item whose asset type is "reward" (in any letter case) and
        /// that carries quest-reward data. A new list is built on each read.
        /// </summary>
        public List<Object2DController> Items
        {
            get 
            {
                // Entries with a null QuestReward are left out, so GetRewardItemByRarity only
                // counts real quest rewards as owned.
                List<ItemController> items = Application.SystemServices.SystemManager.ItemsManager.Controllers.FindAll(delegate(ItemController x)
                    { return String.Compare(x.ToolData.AssetType, "reward", StringComparison.OrdinalIgnoreCase) == 0 && x.ToolData.QuestReward != null; });

                List<TextureItemController> textureitems = Application.SystemServices.SystemManager.TextureItemManager.Controllers.FindAll(delegate(TextureItemController x)
                        { return String.Compare(x.ToolData.AssetType, "reward", StringComparison.OrdinalIgnoreCase) == 0 && x.ToolData.QuestReward != null; });

                // Both lists are cast to their common base so one name list can be drawn from
                // them.
                List<Object2DController> combinedlist = new List<Object2DController>();     
                combinedlist.AddRange(items.Cast<Object2DController>());
                combinedlist.AddRange(textureitems.Cast<Object2DController>());
                return combinedlist;
            }
        }

        /// <summary>
        /// Storage entries flagged as quest rewards. GetRewardItemByRarity treats these as owned
        /// too.
        /// </summary>
        public List<StorageController> StoredItems
        {
            get
            {
                return Application.SystemServices.SystemManager.StorageManager.Controllers
                    .FindAll(delegate(StorageController x) { return x.QuestReward; });
            }
        }

        /// <summary>
        /// A starting quest always reads as viewed, whatever was assigned.
        /// </summary>
        public bool Viewed
        {
            get
            {
                return viewed || ToolData.StartingQuest;
            }

            set
            {
                viewed = value;
            }
        }

        public bool StartingQuest
        {
            get;
            set;
        }

        /// <summary>
        /// The configured duration in seconds, for example 2 Hours gives 7200.
        /// </summary>
        public long DurationSeconds 
        {
            get{ return ConvertToSeconds(ToolData.Duration);}
        }

        
        /// <summary>
        /// The list object itself is never replaced, so outside references from
        /// AdventurerControllers stay valid after it is cleared.
        /// </summary>
        private readonly List<NpcController> adventurerControllers = new List<NpcController>();
        private string parentType = string.Empty;
        private long questTime;
        private bool canStart;
        private bool viewed;
        /// <summary>
        /// Cached reward. Null means none has been rolled yet or the last one was redeemed.
        /// </summary>
        private QuestCompletionReward reward;
        /// <summary>
        /// Last computed rush cost. GetRushCost rebuilds rushCostText only when this changes.
        /// </summary>
        private int rushCost;
        private string rushCostText;
        
        /// <summary>
        /// Starts in NotSet with fresh commands. No handlers are attached here, so state changes
        /// and timer expiry do not reach StateChangeHandler or TimerExpiredHandler.
        /// </summary>
        public QuestController()
        {
            State = new State("NotSet");
            StateChangeCommand = new Command();
            TimerExpiredCommand = new TimerCommand();
        }

        /// <summary>
        /// Constructor for deserialization
        /// </summary>
        public QuestController(QuestRuntime data)
            : this()
        {
            // The chained constructor has already set up State and the commands, and SetData then
            // replaces State with the saved one.
            SetData(data);
        }

        /// <summary>
        /// The only constructor that wires StateChangeHandler and TimerExpiredHandler to their
        /// commands.
        /// </summary>
        public QuestController(QuestRuntime data, ICommand stateChangeCommand)
        {
            // A placeholder state. SetData below replaces it with the saved state once the
            // handlers are attached.
            State = new State("NotSet");
            StateChangeCommand = stateChangeCommand;
            TimerExpiredCommand = new TimerCommand();
            StateChangeCommand.AddHandler(StateChangeHandler);
            TimerExpiredCommand.AddHandler(TimerExpiredHandler);
            SetData(data);
        }

        /// <summary>
        /// Snapshot for saving. QuestTime is read through its getter, so a running timer's
        /// remaining seconds are what gets stored.
        /// </summary>
        public QuestRuntime GetData()
        {
            // QuestId is stored instead of ToolData itself. SetData looks the definition up again
            // from the quest repository.
            var data = new QuestRuntime
            {
                Id = Id,
                Completed = Completed,
                ParentId = ParentId,
                ParentType = ParentType,
                QuestId = ToolData.QuestId,
                QuestTime = QuestTime,
                State = State.Current,
                Viewed = Viewed
            };
            // Only a reward that has already been rolled is written out. RewardSet tells SetData
            // whether the four reward fields mean anything.
            if (reward != null)
            {
                // have to always save the reward to ensure that the reward does not change every reload
                data.RewardSet = true;
                data.RewardStandard = reward.StandardCurrency;
                data.RewardPremium = reward.PremiumCurrency;
                data.RewardExperience = reward.Experience;
                data.RewardItem = reward.ItemName;
            }
            else
            {
                // No roll yet, so on load the reward stays null and is rolled lazily on first use
                // of Reward.
                data.RewardSet = false;
            }

            return data;
        }

        /// <summary>
        /// Restores a saved quest. Null data leaves the object unchanged.
        /// </summary>
        public void SetData(QuestRuntime data)
        {
            if (data != null)
            {
                // ToolData must be set first, because the duration conversion below and the state
                // logic both read it.
                ToolData = Application.SystemServices.Repositories.QuestRepository[data.QuestId];
                Id = data.Id;
                ParentId = data.ParentId;
                // Goes through the setter, so a null saved value keeps the current parentType.
                ParentType = data.ParentType;
                // Defaults the remaining time to the full duration. Only an InProgress quest
                // restored while not visiting gets its saved time back below.
                QuestTime = ConvertToSeconds(ToolData.Duration);
                Viewed = data.Viewed;
                // Restoring the saved reward stops Reward from rolling a different one after a
                // reload.
                if (data.RewardSet)
                {
                    // have to always save the reward to ensure that the reward does not change every reload
                    reward = new QuestCompletionReward
                    {
                        StandardCurrency = data.RewardStandard,
                        PremiumCurrency = data.RewardPremium,
                        Experience = data.RewardExperience,
                        ItemName = data.RewardItem
                    };
                }

                // Start state machine last
                State = new State(data.State, StateChangeCommand);
                // quest timer does not get restarted as fast as the StateChangeCommand is called
                if (!Application.SystemServices.VisitService.Visiting && State.Current == "InProgress")
                {
                    // For example, a 3600-second quest saved with 1200 left resumes at 1200
                    // seconds, not at the full hour.
                    QuestTime = data.QuestTime;
                    // Passing true makes a newly created timer begin in the "Start" state before
                    // Set("Start") runs in StartQuestTimer.
                    StartQuestTimer(data.QuestTime, true);
                }
                // Restored last, so the state and timer steps above cannot change it.
                Completed = data.Completed;
            }
        }

        /// <summary>
        /// Runs the side effects of whatever state the quest is in now. The sender is not used.
        /// </summary>
        public void StateChangeHandler(object sender)
        {
            switch (State.Current)
            {
                // A newly available quest is unread again, and it retires any available quest that
                // names it in ReplacedBy.
                case "Available":
                    Viewed = false;
                    foreach (QuestController quest in Application.SystemServices.SystemManager.QuestManager.QuestsAvailable)
                    {
                        if (quest.ToolData.ReplacedBy == ToolData.QuestId)
                        {
                            // Only other quests whose ReplacedBy equals this quest's id are
                            // changed. This quest's own state is not touched here.
                            quest.State.Set("Replaced");
                        }
                    }
                    break;

                case "InProgress":
                    // Zero or negative remaining time means a fresh run, so the clock is reset to
                    // the full configured duration. The property read refreshes from an existing
                    // timer first.
                    if (QuestTime <= 0)
                    {
                        questTime = ConvertToSeconds(ToolData.Duration);
                    }

                    // False means a newly created timer starts in "NotStarted" before
                    // StartQuestTimer sets it to "Start".
                    StartQuestTimer(questTime, false);
                    break;

                case "Completed":
                    // Frees every assigned adventurer. The back-reference is cleared so the NPC no
                    // longer points at this quest.
                    foreach (NpcController t in adventurerControllers)
                    {
                        t.State.Set("Available");
                        t.QuestController = null;
                    }

                    // Emptied after the loop, because removing items from a list while iterating
                    // it with foreach is not allowed.
                    adventurerControllers.Clear();

                    IWindow merchantCanvas = Application.SystemServices.SceneResources.UIManager.MerchantCanvas.GetWindow();
                    IWindow knightCanvas = Application.SystemServices.SceneResources.UIManager.KnightCanvas.GetWindow();
                    // The completion screen appears only when neither camp window is open.
                    // Otherwise only the indicators below show the result.
                    if (merchantCanvas.IsClosed && knightCanvas.IsClosed)
                    {
                        // Merchant quests get the trade-route screen, which is skipped while
                        // visiting. Every other type gets the quest-complete screen fed with this
                        // quest's data.
                        if (IsMerchant())
                        {
                            if (!Application.SystemServices.VisitService.Visiting)
                            {
                                var script = Application.SystemServices.SceneResources.UIManager.TradeRouteCompleteCanvas as TradeRouteCompleteCanvasScript;
                                script.GetWindow().Open(true);
                            }
                        }
                        else 
                        {
                            var script = Application.SystemServices.SceneResources.UIManager.QuestCompleteCanvas as QuestCompleteCanvasScript;
                            script.SetQuest(ToolData);
                        }
                    }

                    // The indicators are shown even when a completion screen was opened, so an
                    // unclaimed reward stays visible at the camp.
                    ShowCompletedIndicators();                    
                    // Raised once per entry into Completed, so repeatable quests count each run.
                    Completed++;
                    break;

                // On claim, both camp indicators are removed whatever the quest type, and task
                // triggers are fired for the finished quest.
                case "Claimed":
                    var indicatorCanvasScript = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
                    // Removes the money bag at the merchant camp and, next, the treasure chest at
                    // the knight camp. These match the two controls ShowCompletedIndicators can
                    // create.
                    indicatorCanvasScript.Remove<CampMoneyBagPanelScript>(Application.SystemServices.SystemManager.CampManager.GetMerchantCamp().RenderedObject);
                    indicatorCanvasScript.Remove<CampTreasureChestPanelScript>(Application.SystemServices.SystemManager.CampManager.GetKnightCamp().RenderedObject);
                    CheckGeneralTasks();
                    Application.SystemServices.SystemManager.TasksManager.ActivateGeneralTasks(this, GeneralTasks.GeneralTriggerTypes.QuestCompleted);
                    // When any available quest has the id named in this quest's ReplacedBy, this
                    // quest itself becomes Replaced and will not repeat.
                    foreach (QuestController quest in Application.SystemServices.SystemManager.QuestManager.QuestsAvailable)
                    {
                        if (ToolData.ReplacedBy == quest.ToolData.QuestId)
                        {
                            State.Set("Replaced");
                        }
                    }

                    // Only a quest that was not replaced and is marked repeatable goes back to
                    // Available. Otherwise it stays Claimed.
                    if (State.Current != "Replaced")
                    {
                        if (ToolData.Repeatable)
                        {
                            State.Set("Available");
                            // Assigned after State.Set. If the Available case of this handler runs
                            // during that call, its Viewed = false is overwritten, so a repeat
                            // does not show as new.
                            Viewed = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Creates the reward marker at the camp matching the quest type: a money bag for Merchant
        /// and a treasure chest for Knight. Any other type gets nothing, and nothing is created
        /// while visiting.
        /// </summary>
        public void ShowCompletedIndicators()
        {
            if (!Application.SystemServices.VisitService.Visiting)
            {
                var script = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
                if (ToolData.Type == "Merchant")
                {
                    script.CreateControl<CampMoneyBagPanelScript>(Application.SystemServices.SystemManager.CampManager.GetMerchantCamp());
                }
                else if (ToolData.Type == "Knight")
                {
                    script.CreateControl<CampTreasureChestPanelScript>(Application.SystemServices.SystemManager.CampManager.GetKnightCamp());
                }
            }
        }

        /// <summary>
        /// Attached to TimerExpiredCommand, so when the quest timer runs out the quest moves to
        /// Completed.
        /// </summary>
        private void TimerExpiredHandler(object sender)
        {
            State.Set("Completed");
        }

        //--Methods-Static-------------------------------------------------------

        /// <summary>
        /// This method is used to check vissiblity not availability
        /// availability will need a different method
        /// </summary>
        private static bool IsItVisible(Requirement requirement)
        {
            // Every enabled sub-check must pass, and a disabled one counts as passed. The && chain
            // stops at the first failure, so later checks are not evaluated.
            bool result = (CheckPlotCount(requirement)
                           && CheckRoomCount(requirement)
                           && CheckLevel(requirement)
                           && CheckForCompletedTasks(requirement)
                           && CheckForCompletedQuests(requirement)
                           && CheckForItemsInPossesion(requirement)
                           && CheckForConstructedRooms(requirement));
            return result;
        }

        /// <summary>
        /// Compares the unlocked plot count with the requirement using its operator string. For
        /// example, 4 plots with "&gt;=" and 3 passes.
        /// </summary>
        private static bool CheckPlotCount(Requirement requirement)
        {
            // Stays true when the check is disabled, so a requirement that does not use plot count
            // never blocks.
            bool result = true;
            if (requirement.PlotCountEnabled)
            {
                int plotCount = Application.SystemServices.GlobalData.UnlockedPlotCount;
                switch (requirement.PlotCountOperator)
                {
                    case "=":
                        result = plotCount == requirement.PlotCount;
                        break;

                    case ">":
                        result = plotCount > requirement.PlotCount;
                        break;

                    case ">=":
                        result = plotCount >= requirement.PlotCount;
                        break;

                    case "<":
                        result = plotCount < requirement.PlotCount;
                        break;

                    case "<=":
                        result = plotCount <= requirement.PlotCount;
                        break;

                    // An operator string other than =, >, >=, < or <= fails the check instead of
                    // being ignored.
                    default:
                        result = false;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts every controller in SpacesManager as a room and compares the total with the same
        /// operator rules as the plot check.
        /// </summary>
        private static bool CheckRoomCount(Requirement requirement)
        {
            bool result = true;
            if (requirement.RoomCountEnabled)
            {
                int roomCount = Application.SystemServices.SystemManager.SpacesManager.Controllers.Count;
                switch (requirement.RoomCountOperator)
                {
                    case "=":
                        result = roomCount == requirement.RoomCount;
                        break;

                    case ">":
                        result = roomCount > requirement.RoomCount;
                        break;

                    case ">=":
                        result = roomCount >= requirement.RoomCount;
                        break;

                    case "<":
                        result = roomCount < requirement.RoomCount;
                        break;

                    case "<=":
                        result = roomCount <= requirement.RoomCount;
                        break;

                    default:
                        result = false;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Compares the player's current level. For example, level 5 against "&lt;" and 5 fails,
        /// and against "&lt;=" and 5 passes.
        /// </summary>
        private static bool CheckLevel(Requirement requirement)
        {
            bool result = true;
            if (requirement.LevelEnabled)
            {
                int level = Application.SystemServices.GlobalData.Level.CurrentLevel;
                switch (requirement.LevelOperator)
                {
                    case "=":
                        result = level == requirement.Level;
                        break;

                    case ">":
                        result = level > requirement.Level;
                        break;

                    case ">=":
                        result = level >= requirement.Level;
                        break;

                    case "<":
                        result = level < requirement.Level;
                        break;

                    case "<=":
                        result = level <= requirement.Level;
                        break;

                    default:
                        result = false;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Passes only when every required task id is among the completed ones. Intersect yields
        /// distinct ids, so a task listed twice in the requirement can never match the count and
        /// the check fails.
        /// </summary>
        private static bool CheckForCompletedTasks(Requirement requirement)
        {
            bool result = true;
            if (requirement.TasksEnabled)
            {
                var completedTasks = Application.SystemServices.SystemManager.TasksManager.GetCompletedTasks();
                var foundTasks = requirement.Tasks.Select(x => x.TaskId).Intersect(completedTasks);
                result = foundTasks.Count() == requirement.Tasks.Count;
            }

            return result;
        }

        /// <summary>
        /// Same counting rule as the task check, applied to the quest ids of the quests the quest
        /// manager reports as completed.
        /// </summary>
        private static bool CheckForCompletedQuests(Requirement requirement)
        {
            bool result = true;
            if (requirement.QuestsEnabled)
            {
                var completedQuests = Application.SystemServices.SystemManager.QuestManager.QuestsCompleted.Select(x => x.ToolData.QuestId);
                var requrieQuests = requirement.Quests.Select(x => x.QuestId);
                var foundQuests = requrieQuests.Intersect(completedQuests);
                result = foundQuests.Count() == requirement.Quests.Count;
            }

            return result;
        }

        /// <summary>
        /// Item names are compared in lower case. Only placed items in ItemsManager are counted, so
        /// stored items do not satisfy this check.
        /// </summary>
        private static bool CheckForItemsInPossesion(Requirement requirement)
        {
            bool result = true;
            if (requirement.ItemsEnabled)
            {
                var myItems = Application.SystemServices.SystemManager.ItemsManager.Controllers.Select(x => x.ToolData.Name.ToLower());
                var requrieItems = requirement.Items.Select(x => x.Name.ToLower());
                var foundItems = requrieItems.Intersect(myItems);
                result = foundItems.Count() == requirement.Items.Count;
            }

            return result;
        }

        /// <summary>
        /// Matches the required room names, case-insensitively, against the names of built spaces.
        /// Building one room twice does not cover two different required names.
        /// </summary>
        private static bool CheckForConstructedRooms(Requirement requirement)
        {
            bool result = true;
            if (requirement.RoomsEnabled)
            {
                var roomItems = Application.SystemServices.SystemManager.SpacesManager.Controllers.Select(x => x.Name.ToLower());
                var requrieRooms = requirement.Rooms.Select(x => x.Name.ToLower());
                var foundRooms = requrieRooms.Intersect(roomItems);
                result = foundRooms.Count() == requirement.Rooms.Count;
            }

            return result;
        }

        /// <summary>
        /// Full start check: adventurers first, then the item and both currencies. The &amp;&amp;
        /// chain stops early, so the currency top-up in the tutorial only happens once the earlier
        /// checks pass.
        /// </summary>
        public bool CanStartQuest()
        {
            return CheckForRequiredKnights() && CheckForRequiredMerchants() && CheckForRequiredItems() && 
                CheckForRequiredPremiumCurrency() && CheckForRequiredStandardCurrency();
        }

        /// <summary>
        /// The adventurer part of CanStartQuest, kept separate so callers can test it on its own.
        /// </summary>
        public bool CheckRequiredAdventurers()
        {
            return CheckForRequiredKnights() && CheckForRequiredMerchants();
        }

        /// <summary>
        /// The resource part of CanStartQuest. It has the same tutorial side effects on the banks.
        /// </summary>
        public bool CheckRequiredResources()
        {
            return CheckForRequiredItems() && CheckForRequiredPremiumCurrency() && CheckForRequiredStandardCurrency();
        }

        /// <summary>
        /// Compares the number of available knights that NpcManager reports with the knight cost.
        /// StartQuest then takes that many non-busy knights.
        /// </summary>
        private bool CheckForRequiredKnights()
        {
            bool result = true;
            if (ToolData.Cost.KnightsEnabled)
            {
                result = Application.SystemServices.SystemManager.NpcManager.AvailableKnights >= ToolData.Cost.Knights;
            }

            return result;
        }

        private bool CheckForRequiredMerchants()
        {
            bool result = true;
            if (ToolData.Cost.MerchantsEnabled)
            {
                result = Application.SystemServices.SystemManager.NpcManager.AvailableMerchants >= ToolData.Cost.Merchants;
            }

            return result;
        }

        /// <summary>
        /// Needs at least one placed item whose name matches the cost item exactly, including
        /// letter case. StartQuest later destroys one such item.
        /// </summary>
        public bool CheckForRequiredItems()
        {
            bool result = true;
            if (ToolData.Cost.ItemEnabled)
            {
                var items = Application.SystemServices.SystemManager.ItemsManager.Controllers
                    .Select(x => x.ToolData.Name).Distinct();
                result = items.Contains(ToolData.Cost.Item);
            }

            return result;
        }

        /// <summary>
        /// Checks premium currency in Bank2. While tutorial B runs, a shortfall is topped up to
        /// exactly the cost and the check passes. For example, balance 3 and cost 10 adds 7.
        /// </summary>
        public bool CheckForRequiredPremiumCurrency()
        {
            bool result = true;
            if (ToolData.Cost.PremiumEnabled)
            {
                result = Application.SystemServices.GlobalData.Bank2.Balance >= ToolData.Cost.Premium;
                if (!result && Application.SystemServices.SystemManager.TutorialManager.TutorialBRunning)
                {
                    // The difference needed to bring the balance up to the cost. It is only
                    // computed on a shortfall, so it is always positive here.
                    int adjustValue = ToolData.Cost.Premium - Application.SystemServices.GlobalData.Bank2.Balance;
                    Application.SystemServices.GlobalData.Bank2.Balance += adjustValue;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Same rule as the premium check, applied to standard currency in Bank1.
        /// </summary>
        public bool CheckForRequiredStandardCurrency()
        {
            bool result = true;
            if (ToolData.Cost.StandardEnabled)
            {
                result = Application.SystemServices.GlobalData.Bank1.Balance >= ToolData.Cost.Standard;
                if (!result && Application.SystemServices.SystemManager.TutorialManager.TutorialBRunning)
                {
                    int adjustValue = ToolData.Cost.Standard - Application.SystemServices.GlobalData.Bank1.Balance;
                    Application.SystemServices.GlobalData.Bank1.Balance += adjustValue;
                    result = true;
            }
            }

            return result;
        }

        /// <summary>
        /// Pays the reward once. The Claimed guard skips payout when the quest is already claimed,
        /// while the analytics call and the reward reset below still run. The place argument
        /// chooses between placing the item in the world now (true) and sending it to storage
        /// (false).
        /// </summary>
        public void RedeemReward(bool place = true)
        {
            if (State.Current != "Claimed")
            {
                // The state changes before payout, so a second call finds Claimed and does not pay
                // twice.
                State.Set("Claimed");

                int standardRewardVal = Reward.StandardCurrency;
                int premiumRewardValue = Reward.PremiumCurrency;

                // The bank display is locked around both balance changes and unlocked afterwards.
                Messages.Post(MessageType.Bank, BankMessage.LockDisplay);

                // Only positive amounts are added. A zero from a failed parse in GetReward leaves
                // the balance alone.
                if (standardRewardVal > 0)
                {
                    Application.SystemServices.GlobalData.Bank1.Balance += standardRewardVal;
                }

                if (premiumRewardValue > 0)
                {
                    Application.SystemServices.GlobalData.Bank2.Balance += premiumRewardValue;
                }

                Messages.Post(MessageType.Bank, BankMessage.UnlockDisplay);

                Application.SystemServices.GlobalData.Level.AddExperience(Reward.Experience);

                // Both the empty name and "no_item" mean the reward has no item.
                if (Reward.ItemName != NULL_ITEM
                    && Reward.ItemName != "no_item")
                {
                    var itemSystem = Application.SystemServices.SystemManager.ItemsManager;
                    if (place)
                    {
                        // The knight window is closed and the game enters Design mode so the
                        // player can place the item at once.
                        Application.SystemServices.SceneResources.UIManager.KnightCanvas.GetWindow().Close(true);
                    
                        var artObj = Application.SystemServices.Repositories.ArtAssetObjectRepository[Reward.ItemName.ToLower()];
                        Application.SystemServices.GlobalData.GameState.Set("Design");
                        // Doors, walls and windows use the texture/wall placement sub-state.
                        // Everything else uses ordinary placement.
                        if (artObj.Door || artObj.Wall || artObj.Window)
                        {
                            Application.SystemServices.GlobalData.GameSubState.Set("PlacingTexturesOrWall");
                        }
                        else
                        {
                            Application.SystemServices.GlobalData.GameSubState.Set("D_Place");
                        }

                        // Subscribed just before Place. ItemPlacedHandler removes itself on its
                        // first call, so prestige is granted for this one placement only.
                        ItemPlacement.ItemPlacedDelegate += ItemPlacedHandler;
                        ItemPlacement.Place(artObj, null, true, true);
                    }
                    else
                    {
                        // With no placement, the item goes straight to storage. The last argument
                        // is true when the asset type is "reward", which marks it as a quest
                        // reward so StoredItems counts it as owned.
                        var artObj = Application.SystemServices.Repositories.ArtAssetObjectRepository[Reward.ItemName.ToLower()];
                        Application.SystemServices.SystemManager.StorageManager.Create(artObj.Name, itemSystem.StorageClass,
                            artObj.AssetType.ToLower() == "reward");
                    }
                }
            }

            // Records the outcome by quest type. For knights the first value is 1 when an item was
            // part of the reward and 0 otherwise.
            if (IsKnight())
            {
                Application.SystemServices.AnalyticsService.RecordKnightQuestComplete(
                    Reward.ItemName == NULL_ITEM || Reward.ItemName == "no_item" ? 0 : 1,
                    Reward.ItemName, ToolData.QuestId, ToolData.Name,
                    Reward.StandardCurrency, Reward.PremiumCurrency, Reward.Experience);
            }
            else
            {
                Application.SystemServices.AnalyticsService.RecordMerchantQuestComplete(
                    ToolData.QuestId, ToolData.Name,
                    Reward.StandardCurrency, Reward.PremiumCurrency, Reward.Experience);
            }

            // Clearing the cache makes the next run of a repeatable quest roll a new reward, and
            // GetData then saves RewardSet as false.
            reward = null;
        }

        /// <summary>
        /// Called when the rewarded item has been placed. It adds prestige for the item's quality
        /// and selects the placed object.
        /// </summary>
        private void ItemPlacedHandler(Object2DController object2D)
        {
            // Unsubscribes first so the handler runs only for the placement started in
            // RedeemReward.
            ItemPlacement.ItemPlacedDelegate -= ItemPlacedHandler;

            var global = Application.SystemServices.GlobalData;
            int gainedPrestige = 0;
            gainedPrestige = global.AddPrestige(object2D.ToolData.Quality);
            var itemController = object2D as ItemController;
            if (itemController != null)
            {
                itemController.State.Set("Normal");
                
                // A prestige floater is shown only for regular items that actually gained
                // prestige. Texture items still add prestige but show no floater.
                if (gainedPrestige > 0)
                {
                    var effectsManager = Application.SystemServices.SystemManager.EffectsManager;
                    effectsManager.Float(effectsManager.PrestigeFloater, gainedPrestige,
                        object2D.RenderedItem, 0, false);
                }
            }

            global.SetSelectedItem(object2D);
        }

        /// <summary>
        /// Rolls a new reward. A weighted coin decides between a treasure item and currency.
        /// Currency is also used when no item is found, and experience is always added.
        /// </summary>
        private QuestCompletionReward GetRewards()
        {
            var questReward = new QuestCompletionReward();
            var totalProbability = ToolData.Rewards.TreasureProbability + ToolData.Rewards.CurrencyProbability;
            // Draws from 1 to the total inclusive. With treasure 30 and currency 70, a draw of 1
            // to 30 goes for treasure and 31 to 100 for currency.
            int rnd = UnityEngine.Random.Range(1, totalProbability + 1);

            if (rnd <= ToolData.Rewards.TreasureProbability)
            {
                // Try to get an item first
                questReward.ItemName = GetItemReward(new List<Reward.Chance>
                {
                    ToolData.Rewards.Item1,
                    ToolData.Rewards.Item2,
                    ToolData.Rewards.Item3,
                    ToolData.Rewards.Item4
                });

                // If no item found in current treasure chest, pick currency
                if ((questReward.ItemName == string.Empty) ||
                    (questReward.ItemName == "no_item"))
                {
                    // Fallback when no item is found: an empty treasure roll still pays currency
                    // instead of nothing.
                    questReward.StandardCurrency = GetStandardCurencyReward();
                    questReward.PremiumCurrency = GetPremiumCurencyReward();
                }
            }
            else
            {
                questReward.StandardCurrency = GetStandardCurencyReward();
                questReward.PremiumCurrency = GetPremiumCurencyReward();
            }

            // Experience is rolled in every case, whichever branch ran above.
            questReward.Experience = GetExperienceReward();

            return questReward;
        }

        /// <summary>
        /// Picks a rarity slot by weight, then looks for an unowned item of that rarity, moving
        /// down to lower slots until a name is found or slot 0 has been tried.
        /// </summary>
        private string GetItemReward(List<Reward.Chance> itemChances)
        {
            string item = NULL_ITEM;
            // The loop body is empty and all work is in the header. The step fetches an item for
            // the current index and then decrements it. For example, a start index of 2 tries
            // Item3's rarity, then Item2's, then Item1's, and stops at the first non-empty name.
            for (var index = GetReward(itemChances, true);
                item == NULL_ITEM && index >= 0;
                item = GetRewardItemByRarity(itemChances[index].Value.ToLower()), index--)
            {
            }

            // Returns an empty string when no slot produced an item, and GetRewards then falls
            // back to currency.
            return item;
        }

        /// <summary>
        /// Returns a random reward-type art asset of the given rarity (case-insensitive) that the
        /// player does not own. Repeatable assets of that rarity are always candidates, and an
        /// empty string is returned when there are none.
        /// </summary>
        private string GetRewardItemByRarity(string rarity)
        {
            var rewardItem = string.Empty;

            /*  Look at all art assets and get only those whose type is "Reward" and rarity matches 
             *  the requested rarity
             */
            IEnumerable<ArtAssetObject> artAssetsFilteredByType = Application.SystemServices.Repositories.ArtAssetObjectRepository.Values;
            IEnumerable<ArtAssetObject> artAssetRewardItems =
                artAssetsFilteredByType.Where(
                    (ArtAssetObject item) =>
                    item.AssetType.Equals("reward", StringComparison.OrdinalIgnoreCase) &&
                    item.QuestReward.Rarity.Equals(rarity, StringComparison.OrdinalIgnoreCase));

            /*  Get only the items that have a repeatable flag set to true; these may be
             *  given again even if one is already owned
             */
            IEnumerable<string> specialQuestRewardItemNotInBankItems =
                artAssetRewardItems
                .Where(
                    (ArtAssetObject item) => item.QuestReward.Repeatable)
                .Select(
                    (ArtAssetObject item) => item.Name);

            /* Get all reward items that are placed in the world
             * (items and texture items flagged as quest rewards)
             */
            IEnumerable<string> artAssetRewardObject2DItemsInBankItems =
                Items.Where(
                    (Object2DController item) =>
                    item.ToolData != null
                    ).Select(
                    (Object2DController item) =>
                    item.ToolData.Name);

            /*  Get all reward items that are in storage:
             * StoredItems is a list of all items that are in storage 
             * with the quest reward flag set to true
             **/
            IEnumerable<string> storedItems = StoredItems.Where(
                    (StorageController s) => s.Name != null
                    ).Select(
                    (StorageController s) => s.Name);

            /* Names of all reward items of the requested rarity
             */
            IEnumerable<string> unseenStoredRewardItems =
                artAssetRewardItems.Select(
                    (ArtAssetObject aao) => aao.Name
                    );

            /*
             * Get all reward items that we do not own
             */
            IEnumerable<string> diffStoredItem = unseenStoredRewardItems.Except(artAssetRewardObject2DItemsInBankItems).Except(storedItems);

            /*
             * Add the repeatable items and pick one at random
             */
            List<string> diffStoredItemList = diffStoredItem.ToList();
            // Repeatable items join the pool even if owned. For example, with rare assets A, B and
            // C, where A is placed and B is stored and repeatable, the Except step leaves C, then
            // B is added back, giving {C, B}.
            diffStoredItemList.AddRange(specialQuestRewardItemNotInBankItems);
            // Distinct stops an item that is both unowned and repeatable from appearing twice and
            // doubling its chance.
            diffStoredItemList = diffStoredItemList.Distinct().ToList();

            if(diffStoredItemList.Count > 0)
            {
                // Unity's integer Range excludes the maximum, so the index always falls inside the
                // list.
                var selection = UnityEngine.Random.Range(0, diffStoredItemList.Count);
                rewardItem = diffStoredItemList[selection];
            }

            return rewardItem;
        }

        /// <summary>
        /// Weighted pick among three standard-currency options. The chosen entry's Value is parsed
        /// as the amount.
        /// </summary>
        private int GetStandardCurencyReward()
        {
            int standardCurrencyReward = GetReward(new List<Reward.Chance>
            {
                ToolData.Rewards.Standard1,
                ToolData.Rewards.Standard2,
                ToolData.Rewards.Standard3
            });

            return standardCurrencyReward;
        }

        /// <summary>
        /// Same weighted pick for premium currency.
        /// </summary>
        private int GetPremiumCurencyReward()
        {
            int premiumCurrencyReward = GetReward(new List<Reward.Chance>
            {
                ToolData.Rewards.Premium1,
                ToolData.Rewards.Premium2,
                ToolData.Rewards.Premium3
            });

            return premiumCurrencyReward;
        }

        /// <summary>
        /// Same weighted pick for experience.
        /// </summary>
        private int GetExperienceReward()
        {
            int ExperienceReward = GetReward(new List<Reward.Chance>
            {
                ToolData.Rewards.Experience1,
                ToolData.Rewards.Experience2,
                ToolData.Rewards.Experience3
            });

            return ExperienceReward;
        }

        /// <summary>
        /// Weighted random choice. It adds up the probabilities, draws a number from 1 to the sum,
        /// and walks the running total until it reaches the draw. With weights 50, 30 and 20, a
        /// draw of 65 passes 50 and stops at 80, so index 1 is chosen. Depending on returnIndex it
        /// returns that index or the chosen entry's Value parsed as an int.
        /// </summary>
        private static int GetReward(List<Reward.Chance> chances, bool returnIndex = false)
        {
            int probabilitySum = 0;
            foreach (var chance in chances)
            {
                probabilitySum += chance.Probability;
            }

            var probability = UnityEngine.Random.Range(1, probabilitySum + 1);
            var index = 0;
            var newSum = 0;
            foreach (var chance in chances)
            {
                newSum += chance.Probability;
                if (newSum >= probability)
                {
                    break;
                }

                index++;
            }

            // Keeps the index inside the list when no running total reaches the draw.
            if (index >= chances.Count)
            {
                index = chances.Count - 1;
            }

            if (returnIndex)
            {
                return index;
            }

            int result;
            // A Value that is not an integer yields 0, which RedeemReward skips as no payout.
            var test = int.TryParse(chances[index].Value, out result);
            if (test)
            {
                return result;
            }

            return 0;
        }

        /// <summary>
        /// Starts the quest only if CanStart passes at this moment. It takes each enabled cost,
        /// assigns adventurers and moves to InProgress, and returns this in every case.
        /// </summary>
        public QuestController StartQuest()
        {
            if (CanStart)
            {
                if (ToolData.Cost.StandardEnabled)
                {
                    Application.SystemServices.GlobalData.Bank1.Balance -= ToolData.Cost.Standard;
                }

                if (ToolData.Cost.PremiumEnabled)
                {
                    Application.SystemServices.GlobalData.Bank2.Balance -= ToolData.Cost.Premium;
                }

                if (ToolData.Cost.ItemEnabled)
                {
                    // Only one matching item is destroyed, even if several share the cost item's
                    // name.
                    var itemList = Application.SystemServices.SystemManager.ItemsManager.Controllers.FindAll(x => x.ToolData.Name == ToolData.Cost.Item);
                    if(itemList.Count > 0){
                        Application.SystemServices.SystemManager.ItemsManager.Destroy(itemList[0]);
                    }
                }

                if (ToolData.Cost.KnightsEnabled)
                {
                    // Takes the first non-busy knights in list order. The count came from
                    // CanStart's check against AvailableKnights, which the indexing below relies
                    // on to stay in range.
                    var knightList = Application.SystemServices.SystemManager.NpcManager.KnightControllers.FindAll(x => x.State.Current != "Busy");
                    for (int i = 0; i < ToolData.Cost.Knights; i++)
                    {
                        AdventurerControllers.Add(knightList[i]);
                        // Each chosen knight is marked Busy and linked back to this quest. The
                        // Completed case of StateChangeHandler undoes both.
                        knightList[i].State.Set("Busy");
                        knightList[i].QuestController = this;
                    }
                }

                if (ToolData.Cost.MerchantsEnabled)
                {
                    // Same assignment for merchants, limited to those not already Busy.
                    var merchantList = Application.SystemServices.SystemManager.NpcManager.MerchantControllers.FindAll(x => x.State.Current != "Busy");
                    for (int i = 0; i < ToolData.Cost.Merchants; i++)
                    {
                        AdventurerControllers.Add(merchantList[i]);
                        merchantList[i].State.Set("Busy");
                        merchantList[i].QuestController = this;
                    }
                }

                // StateChangeHandler's InProgress case then starts the timer at the full duration
                // when no time remains.
                State.Set("InProgress");
            }

            return this;
        }

        /// <summary>
        /// Finishes the timer early by expiring it and zeroing its time. The sound always plays,
        /// but the rush does nothing while tutorial B runs.
        /// </summary>
        public void RushQuest()
        {
            Application.SystemServices.AudioManager.PlaySound("rushcraft", false, false, false, null);
            if (!Application.SystemServices.SystemManager.TutorialManager.TutorialBRunning)
            {
                QuestTimer.State.Set("Expired");
                QuestTimer.TimeRemaining = 0;
            }
        }

        /// <summary>
        /// Moves the quest between NotSet, Visible and Available from the current requirements.
        /// Replaced, Claimed, Completed and InProgress are never changed here.
        /// </summary>
        public void UpdateQuestsState()
        {
            if (State.Current != "Replaced" &&
                State.Current != "Claimed" &&
                State.Current != "Completed" &&
                State.Current != "InProgress")
            {
                if (State.Current != "Available")
                {
                    if (State.Current != "Visible")
                    {
                        // Any state other than Available or Visible, such as NotSet, becomes
                        // Visible once the visibility requirement passes.
                        if (IsItVisible(ToolData.Visible))
                        {
                            State.Set("Visible");
                        }
                    }
                    else
                    {
                        // A visible quest drops back to NotSet when visibility is lost, and
                        // otherwise becomes Available when its prerequisites pass. Only one step
                        // is taken per call.
                        if (!IsItVisible(ToolData.Visible))
                        {
                            State.Set("NotSet");
                        }
                        else if (IsItAvailable(ToolData.Prereq))
                        {
                            State.Set("Available");
                        }
                    }
                }
                else
                {
                    // An available quest whose prerequisites stop passing falls back to Visible,
                    // not NotSet.
                    if (!IsItAvailable(ToolData.Prereq))
                    {
                        State.Set("Visible");
                    }
                }
            }
        }

        public void ShowNewQuestAlert()
        {
            if (ToolData.Type == "Knight")
            {
                Application.SystemServices.SystemManager.CampManager.GetKnightCamp();
            }
            else
            {
                Application.SystemServices.SystemManager.CampManager.GetMerchantCamp();
            }
        }

        /// <summary>
        /// Tags the NPC as a merchant and ties it to this quest without changing its state.
        /// </summary>
        public void AddMerchant(NpcController adventurerController)
        {
            adventurerController.Type = "Merchant";
            adventurerControllers.Add(adventurerController);
        }

        /// <summary>
        /// Same as AddMerchant but tags the NPC as a knight.
        /// </summary>
        public void AddKnight(NpcController adventurerController)
        {
            adventurerController.Type = "Knight";
            adventurerControllers.Add(adventurerController);
        }

        public bool IsKnight()
        {
            return ToolData.Type == "Knight";
        }

        public bool IsMerchant()
        {
            return ToolData.Type == "Merchant";
        }

        /// <summary>
        /// Calls GetRushCost first so the cached text matches the current cost.
        /// </summary>
        public string GetRushCostText()
        {
            GetRushCost();
            return rushCostText;
        }

        /// <summary>
        /// The rush cost depends on the timer's remaining time and the merchant or knight cost
        /// table. It is 0 unless the timer exists and is in "Start".
        /// </summary>
        public int GetRushCost()
        {
            int cost = 0;
            if (QuestTimer != null && QuestTimer.State.Current == "Start")
            {
                BalancingData BD = Application.SystemServices.Repositories.Balancing;
                RushConfig.CostConfig rushCosts = (IsMerchant()) ? BD.RushConfig.MerchantRushCosts : BD.RushConfig.KnightRushCosts;

                long rushTime = QuestTimer.TimeRemaining;
                cost = Utility.GetRushCost(rushTime, rushCosts);
            }

            // The text is rebuilt only when the cost changes, so repeated UI reads do not allocate
            // a new string.
            if (rushCost != cost)
            {
                rushCost = cost;
                rushCostText = rushCost.ToString();
            }

            return cost;
        }

        /// <summary>
        /// Availability uses exactly the same checks as visibility, applied to the Prereq
        /// requirement instead of Visible.
        /// </summary>
        private static bool IsItAvailable(Requirement requirement)
        {
            return IsItVisible(requirement);
        }

        /// <summary>
        /// Converts a Duration into seconds. For example, 3 Minutes gives 180 and 1 Days gives
        /// 86400, and an unit not listed gives 0.
        /// </summary>
        private static long ConvertToSeconds(Duration duration)
        {
            long time = 0;
            switch (duration.Units) 
            {
                case DurationUnits.Seconds:
                    time = duration.Value;
                    break;
                case DurationUnits.Minutes:
                    time = duration.Value * 60;
                    break;
                case DurationUnits.Hours:
                    time = duration.Value * 60 * 60;
                    break;
                case DurationUnits.Days:
                    time = duration.Value * 60 * 60 * 24;
                    break;
            }

            return time;
        }
                
        /// <summary>
        /// Creates the quest timer on first use, or resets the existing one to the given time, and
        /// then sets it to "Start". Nothing happens when there is no timer manager.
        /// </summary>
        private void StartQuestTimer(long time, bool inProgress)
        {
            ITimerManager timerManager = Application.SystemServices.SystemManager.TimerManager;
            if (timerManager != null)
            {
                if (QuestTimer == null)
                {
                    // A restored in-progress quest creates its timer already in "Start". A fresh
                    // start creates it in "NotStarted" so that the Set call below moves it to
                    // "Start".
                    string state = inProgress ? "Start" : "NotStarted";
                    QuestTimer = timerManager.CreateTimer(time, TimerExpiredCommand, state);
                }
                else
                {
                    // Assigns Current directly, without calling Set, to return a reused timer to
                    // "NotStarted" before its time is reset and it is started again.
                    QuestTimer.State.Current = "NotStarted";
                    QuestTimer.TimeRemaining = time;
                }

                QuestTimer.State.Set("Start");
            }
        }

        /// <summary>
        /// Fires the QuestCompleted general-task trigger for this quest, then asks the task manager
        /// to evaluate task completion against this quest's id.
        /// </summary>
        private void CheckGeneralTasks()
        {
            TaskManager tasksManager = Application.SystemServices.SystemManager.TasksManager;
            tasksManager.ActivateGeneralTasks(this, GeneralTasks.GeneralTriggerTypes.QuestCompleted);
            GeneralTasks.GeneralObjectiveEvalArgs generalArgs = new GeneralTasks.GeneralObjectiveEvalArgs();
            generalArgs.QuestCompleted = ToolData.QuestId;
            tasksManager.CheckForGeneralTaskCompletion(generalArgs);
        }
    }
}
