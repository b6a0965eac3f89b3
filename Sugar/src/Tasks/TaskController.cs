/*
 * Abstract base for tasks. It holds identity, parent, activation and completion state, and
 * converts them to and from a TaskRuntime record, leaving objective progress to subclasses through
 * GetObjectiveState and SetObjectiveState. Activate marks the task active, stamps the first
 * activation time, and shows the new-task alert for unseen tasks within the player's level.
 * CompleteTask marks the task done, fills the task-complete canvas, runs the completed command,
 * grants rewards, records analytics, and shows any end dialog. Tasks with general objectives also
 * activate further general tasks.
 */
using System;
using System.Collections.Generic;

using Sugar.Commands;
using Sugar.UI.TaskComplete;
using Sugar.Common;
using Sugar.AbstractObjects;

namespace Sugar.Tasks
{
    public abstract class TaskController : IEntity, IGameData<TaskRuntime>, IComparable<TaskController>
    {
        protected bool viewed;
        protected string parentType = string.Empty;

        protected abstract string GetObjectiveState();
        protected abstract void SetObjectiveState(string value);

        public int Id { get; set; }
        public int ParentId { get; set; }

        /// <summary>
        /// Removes "Controller" from the name, so "RoomController" becomes "Room". Null is ignored
        /// and the previous value is kept.
        /// </summary>
        public string ParentType
        {
            get { return parentType; }
            set
            {
                if (value != null)
                {
                    parentType = value.Replace("Controller", string.Empty);
                }
            }
        }

        public string StorageClass
        {
            get { return "Task"; }
        }

        public List<NextTask> Next { get; set; }
        public bool IsComplete { get; set; }
        public bool IsActive { get; set; }
        public string TaskId { get; set; }
        public TaskData ToolData { get; set; }

        public bool Viewed
        {
            get { return viewed; }
            set { viewed = value; }
        }

        public long ActivationTime { get; protected set; }
        public ICommand CompletedCommand { get; set; }
        public ICommand StartedCommand { get; set; }

        /// <summary>
        /// Next and both commands are non-null from construction on.
        /// </summary>
        public TaskController(TaskData toolData)
        {
            Next = new List<NextTask>();
            CompletedCommand = new Command();
            StartedCommand = new Command();
            TaskId = string.Empty;
            ToolData = toolData;
        }

        /// <summary>
        /// ObjectivesState comes from the subclass's own encoding.
        /// </summary>
        public virtual TaskRuntime GetData()
        {
            return new TaskRuntime()
            {
                ParentId = ParentId,
                ParentType = ParentType,
                TaskId = TaskId,
                Id = Id,
                ActivationTime = ActivationTime,
                IsActive = IsActive,
                IsComplete = IsComplete,
                Type = ToolData.Type,
                Viewed = Viewed,
                ObjectivesState = GetObjectiveState()
            };
        }

        /// <summary>
        /// Null data is ignored. SetObjectiveState runs the subclass override, so that subclass's
        /// objectives must already exist. Next entries from the tool data are appended to the
        /// existing list.
        /// </summary>
        public virtual void SetData(TaskRuntime data)
        {
            if (data != null)
            {
                Id = data.Id;
                ParentId = data.ParentId;
                ParentType = data.ParentType;
                TaskId = data.TaskId;
                ActivationTime = data.ActivationTime;
                IsActive = data.IsActive;
                IsComplete = data.IsComplete;
                Viewed = data.Viewed;

                SetObjectiveState(data.ObjectivesState);

                if (ToolData.Next != null)
                {
                    Next.AddRange(ToolData.Next);
                }
            }
        }

        /// <summary>
        /// The alert appears only for a task that has not been viewed and whose level requirement
        /// the player meets.
        /// </summary>
        public void Activate()
        {
            IsActive = true;
            SetActivationTime();

            if (!Viewed && IsVisible())
            {
                Application.SystemServices.SystemManager.TasksManager.ShowNewTaskAlert(true);
            }
        }

        /// <summary>
        /// For tasks with general objectives, the attention dialog is cleared when it matches this
        /// task's beginning dialog, ignoring case.
        /// </summary>
        public void CompleteTask()
        {
            IsActive = false;
            IsComplete = true;

            var taskCompleteCanvas = Application.SystemServices.SceneResources.UIManager.TaskCompleteCanvas as TaskCompleteCanvasScript;
            taskCompleteCanvas.SetTask(ToolData);

            CompletedCommand.Execute();
            RedeemReward();

            Application.SystemServices.AnalyticsService.RecordTaskComplete(ToolData.TaskId, ToolData.Title + " - " + ToolData.Description, ToolData.Reward.XP, ToolData.Reward.Standard, ToolData.Reward.Premium);

            ISystemServices services = Application.SystemServices;

            if (!string.IsNullOrEmpty(ToolData.EndDialog))
            {
                services.SystemManager.DialogManager.Show(ToolData.EndDialog, false);
            }

            if (ToolData.GeneralObjectives != null && ToolData.GeneralObjectives.Count > 0)
            {
                services.SystemManager.TasksManager.ActivateGeneralTasks(this, 3);

                string attentionDialog = services.GlobalData.GetAttentionDialog();
                string beginningDialog = ToolData.BeginningDialog;

                if (attentionDialog != null && beginningDialog != null && beginningDialog.Equals(attentionDialog, StringComparison.OrdinalIgnoreCase))
                {
                    services.GlobalData.SetAttentionDialog(null);
                }
            }
        }

        /// <summary>
        /// Zero or negative reward amounts are skipped. The bank display lock is posted before any
        /// balance changes.
        /// </summary>
        protected void RedeemReward()
        {
            int prestige = ToolData.Reward.Prestige;
            int standard = ToolData.Reward.Standard;
            int premium = ToolData.Reward.Premium;
            int xp = ToolData.Reward.XP;

            if (prestige > 0)
            {
                Application.SystemServices.GlobalData.Prestige += prestige;
            }

            Messages.Post(MessageType.Bank, BankMessage.LockDisplay);

            if (standard > 0)
            {
                Application.SystemServices.GlobalData.Bank1.Balance += standard;
            }

            if (premium > 0)
            {
                Application.SystemServices.GlobalData.Bank2.Balance += premium;
            }

            if (xp > 0)
            {
                Application.SystemServices.GlobalData.Level.AddExperience(xp);
            }
        }

        public bool IsVisible()
        {
            return Application.SystemServices.GlobalData.Level.CurrentLevel >= ToolData.LevelRequirement;
        }

        /// <summary>
        /// The result is negated so later activations sort first. For times 1000 and 2000, the 1000
        /// task compares greater and sorts after the 2000 task.
        /// </summary>
        public int CompareTo(TaskController other)
        {
            int result = -ActivationTime.CompareTo(other.ActivationTime);
            return result;
        }

        /// <summary>
        /// Zero means never activated. Later activations, and times restored from saved data, are
        /// therefore kept.
        /// </summary>
        protected void SetActivationTime()
        {
            if (ActivationTime == 0)
            {
                ActivationTime = Convert.ToInt64(Application.SystemServices.EngineService.CurrentTimeInMilliseconds);
            }
        }

        /// <summary>
        /// Exact equality means only the level-up that reaches the requirement activates the task.
        /// The handler then removes itself, so it runs only once.
        /// </summary>
        public void PlayerLevelUpHandler(object command)
        {
            ISystemServices services = Application.SystemServices;

            if (services.GlobalData.Level.CurrentLevel == ToolData.LevelRequirement)
            {
                Activate();
                services.GlobalData.Level.LevelUpCommand.RemoveHandler(PlayerLevelUpHandler);
            }
        }
    }
}
