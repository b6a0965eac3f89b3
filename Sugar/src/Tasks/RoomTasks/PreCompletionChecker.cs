using System.Collections.Generic;

using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;

namespace Sugar.Tasks.RoomTasks
{
    /// <summary>
    /// Credits a room task with the items already placed when it starts: every accepted item not
    /// yet used by a task is tried against each objective, and an item that counts is used up.
    /// </summary>
    public static class PreCompletionChecker
    {
        public static IDictionary<Object2DController, RoomObjectiveEvalArgs> CreatePreCompletionArgs()
        {
            var args = new Dictionary<Object2DController, RoomObjectiveEvalArgs>();

            foreach (ItemController item in Application.SystemServices.SystemManager.ItemsManager.Controllers)
            {
                if (!item.TaskConsumed && item.State.Current == "Normal")
                {
                    args.Add(item, item.GetTaskCompletionArgs());
                }
            }

            return args;
        }

        /// <summary>
        /// Items that count are marked consumed and taken out of the args, so the next objective
        /// cannot count them again.
        /// </summary>
        public static void CheckObjectiveForPreCompletion(IDictionary<Object2DController, RoomObjectiveEvalArgs> args, RoomObjective objective)
        {
            var used = new List<Object2DController>();

            foreach (var pair in args)
            {
                if (objective.IsComplete)
                {
                    break;
                }

                if (objective.AttemptObjective(pair.Value, pair.Key))
                {
                    pair.Key.TaskConsumed = true;
                    used.Add(pair.Key);
                }
            }

            used.ForEach(controller => args.Remove(controller));
        }
    }
}
