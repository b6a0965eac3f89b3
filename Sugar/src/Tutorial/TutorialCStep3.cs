/*
 * Tutorial step on the merchant quest canvas. Setup opens the quest window without animation and
 * runs the base setup, unless a quest refresh is pending. SetupButton finds the named button's
 * notifier, moves it to the tutorial UI camera layer, hooks a one-shot click handler that
 * evaluates the step, and adds a tutorial raycaster to the canvas. Cleanup enables the canvas's
 * standard GraphicRaycaster again and destroys any TutorialGraphicRaycaster.
 */
using Sugar.Services.Engine;
using Sugar.WorldObjects;
using Sugar.Common;
using UnityEngine;
using Sugar.UI;
using Sugar.UI.Quests;
using System.Linq;
using Sugar.WorldObjects.Spaces;
using Sugar.UI.Tasks;

namespace Sugar.Tutorial
{
    public class TutorialCStep3 : DefaultStep
    {
        private QuestCanvasScript questCanvas = null;

        public override void Setup()
        {
            // Kept in a field because SetupButton searches this canvas later.
            this.questCanvas = Application.SystemServices.SceneResources.UIManager.MerchantCanvas as QuestCanvasScript;

            // While a refresh is pending, neither the window nor the base setup runs in this call.
            if ( this.questCanvas.QuestWindow.RefreshPending == false )
            {
                this.questCanvas.GetWindow().Open( false );

                base.Setup();
            }
        }

        protected override void SetupButton( string panelName, string buttonName )
        {
            var tutorialManager = Application.SystemServices.SystemManager.TutorialManager;

            // Passing false leaves out inactive children, so a hidden button is not matched.
            var components = this.questCanvas.GetGameObject().GetComponentsInChildren( typeof( ButtonNotifyTutorialScript ), false );

            var component = components.FirstOrDefault( x => x.name == buttonName );

            if ( component != null )
            {
                this.notifyTutorial = component.GetComponent<ButtonNotifyTutorialScript>( );
                tutorialManager.MoveToLayer(((ButtonNotifyTutorialScript)this.notifyTutorial).gameObject, tutorialManager.UICameraLayerName);

                if ( this.notifyTutorial != null )
                {
                    // The handler clears itself first, so later clicks do nothing; it then records
                    // the click and re-evaluates the step.
                    this.notifyTutorial.Notify = ( param ) =>
                    {
                        this.notifyTutorial.Notify = null;
                        this.buttonClicked = true;
                        this.Evaluate();
                        this.notifyTutorial = null;
                    };
                }

                // Added only when the named button was found.
                tutorialManager.AddRaycaster( this.questCanvas );
            }
        }

        public override string Cleanup()
        {
            ICanvas canvas = Application.SystemServices.SceneResources.UIManager.MerchantCanvas;

            // Enabled again even if the tutorial raycaster is absent, before that component is
            // removed.
            canvas.GetGameObject( ).GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;

            TutorialGraphicRaycaster tutorialRaycaster = canvas.GetGameObject().GetComponent<TutorialGraphicRaycaster>();

            if ( tutorialRaycaster != null )
            {
                GameObject.Destroy( tutorialRaycaster );
            }

            return base.Cleanup();
        }
    }
}
