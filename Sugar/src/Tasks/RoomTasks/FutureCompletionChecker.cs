/*
 * Queues items and asks the active room tasks, one item at a time, whether keeping that item would
 * complete a task. Tasks in the item's own room are tried first, and the search stops at the first
 * task that reports completion. The isRunning flag stops an EnqueueItem call made during Run from
 * starting a nested loop; such an item is queued and handled by the loop already running.
 * ObjectiveComplete only groups an objective, its task controller and a world-object controller.
 */
using System.Collections.Generic;
using System.Linq;

using Sugar.WorldObjects.Items;

namespace Sugar.Tasks.RoomTasks
{
    public class FutureCompletionChecker
    {
        private Queue<ItemController> itemQueue = new Queue<ItemController>();

        private List<RoomTaskController> roomTasks;
        private bool isRunning;

        /// <summary>
        /// An item already waiting in the queue is not added a second time.
        /// </summary>
        public void EnqueueItem(ItemController itemController)
        {
            if (!itemQueue.Contains(itemController))
            {
                itemQueue.Enqueue(itemController);
            }

            if (!isRunning)
            {
                Run();
            }
        }

        protected void Run()
        {
            isRunning = true;

            // We will most likely only read this and not write so a reference to all the RoomTasks
            // should be ok.
            roomTasks = Application.SystemServices.SystemManager.TasksManager.ActiveRoomTasks;

            // Keeps going until the queue is empty, including items added while checks are
            // running.
            while (itemQueue.Count > 0)
            {
                ItemController itemController = itemQueue.Dequeue();

                RoomObjectiveEvalArgs args = itemController.GetTaskCompletionArgs();
                int parentRoomId = itemController.GetParentSpaceId();

                CheckForFutureTaskCompletion(args, parentRoomId, itemController);
            }

            isRunning = false;
        }

        /// <summary>
        /// Sorting descending on a bool puts tasks whose ParentId matches the room first. Because
        /// the sort is stable, the rest keep their order. ToList assigns a new list, so the
        /// manager's list is left unreordered.
        /// </summary>
        protected void CheckForFutureTaskCompletion(RoomObjectiveEvalArgs args, int parentRoomId, ItemController itemController)
        {
            // Check to see if any current tasks could be completed by keeping the item.
            roomTasks = roomTasks
                .OrderByDescending(x => x.ParentId == parentRoomId)
                .ToList();

            foreach (RoomTaskController roomTaskController in roomTasks)
            {
                bool isRoomTaskComplete = roomTaskController.CheckForFutureCompletion(args, itemController);

                if (isRoomTaskComplete)
                    break;
            }
        }
    }

    public class ObjectiveComplete
    {
        public RoomObjective Objective;
        public RoomTaskController TaskController;
        public Sugar.WorldObjects.BaseController BaseController;
    }
}
