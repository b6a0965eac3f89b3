/*
 * Runtime controller for a task made of general objectives. It builds one GeneralObjective per
 * tool entry, restores saved objective and trigger progress through SetData, and can reset the
 * objective counts. AttemptObjectives gives an event to the incomplete objectives and stops at the
 * first one that accepts it. CheckComplete reports whether every objective is done. Progress is
 * saved as strings: the joined Objective.GetState segments, and one "c:0;" or "n:1;" entry per
 * trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Sugar.Commands;
using Sugar.UI.TaskComplete;
using Sugar.Common;
using Sugar.AbstractObjects;

namespace Sugar.Tasks.GeneralTasks
{
    public class GeneralTaskController : TaskController, IComparable<GeneralTaskController>
    {

        public List<GeneralObjective> Objectives
        {
            get;
            protected set;
        }

        public GeneralTaskTriggers Triggers
        {
            get;
            protected set;
        }

        /// <summary>
        /// The order matters. Objectives must exist before SetData, because SetData reaches
        /// SetObjectiveState, which indexes them. The reset comes last so that it overrides
        /// restored counts. A null objective list becomes an empty one.
        /// </summary>
        public GeneralTaskController(TaskRuntime runtimeData, TaskData toolData, bool resetObjectives)
            : base(toolData)
        {
            List<GeneralObjectiveData> objectivesData = toolData.GeneralObjectives ?? new List<GeneralObjectiveData>();

            InitializeObjectives(objectivesData);
            SetData(runtimeData);

            if (resetObjectives)
                ResetObjectives();
        }

        /// <summary>
        /// Adds the trigger string to the record built by the base class.
        /// </summary>
        public override TaskRuntime GetData()
        {
            TaskRuntime data = base.GetData();

            data.TriggersState = GetTriggerState();

            return data;
        }

        /// <summary>
        /// Triggers must be assigned before SetTriggerState, because that method writes into
        /// Triggers.TriggersResult.
        /// </summary>
        public override void SetData(TaskRuntime data)
        {
            base.SetData(data);

            Triggers = ToolData.Triggers;

            SetTriggerState(data.TriggersState);
        }

        /// <summary>
        /// One event credits at most one objective. If two incomplete objectives would both accept
        /// it, only the earlier one is decremented. Returns true when any objective accepted the
        /// event.
        /// </summary>
        public bool AttemptObjectives(GeneralObjectiveEvalArgs eval)
        {
            bool success = false;

            for (int i = 0; i < Objectives.Count; i++)
            {
                var objective = Objectives[i];

                if (!objective.IsComplete)
                {
                    bool result = objective.AttemptObjective(eval);

                    if (result)
                    {
                        success = true;
                        break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Returns true when there are no objectives.
        /// </summary>
        public bool CheckComplete()
        {
            bool isComplete = true;

            for (int i = 0; i < Objectives.Count; i++)
            {
                var objective = Objectives[i];

                if (!objective.IsComplete)
                {
                    isComplete = false;
                    break;
                }
            }

            return isComplete;
        }

        /// <summary>
        /// Writes each trigger as "c:0;" when true and "n:1;" when false. For example, [true,
        /// false] gives "c:0;n:1;". Null Triggers gives an empty string.
        /// </summary>
        public string GetTriggerState()
        {
            string result = string.Empty;

            if (Triggers != null)
            {
                foreach (bool state in Triggers.TriggersResult)
                {
                    string triggerState= state ? "c:0;" : string.Format("n:{0};", 1);
                    result += triggerState;
                }
            }

            return result;
        }

        /// <summary>
        /// Splitting on both ';' and ':' produces pairs, so trigger i's token is at index 2i.
        /// "c:0;n:1;" becomes ["c","0","n","1",""], which restores [true, false]. A null or empty
        /// string leaves the current results unchanged.
        /// </summary>
        public void SetTriggerState(string triggerState)
        {
            if (string.IsNullOrEmpty(triggerState))
            {
                return;
            }
            

            var data = triggerState.Split(new char[] { ';', ':' });

            for (int i = 0; i < Triggers.TriggersResult.Count; i++)
            {
                Triggers.TriggersResult[i] = data[i * 2] == "c";
            }
        }

        /// <summary>
        /// True when any objective's data enables Facebook, Twitter, Instagram or rate-us.
        /// </summary>
        public bool IsSocial()
        {
            bool result = false;

            var data = ToolData.GeneralObjectives;

            if(data != null)
            {
                if(data.Any(o => o.FacebookEnabled || o.TwitterEnabled || o.InstagramEnabled || o.RateUsEnabled))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Starts from the base ordering by activation time. When exactly one of the two tasks is
        /// social, that task compares greater, so it sorts after non-social tasks.
        /// </summary>
        public int CompareTo(GeneralTaskController other)
        {
            int result = base.CompareTo(other);

            bool isSocial = IsSocial();
            bool isOtherSocial = other.IsSocial();

            if (isSocial && !isOtherSocial)
            {
                result = 1;
            }
            else if (!isSocial && isOtherSocial)
            {
                result = -1;
            }

            return result;
        }

        protected override string GetObjectiveState()
        {
            StringBuilder state = new StringBuilder();

            for (int i = 0; i < Objectives.Count; i++)
            {
                state.Append(Objectives[i].GetState());
            }

            return state.ToString();
        }

        /// <summary>
        /// Each objective gets the ';'-separated segment at its own index. "n:2;c:0;" splits into
        /// ["n:2","c:0",""], and the trailing empty entry is never read.
        /// </summary>
        protected override void SetObjectiveState(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            var states = value.Split(';');

            for (int i = 0; i < Objectives.Count; i++)
            {
                Objectives[i].SetState(states[i]);
            }
        }

        /// <summary>
        /// The index matches the position in the tool list, which is also the objective's slot in
        /// the saved state string.
        /// </summary>
        protected void InitializeObjectives(List<GeneralObjectiveData> objectivesData)
        {
            Objectives = new List<GeneralObjective>();

            for (int i = 0; i < objectivesData.Count; i++)
            {
                GeneralObjective objective = new GeneralObjective(i, objectivesData[i]);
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
