using System.Collections.Generic;

using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;

namespace Sugar.Tasks.RoomTasks
{
    /// <summary>
    /// One objective of a room task: counts items whose category, subcategory, quality and price
    /// match its data, and keeps the items still in delivery that will count for it once accepted.
    /// </summary>
    public class RoomObjective : Objective
    {
        private const char PENDING_SEPARATOR = ':';

        public int Index { get; private set; }
        public RoomObjectiveData ToolData { get; private set; }
        public RoomTaskController RoomTask { get; private set; }
        public PendingItemsList PendingItems { get; private set; }

        public RoomObjective(int index, RoomObjectiveData toolData, RoomTaskController roomTask)
        {
            Index = index;
            ToolData = toolData;
            RoomTask = roomTask;
            PendingItems = new PendingItemsList();
            RemainingCount = toolData.Count;
        }

        /// <summary>
        /// Counts the candidate when it matches. The item stops being pending anywhere, since it is
        /// now used up; completing the objective frees the items still pending for it.
        /// </summary>
        public bool AttemptObjective(RoomObjectiveEvalArgs eval, Object2DController candidateController)
        {
            if (IsComplete || !Evaluate(eval))
            {
                return false;
            }

            var item = candidateController as ItemController;
            if (item != null)
            {
                item.DestroyLinkedRoomObjective();
            }

            DecrementCount();
            if (IsComplete)
            {
                ReleasePendingItems();
            }

            RoomTask.BroadcastObjectiveMet(this, candidateController);
            return true;
        }

        /// <summary>
        /// Links an item in delivery that matches, while the pending items do not already cover
        /// the remaining count. True when the item counts for this objective.
        /// </summary>
        public bool CheckForFutureCompletion(RoomObjectiveEvalArgs eval, ItemController candidateController)
        {
            if (PendingItems.Contains(candidateController))
            {
                return true;
            }

            if (PendingItemsWillComplete() || !Evaluate(eval))
            {
                return false;
            }

            PendingItems.LinkItem(candidateController, this);
            return true;
        }

        public bool PendingItemsWillComplete()
        {
            return IsComplete || PendingItems.Count >= RemainingCount;
        }

        /// <summary>
        /// The base state with the pending item ids appended, e.g. "n:3:4-9;", since items load
        /// before tasks and their links are rebuilt from it.
        /// </summary>
        public override string GetState()
        {
            string state = base.GetState();

            if (!IsComplete && PendingItems.Count > 0)
            {
                state = state.TrimEnd(';') + PENDING_SEPARATOR + PendingItems.SerializeToString() + ";";
            }

            return state;
        }

        public override void SetState(string state)
        {
            ReleasePendingItems();
            string[] parts = state == null ? null : state.Split(PENDING_SEPARATOR);

            if (parts == null || parts.Length != 3)
            {
                base.SetState(state);
                return;
            }

            base.SetState(parts[0] + PENDING_SEPARATOR + parts[1]);

            foreach (int id in PendingItemsList.DeserializeToIds(parts[2]))
            {
                // Only items still on their way are linked again.
                var item = Application.SystemServices.SystemManager.ItemsManager.Find(id) as ItemController;
                if (item != null && !item.TaskConsumed && (item.State.Current == "Delivery" || item.State.Current == "Accept"))
                {
                    PendingItems.LinkItem(item, this);
                }
            }
        }

        public void ResetState()
        {
            ReleasePendingItems();
            IsComplete = false;
            RemainingCount = ToolData.Count;
        }

        /// <summary>
        /// Each enabled field must match: category and subcategory exactly, quality and the price
        /// in the named currency at least the required value.
        /// </summary>
        protected bool Evaluate(RoomObjectiveEvalArgs eval)
        {
            int standardPrice = eval.Currency == "Standard" ? eval.Price : 0;
            int premiumPrice = eval.Currency == "Premium" ? eval.Price : 0;

            return IsEquals(ToolData.Category, eval.Category, ToolData.CategoryEnabled)
                && IsEquals(ToolData.Subcategory, eval.Subcategory, ToolData.SubcategoryEnabled)
                && IsEquals(ToolData.Quality, eval.Quality, ToolData.QualityEnabled)
                && IsEquals(ToolData.Standard, standardPrice, ToolData.StandardEnabled)
                && IsEquals(ToolData.Premium, premiumPrice, ToolData.PremiumEnabled);
        }

        private void ReleasePendingItems()
        {
            List<ItemController> items = PendingItems.ToItemList();

            for (int i = 0; i < items.Count; i++)
            {
                PendingItems.UnlinkItem(items[i]);
            }
        }
    }
}
