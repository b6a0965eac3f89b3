/*
 * Canvas for the room construction step. It shows the Standard balance, the selected room's name
 * and its cost, with buttons to rotate, delete, collapse walls, turn the camera, cancel or accept.
 * While the engine is in its Normal state, Update refreshes those texts every frame from the
 * blueprint manager's controller and selected room. Accept checks Bank1 against the room cost and
 * then runs ApplyChanges as a coroutine, which waits for the blueprint to apply and resets its
 * state. It then moves the game to Normal for a new room, or back to sub-state NotSet for an
 * edited one.
 */
using static Sugar.Enums;
using Sugar.Services.Engine;
using Sugar.WorldObjects;
using Sugar.WorldObjects.BuildMode.Blueprints;
using Sugar.WorldObjects.BuildMode.Rooms;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sugar.Common;

namespace Sugar.UI
{
	/// <seealso cref="UnityEngine.MonoBehaviour" />
	public class RoomConstructionCanvasScript : BaseCanvas
	{
		public TextWrapper GoldBalanceText;
		public TextWrapper RoomText;
		public TextWrapper TotalCostText;
		public Button AcceptButton;

		public Material Grayscale;
		/// <summary>
		/// Refreshed by Update. If the blueprint controller is null the previous values stay, and
		/// whenever no room is selected the texts are left as they were.
		/// </summary>
		private BlueprintController currentBlueprintController;
		private RoomController currentRoomController;

		#region Canvas

		/// <summary>
		/// Updates this instance.
		/// </summary>
		private void Update()
		{
			if (Application.SystemServices.EngineService.State == EngineState.Normal)
			{
				GoldBalanceText.text = Application.SystemServices.GlobalData.Bank1.GetBalanceAsString();
			
				currentBlueprintController = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController;
				if (currentBlueprintController != null) {
					currentRoomController = currentBlueprintController.SelectedRoom;
					if (currentRoomController != null) {
						RoomText.text = currentRoomController.RoomName;
						TotalCostText.text = string.Format("Total Cost: {0}", currentRoomController.GetCostAsText());
					}
				}
			}
		}

		/// <summary>
		/// Creates the specified layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <param name="sortingOrder">The sorting order.</param>
		public static RoomConstructionCanvasScript Create(string layer, int sortingOrder)
		{
			GameObject uiCanvasGO = (GameObject)Instantiate(Resources.Load("UI/Room Construction/Prefabs/RoomConstructionCanvas"));

			RoomConstructionCanvasScript ret = uiCanvasGO.GetComponent<RoomConstructionCanvasScript>();
			Initialize(ret, layer, sortingOrder);

			return ret;
		}

		/// <summary>
		/// Called when [cancel clicked].
		/// </summary>
		public void OnCancelClicked()
		{
			// Cancel goes straight to Normal, with no affordability check and no ApplyChanges.
			Application.SystemServices.GlobalData.GameState.Set("Normal");
		}

		/// <summary>
		/// Called when [accept clicked].
		/// </summary>
		public void OnAcceptClicked()
		{
			// With no blueprint or no selected room, CanAfford returns true and ApplyChanges still
			// starts.
			if (this.CanAfford())
			{
				StartCoroutine(this.ApplyChanges());
			}
			else
			{
				Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Standard");
			}
		}

		/// <summary>
		/// Applies the changes.
		/// </summary>
		private IEnumerator ApplyChanges()
		{
			// isNew is captured before the changes are applied, and it decides the final state
			// once they finish.
			var isNew = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.IsSelectedRoomNew();
			var blueprintController = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController;
            // Waits for the blueprint's own coroutine to complete before the state is reset and
            // the window closed.
            yield return StartCoroutine(blueprintController.RenderedBlueprint.ApplyChanges());

            IState blueprintState = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController.State;
            blueprintState.Current = "NotSet";

            Window.Close();

			if (isNew)
			{
				Window.NextState(typeof(GameStates), "Normal");

				// The push-notification canvas is fetched only when the config prompt flag is 1
				// and neither tutorial A nor tutorial B is running.
				if (Application.SystemServices.Config.PushNotificationPrompt == 1 && !Application.SystemServices.SystemManager.TutorialManager.TutorialARunning && !Application.SystemServices.SystemManager.TutorialManager.TutorialBRunning)
				{
					Application.SystemServices.SceneResources.UIManager.PushNotificationCanvas.GetWindow();
				}
			}
			else
			{
				Window.NextState(typeof(GameSubStates), "NotSet");
			}
		}

