/*
 * Shows one hint message at a time depending on the current game state and substate.
 * GameStateChanged drives everything: it picks a message key from the Build or Design substate, or
 * closes the hint for any other state, and ShowMessage fills the UI canvas from the shared static
 * Messages table. Each message carries a collapsed flag, and these flags can be saved as a
 * comma-separated key list and restored later. No hint is shown while a tutorial is running.
 */
using System.Collections.Generic;
using System.Text;
using Sugar.UI;
using Sugar.UI.ContextualMessage;
using Sugar.WorldObjects.Items;

namespace Sugar.ContextualMessages
{
	public class ContextualMessageManager : Sugar.Systems.Tutorial.IContextualMessageManager
	{
		/// <summary>
		/// Static and shared by every manager instance; keys are read with the indexer, so a key
		/// absent from this table throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<string, Message> Messages { get; set; }

		static ContextualMessageManager() 
		{
			Messages = new Dictionary<string, Message>();
			// Texts carry <color> rich-text tags; a final argument of false marks a message as not
			// collapsable.
			Messages.Add("BuildMain", new Message("BuildMain", "Tap an existing room to start modifying it. Or tap <color=#008aff>build new room</color> to start building a new room."));
			Messages.Add("BuildEditRoom", new Message("BuildEditRoom", "Tap and drag a wall to make a room larger or smaller. Tap and drag the center of the room to move the entire room."));
			Messages.Add("DesignMain", new Message("DesignMain", "<color=#fff000>DESIGN MODE:</color> Tap and drag any item to move it."));
			Messages.Add("DesignWallSelected", new Message("DesignWallSelected", "<color=#fff000>DESIGN MODE:</color> Wall selected: tap anywhere to deselect.", false));
			Messages.Add("DesignEditWallItem", new Message("DesignEditWallItem", "<color=#fff000>DESIGN MODE:</color> Drag the item to move it. To place the item on a different wall, tap X to cancel, choose the item from the shop again and tap a new wall."));
			Messages.Add("DesignPlaceWallItem", new Message("DesignPlaceWallItem", "<color=#fff000>DESIGN MODE:</color> Tap any wall to place the item. Tap the back arrow to cancel.", false));
			Messages.Add("DesignPlaceWallTexture", new Message("DesignPlaceWallTexture", "<color=#fff000>DESIGN MODE:</color> Tap any wall to install the new wall surface. Tap the back arrow to cancel.", false));
			Messages.Add("DesignPlaceFloor", new Message("DesignPlaceFloor", "<color=#fff000>DESIGN MODE:</color> Tap the floor of any room to install the new flooring. Tap the back arrow to cancel.", false));
		}

		public Message CurrentMessage { get; set; }

		public void ShowMessage(Message message)
		{
			// Closing first means a call made during a tutorial still hides any open hint without
			// showing the new one, and CurrentMessage then keeps its previous value.
			CloseMessage();
			if (!Application.SystemServices.SystemManager.TutorialManager.TutorialRunning)
			{
				CurrentMessage = message;

				var UIManager = Application.SystemServices.SceneResources.UIManager;
				var contextualMessageCanvas = UIManager.ContextualMessageCanvas as ContextualMessageCanvasScript;
				contextualMessageCanvas.Text.text = message.Text;
				// A collapsed message still opens the window but hides its text object.
				contextualMessageCanvas.Text.UnityGameObject.SetActive(!message.Collapsed);
				contextualMessageCanvas.UpdateButtons ();
				UIManager.ContextualMessageCanvas.GetWindow().Open(true);
			}
		}

		public void CloseMessage()
		{
			var UIManager = Application.SystemServices.SceneResources.UIManager;
			UIManager.ContextualMessageCanvas.GetWindow().Close(true);
		}

        /// <summary>
        /// Reads the current state itself, so it must be called after GlobalData already holds the
        /// new state.
        /// </summary>
        public void GameStateChanged()
        {
            HandleStateMessages();
        }

        private void HandleStateMessages()
        {
            // States are matched as exact, case-sensitive strings.
            switch (Application.SystemServices.GlobalData.GameState.Current)
            {
                case "Build":
                    BuildMessages();
                    break;

                case "Design":
                    DesignMessages();
                    break;

                default:
                    CloseMessage();
                    break;
            }
        }

