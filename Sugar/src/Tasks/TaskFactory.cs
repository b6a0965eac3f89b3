using Sugar.Tasks.GeneralTasks;
using Sugar.Tasks.RoomTasks;

namespace Sugar.Tasks
{
    /// <summary>
    /// Builds task controllers from the task repository: new ones with a fresh record Id and
    /// objectives at their data counts (a new room task is active, as it goes straight into the
    /// active map), existing ones from their saved runtime.
    /// </summary>
    public static class TaskFactory
    {
        public static RoomTaskController CreateNewRoomTask(string taskId, int parentId, string parentType)
        {
            TaskData toolData = GetToolData(taskId);
            TaskRuntime runtime = CreateRuntime(toolData);
            runtime.ParentId = parentId;
            runtime.ParentType = parentType;
            runtime.IsActive = true;
            return new RoomTaskController(runtime, toolData, true);
        }

        public static RoomTaskController CreateExistingRoomTask(TaskRuntime runtime)
        {
            return new RoomTaskController(runtime, GetToolData(runtime.TaskId), false);
        }

        public static GeneralTaskController CreateNewGeneralTask(string taskId)
        {
            TaskData toolData = GetToolData(taskId);
            return new GeneralTaskController(CreateRuntime(toolData), toolData, true);
        }

        public static GeneralTaskController CreateExistingGeneralTask(TaskRuntime runtime)
        {
            return new GeneralTaskController(runtime, GetToolData(runtime.TaskId), false);
        }

        private static TaskData GetToolData(string taskId)
        {
            return Application.SystemServices.Repositories.TaskRepository[taskId];
        }

        private static TaskRuntime CreateRuntime(TaskData toolData)
        {
            var runtime = new TaskRuntime(toolData);
            runtime.Id = Application.SystemServices.PlayerService.GenerateId();
            return runtime;
        }
    }
}