		/// <summary>
		/// Called when [rotate room clicked].
		/// </summary>
		public void OnRotateRoomClicked()
		{
			// Each click turns the selected room by 90 degrees.
			Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController.SelectedRoom.Rotate(90, false);
		}

		/// <summary>
		/// Called when [delete room clicked].
		/// </summary>
		public void OnDeleteRoomClicked()
		{
			var roomController = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController.SelectedRoom;
			List<Sugar.WorldObjects.Spaces.SpaceController> spaces = Application.SystemServices.SystemManager.SpacesManager.FindAllByName(roomController.SpaceController.Name);
			// Deleting needs at least two spaces sharing the room's name. Example: with 2 matches
			// the delete confirmation opens, and with 1 the cannot-delete canvas opens instead.
			if (spaces.Count > 1)
			{
				Application.SystemServices.SceneResources.UIManager.DeleteRoomConfirmationCanvas.GetWindow().Open(true);
			}
			else
			{
                var canvasRef = Application.SystemServices.SceneResources.UIManager.CannotDeleteRoomInstanceCanvas as CannotDeleteRoomInstanceCanvasScript;
                canvasRef.Window.Open(true);
			}
		}

		/// <summary>
		/// Called when [rotate camera clicked].
		/// </summary>
		public void OnRotateCameraClicked()
		{
			ICamera camera = Application.SystemServices.SceneResources.WorldCamera;
			// Turns the camera root by 90 degrees per click and passes the new orientation to the
			// system manager.
			camera.RotateRoot(90);
			Application.SystemServices.SystemManager.SetCameraOrientation(camera.Orientation);
		}


        public void OnWallsClicked()
        {
            BlueprintController blueprintController = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController;
            // Flips the collapsed flag. For every preview object, children named collapsed
            // (case-insensitive) follow the flag, children named full get its opposite, and all
            // other children are untouched.
            bool collapsed = !blueprintController.WallsCollapsed;
            blueprintController.WallsCollapsed = collapsed;
            foreach (GameObject previewObject in blueprintController.PreviewObjects)
            {
                foreach (Transform childTransform in previewObject.transform)
                {
                    GameObject childObject = childTransform.gameObject;
                    if (childObject.name.ToLower() == "collapsed")
                    {
                        childObject.SetActive(collapsed);
                    }
                    else if (childObject.name.ToLower() == "full")
                    {
                        childObject.SetActive(!collapsed);
                    }
                }
            }
        }

		private bool CanAfford()
		{
			bool ret = true;
			if(Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController != null &&Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController.SelectedRoom != null)
			{
				int roomCost = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController.SelectedRoom.Cost;
				// Equal cost and balance counts as affordable; for example, a cost of 300 passes
				// with a balance of 300 and fails with 299.
				if (roomCost > Application.SystemServices.GlobalData.Bank1.Balance)
				{
					ret = false;
				}
			}

			return ret;
		}

		/// <summary>
		/// Enables the accept button.
		/// </summary>
		public void EnableAcceptButton()
		{
			// A null material returns the button to its default look, undoing the grayscale set by
			// DisableAcceptButton.
			this.AcceptButton.image.material = null;
			this.AcceptButton.interactable = true;
		}

		/// <summary>
		/// Disables the accept button.
		/// </summary>
		public void DisableAcceptButton()
		{
			this.AcceptButton.image.material = this.Grayscale;
			this.AcceptButton.interactable = false;
		}

		#endregion
	}
}
