/*
 * Right-anchored, single-instance window for a newly placed item that has not yet been bought,
 * offering cancel, rotate, a door toggle and buy. Every LateUpdate re-reads the selected item from
 * global data, shows or hides the rotate and door buttons, and disables Buy while the item sits in
 * an invalid location. Cancel destroys the item and returns to the Store sub-state. Buy checks the
 * balances, takes the price in Standard or Premium plus the wood, sets the item to Delivery or
 * Normal, and floats one effect for each nonzero amount. Every handler works on
 * GlobalData.SelectedItem.
 */
using UnityEngine;
using Sugar.WorldObjects;
using UnityEngine.UI;
using Sugar.WorldObjects.Items;
using Sugar.Tasks.RoomTasks;
using Sugar.Effects;
using System;
using static Sugar.Enums;
using Sugar.Common;

namespace Sugar.UI
{
	public class ContextualCancelRotateBuyWindowScript : IndicatorCanvasControl
	{
		public GameObject RotateButton;
        public GameObject DoorOpenCloseButton;
		public GameObject BuyItemPanel;
		public Button BuyItemButton;
		
		/// <summary>
		/// Runs every frame, so the button layout follows the selection even if it changes while
		/// the window stays open; the base LateUpdate runs last.
		/// </summary>
		protected override void LateUpdate()
		{
			InitializeVisibleButtons();

			Object2DController obj2D = Application.SystemServices.GlobalData.SelectedItem as Object2DController;
			// Buy stays non-interactable for as long as the rendered item reports an invalid
			// location.
			BuyItemButton.interactable = !obj2D.RenderedItem.InvalidLocation;
			base.LateUpdate ();
		}

		public static ContextualCancelRotateBuyWindowScript Create()
		{
			GameObject uiCanvasGO = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/ContextualCancelRotateBuyWindow"));

			ContextualCancelRotateBuyWindowScript ret = uiCanvasGO.GetComponent<ContextualCancelRotateBuyWindowScript>();
			ret.AnchorPoint = Origin.Right;
			ret.IsSingleton = true;

			ret.Init();
			return ret;
		}

		public void OnCancelButtonClicked()
		{
            // The item is captured before Close and DeselectItem, because DeselectItem clears
            // SelectedItem and the later steps still need it.
            var item = Application.SystemServices.GlobalData.SelectedItem;
			Close();

			DeselectItem();
            // Destroy the item because this item is new
            if (item != null)
            {
                Application.SystemServices.SystemManager.Destroy(item as BaseController);
            }
			Application.SystemServices.GlobalData.RestoreWallState();

		    var item2DController = item as Object2DController;
		    // The null check covers a GameObject that is already gone after the destroy; when it
		    // still exists, navigation is queued for rebuild around it.
		    if (item2DController != null && item2DController.RenderedObject.UnityGameObject != null)
		    {
		        Application.SystemServices.NavManager.QueueUpdate(item2DController.RenderedObject.UnityGameObject);
		    }

            // Cancel leads back to the Store sub-state, whereas Buy leads to NotSet.
            NextState(typeof(GameSubStates), "Store");
		}

		public void OnRotateItemButtonClicked()
		{
			Application.SystemServices.AudioManager.PlaySound("rotateitem");
			Object2DController selected = Application.SystemServices.GlobalData.SelectedItem as Object2DController;
			if(selected != null)
			{
				// Doors and windows can only flip by 180 degrees; every other item rotates
				// clockwise and has navigation refreshed around it.
				if(selected.ToolData.Door || selected.ToolData.Window)
				{
					selected.RenderedItem.Rotate180();
				}
				else
				{
					// The old collider bounds are queued before the turn and the GameObject after
					// it, so both the area the item left and the area it now covers get rebuilt.
					Application.SystemServices.NavManager.QueueUpdate(selected.RenderedObject.UnityGameObject.GetComponent<BoxCollider>().bounds);
					selected.RenderedItem.RotateClockwise();
					Application.SystemServices.NavManager.QueueUpdate(selected.RenderedObject.UnityGameObject);
				}
			}
		}

