/*
 * Handles pointer input on one side of a wall, chosen by Exterior. While item placement is in
 * wall-texture or wall-item mode, a click is passed to ItemPlacement with the wall's controller
 * and the input manager's last raycast hit. Otherwise a click selects that side's texture when
 * nothing is selected, or clears the current selection. Scroll and drag events go to the shared
 * input manager, so camera controls keep working over walls.
 */
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Walls {

	public class FaceScript : MonoBehaviour, IDragHandler, IScrollHandler, IPointerClickHandler {
		public bool Exterior;
		public GameObject WallObject;
        
		public void OnPointerClick(PointerEventData data) {
			switch (ItemPlacement.Mode) {
				case (ItemPlacement.PlacementMode.WallTexture):
				case (ItemPlacement.PlacementMode.WallItem):
					// WallObject must be set and carry a RenderedWallScript, because the
					// controller is read from it on every click.
					WallController controller = WallObject.GetComponent<RenderedWallScript>().Controller as WallController;
					// The hit point comes from the input manager's most recent raycast, not from
					// the pointer event data.
					RaycastHit hit = Application.SystemServices.SceneResources.InputManagerScript.LastHit;
					ItemPlacement.WallClicked(controller, Exterior, hit);
					break;
				default:
					if (Application.SystemServices.GlobalData.SelectedItem == null) {
						controller = WallObject.GetComponent<RenderedWallScript>().Controller as WallController;
						if (Exterior) {
							if (controller.ExteriorTexture.ToolData.Name != "wall0010") //no wallpaper
								Application.SystemServices.GlobalData.SetSelectedItem(controller.ExteriorTexture);
						} else {
							if (controller.InteriorTexture.ToolData.Name != "wall0010") //no wallpaper
								Application.SystemServices.GlobalData.SetSelectedItem(controller.InteriorTexture);
						}
					} else {
						// The selection is kept only when the game is in the "Design" state and
						// the "Preview" substate at once; any other combination clears it.
						var designMode = Application.SystemServices.GlobalData.GameState.Current == "Design";
						var previewSubmode = Application.SystemServices.GlobalData.GameSubState.Current == "Preview";
						if (!designMode || !previewSubmode)
							Application.SystemServices.GlobalData.SetSelectedItem(null);
					}
					break;
			}
		}

		public void OnScroll(PointerEventData data) {
			Application.SystemServices.SceneResources.InputManagerScript.HandleScroll(data);
		}

		public void OnDrag(PointerEventData data) {
			Application.SystemServices.SceneResources.InputManagerScript.HandleDrag(data.delta);
		}

	}
}
