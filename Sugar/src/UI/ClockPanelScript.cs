using DG.Tweening;
using Sugar.Services.Engine;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using Sugar.UI.ContextualItemPanel;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.UI
{
    /// <seealso cref="Sugar.UI.IndicatorCanvasControl" />
    /// <seealso cref="UnityEngine.EventSystems.IDragHandler" />
    /// <seealso cref="UnityEngine.EventSystems.IPointerDownHandler" />
    public class ClockPanelScript : IndicatorCanvasControl, IDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        public RectTransform SliderRectTransform;

        #region Private Members

        private DraggableObjectScript draggableObject;
        private Tween progressBarTween;

        #endregion

        #region Static Methods

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>ClockPanelScript.</returns>
        public static ClockPanelScript Create()
        {
            GameObject uiCanvasGO = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/ClockPanel"));

            ClockPanelScript ret = uiCanvasGO.GetComponent<ClockPanelScript>();
            ret.AnchorPoint = Origin.Center;
            ret.IsSingleton = false;

            ret.Init();
            // Subscribes to sub-state changes. Removed unsubscribes, so the handler does not
            // outlive the panel.
            Application.SystemServices.GlobalData.GameSubStateChangeCommand.AddHandler(ret.OnGameStateChangedHandler);

            return ret;
        }

        #endregion

        #region Canvas

        protected override void LateUpdate()
        {
            base.LateUpdate();

            if (!this.removed)
            {
                // Skipped once removed. Runs when the engine is Normal or no visit is in progress.
                if (Application.SystemServices.EngineService.State == EngineState.Normal || !Application.SystemServices.VisitService.Visiting)
                {
                    this.UpdateProgressSlider();
                }
            }
        }

        /// <summary>
        /// Updates the progress slider.
        /// </summary>
        protected void UpdateProgressSlider()
        {
            var itemController = this.RenderedObject.Controller as ItemController;
            var progress = 1f;
            var timeRemaining = 0f;
            // Progress defaults to full when there is no timer or DeliveryTime is 0, which also
            // avoids dividing by zero.
            if (itemController != null && itemController.DeliveryTimer != null && itemController.ToolData.DeliveryTime > 0)
            {
                // For example, DeliveryTime 300 and 120 seconds left give a progress of 1 - 0.4 =
                // 0.6.
                timeRemaining = itemController.DeliveryTimer.TimeRemaining;
                // The Delivery timer TimeRemaining should be accurate and the source of Truth.
                progress = 1 - (timeRemaining / itemController.ToolData.DeliveryTime); // (0-1).  It's in seconds so the Time remaining is most acurrate.
            }

            // A time remaining above DeliveryTime would give a negative value; clamping keeps it
            // at 0.
            progress = Mathf.Clamp01(progress); // Values Must be between 0-1

            if (this.progressBarTween == null)
            {
                this.StartTween(progress, timeRemaining);
            }
            else
            {
                // Compare the time remainings; if they are very different then the item has likely been updated on another device
                // Kill the old tween, and set up new values with a new tween
                float tweenTimeRemaining = this.progressBarTween.Duration(true) - this.progressBarTween.Elapsed(true);
                // The tween restarts only when it drifts more than one second from the timer. For
                // example, 50 seconds on the timer against 52 on the tween triggers a restart.
                if (Mathf.Abs(timeRemaining - tweenTimeRemaining) > 1)
                {
                    this.progressBarTween.Kill();
                    this.StartTween(progress, timeRemaining);
                }
            }
        }

        /// <summary>
        /// Starts the tween.
        /// </summary>
        /// <param name="currentProgress">The current progress.</param>
        /// <param name="timeRemaining">The time remaining.</param>
        private void StartTween(float currentProgress, float timeRemaining)
        {
            // Snaps to the current progress, then fills linearly to 1 over the seconds left, so
            // the bar is full when the timer reaches zero.
            this.SetProgressSlider(currentProgress);

            this.progressBarTween = DOTween.To(this.GetProgressSlider, this.SetProgressSlider, 1, timeRemaining)
                .SetEase(Ease.Linear)
                .SetUpdate(UpdateType.Normal)
                .OnComplete(this.TweenCompleteHandler);
        }

        /// <summary>
        /// Tweens the complete handler.
        /// </summary>
        private void TweenCompleteHandler()
        {
            // Clearing the reference lets the next LateUpdate start a fresh tween.
            this.progressBarTween = null;
        }

        /// <summary>
        /// Sets the progress slider.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetProgressSlider(float value)
        {
            // anchorMax.x is the fill fraction from 0 to 1. Vector2 is a struct, so it is copied,
            // changed and assigned back.
            var temp = this.SliderRectTransform.anchorMax;
            temp.x = value;
            this.SliderRectTransform.anchorMax = temp;
        }

        /// <summary>
        /// Gets the progress slider.
        /// </summary>
        /// <returns>Value of the anchormax.x</returns>
        private float GetProgressSlider()
        {
            return this.SliderRectTransform.anchorMax.x;
        }

        /// <summary>
        /// Called when [clik].
        /// </summary>
        public void OnClik()
        {
            var scriptRef = Application.SystemServices.SceneResources.UIManager.ContextualCraftingCanvas as ContextualCraftingCanvasScript;
            // The object is assigned and the rush cost refreshed before opening, so the window
            // shows this item's cost straight away.
            var window = Application.SystemServices.SceneResources.UIManager.ContextualCraftingCanvas.GetWindow() as IndicatorCanvasControl;
            window.RenderedObject = this.RenderedObject;
            scriptRef.SetRushCost();
            window.Open(true);
        }

        /// <summary>
        /// Updates the state.
        /// </summary>
        private void UpdateState()
        {
            if (this.CanShow())
            {
                this.Open(true);
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Called when [game state changed handler].
        /// </summary>
        /// <param name="obj">The object.</param>
        public override void OnGameStateChangedHandler(object sender)
        {
            this.UpdateState();
        }

        /// <summary>
        /// Determines if this can be shown
        /// </summary>
        /// <returns>True if it can, false if it can't</returns>
        public override bool CanShow()
        {
            bool canShow = false;

            string gameState = Application.SystemServices.GlobalData.GameState.Current;
            string gameSubState = Application.SystemServices.GlobalData.GameSubState.Current;
            // Visible in Normal, or in Design only when the sub-state is NotSet or D_Place.
            if (gameState == "Normal"
                || (gameState == "Design" && (gameSubState == "NotSet" || gameSubState == "D_Place")))
            {
                canShow = true;
            }

            return canShow;
        }
        #endregion

        #region Monobehaviors
        private void Start()
        {
            this.UpdateState();
        }

        public override void Removed()
        {
            base.Removed();

            // Killed so the tween stops writing to the slider after removal.
            if (this.progressBarTween != null)
            {
                this.progressBarTween.Kill();
                this.progressBarTween = null;
            }

            Application.SystemServices.GlobalData.GameSubStateChangeCommand.RemoveHandler(this.OnGameStateChangedHandler);
        }

        /// <summary>
        /// Called when [pointer down].
        /// </summary>
        /// <param name="eventData">The <see cref="PointerEventData" /> instance containing the event data.</param>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (Application.SystemServices.GlobalData.GameState.Current == "Design")
            {
                if (this.RenderedObject != null)
                {
                    // In Design, a press on the clock selects the item and forwards the press to
                    // its draggable script.
                    this.draggableObject = this.RenderedObject.UnityGameObject.GetComponent<DraggableObjectScript>();
                    if (this.draggableObject != null)
                    {
                        Application.SystemServices.GlobalData.SetSelectedItem(this.RenderedObject.Controller);
                        this.draggableObject.OnPointerDown(eventData);
                    }
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {

            if (Application.SystemServices.GlobalData.GameState.Current == "Design")
            {
                if (this.draggableObject != null)
                {
                    this.draggableObject.OnPointerUp(eventData);
                    // The selection is cleared only if a draggable was found on pointer down.
                    Application.SystemServices.GlobalData.SetSelectedItem(null);
                }
            }

        }

        /// <summary>
        /// Called when [drag].
        /// </summary>
        /// <param name="data">The data.</param>
        public void OnDrag(PointerEventData data)
        {
            bool candrag = this.CanDrag();
            if (candrag == true)
            {
                if (this.draggableObject != null)
                {
                    this.draggableObject.OnDrag(data);
                }
            }
        }

        private bool CanDrag()
        {
            bool ret = Application.SystemServices.GlobalData.GameState.Current == "Design";
            // Dragging is blocked while any tutorial is running, meaning RunningTutorial is
            // non-empty.
            bool tutorial = !string.IsNullOrEmpty(Application.SystemServices.GlobalData.RunningTutorial);
            return ret && tutorial == false;
        }
        #endregion
    }
}
