/*
 * Tutorial step for the window at the head of the UI queue, which completes when a named button is
 * clicked. SetupButton lets that window's canvas take raycasts, finds the button and moves it to
 * the tutorial UI camera layer; its Notify marks the step clicked. Once setup has made the step
 * ready, game state becomes "Normal". Cleanup looks up the queued window again to remove its
 * raycaster and closes it after the base cleanup has chosen the next step.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Sugar.Common;
using Sugar.UI;

namespace Sugar.Tutorial
{
	public class CloseTaskCompleteCanvas : DefaultStep
	{
		public override void Setup ()
		{
            if (!IsReady)
            {
                base.Setup();

                // Set once, when the button is found: the step is then ready and Setup is not
                // called again.
                if (IsReady)
                {
                    Application.SystemServices.GlobalData.GameState.Set("Normal");
                }
            }
		}

        protected override void SetupButton(string panelName, string buttonName)
        {
            IWindow window = Application.SystemServices.SceneResources.UIManager.GetCurrentQueuedWindow();
            TutorialManager tutorialManager = Application.SystemServices.SystemManager.TutorialManager;

            tutorialManager.AddRaycaster(window.UnityGameObject.GetComponent<BaseCanvas>());

            // Passing true includes inactive children, so a button that is hidden at setup time is
            // still found.
            Component[] components = window.UnityGameObject.GetComponentsInChildren(typeof(ButtonNotifyTutorialScript), true);
            Component component = components.FirstOrDefault(x => x.name == buttonName);
            // Reset here so that a failed lookup leaves no handler from an earlier call.
            notifyTutorial = null;
            if (component != null)
            {
                notifyTutorial = component.GetComponent<ButtonNotifyTutorialScript>();
            }

            if (notifyTutorial != null)
            {
                tutorialManager.MoveToLayer(((ButtonNotifyTutorialScript)notifyTutorial).gameObject, tutorialManager.UICameraLayerName);

                notifyTutorial.Notify = param =>
                    {
                        buttonClicked = true;
                        Evaluate ();
                    };
            }
        }
		
		public override string Cleanup ()
		{
            IWindow window = Application.SystemServices.SceneResources.UIManager.GetCurrentQueuedWindow();
            TutorialManager tutorialManager = Application.SystemServices.SystemManager.TutorialManager;
			
		    tutorialManager.RemoveRaycaster(window.UnityGameObject.GetComponent<BaseCanvas>());
			
			string nextStep = base.Cleanup();
			
			// The window is closed only after base.Cleanup has produced the next step name.
			window.Close (true);

			return nextStep;
		}
	}
}
