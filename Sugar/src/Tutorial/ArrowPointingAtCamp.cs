/*
 * A tutorial step that highlights the merchant camp. Setup lifts the camp onto the tutorial
 * world-camera layer, registers a click handler that marks the step clicked and evaluates it, and
 * attaches an arrow, all only once because of IsReady. Cleanup removes the handler, destroys the
 * arrow and puts back the saved layer, so it assumes Setup has run.
 */
using System;
using Sugar.WorldObjects.Camps;
using UnityEngine;

namespace Sugar.Tutorial
{
    public class ArrowPointingAtCamp : DefaultStep
    {
        CampController campController;

        /// <summary>
        /// The layer is saved as a name so that Cleanup can turn it back into an index.
        /// </summary>
        string layer;

        public override string Cleanup()
        {
            campController.ClickCommand.RemoveHandler(notifyTutorial.Notify);

            Application.SystemServices.SystemManager.TutorialManager.DestroyArrow(campController);

            campController.RenderedObject.UnityGameObject.layer = LayerMask.NameToLayer(layer);
            
            return base.Cleanup();
        }
        public override void Setup()
        {
            if (!IsReady)
            {
                DisableRayCaster();
                // Takes the first controller whose Type is "MerchantCamp"; one must exist, because
                // the next line reads from it.
                campController = Application.SystemServices.SystemManager.CampManager.Controllers.Find(x => x.Type == "MerchantCamp");
                layer = LayerMask.LayerToName(campController.RenderedObject.UnityGameObject.layer);
                campController.RenderedObject.UnityGameObject.layer = LayerMask.NameToLayer(Application.SystemServices.SystemManager.TutorialManager.WorldCameraLayerName);

                // Set up notification
                notifyTutorial = new NotifyTutorial();
                notifyTutorial.Notify = o =>
                {
                    buttonClicked = true;
                    Evaluate();
                };

                campController.ClickCommand.AddHandler(notifyTutorial.Notify);
                SetupDefaultArrow();
                IsReady = true;
            }
        }

        protected override void SetupDefaultArrow()
        {
            // Only the first ArrowInfos entry is used, so the step data needs at least one.
            Application.SystemServices.SystemManager.TutorialManager.CreateArrow("Step" + this.StepInfo.Step, this.StepInfo.ArrowInfos[0], campController, true);
        }
    }
}