        public void OnOpenCloseButtonClicked()
        {
            // toggle
            var selected = Application.SystemServices.GlobalData.SelectedItem as Object2DController;
            if (selected != null && selected.ToolData.Door)
            {
                Application.SystemServices.AudioManager.PlaySound("door");
                var item = selected as ItemController;
                // Toggles the render state between full and frame; any other current value becomes
                // full.
                item.RenderState.Set(item.RenderState.Current == "full" ? "frame" : "full");
            }

        }

		public void OnBuyItemButtonClicked()
		{
			
            var selectedItem = Application.SystemServices.GlobalData.SelectedItem as ItemController;

			if(selectedItem != null)
			{
                // Check balances
			    var suffStandard = Utility.SufficientStandard(selectedItem.ToolData);
			    var suffPremium = Utility.SufficientPremium(selectedItem.ToolData);
			    var suffWood = Utility.SufficientWood(selectedItem.ToolData);

                // Buy item if balances are sufficient
			    if (suffStandard && suffPremium && suffWood)
                {
                    // Deduct from respective currency
                    int standardDelta = 0;
                    int premiumDelta = 0;
                    int woodDelta;
                    // The price goes to Bank2 only when Currency is exactly Premium; any other
                    // value charges Bank1. Example: Price 50, WoodNeeded 10 and Currency Standard
                    // give standardDelta 50, premiumDelta 0 and woodDelta 10.
                    var currency = selectedItem.ToolData.Currency;
                    if (currency == "Premium")
                    {
                        premiumDelta = DeductPremium(selectedItem);
                    }
                    else
                    {
                        standardDelta = DeductStandard(selectedItem);
                    }

                    // Tasks
                    var consumeStoreData = new StoreUIOpener(selectedItem);
                    woodDelta = DeductWood(selectedItem);
                    // Called before DeselectItem; it reads the item's delivery timer to choose
                    // between Delivery and Normal.
                    SetItemState(selectedItem);
                    DeselectItem();
						
					NextState(typeof(GameSubStates), "NotSet");
                    Application.SystemServices.GlobalData.RestoreWallState();
                    Close();

                    consumeStoreData.ConsumeAndDispose();

                    // Effects
                    int offsetInt = 0;
                    EffectsManager effectsManager = Application.SystemServices.SystemManager.EffectsManager;
					var prestige = Application.SystemServices.GlobalData.ConvertQualityToPrestige(selectedItem.ToolData.Quality);
					// Prestige floats at purchase only when DeliveryTime is 0 and the quality maps
					// to a positive prestige.
					if (selectedItem.ToolData.DeliveryTime == 0 && prestige > 0)
					{
						effectsManager.PrestigeAdded(prestige, selectedItem.RenderedItem, offsetInt++);
					}
                    if (woodDelta > 0)
                    {
                        effectsManager.Float(effectsManager.WoodFloater, woodDelta, selectedItem.RenderedItem, offsetInt++);
                    }
                    if (premiumDelta > 0)
                    {
                        effectsManager.Float(effectsManager.PremiumFloater, premiumDelta, selectedItem.RenderedItem, offsetInt++);
                    }
                    if (standardDelta > 0)
                    {
                        effectsManager.Float(effectsManager.StandardFloater, standardDelta, selectedItem.RenderedItem, offsetInt++);
                    }
                }
                else
                {
                    // Only the first failing resource is reported, checked in the order Standard,
                    // Premium, Wood.
                    if (!suffStandard)
                    {
                        Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Standard");
                    }
                    else if(!suffPremium)
                    {
                        Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Premium");
                    }
                    else
                    {
                        Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Wood");
                    }
                }
			}
		}

		/// <summary>
		/// Checks that the user has enough standard currency in their banks for the item.
		/// </summary>
		/// <param name="itemController">The item controller.</param>
		public static bool SufficientStandard(ItemController itemController)
		{
			// Returns true for items priced in any other currency, so only Standard-priced items
			// are limited; a balance equal to the price passes.
			bool ret = true;

			string currency = itemController.ToolData.Currency;
			if (currency == "Standard")
			{
				ret = Application.SystemServices.GlobalData.Bank1.Balance >= itemController.ToolData.Price;
			}

			return ret;
		}

