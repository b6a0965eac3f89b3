/*
 * The button for visiting a random castle. Clicking closes the kingdom window, marks the first
 * active general task that has a visit-random-castle objective as completed, then posts the visit
 * message.
 */
using Sugar.Common;
using Sugar.Services.Visit;
using System.Linq;
using UnityEngine;

namespace Sugar.UI.MyKingdom
{
	public class SelreliaButtonScript : SocialButtonScript
	{
		public static SelreliaButtonScript Create(string displayName, string id)
		{
			var buttonObject = Object.Instantiate(Resources.Load("UI/My Kingdom/Prefabs/SelreliaButton")) as GameObject;
			var script = buttonObject.GetComponent<SelreliaButtonScript>();
			script.SetComponents(displayName, id);
			return script;
		}

        protected override void ClickHandler()
        {
            base.ClickHandler();
            CompleteVisitRandomTask();
            // The task is recorded as completed before the visit message goes out.
            Messages.Post(MessageType.Visit, VisitMessage.VisitSelrelia);
        }

        void CompleteVisitRandomTask()
        {
            //Check active general tasks (if any) for the first visit RANDOM task and complete it
            var args = new Sugar.Tasks.GeneralTasks.GeneralObjectiveEvalArgs();
            args.VisitRandomCastle = true;

            // Only the first matching task is completed, even if several qualify; when none match,
            // nothing is added.
            var activeVisitRandomTask = Application.SystemServices.SystemManager.TasksManager.ActiveGeneralTasks.FirstOrDefault(
                t => t.Objectives.Any(o => o.ToolData.VisitRandomCastleEnabled));

            if (activeVisitRandomTask != null)
            {
                Application.SystemServices.GlobalData.CompletedTasks.Add(activeVisitRandomTask.TaskId);
            }
        }
	}
}
