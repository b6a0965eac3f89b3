/*
 * Canvas holding the rush window for an item that is waiting on its delivery timer. Callers set
 * ParentedWindow.RenderedObject and open the window. While the engine is in its Normal state,
 * Update rewrites the remaining-time text every frame and the gem cost whenever it changes. Finish
 * Now pays the rush cost from Bank2, zeroes the timer and marks it Expired; if the balance falls
 * short, it opens the insufficient-resources canvas for premium instead.
 */
using System;
using Sugar.Services.Engine;
using Sugar.WorldObjects;
using UnityEngine;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Spaces;
using UnityEngine.UI;
using Sugar.UI.InsufficientResources;

namespace Sugar.UI.ContextualItemPanel
{
    public class ContextualCraftingCanvasScript : BaseCanvas
    {
        public TextWrapper TimeText;
        public TextWrapper GemsText;

        public ContextualCraftingWindowScript ParentedWindow;

        #region Canvas

        public static ContextualCraftingCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject uiCanvasGO = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/ContextualCraftingCanvas"));

            ContextualCraftingCanvasScript ret = uiCanvasGO.GetComponent<ContextualCraftingCanvasScript>();
            // Window and ParentedWindow refer to the same window, so Window.Close and
            // ParentedWindow.Close act on one object.
            ret.Window = ret.ParentedWindow;
            ret.ParentedWindow.AnchorPoint = Origin.Center;
            Initialize(ret, layer, sortingOrder);
            return ret;
        }

        public void OnFinishNowClicked()
        {
            var itemController = this.ParentedWindow.RenderedObject.Controller as ItemController;

            var rushCost = itemController.GetRushCost();
            // An equal balance is enough; for example, a cost of 5 against a balance of 5 succeeds
            // and leaves 0.
            if (rushCost <= Application.SystemServices.GlobalData.Bank2.Balance)
            {
                Application.SystemServices.AudioManager.PlaySound("rushcraft");

                // Example: DeliveryTime 100 with 25.7 s left truncates to 25, so completion is
                // round((1 - 25/100) * 100) = 75.
                var timerTimeRemaining = (int)itemController.DeliveryTimer.TimeRemaining;
                var completion = Mathf.RoundToInt((1 - ((float)timerTimeRemaining / itemController.ToolData.DeliveryTime)) * 100);
                Application.SystemServices.AnalyticsService.RecordTimerRushed(
                    rushCost,
                    completion,
                    timerTimeRemaining,
                    "Item");

                Application.SystemServices.GlobalData.Bank2.Balance -= (rushCost);

                Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(itemController.RenderedObject);

                // The timer is zeroed before Expired is set, so the expiry step sees no time left.
                itemController.DeliveryTimer.TimeRemaining = 0;
                // Call the state expired to move the item along
                itemController.DeliveryTimer.Set("Expired");

                ParentedWindow.Close();
            }
            else
            {
                var ui = Application.SystemServices.SceneResources.UIManager.InsufficientResourcesCanvas as InsufficientResourcesCanvasScript;

                ui.SetPremium();
                ui.GetWindow().Open(true);
            }
        }

		/// <summary>
		/// Starts at -1 so the first SetRushCost call writes the text, unless the cost itself is
		/// -1.
		/// </summary>
		int rushCost = -1;
        private String GetRemainingTime()
        {
            long days = 0;
            long hours = 0;
            long mins = 0;
            if (ParentedWindow.RenderedObject == null)
            {
                // With no item, the text reads 00:00:00.
                return string.Format("{0:00}:{1:00}:{2:00}", days, hours, mins);
            }
            var itemController = ParentedWindow.RenderedObject.Controller as ItemController;
			// When the timer hits exactly zero, the window drops its item and closes, and the
			// check below then falls through to the zeroed text.
			if (itemController.DeliveryTimer.TimeRemaining == 0)
			{
				this.ParentedWindow.RenderedObject = null;
				this.Window.Close();
			}
            if (this.ParentedWindow.RenderedObject != null)
            {
                return itemController.DeliveryTimer.FormattedTimeRemaining;
            }

		    return string.Format("{0:00}:{1:00}:{2:00}", days, hours, mins);
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        private void Update()
        {
            if (Application.SystemServices.EngineService.State == EngineState.Normal)
            {
                this.TimeText.text = GetRemainingTime();

                SetRushCost();
            }
        }

        public void SetRushCost()
        {
            if (this.ParentedWindow.RenderedObject == null)
            {
                return;
            }

            var itemController = this.ParentedWindow.RenderedObject.Controller as ItemController;

            var rushCost = itemController.GetRushCost();
            // The label is rewritten only when the cost changes, not on every frame.
            if (rushCost != this.rushCost)
            {
                this.rushCost = rushCost;
                this.GemsText.text = rushCost.ToString();
            }
        }

    
        #endregion
    }

}
