/*
 * Tracks a player's level and experience against the balancing table of experience levels, turning
 * experience gains into level-ups one level at a time. Adding experience goes through the
 * CurrentExperience setter. That setter subtracts each level's cost and raises CurrentLevel, whose
 * setter then fires the level-up command, updates the level-up canvas, records analytics and posts
 * a level message for every level gained. The level-up command's handler activates and checks
 * level-based general tasks. SetData must run before the level or experience setters are used,
 * because it is the only place LevelDefinition is assigned.
 */
using System.Collections.Generic;
using Sugar.Balancing;
using Sugar.Commands;
using Sugar.Common;
using Sugar.Services.Player;
using Sugar.Tasks;
using Sugar.Tasks.GeneralTasks;
using Sugar.UI.LevelUp;

namespace Sugar.AbstractObjects.Levels
{
    public class LevelController : IGameData<LevelRuntime>, IEntity
    {
        /// <summary>
        /// Hard ceiling checked separately from MaxLevel: no level-up steps run from level 60, and
        /// experience assignments are ignored there.
        /// </summary>
        private const int LEVELCAP = 60;
        private int currentLevel;
        private int currentExperience;

        /// <summary>
        /// Cached display strings, refreshed by the setters and by SetData; they stay null until
        /// one of those runs.
        /// </summary>
        private string xpText;
        private string requiredXPText;
        private string currentLevelText;

        public ILevelUpCommand LevelUpCommand { get; set; }
        public ICommand ExperienceChangedCommand { get; set; }
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string ParentType { get; set; }
        /// <summary>
        /// Type name minus "Controller", which gives "Level" for this class.
        /// </summary>
        public string StorageClass { get { return GetType().Name.Replace("Controller", string.Empty); } }
        public int CurrentLevel
        {
            get
            {
                return currentLevel;
            }

            // Values at or below zero clamp to 1, and decreases are assigned directly without
            // events. Only increases up to MaxLevel go through the per-level loop, and anything
            // above MaxLevel is clamped to MaxLevel without the loop.
            set
            {
                if (value <= 0)
                {
                    currentLevel = 1;
                }
                else if (value < currentLevel)
                {
                    currentLevel = value;
                }
                else if (value > currentLevel && value <= MaxLevel)
                {
                    // Each pass raises the level by one and fires the level-up side effects for
                    // that level, so going from 3 to 5 runs them for 4 and then for 5.
                    while (value > currentLevel)
                    {
                        var oldLevel = currentLevel;

                        // At the cap the loop exits early, leaving currentLevel at 60 even when
                        // value was higher.
                        if (oldLevel == LEVELCAP)
                        {
                            currentLevelText = currentLevel.ToString();
                            return;
                        }

                        currentLevel++;
                        currentLevelText = currentLevel.ToString();

                        // The command receives the level being left, while the canvas receives the
                        // new one.
                        LevelUpCommand.ActualLevel = oldLevel;
                        var canvas = (Application.SystemServices.SceneResources.UIManager.LevelUpCanvas as LevelUpCanvasScript);
                        canvas.SetLevel(currentLevel);
                        LevelUpCommand.Execute();

                        Application.SystemServices.AnalyticsService.RecordLevelUp();

                        Messages.Post(MessageType.Player, PlayerMessage.LevelUpdated, currentLevel);
                    }
                }
                else if (value >= MaxLevel)
                {
                    currentLevel = MaxLevel;
                }

                currentLevelText = currentLevel.ToString();
            }
        }

        public int CurrentExperience
        {
            get
            {
                return currentExperience;
            }

            set
            {
                if(CurrentLevel != LEVELCAP)
                {
                    currentExperience = value;

                    int expForNextLevel = GetExpForNextLevel();

                    // Carries surplus experience across as many levels as it pays for. Example: at
                    // 80 of 100 toward the next level, adding 150 gives 230; 100 is subtracted and
                    // the level rises, leaving 130, and the loop stops once the next threshold
                    // exceeds 130. A missing table entry makes the threshold int.MaxValue, which
                    // ends the loop.
                    while (currentExperience >= expForNextLevel)
                    {
                        currentExperience -= expForNextLevel;

                        // Goes through the CurrentLevel setter, so each level gained fires its
                        // command, canvas update, analytics and message.
                        CurrentLevel = currentLevel + 1;

                        expForNextLevel = GetExpForNextLevel();
                    }

                    if (currentExperience >= expForNextLevel)
                    {
                        currentExperience = expForNextLevel;
                    }

                    ExperienceChangedCommand.Execute();

                    requiredXPText = RequiredXP.ToString();
                    xpText = string.Format("{0}/{1}", currentExperience, requiredXPText);
                }
            }
        }
        
        public int RequiredXP
        {
            get
            {
                return GetExpForNextLevel();
            }
        }

