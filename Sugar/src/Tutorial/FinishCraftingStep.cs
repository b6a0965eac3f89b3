/*
 * Tutorial step tied to the first item in the "Delivery" state. Setup subscribes to that item's
 * delivery timer. If the timer runs out while a notify target exists, the next step is switched to
 * "15b" and the notify is fired as though clicked. Cleanup unsubscribes and closes the crafting
 * window.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Sugar.Common;
using Sugar.WorldObjects.Items;

namespace Sugar.Tutorial
{
	public class FinishCraftingStep : DefaultStep
	{		
		ItemController itemController;
		
		public override string Cleanup ()
		{
            itemController.DeliveryTimerExpiredCommand.RemoveHandler(HandleDeliveryTimeExpired);
            Application.SystemServices.SceneResources.UIManager.ContextualCraftingCanvas.GetWindow().Close(true);
			return base.Cleanup ();
		}
		
		public override void Setup ()
		{
            if (!IsReady)
            {
                base.Setup();

                // First throws when no item is in Delivery, so an item in that state must exist
                // when this step starts.
                itemController = Application.SystemServices.SystemManager.ItemsManager.Controllers.First
                    (x => x.State.Current == "Delivery");
                itemController.DeliveryTimerExpiredCommand.AddHandler(HandleDeliveryTimeExpired);
            }
		}

	    void HandleDeliveryTimeExpired(object sender)
	    {
	        if (notifyTutorial != null)
	        {
	            StepInfo.NextStep = "15b";
                notifyTutorial.Notify(sender);
	        }
	    }
	}
}
