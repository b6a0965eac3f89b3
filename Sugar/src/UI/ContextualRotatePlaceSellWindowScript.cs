/*
 * Right-anchored, single-instance window for an item already placed in the world, shown only in
 * Design and offering rotate, place in storage, a door toggle and sell. Every LateUpdate re-reads
 * GlobalData.SelectedItem to decide whether the rotate and door buttons show, and Create runs the
 * same check once before Init so the layout is set before the first frame. Storage hands the item
 * to the items manager and refreshes navigation. Sell does not sell here; it passes the item to
 * the sell-confirmation canvas and opens that.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Sugar.UI.SellConfirmation;
using static Sugar.Enums;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using Sugar.Common;

namespace Sugar.UI
{
	public class ContextualRotatePlaceSellWindowScript : IndicatorCanvasControl
	{
		public GameObject RotateButton;
        public GameObject DoorOpenCloseButton;

		#region Canvas

		protected override void LateUpdate()
		{
			this.InitializeVisibleButtons();
			base.LateUpdate();
		}

		public static ContextualRotatePlaceSellWindowScript Create()
		{
			GameObject uiCanvasGO = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/ContextualRotatePlaceSellWindow"));

			ContextualRotatePlaceSellWindowScript ret = uiCanvasGO.GetComponent<ContextualRotatePlaceSellWindowScript>();
			ret.AnchorPoint = Origin.Right;
			ret.IsSingleton = true;


			ret.InitializeVisibleButtons();
			ret.Init();
			return ret;
		}

		public override bool CanShow()
		{
			// Any sub-state qualifies, as long as the game state is Design.
			bool ret = Application.SystemServices.GlobalData.GameState.Current == "Design";

			return ret;
		}

		/// <summary>
		/// Called when [place in storage button clicked].
		/// </summary>
		public void OnPlaceInStorageButtonClicked()
		{
			ItemController itemController = Application.SystemServices.GlobalData.SelectedItem as ItemController;
			if (itemController != null)
			{
				// The item is stored and navigation is queued for its GameObject; the sub-state
				// returns to NotSet even when no item was selected.
				Application.SystemServices.SystemManager.ItemsManager.PlaceInStorage(itemController);
                Application.SystemServices.NavManager.QueueUpdate(itemController.RenderedObject.UnityGameObject);
			}

            NextState(typeof(GameSubStates), "NotSet");
		}

		/// <summary>
		/// Called when [rotate item button clicked].
		/// </summary>
		public void OnRotateItemButtonClicked()
		{
            Application.SystemServices.AudioManager.PlaySound("rotateitem");

            Object2DController selected = Application.SystemServices.GlobalData.SelectedItem as Object2DController;
			if(selected != null)
			{
				// Doors and windows only flip by 180 degrees; other items turn clockwise.
				if(selected.ToolData.Door || selected.ToolData.Window)
				{
					selected.RenderedItem.Rotate180();
				}
				else
				{
					// The bounds are queued before the turn and the GameObject after it, so
					// navigation is rebuilt over both the old and the new footprint.
					Application.SystemServices.NavManager.QueueUpdate(selected.RenderedObject.UnityGameObject.GetComponent<BoxCollider>().bounds);
					selected.RenderedItem.RotateClockwise();
					Application.SystemServices.NavManager.QueueUpdate(selected.RenderedObject.UnityGameObject);
				}

			}
		}

        /// <summary>
        /// Called when [open close button clicked].
        /// </summary>
        public void OnOpenCloseButtonClicked()
        {
            // toggle
            var selected = Application.SystemServices.GlobalData.SelectedItem as Object2DController;
            if (selected != null && selected.ToolData.Door)
            {
                Application.SystemServices.AudioManager.PlaySound("door");
                var item = selected as ItemController;
                // Switches full to frame; frame, or any other value, becomes full.
                item.RenderState.Set(item.RenderState.Current == "full" ? "frame" : "full");
            }

        }


		public void OnSellItemButtonClicked()
		{
			ItemController itemController = Application.SystemServices.GlobalData.SelectedItem as ItemController;
            var scriptRef = Application.SystemServices.SceneResources.UIManager.SellConfirmationCanvas as SellConfirmationCanvasScript;
			// The sale happens in the confirmation canvas; this only hands it the selected item
			// and opens its window.
			scriptRef.SetItem(itemController);
            scriptRef.GetWindow().Open(true);
		}
		#endregion

        private void InitializeVisibleButtons()
        {

            Object2DController obj2D = Application.SystemServices.GlobalData.SelectedItem as Object2DController;
            if (obj2D != null)
            {
                // Rotate is hidden for walls, windows with at most one image and doors with at
                // most two. Example: a window with 2 images shows it, and a door with 2 hides it.
                if (obj2D.ToolData.Wall || (obj2D.ToolData.Window && obj2D.ToolData.Images.Count <= 1) || (obj2D.ToolData.Door && obj2D.ToolData.Images.Count <= 2))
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
	}
}
