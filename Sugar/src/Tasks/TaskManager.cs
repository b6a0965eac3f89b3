/*
 * Tracks every room and general task, keeping each kind in separate active and inactive maps,
 * along with a list of completed task records and a list of record ids waiting to be deleted. Load
 * runs as a coroutine. It rebuilds those collections from saved TaskRuntime records and the
 * TaskRepository definitions, then replays every known trigger so that general tasks whose
 * conditions already hold are activated. During play, the CheckFor...Completion methods pass
 * events to the active tasks. A finished task moves to the completed list and starts its follow-up
 * task. Save first deletes the queued ids, then writes every runtime record. Close empties the
 * room collections and sets them to null, so it must be the last call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sugar.Quests;
using Sugar.Tasks.GeneralTasks;
using Sugar.Tasks.RoomTasks;
using Sugar.UI;
using Sugar.UI.Dialogs;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.Spaces;
using UnityEngine;

namespace Sugar.Tasks
{
    public class TaskManager
    {
        /// <summary>
        /// True only while Load runs. SetAttentionDialog checks it, so replaying triggers at
        /// startup activates tasks without showing their beginning dialogs.
        /// </summary>
        private bool loading;

        /// <summary>
        /// Runtime records marked complete. Load fills it from game data, and the completion
        /// handlers add to it. Save writes it back in full, and IsGeneralTaskActiveOrCompleted
        /// reads it so a finished task is never activated again.
        /// </summary>
        private List<TaskRuntime> completedTasks = new List<TaskRuntime>();
        /// <summary>
        /// Ids of TaskRuntime records to delete on the next Save. Ids are added when a room task is
        /// destroyed or when a saved record has no definition in the repository. The list is
        /// cleared only after Save finishes.
        /// </summary>
        private List<int> deletedRecords = new List<int>();

        /// <summary>
        /// Remove is called both with a controller and with a runtime Id, so these maps are keyed
        /// by the runtime Id.
        /// </summary>
        private TaskMap<RoomTaskController> activeRoomTasks = new TaskMap<RoomTaskController>();
        private TaskMap<RoomTaskController> inactiveRoomTasks = new TaskMap<RoomTaskController>();

        private TaskMap<GeneralTaskController> activeGeneralTasks = new TaskMap<GeneralTaskController>();
        private TaskMap<GeneralTaskController> inactiveGeneralTasks = new TaskMap<GeneralTaskController>();

        /// <summary>
        /// Receives the items queued by CheckForFutureTaskCompletion. Their processing happens
        /// inside the checker.
        /// </summary>
        private FutureCompletionChecker futureCompletionChecker = new FutureCompletionChecker();

        public List<RoomTaskController> ActiveRoomTasks { get { return activeRoomTasks.ToList(); } }
        public List<GeneralTaskController> ActiveGeneralTasks { get { return activeGeneralTasks.ToList(); } }

        /// <summary>
        /// Creates the first-step (Order 0) room tasks for a space, adds them to the active map and
        /// returns them to the caller. For example, a space named A with Room set and two Order 0
        /// "Room" definitions naming A yields two new controllers, both parented to the space's Id
        /// and StorageClass.
        /// </summary>
        public List<RoomTaskController> CreateRoomTasks(SpaceController spaceController)
        {
            var tasksToReturn = new List<RoomTaskController>();
            // Because spaceController.Room is part of the predicate, a space whose Room flag is
            // false matches no definition and gets an empty list.
            var taskToAdd =
                Application.SystemServices.Repositories.TaskRepository.Values.
                    Where(x => x.Type == "Room" && spaceController.Room && x.Room == spaceController.Name && x.Order == 0);
            foreach (var task in taskToAdd)
            {
                var controller = TaskFactory.CreateNewRoomTask(task.TaskId, spaceController.Id, spaceController.StorageClass);
                activeRoomTasks.Add(controller);
                tasksToReturn.Add(controller);
            }
            return tasksToReturn;
        }

        /// <summary>
        /// Removes every active room task whose ParentId equals the space's Id and queues each
        /// one's record for deletion. Inactive room tasks of the space are left in place.
        /// </summary>
        public void Destroy(SpaceController spaceController)
        {
            var tasksToDelete = activeRoomTasks.ToList().Where(t => t.ParentId == spaceController.Id);

            // The second ToList materialises the deferred Where before the loop, because Destroy
            // removes entries from activeRoomTasks while the loop runs.
            foreach (var taskToDelete in tasksToDelete.ToList())
            {
                Destroy(taskToDelete);
            }
        }

        /// <summary>
        /// The record is only queued here. Its row is deleted from game data on the next Save.
        /// </summary>
        private void Destroy(RoomTaskController controller)
        {
            activeRoomTasks.Remove(controller);
            deletedRecords.Add(controller.Id);
        }

        /// <summary>
        /// Each yield return null spreads the loading phases across frames. The order matters:
        /// completedTasks is read first because LoadAddedGeneralTasks and
        /// IsGeneralTaskActiveOrCompleted consult it, and active tasks are loaded before the added
        /// general tasks because that step excludes the active ones.
        /// </summary>
        public IEnumerator Load()
        {
            loading = true;
            var gameData = Application.SystemServices.SystemManager.GameDataManager;
            completedTasks = gameData.FindAll<TaskRuntime>().Where(x => x.IsComplete).ToList();

            LoadActiveTasks();
            yield return null;
            LoadInactiveTasks();
            yield return null;
            LoadAddedGeneralTasks();

            yield return null;

            // Replays arrival, room, completed-task, completed-quest and player-stat triggers
            // against the inactive general tasks, so any task whose condition was met before this
            // session becomes active. No dialogs appear because loading is still true.
            foreach (var npcController in Application.SystemServices.SystemManager.NpcManager.Controllers)
            {
                ActivateGeneralTasks(npcController, GeneralTriggerTypes.NpcArrival);
            }

            foreach (var spaceController in Application.SystemServices.SystemManager.SpacesManager.Controllers)
            {
                ActivateGeneralTasks(spaceController, GeneralTriggerTypes.RoomType);
                ActivateGeneralTasks(spaceController, GeneralTriggerTypes.RoomLevel);
            }

            foreach (var completedTask in completedTasks)
            {
                var triggerEvalArgs = new GeneralTasksTriggersEvalArgs();
                triggerEvalArgs.GeneralTaskCompleted = completedTask.TaskId;
                ActivateGeneralTasks(triggerEvalArgs);
            }
            var questsCompleted = gameData.FindAll<QuestRuntime>().Where(x => x.State == "Completed").Select(x => x.QuestId);
            foreach (var completedQuestId in questsCompleted)
            {
                var triggerEvalArgs = new GeneralTasksTriggersEvalArgs();
                triggerEvalArgs.QuestCompleted = completedQuestId;
                ActivateGeneralTasks(triggerEvalArgs);
            }
            ActivateGeneralTasks(null, GeneralTriggerTypes.PlayerLevel);
            ActivateGeneralTasks(null, GeneralTriggerTypes.PlayerPrestige);
            ActivateGeneralTasks(null, GeneralTriggerTypes.PlotsUnlocked);
            // Called only after all four maps are filled, so that the spaces can attach handlers
            // to tasks that now exist.
            Application.SystemServices.SystemManager.SpacesManager.AssignTaskCompleteHandlersToTasks();
            loading = false;
            yield break;
        }

        /// <summary>
        /// Rebuilds the records that are active and not complete. A "General" definition goes to
        /// the general map, and any other type goes to the room map; each task is activated. A
        /// record whose TaskId is missing from the repository is queued for deletion.
        /// </summary>
        private void LoadActiveTasks()
        {
            var gameData = Application.SystemServices.SystemManager.GameDataManager;
            var alltasks = gameData.Load<TaskRuntime>().ToList();
            var activeTasks = alltasks.Where(x => x.IsActive && !x.IsComplete);

            var tasksDef = Application.SystemServices.Repositories.TaskRepository;
            foreach (var task in activeTasks)
            {
                TaskData taskData;
                if (tasksDef.TryGetValue(task.TaskId, out taskData))
                {
                    switch (taskData.Type)
                    {
                        case "General":
                            var generalTask = TaskFactory.CreateExistingGeneralTask(task);
                            generalTask.Activate();
                            activeGeneralTasks.Add(generalTask);
                            break;
                        default:
                            var roomTask = TaskFactory.CreateExistingRoomTask(task);
                            roomTask.Activate();
                            activeRoomTasks.Add(roomTask);
                            break;
                    }
                }
                else
                {
                    deletedRecords.Add(task.Id);
                }
            }
        }

        /// <summary>
        /// Works like LoadActiveTasks for records that are neither active nor complete, but the
        /// controllers are stored without being activated.
        /// </summary>
        private void LoadInactiveTasks()
        {
            var inactiveTasks = GetInactiveTasks();
            var tasksDef = Application.SystemServices.Repositories.TaskRepository;
            foreach (var inactiveTask in inactiveTasks)
            {
                TaskData taskData;
                if (tasksDef.TryGetValue(inactiveTask.TaskId, out taskData))
                {
                    switch (taskData.Type)
                    {
                        case "General":
                            var generalTask = TaskFactory.CreateExistingGeneralTask(inactiveTask);
                            inactiveGeneralTasks.Add(generalTask);
                            break;
                        default:
                            var roomTask = TaskFactory.CreateExistingRoomTask(inactiveTask);
                            inactiveRoomTasks.Add(roomTask);
                            break;
                    }
                }
                else
                {
                    deletedRecords.Add(inactiveTask.Id);
                }
            }
        }

        /// <summary>
        /// Creates fresh inactive controllers for Order 0 general definitions that have no saved
        /// inactive record, no active Order 0 controller and no completion. For example, with
        /// definitions G1, G2 and G3, where G1 is inactive in storage and G2 is completed, only G3
        /// is created.
        /// </summary>
        private void LoadAddedGeneralTasks()
        {
            var tasksDef = Application.SystemServices.Repositories.TaskRepository;
            var tasksInactiveInDb = GetInactiveTasks().Select(x => x.TaskId);
            var tasksActive = activeGeneralTasks.Values.Where(x => x.ToolData.Order == 0).Select(x => x.TaskId);
            var tasksCompleted = GetCompletedGeneralTasks();
            var itemsToAdd = tasksDef.Values.Where(x => x.Type == "General" && x.Order == 0).Select(x => x.TaskId).Except(tasksInactiveInDb.Concat(tasksActive).Concat(tasksCompleted));

            foreach (var item in itemsToAdd)
            {
                if (tasksDef[item].Order == 0)
                {
                    var task = TaskFactory.CreateNewGeneralTask(item);
                    inactiveGeneralTasks.Add(task);
                }

            }
        }

        /// <summary>
        /// Reloads every record from game data on each call. During Load this happens twice, once
        /// from LoadInactiveTasks and once from LoadAddedGeneralTasks.
        /// </summary>
        private IEnumerable<TaskRuntime> GetInactiveTasks()
        {
            var gameData = Application.SystemServices.SystemManager.GameDataManager;
            var allTasks = gameData.Load<TaskRuntime>().ToList();
            var inactiveTasks = allTasks.Where(x => !x.IsActive && !x.IsComplete);

            return inactiveTasks;
        }
   
        #region Save
        /// <summary>
        /// Deletions run before the write, so an id that was destroyed is removed even if the same
        /// record is gathered again. If saving throws, deletedRecords is not cleared and the
        /// deletions are retried on the next Save.
        /// </summary>
        public void Save()
        {
            var gameData = Application.SystemServices.SystemManager.GameDataManager;

            for (var i = 0; i < deletedRecords.Count; i++)
            {
                gameData.Delete<TaskRuntime>(deletedRecords[i]);
            }

            List<TaskRuntime> tasksToSave = new List<TaskRuntime>();
            AddActiveTasksToList(tasksToSave);
            AddInactiveTasksToList(tasksToSave);
            AddCompletedTasksToList(tasksToSave);

            gameData.Save(tasksToSave);
            deletedRecords.Clear();
        }

        /// <summary>
        /// Controllers whose GetData returns null are skipped, so they are not written.
        /// </summary>
        private void AddActiveTasksToList(List<TaskRuntime> tasksToSave)
        {
            foreach (var task in activeRoomTasks.Values)
            {
                var runtime = task.GetData();
                if (runtime != null)
                {
                    tasksToSave.Add(runtime);
                }
            }

            foreach (var task in activeGeneralTasks.Values)
            {
                var runtime = task.GetData();
                if (runtime != null)
                {
                    tasksToSave.Add(runtime);
                }
            }
        }

        private void AddInactiveTasksToList(List<TaskRuntime> tasksToSave)
        {
            foreach (var task in inactiveRoomTasks.Values)
            {
                var runtime = task.GetData();
                if (runtime != null)
                {
                    tasksToSave.Add(runtime);
                }
            }

            foreach (var task in inactiveGeneralTasks.Values)
            {
                var runtime = task.GetData();
                if (runtime != null)
                {
                    tasksToSave.Add(runtime);
                }
            }
        }

        /// <summary>
        /// Completed records are written back in full on every Save, alongside the active and
        /// inactive ones.
        /// </summary>
        private void AddCompletedTasksToList(List<TaskRuntime> tasksToSave)
        {
            tasksToSave.AddRange(completedTasks);
        }

        #endregion

        #region Tasks
        /// <summary>
        /// Returns whether some room task accepted the event, not whether a task finished. If the
        /// candidate is an item linked to a room objective, that objective's task is tried first.
        /// Only if it declines are the active room tasks tried, stopping at the first one that
        /// accepts.
        /// </summary>
        public bool CheckForRoomTaskCompletion(RoomObjectiveEvalArgs args, int parentRoomId, Object2DController candidateController)
        {
            var result = false;
            var item = candidateController as ItemController;
            if (item != null && item.LinkedRoomObjective != null)
            {
                var roomTask = item.LinkedRoomObjective.RoomObjective.RoomTask;
                result = AttemptRoomTask(args, candidateController, roomTask);
            }

            if (!result)
            {
                // Ordering by the boolean in descending order puts tasks of parentRoomId first,
                // because true sorts above false. Ties keep their existing order, since
                // OrderByDescending is stable.
                var orderedRoomTasks = activeRoomTasks.ToList().OrderByDescending(x => x.ParentId == parentRoomId).ToList();
                foreach (var roomTask in orderedRoomTasks)
                {
                    result = AttemptRoomTask(args, candidateController, roomTask);
                    if (result)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Completion is checked only after the objectives accept the event, and a completed task
        /// is handed to RoomTaskCompleted at once.
        /// </summary>
        private bool AttemptRoomTask(RoomObjectiveEvalArgs args, Object2DController candidateController, RoomTaskController roomTask)
        {
            var result = false;
            if (roomTask.AttemptObjectives(args, candidateController))
            {
                result = true;
                if (roomTask.CheckComplete())
                {
                    RoomTaskCompleted(roomTask);
                }
            }
            return result;
        }

        /// <summary>
        /// Every active general task sees the event, so one call can complete several tasks. The
        /// loop runs over a ToList copy because completion removes from activeGeneralTasks and may
        /// add follow-up tasks.
        /// </summary>
        public bool CheckForGeneralTaskCompletion(GeneralObjectiveEvalArgs args)
        {
            bool result = false;
            var controllers = activeGeneralTasks.Values.ToList();
            foreach (var controller in controllers)
            {
                if (controller.AttemptObjectives(args))
                {
                    if (controller.CheckComplete())
                    {
                        GeneralTaskCompleted(controller);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only queues the item. The checker decides when and how it is evaluated.
        /// </summary>
        public void CheckForFutureTaskCompletion(ItemController itemController)
        {
            futureCompletionChecker.EnqueueItem(itemController);
        }

        /// <summary>
        /// Forces completion by definition id, bypassing objectives. Active room tasks are searched
        /// first, and the first match wins; if none is found, the first matching active general
        /// task is completed. If nothing matches, nothing happens.
        /// </summary>
        public void CompleteTask(string taskId)
        {
            var roomTask = activeRoomTasks.Values.FirstOrDefault(x => x.TaskId == taskId);
            if (roomTask != null)
            {
                RoomTaskCompleted(roomTask);
                return;
            }

            var generalTask = activeGeneralTasks.Values.FirstOrDefault(x => x.TaskId == taskId);
            if (generalTask != null)
            {
                GeneralTaskCompleted(generalTask);
            }
        }

        #endregion

        #region Completion Handlers

        /// <summary>
        /// Marks the runtime record done, moves it to completedTasks and removes it from the active
        /// map by Id. Only then are the controller's completion and the next-task chain run.
        /// </summary>
        private void RoomTaskCompleted(RoomTaskController roomTask)
        {
            var activeTask = roomTask.GetData();
            activeTask.IsActive = false;
            activeTask.IsComplete = true;
            completedTasks.Add(activeTask);
            activeRoomTasks.Remove(activeTask.Id);
            roomTask.CompleteTask();
            LoadNextRoomTask(activeTask);
        }

        /// <summary>
        /// Same bookkeeping as the room path. It also starts a tutorial keyed by the task's TaskId
        /// and then follows every Next entry of the definition.
        /// </summary>
        private void GeneralTaskCompleted(GeneralTaskController generalTask)
        {
            var activeTask = generalTask.GetData();
            activeTask.IsActive = false;
            activeTask.IsComplete = true;
            completedTasks.Add(activeTask);
            activeGeneralTasks.Remove(activeTask.Id);
            Application.SystemServices.SystemManager.TutorialManager.StartTutorialC(activeTask.TaskId);
            generalTask.CompleteTask();
            LoadNextGeneralTask(generalTask.ToolData);
        }

        /// <summary>
        /// Every Next entry that is not already active or completed is created, activated,
        /// announced through StartedCommand and given its beginning dialog. Unlike the room chain,
        /// all entries are followed here.
        /// </summary>
        private void LoadNextGeneralTask(TaskData task)
        {
            if (task != null && task.Next != null)
            {
                foreach (var nextTask in task.Next)
                {
                    if (!IsGeneralTaskActiveOrCompleted(nextTask.TaskId))
                    {
                        var newTask = TaskFactory.CreateNewGeneralTask(nextTask.TaskId);
                        newTask.Activate();
                        activeGeneralTasks.Add(newTask);
                        newTask.StartedCommand.Execute();
                        SetAttentionDialog(newTask);
                    }
                }
            }
        }

        /// <summary>
        /// The follow-up task takes the completed record's ParentId and ParentType, so it stays
        /// attached to the same space. A record with an empty TaskId starts no chain.
        /// </summary>
        private void LoadNextRoomTask(TaskRuntime completedTask)
        {
            if (!String.IsNullOrEmpty(completedTask.TaskId))
            {
                // Check if the completed Task has a "Next" status
                var completedTaskDef = Application.SystemServices.Repositories.TaskRepository[completedTask.TaskId];

                if (completedTaskDef != null && completedTaskDef.Next != null && completedTaskDef.Next.Count > 0)
                {
                    // Only the first "Next" entry is followed
                    var nextTask = completedTaskDef.Next.FirstOrDefault();

                    // Create a new "Next" task
                    var newTask = TaskFactory.CreateNewRoomTask(nextTask.TaskId, completedTask.ParentId,
                        completedTask.ParentType);
                    activeRoomTasks.Add(newTask);
                }
            }
        }

        #endregion
        #region Activation
        /// <summary>
        /// Used for triggers that need no entity, such as player level, prestige or unlocked plots.
        /// </summary>
        public void ActivateGeneralTasks(int generalTriggerType)
        {
            ActivateGeneralTasks(null, generalTriggerType);
        }

        /// <summary>
        /// Sets only the argument field that matches the trigger type. The controller must be of
        /// the matching type: a null or wrongly typed controller makes the as-cast yield null, and
        /// the next member access throws. QuestsCompleted leaves every field unset before the
        /// arguments are evaluated.
        /// </summary>
        public void ActivateGeneralTasks(IEntity controller, int generalTriggerType)
        {
            var triggerEvalArgs = new GeneralTasksTriggersEvalArgs();
            switch (generalTriggerType)
            {
                case GeneralTriggerTypes.NpcArrival:
                    var npcController = controller as NpcController;
                    triggerEvalArgs.NpcArrival = npcController.ToolData.Name;
                    break;
                case GeneralTriggerTypes.RoomType:
                    var roomObject = controller as SpaceController;
                    triggerEvalArgs.RoomType = roomObject.Name;
                    break;
                case GeneralTriggerTypes.RoomLevel:
                    var roomObject1 = controller as SpaceController;
                    triggerEvalArgs.RoomLevel = roomObject1.CompletedTasks;
                    break;
                case GeneralTriggerTypes.GeneralTaskCompleted:
                    var generalTask = controller as GeneralTaskController;
                    triggerEvalArgs.GeneralTaskCompleted = generalTask.TaskId;
                    break;
                case GeneralTriggerTypes.PlayerLevel:
                    triggerEvalArgs.PlayerLevel = Application.SystemServices.GlobalData.Level.CurrentLevel;
                    break;
                case GeneralTriggerTypes.PlayerPrestige:
                    triggerEvalArgs.PlayerPrestige = Application.SystemServices.GlobalData.Prestige;
                    break;
                case GeneralTriggerTypes.PlotsUnlocked:
                    triggerEvalArgs.PlotUnlocked = Application.SystemServices.GlobalData.UnlockedPlotCount;
                    break;
                case GeneralTriggerTypes.QuestCompleted:
                    var quest = controller as QuestController;
                    triggerEvalArgs.QuestCompleted = quest.ToolData.QuestId;
                    break;
                case GeneralTriggerTypes.QuestsCompleted:
                    break;
            }
            ActivateGeneralTasks(triggerEvalArgs);
        }

        /// <summary>
        /// The loop runs over a ToList copy because activated tasks are removed from
        /// inactiveGeneralTasks during it. A task moves only if its triggers pass and no active or
        /// completed task shares its TaskId.
        /// </summary>
        private void ActivateGeneralTasks(GeneralTasksTriggersEvalArgs args)
        {
            var inactiveGeneralTasksList = inactiveGeneralTasks.Values.ToList();
            foreach (var task in inactiveGeneralTasksList)
            {
                if (task.Triggers.Evaluate(args))
                {
                    if (!IsGeneralTaskActiveOrCompleted(task.TaskId))
                    {
                        inactiveGeneralTasks.Remove(task.Id);
                        activeGeneralTasks.Add(task.Id, task);
                        task.Activate();
                        SetAttentionDialog(task);
                    }
                }
            }
        }
        #endregion

        #region Close
        /// <summary>
        /// Clears the started and completed handlers of every room task, then empties the room maps
        /// and both lists and sets them to null. The general task maps are left as they are.
        /// </summary>
        public void Close()
        {
            foreach (var activeRoomTask in activeRoomTasks.ToList())
            {
                activeRoomTask.CompletedCommand.ClearHandlers();
                activeRoomTask.StartedCommand.ClearHandlers();
            }

            foreach (var inactiveRoomTask in inactiveRoomTasks.ToList())
            {
                inactiveRoomTask.CompletedCommand.ClearHandlers();
                inactiveRoomTask.StartedCommand.ClearHandlers();
            }

            activeRoomTasks.Clear();
            inactiveRoomTasks.Clear();
            completedTasks.Clear();
            deletedRecords.Clear();

            activeRoomTasks = null;
            inactiveRoomTasks = null;
            completedTasks = null;
            deletedRecords = null;
        }
        #endregion

        /// <summary>
        /// Expects the HUD main canvas to be a HudMainCanvasScript. Any other type makes the cast
        /// yield null, and the call then throws.
        /// </summary>
        public void ShowNewTaskAlert(bool show)
        {
            var mainCanvas = Application.SystemServices.SceneResources.UIManager.HudMainCanvas as HudMainCanvasScript;
            mainCanvas.ShowNewTask(show);
        }

        /// <summary>
        /// Returns task ids from completedTasks, filtered again on IsComplete, so a room task and a
        /// general task with the same id both appear.
        /// </summary>
        public List<string> GetCompletedTasks()
        {
            var result = completedTasks.Where(x => x.IsComplete).Select(x => x.TaskId);
            return result.ToList();
        }

        /// <summary>
        /// Used by LoadAddedGeneralTasks to keep completed general tasks from being recreated.
        /// </summary>
        public List<string> GetCompletedGeneralTasks()
        {
            var result = completedTasks.Where(x => x.IsComplete && x.Type == "General").Select(x => x.TaskId);
            return result.ToList();
        }

        /// <summary>
        /// Silent while loading, and also when the task has no beginning dialog text.
        /// </summary>
        private void SetAttentionDialog(TaskController task)
        {
            if (loading)
            {
                return;
            }
            var message = task.ToolData.BeginningDialog;
            if (!String.IsNullOrEmpty(message))
            {
                Application.SystemServices.GlobalData.SetAttentionDialog(message);
            }
        }

        /// <summary>
        /// Active general tasks are matched on their ToolData.TaskId. Completed records of either
        /// type are matched on TaskId, so a completed room task with the same id also blocks
        /// activation.
        /// </summary>
        private bool IsGeneralTaskActiveOrCompleted(string taskId)
        {
            var generalTask = activeGeneralTasks.Values.ToList().Find(x => x.ToolData.TaskId == taskId);
            if (generalTask != null)
            {
                return true;
            }

            var completedTask = completedTasks.Find(x => x.TaskId == taskId);
            if (completedTask != null)
            {
                return true;
            }
            return false;
        }
    }
}