        private void BuildMessages()
        {
            switch (Application.SystemServices.GlobalData.GameSubState.Current)
            {
                case "NotSet":
                    ShowMessage(Messages["BuildMain"]);
                    break;

                case "Build":
                    ShowMessage(Messages["BuildEditRoom"]);
                    break;

                default:
                    CloseMessage();
                    break;
            }
        }

        private void DesignMessages()
        {
            var globalData = Application.SystemServices.GlobalData;

            switch (globalData.GameSubState.Current)
            {
                case "NotSet":
                    ShowMessage(Messages["DesignMain"]);
                    break;

                case "D_Place":
                    // D_Place shows a hint only when the selected item is a 2D object whose asset
                    // type is wall, compared ignoring case.
                    if (WallSelected())
                        ShowMessage(Messages["DesignWallSelected"]);
                    else
                        CloseMessage();
                    break;

                case "Preview":
                    if (WallItemSelected())
                        ShowMessage(Messages["DesignEditWallItem"]);
                    else
                        CloseMessage();
                    break;

                case "PlacingTexturesOrWall":
                    // The first match wins: a pending wall texture is checked before floor and
                    // before door, wall or window items, so an object matching several checks gets
                    // the wall-texture hint.
                    if (PlacingWall())
                        ShowMessage(Messages["DesignPlaceWallTexture"]);
                    else if (PlacingFloor())
                        ShowMessage(Messages["DesignPlaceFloor"]);
                    else if (PlacingWallItem())
                        ShowMessage(Messages["DesignPlaceWallItem"]);
                    else
                        CloseMessage();
                    break;

                default:
                    CloseMessage();
                    break;
            }
        }

		private bool WallSelected()
		{
            var isWall = false;

            // Any selected item that is not an Object2DController counts as not a wall.
            var objectController = Application.SystemServices.GlobalData.SelectedItem as WorldObjects.Object2DController;
            if (objectController != null)
                isWall = string.Compare(objectController.ToolData.AssetType, "wall", System.StringComparison.OrdinalIgnoreCase) == 0;

		    return isWall;
		}

        private bool WallItemSelected()
        {
            var isWallItem = false;

            var objectController = Application.SystemServices.GlobalData.SelectedItem as WorldObjects.Object2DController;
            if (objectController != null)
                isWallItem = objectController.ToolData.Door || objectController.ToolData.Wall || objectController.ToolData.Window;

            return isWallItem;
        }

		private bool PlacingWall()
		{
            var isWall = false;

            // With no pending object all three placing checks return false, which ends in
            // CloseMessage.
            if(ItemPlacement.PendingObject != null)
				isWall = string.Compare(ItemPlacement.PendingObject.AssetType, "wall", System.StringComparison.OrdinalIgnoreCase) == 0;

			return isWall;
		}

		private bool PlacingFloor()
		{
            var isFloor = false;

			if(ItemPlacement.PendingObject != null)
				isFloor = string.Compare(ItemPlacement.PendingObject.AssetType, "floor", System.StringComparison.OrdinalIgnoreCase) == 0;

			return isFloor;
		}

		private bool PlacingWallItem()
		{
			var isWallItem = false;

			if (ItemPlacement.PendingObject != null )
				isWallItem = ItemPlacement.PendingObject.Door || ItemPlacement.PendingObject.Wall || ItemPlacement.PendingObject.Window;
				

			return isWallItem;
		}

		public string GetCollapsedContextualMessages()
		{
			// Builds the comma-separated list of collapsed keys, e.g. "BuildMain,DesignMain", in
			// dictionary enumeration order with no separator before the first key; returns an
			// empty string when none are collapsed.
			StringBuilder sb = new StringBuilder ();
			bool firstMessage = true;

			foreach (KeyValuePair<string, Message> message in Messages) 
			{
				Message contextualMessage = message.Value;
				if (contextualMessage.Collapsed) 
				{
					if (firstMessage)
						firstMessage = false;
					else
						sb.Append (",");

					sb.Append (message.Key);
				}
			}

			return sb.ToString ();
		}

		public void SetCollapsedContextualMessages(string messageString)
		{
			// Only sets flags to true, leaving messages absent from the string as they are. Null
			// or empty input changes nothing, and each name must be an existing key, since the
			// string is split on commas with no trimming.
			if (!string.IsNullOrEmpty (messageString)) 
			{
				var strMessages = messageString.Split (',');
				foreach (var strMessage in strMessages) 
				{
					Messages [strMessage].Collapsed = true;
				}
			}
		}
	}
}
