/*
 * Represents one objective of a general task. The tool data's generalFlags chooses which field of
 * the evaluation arguments is tested. Each passing test uses up one of the remaining count kept by
 * Objective, until the objective completes. Thresholds such as levels, prestige, plots and wood
 * pass once the event value reaches the configured minimum. Names are compared without regard to
 * case, quest and room-task values must be exactly equal, and visit and social flags pass when the
 * event reports them.
 */
using System;

using Sugar.Common;


namespace Sugar.Tasks.GeneralTasks
{
    public class GeneralObjective : Objective
    {
        /// <summary>
        /// Position of this objective in its task's list, set by
        /// GeneralTaskController.InitializeObjectives. ToolData is fixed at construction.
        /// </summary>
        public int Index { get; private set; }
        public GeneralObjectiveData ToolData { get; private set; }

        public GeneralObjective(int index, GeneralObjectiveData toolData)
        {
            Index = index;
            ToolData = toolData;
        }

        /// <summary>
        /// Uses up one count only when the evaluation matches. With Count 3, three matching events
        /// are needed. The method does not check IsComplete itself; the controller skips completed
        /// objectives.
        /// </summary>
        public bool AttemptObjective(GeneralObjectiveEvalArgs evalArgs)
        {
            bool result = Evaluate(evalArgs);

            if (result)
                DecrementCount();

            return result;
        }

        protected bool Evaluate(GeneralObjectiveEvalArgs eval)
        {
            bool result = false;

            // Exactly one case is chosen. None, or any value not listed, leaves result false.
            switch (ToolData.generalFlags)
            {
                case GeneralObjectiveFlag.None:
                    result = false;
                    break;
                case GeneralObjectiveFlag.NpcArrival:
                    // OrdinalIgnoreCase makes "Tavern" and "tavern" equal. Two null values also
                    // compare as equal.
                    result = string.Compare(eval.NpcArrival, ToolData.NpcArrival, StringComparison.OrdinalIgnoreCase) == 0;
                    break;
                case GeneralObjectiveFlag.RoomLevel:
                    // Uses >=, so going past the target still counts: a room at level 5 meets a
                    // requirement of 3.
                    result = eval.RoomLevel >= ToolData.RoomLevel;
                    break;
                case GeneralObjectiveFlag.RoomType:
                    result = string.Compare(eval.RoomType, ToolData.RoomType, StringComparison.OrdinalIgnoreCase) == 0;
                    break;
                case GeneralObjectiveFlag.PlayerLevel:
                    result = eval.PlayerLevel >= ToolData.PlayerLevel;
                    break;
                case GeneralObjectiveFlag.PlayerPrestige:
                    result = eval.PlayerPrestige >= ToolData.PlayerPrestige;
                    break;
                case GeneralObjectiveFlag.PlotsUnlocked:
                    result = eval.PlotUnlocked >= ToolData.PlotUnlocked;
                    break;
                case GeneralObjectiveFlag.QuestCompleted:
                    // Needs an exact match, not a threshold.
                    result = eval.QuestCompleted == ToolData.QuestCompleted;
                    break;
                case GeneralObjectiveFlag.VisitRandomCastle:
                    result = eval.VisitRandomCastle;
                    break;
                case GeneralObjectiveFlag.VisitFriendsCastle:
                    result = eval.VisitFriendsCastle;
                    break;
                case GeneralObjectiveFlag.RoomTaskCompleted:
                    result = eval.RoomTaskCompleted == ToolData.RoomTaskCompleted;
                    break;
                case GeneralObjectiveFlag.CollectedWood:
                    result = eval.CollectedWood >= ToolData.CollectedWood;
                    break;
                case GeneralObjectiveFlag.Facebook:
                    result = eval.Facebook;
                    break;
                case GeneralObjectiveFlag.Twitter:
                    result = eval.Twitter;
                    break;
                case GeneralObjectiveFlag.Instagram:
                    result = eval.Instagram;
                    break;
                case GeneralObjectiveFlag.RateUs:
                    result = eval.RateUs;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Restores the configured Count. It runs when a controller is built with resetObjectives,
        /// which overrides any restored progress.
        /// </summary>
        public void ResetState()
        {
            IsComplete = false;
            RemainingCount = ToolData.Count;
        }
    }
}