        private List<ExpLevel> LevelDefinition { get; set; }
        /// <summary>
        /// One more than the number of table entries, so 59 entries give a maximum of 60. Reading
        /// it before SetData fails because LevelDefinition is still null.
        /// </summary>
        private int MaxLevel
        {
            get
            {
                return LevelDefinition.Count + 1;
            }
        }

        /// <summary>
        /// Creates default commands and subscribes the handlers but loads no data, so SetData is
        /// still required.
        /// </summary>
        public LevelController()
        {
            InitializeCommands();

            LevelUpCommand.AddHandler(LevelUpHandler);
            ExperienceChangedCommand.AddHandler(ExperienceChangedHandler);
        }

        public LevelController(LevelRuntime data) : this()
        {
            SetData(data);
        }

        /// <summary>
        /// Default commands are created first and then replaced by the injected ones, and the
        /// handlers are attached to the injected commands.
        /// </summary>
        public LevelController(LevelRuntime data, ILevelUpCommand levelUpCommand, ICommand experienceChangedCommand)
        {
            InitializeCommands();

            LevelUpCommand = levelUpCommand;
            ExperienceChangedCommand = experienceChangedCommand;

            LevelUpCommand.AddHandler(LevelUpHandler);
            ExperienceChangedCommand.AddHandler(ExperienceChangedHandler);

            SetData(data);
        }

        private void InitializeCommands()
        {
            LevelUpCommand = new LevelUpCommand();
            ExperienceChangedCommand = new global::Sugar.Commands.Command();
        }

        public void IncrementLevel()
        {
            CurrentLevel += 1;
        }

        public void DecrementLevel()
        {
            // Writes the fields directly, bypassing both setters and their side effects; level 1
            // is never decremented.
            currentExperience = 0;
            if (CurrentLevel > 1)
            {
                currentLevel--;
            }
        }

        public void AddExperience(int experience)
        {
            CurrentExperience = currentExperience + experience;
        }

        /// <summary>
        /// Looks up the entry whose Number is the next level, so level 5 looks up 6; at MaxLevel it
        /// looks up MaxLevel itself. The result is the cost of that single level, and int.MaxValue
        /// when no entry matches.
        /// </summary>
        public int GetExpForNextLevel()
        {
            int nextLevel;
            int expForNextLevel = int.MaxValue;

            if (currentLevel == MaxLevel)
            {
                nextLevel = MaxLevel;
            }
            else
            {
                nextLevel = currentLevel + 1;
            }

            ExpLevel next = LevelDefinition.Find(x => x.Number.Equals(nextLevel));

            if (next != null)
            {
                expForNextLevel = next.XP;
            }

            return expForNextLevel;
        }

        private void LevelUpHandler(object sender)
        {
            CheckGeneralTasks();
        }

        private void ExperienceChangedHandler(object sender)
        {
        }

        public LevelRuntime GetData()
        {
            LevelRuntime data = new LevelRuntime();
            data.Current = CurrentLevel;
            data.CurrentExperience = CurrentExperience;
            // An Id of 0 counts as unassigned and gets a newly generated id in the returned data;
            // the controller's own Id is not changed.
            data.Id = Id == 0 ? Application.SystemServices.PlayerService.GenerateId() : Id;
            return data;
        }

        private void SetCurrentLevel(LevelRuntime data)
        {
            currentLevel = data.Current;
            currentLevelText = currentLevel.ToString();
        }

        private void SetCurrenExperience(LevelRuntime data)
        {
            currentExperience = data.CurrentExperience;

            // RequiredXP depends on currentLevel, so this must run after SetCurrentLevel.
            requiredXPText = RequiredXP.ToString();
            xpText = string.Format("{0}/{1}", currentExperience, requiredXPText);
        }

        public void SetData(LevelRuntime data)
        {
            // Assigned even when data is null, so MaxLevel and GetExpForNextLevel work afterwards.
            LevelDefinition = Application.SystemServices.Repositories.Balancing.ExpLevels;

            if (data != null)
            {
                Id = data.Id;
                ParentId = data.ParentId;
                ParentType = data.ParentType;
                // Sets the fields without the setters, so loading saved data triggers no level-ups
                // or commands. The level goes first because the experience text depends on it.
                SetCurrentLevel(data);
                SetCurrenExperience(data);
            }
        }

        private void CheckGeneralTasks()
        {
            TaskManager taskManager = Application.SystemServices.SystemManager.TasksManager;
            // Level-type general tasks are activated for this controller before they are evaluated
            // against the new player level.
            taskManager.ActivateGeneralTasks(this, (int)GeneralObjectiveType.Level);
            GeneralObjectiveEvalArgs objective = new GeneralObjectiveEvalArgs();
            objective.PlayerLevel = CurrentLevel;
            taskManager.CheckForGeneralTaskCompletion(objective);
        }

        public string GetXpAsText()
        {
            return xpText;
        }

        public string GetRequiredXpAsText()
        {
            return requiredXPText;
        }

        public string GetCurrentLevelAsText()
        {
            return currentLevelText;
        }
    }
}
