/*
 * Holds a room task's objectives and answers the task system's questions about them. The
 * constructor builds one RoomObjective per objective data entry, applies the runtime data, and can
 * then reset every objective. The delivery checks (AttemptObjectives and CheckForFutureCompletion)
 * walk the objectives in list order. They stop at the first incomplete objective that accepts the
 * candidate, so one candidate counts toward at most one objective per call. Objective state is
 * kept as text: GetObjectiveState joins each objective's state, and SetObjectiveState splits on
 * ';' and hands entries back by list position.
 */
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Sugar.Tasks.RoomTasks
{
    public class RoomTaskController : TaskController, System.IComparable<RoomTaskController>
    {
        public List<RoomObjective> Objectives { get; protected set; }

        public RoomTaskController(TaskRuntime runtimeData, TaskData toolData, bool resetObjectives)
            : base(toolData)
        {
            // A null objective list gives a task with no objectives, for which CheckComplete and
            // PendingItemsWillComplete both return true.
            var objectivesData = toolData.Objectives ?? new List<RoomObjectiveData>();
            // Objectives are created before SetData runs, and the optional reset comes after it,
            // so a reset wins over whatever SetData applied.
            InitializeObjectives(objectivesData);
            SetData(runtimeData);
            if (resetObjectives)
            {
                ResetObjectives();
            }
        }

        /// <summary>
        /// Returns true as soon as one incomplete objective accepts the candidate; completed
        /// objectives are skipped, and false means no incomplete objective took it.
        /// </summary>
        public bool AttemptObjectives(RoomObjectiveEvalArgs eval, Object2DController candidateController)
        {
            var didMeet = false;
            for (int i = 0; i < Objectives.Count; i++)
            {
                RoomObjective objective = Objectives[i];
                if (!objective.IsComplete)
                {
                    if (objective.AttemptObjective(eval, candidateController))
                    {
                        didMeet = true;
                        break;
                    }
                }
            }
            return didMeet;
        }

        /// <summary>
        /// True only when every objective is complete; an empty list counts as complete.
        /// </summary>
        public bool CheckComplete()
        {
            var isComplete = true;
            for (int i = 0; i < Objectives.Count; i++)
            {
                RoomObjective objective = Objectives[i];
                if (!objective.IsComplete)
                {
                    isComplete = false;
                    break;
                }
            }
            return isComplete;
        }

        /// <summary>
        /// Check if an objective is satisfied by hypothetically applying criteria for a given object to be delivered.
        /// </summary>
        public bool CheckForFutureCompletion(RoomObjectiveEvalArgs eval, ItemController candidateController)
        {
            // Completed objectives are skipped, so an objective that is already met can never
            // report a future completion.
            var metByFutureDelivery = false;
            for (int i = 0; i < Objectives.Count; i++)
            {
                RoomObjective objective = Objectives[i];
                if (!objective.IsComplete)
                {
                    metByFutureDelivery = objective.CheckForFutureCompletion(eval, candidateController);
                    if (metByFutureDelivery)
                    {
                        break;
                    }
                }
            }
            return metByFutureDelivery;
        }

        /// <summary>
        /// Check all objectives for a pre-completion and broadcast
        /// </summary>
        public void CheckForPreCompletion()
        {
            // One args dictionary is built and shared by every objective's check, including
            // objectives that are already complete.
            IDictionary<Object2DController, RoomObjectiveEvalArgs> preCompletionArgs =
                PreCompletionChecker.CreatePreCompletionArgs();
            var count = Objectives.Count();
            for (int i = 0; i < count; i++)
            {
                RoomObjective objective = Objectives[i];
                PreCompletionChecker.CheckObjectiveForPreCompletion(preCompletionArgs, objective);
            }
        }

        /// <summary>
        /// Hides the base CompareTo to satisfy IComparable&lt;RoomTaskController&gt;, ordering by
        /// the base class comparison.
        /// </summary>
        public new int CompareTo(RoomTaskController controller)
        {
            return base.CompareTo(controller);
        }

        public bool PendingItemsWillComplete()
        {
            // Asks every objective, completed ones included, and stops at the first that says its
            // pending items will not complete it.
            var willComplete = true;
            for (int i = 0; i < Objectives.Count; i++)
            {
                if (!Objectives[i].PendingItemsWillComplete())
                {
                    willComplete = false;
                    break;
                }
            }
            return willComplete;
        }

        public void BroadcastObjectiveMet(RoomObjective objective, BaseController baseController)
        {
            // Packs the objective, this task and the controller that met it into one message,
            // posted on the Task channel as RoomObjectiveMet.
            var complete = new ObjectiveComplete();
            complete.Objective = objective;
            complete.TaskController = this;
            complete.BaseController = baseController;
            Messages.Post<ObjectiveComplete>(MessageType.Task, TaskMessage.RoomObjectiveMet, complete);
        }

        protected override string GetObjectiveState()
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < Objectives.Count; i++)
            {
                builder.Append(Objectives[i].GetState());
            }
            return builder.ToString();
        }

        protected override void SetObjectiveState(string value)
        {
            // Null or empty text leaves every objective's current state unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            // Entry i goes to objective i; entries beyond the objective count are ignored.
            string[] states = value.Split(';');
            for (int i = 0; i < Objectives.Count; i++)
            {
                Objectives[i].SetState(states[i]);
            }
        }

        protected void InitializeObjectives(List<RoomObjectiveData> objectivesData)
        {
            Objectives = new List<RoomObjective>();
            for (int i = 0; i < objectivesData.Count; i++)
            {
                // Each objective receives its list index, the same position SetObjectiveState uses
                // to match saved entries.
                var objective = new RoomObjective(i, objectivesData[i], this);
                Objectives.Add(objective);
            }
        }

        protected void ResetObjectives()
        {
            for (int i = 0; i < Objectives.Count; i++)
            {
                Objectives[i].ResetState();
            }
        }
    }
}
