/*
 * Tutorial step whose cleanup clicks the first TaskScreenScript found under the task canvas, then
 * runs the base cleanup.
 */
using Sugar.Services.Engine;
using Sugar.WorldObjects;
using Sugar.Common;
using UnityEngine;
using Sugar.UI;
using Sugar.UI.Tasks;

namespace Sugar.Tutorial
{
    public class TutorialAStep10 : DialogOnlyStep
    {
        public override string Cleanup()
        {
			var taskScreens = Application.SystemServices.SceneResources.UIManager.TaskCanvas.GetGameObject().GetComponentsInChildren<TaskScreenScript>();
			// Indexing throws if no TaskScreenScript is found under the task canvas.
			taskScreens[0].Clicked();

            return base.Cleanup();
        }
    }
}
