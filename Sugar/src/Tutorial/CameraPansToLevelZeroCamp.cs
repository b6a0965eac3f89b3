/*
 * A tutorial step that pans the world camera to the merchant camp and waits for the player to
 * click it. Setup saves the camp's layer, moves the camp to the tutorial layer, registers a
 * self-removing click handler and starts the pan and the arrow. The handler unregisters itself and
 * sets notifyTutorial to null before Evaluate, and Cleanup uses that null to skip removing the
 * handler again. Cleanup restores the layer and the raycaster and destroys the arrow.
 */
using System;
using DG.Tweening;
using Sugar.UI;
using Sugar.WorldObjects.Camps;
using UnityEngine;

namespace Sugar.Tutorial
{
    public class CameraPansToLevelZeroCamp : DefaultStep
    {
        CampController campController;
        /// <summary>
        /// Holds the layer index through LayerMask's implicit conversions from and back to int.
        /// </summary>
        LayerMask layerMask;

        public override string Cleanup()
        {
            campController.RenderedObject.UnityGameObject.layer = layerMask;

            // The click handler removes itself and clears notifyTutorial, so after a click there is
            // nothing left to remove.
            if(this.notifyTutorial != null)
            {
                campController.ClickCommand.RemoveHandler(this.notifyTutorial.Notify);
            }
            // Undoes the DisableRayCaster call made in Setup.
            EnableRayCaster();
            Application.SystemServices.SystemManager.TutorialManager.DestroyArrow(this.StepInfo.DialogName);
            return base.Cleanup();
        }

        public override void Setup()
        {
            if (!IsReady)
            {
                DisableRayCaster();
                campController = Application.SystemServices.SystemManager.CampManager.Controllers.Find(x => x.Type == "MerchantCamp");

                // Get Layer
                layerMask = campController.RenderedObject.UnityGameObject.layer;

                campController.RenderedObject.UnityGameObject.layer = LayerMask.NameToLayer(Application.SystemServices.SystemManager.TutorialManager.WorldCameraLayerName);

                // Set up notification
                notifyTutorial = new NotifyTutorial();
                notifyTutorial.Notify = o =>
                {
                    // Guards against a second call after the handler has already removed itself.
                    if (notifyTutorial != null)
                    {
                        campController.ClickCommand.RemoveHandler(notifyTutorial.Notify);
                        notifyTutorial.Notify = null;
                    }
                    // A null here tells Cleanup that the handler is already gone.
                    notifyTutorial = null;
                    buttonClicked = true;
                    Evaluate();
                };

                campController.ClickCommand.AddHandler(notifyTutorial.Notify);

                ICamera campCamera = Application.SystemServices.SceneResources.WorldCamera;
                Vector3 localPosition = campController.RenderedObject.WorldPosition;
                // TransformDirection rotates the collider center into world axes without scaling
                // it. For example, a camp at (10,0,20) with a rotated center of (0,0.5,0) plus the
                // fixed (-1.4,0,1.4) gives a target of (8.6,0.5,21.4).
                Vector3 baseOffset = campController.RenderedObject.UnityGameObject.transform.TransformDirection(campController.RenderedObject.BoxCollider.center);

                Vector3 tutorialOffset = new Vector3(-1.4f, 0, 1.4f);

                Vector3 position = localPosition + baseOffset + tutorialOffset;
                // The orientation is reset to 0 and passed to the system manager before panning,
                // because the fixed offset is given in world axes.
                campCamera.Orientation = 0;
                Application.SystemServices.SystemManager.SetCameraOrientation(campCamera.Orientation);
                campCamera.PanTo(position, 5.0f, Ease.InOutSine, this.StepInfo.CameraPanTo.Y, 1.1f, 0.5f);
                this.SetupDefaultArrow();
                IsReady = true;
            }
        }

        protected override void SetupDefaultArrow()
        {
            Application.SystemServices.SystemManager.TutorialManager.CreateArrow("Step" + this.StepInfo.Step, this.StepInfo.ArrowInfos[0], campController, true);
        }
    }
}
