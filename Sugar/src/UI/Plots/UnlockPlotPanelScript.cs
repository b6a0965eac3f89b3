/*
 * Floating indicator panel over a plot that shows a sign button when the plot can be unlocked, and
 * a lock button when a locked or constrained plot is selected. It subscribes to the plot
 * controller's state and interactive-state commands when its rendered object is set, recomputes
 * the buttons on each change, and unsubscribes in Removed. The sign opens the unlock canvas with
 * the plot's price, and the lock opens a canvas that explains the level or location constraint.
 * The panel is hidden in the Build and Design states and while visiting.
 */
using Sugar.Balancing;
using Sugar.UI;
using Sugar.WorldObjects.Plots;
using UnityEngine;

namespace Sugar.UI.Plots
{
    public class UnlockPlotPanelScript : IndicatorCanvasControl
    {
        public GameObject SignButton;
        public GameObject LockButton;

        private PlotController plotController;

        public static UnlockPlotPanelScript Create()
        {
            var gameObject = (GameObject)Instantiate(Resources.Load("UI/Plots/Prefabs/UnlockPlotPanel"));
            var script = gameObject.GetComponent<UnlockPlotPanelScript>();
            // Centered on the plot and not a singleton, so each plot can have its own panel.
            script.AnchorPoint = Origin.Center;
            script.IsSingleton = false;
            script.Init();
            return script;
        }

        protected override void RenderedObjectSet()
        {
            base.RenderedObjectSet();
            // RenderedObject is set twice when the panel is made (IndicatorCanvasScript.CreateControl
            // and Add), so the handlers of the previous set are removed before they are added.
            if (plotController != null)
            {
                plotController.InteractiveStateChangeCommand.RemoveHandler(OnInteractiveStateChangedHandler);
                plotController.StateChangeCommand.RemoveHandler(OnStateChangedHandler);
            }
            // The controller comes from the rendered object, and the handler call afterwards sets
            // the buttons for the current state without waiting for a change.
            plotController = RenderedObject.Controller as PlotController;
            plotController.InteractiveStateChangeCommand.AddHandler(OnInteractiveStateChangedHandler);
            plotController.StateChangeCommand.AddHandler(OnStateChangedHandler);
            OnStateChangedHandler(this);
        }

        public override bool CanShow()
        {
            var result = true;
            switch (Application.SystemServices.GlobalData.GameState.Current)
            {
                case "Build":
                case "Design":
                    result = false;
                    break;
            }

            if (Application.SystemServices.VisitService.Visiting)
                result = false;
            return result;
        }

        public void OnStateChangedHandler(object sender)
        {
            // Both buttons are hidden first, so any state not listed leaves neither visible; e.g.
            // a Locked plot that is not selected shows nothing.
            if (!plotController.Destroyed)
            {
                SignButton.SetActive(false);
                LockButton.SetActive(false);
                switch (plotController.State.Current)
                {
                    case "Unlockable":
                        SignButton.SetActive(true);
                        break;
                    case "LevelConstrained":
                    case "LocationConstrained":
                    case "Locked":
                        if (plotController.InteractiveState.Current == "Selected")
                        {
                            LockButton.SetActive(true);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Selection changes feed the same logic, because the lock button depends on whether the
        /// plot is selected.
        /// </summary>
        public void OnInteractiveStateChangedHandler(object sender)
        {
            if (!plotController.Destroyed)
            {
                OnStateChangedHandler(sender);
            }
        }

        public void SignButtonClicked()
        { 
            // The plot becomes the selected item before the canvas opens; a plot that is already
            // selected is not selected again.
            if (plotController.InteractiveState.Current != "Selected")
            {
                Application.SystemServices.GlobalData.SetSelectedItem(plotController);
            }
            ShowUnlockCanvas();
        }

        private void ShowUnlockCanvas()
        {
            // Nothing opens while visiting; otherwise the shared unlock canvas is pointed at this
            // plot and priced before it is opened.
            if (!Application.SystemServices.VisitService.Visiting)
            {
                var canvas = Application.SystemServices.SceneResources.UIManager.PlotUnlockCanvas as PlotUnlockCanvasScript;
                canvas.PlotController = plotController;
                canvas.SetPrice();
                canvas.GetWindow().Open(true);
            }
        }

        public override void Removed()
        {
            // The game-state handler (base) and both handlers added in RenderedObjectSet are removed.
            base.Removed();
            plotController.InteractiveStateChangeCommand.RemoveHandler(OnInteractiveStateChangedHandler);
            plotController.StateChangeCommand.RemoveHandler(OnStateChangedHandler);
        }

        public void LockButtonClicked()
        {
            // Locked and LevelConstrained both show the level canvas with the level from the
            // static PlotController.GetNextLevel; LocationConstrained shows the location canvas,
            // and any other state opens nothing.
            switch (plotController.State.Current)
            {
                case "Locked":
                case "LevelConstrained":
                    var plotLevelConstrainedCanvas = Application.SystemServices.SceneResources.UIManager.PlotLevelConstrainedCanvas as PlotLevelConstrainedCanvasScript;
                    var nextLevel = PlotController.GetNextLevel();

                    plotLevelConstrainedCanvas.SetLevel(nextLevel.Level);
                    plotLevelConstrainedCanvas.GetWindow().Open(true);
                    break;
                case "LocationConstrained":
                    var plotLocationConstrainedCanvas = Application.SystemServices.SceneResources.UIManager.PlotLocationConstrainedCanvas;
                    plotLocationConstrainedCanvas.GetWindow().Open(true);
                    break;
            }
        }

    }
}