		/// <summary>
		/// Checks that the user has enough premium currency in their banks for the item.
		/// </summary>
		/// <param name="itemController">The item controller.</param>
		public static bool SufficientPremium(ItemController itemController)
		{
			bool ret = true;

			string currency = itemController.ToolData.Currency;
			// Mirrors SufficientStandard for Bank2: it is true unless the item is Premium-priced
			// and the balance is below the price.
			if (currency == "Premium")
			{
				ret = Application.SystemServices.GlobalData.Bank2.Balance >= itemController.ToolData.Price;
			}

			return ret;
		}

		public static bool SufficientWood(ItemController itemController)
		{
			// Applies whatever the currency; an item needing 0 wood passes whenever the balance is
			// at least zero.
			var ret = Application.SystemServices.GlobalData.Bank3.Balance >= itemController.ToolData.WoodNeeded;

			return ret;
		}

		/// <summary>
		/// Overridden with an empty body, so game-state changes neither open nor close this window
		/// through this handler.
		/// </summary>
		public override void OnGameStateChangedHandler(object sender)
		{
		}

		/// <summary>
		/// Deducts standard currency for a given item.
		/// </summary>
		/// <param name="itemController">The item controller.</param>
		/// <returns>Amount deducted.</returns>
		private int DeductStandard(ItemController itemController)
		{
			// Subtracts without checking the balance, since OnBuyItemButtonClicked checks first;
			// it returns the amount so the caller can float it.
			int delta = itemController.ToolData.Price;
			Application.SystemServices.GlobalData.Bank1.Balance -= (delta);

			return delta;
		}

		/// <summary>
		/// Deducts premium currency for a given item.
		/// </summary>
		/// <param name="itemController">The item controller.</param>
		/// <returns>Amount deducted.</returns>
		private int DeductPremium(ItemController itemController)
		{
			int delta = itemController.ToolData.Price;
			Application.SystemServices.GlobalData.Bank2.Balance -= (delta);

			return delta;
		}

		private int DeductWood(ItemController itemController)
		{
			int delta = itemController.ToolData.WoodNeeded;
            Application.SystemServices.GlobalData.Bank3.Balance -= (delta);

			return delta;
		}

		/// <summary>
		/// Sets the current state of the Item.
		/// </summary>
		/// <param name="itemController">The item controller.</param>
		private void SetItemState(ItemController itemController)
		{
			// A positive TimeRemaining means the item waits for delivery; zero or less puts it
			// straight into Normal.
			if (itemController.DeliveryTimer.TimeRemaining > 0)
			{
				itemController.State.Set("Delivery");
			}
			else
			{
                itemController.State.Set("Normal");
			}
		}

		private void DeselectItem()
		{
			Application.SystemServices.GlobalData.SetSelectedItem(null);
		}

        /// <summary>
        /// Initializes the visible buttons.
        /// </summary>
        private void InitializeVisibleButtons()
        {
            Object2DController obj2D = Application.SystemServices.GlobalData.SelectedItem as Object2DController;
            // With no Object2DController selected, both buttons keep their last visibility.
            if (obj2D != null)
            {
                // Rotate is hidden for walls, for windows with at most one image and for doors
                // with at most two. Example: a door with 2 images hides it, and one with 4 shows
                // it.
                if (obj2D.ToolData.Wall || (obj2D.ToolData.Window && obj2D.ToolData.Images.Count <=1) || (obj2D.ToolData.Door && obj2D.ToolData.Images.Count <= 2))
                {
                    RotateButton.gameObject.SetActive(false);
                }
                else
                {
                    RotateButton.gameObject.SetActive(true);
                }

                if (obj2D.ToolData.Door)
                {
                    DoorOpenCloseButton.gameObject.SetActive(true);
                }
                else
                {
                    DoorOpenCloseButton.gameObject.SetActive(false);
                }
            }
        }

        public override bool CanShow()
        {
            // Showable in every game state.
            return true;
        }
	}
}
