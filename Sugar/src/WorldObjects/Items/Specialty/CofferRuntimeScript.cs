/*
 * Holds a coffer's timer seconds and balance on top of Object2D. It also provides a click handler
 * that, for plot objects while the game state is "Normal", asks the plots manager to select the
 * clicked object's controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Items.Specialty {
	public class CofferRuntime : Object2D {

		public CofferRuntime() { }

		public CofferRuntime(string name) : base(name) { }

		public override void Initialize(ArtAssetObject toolData) {
			base.Initialize(toolData);
		}

		public long TimeSeconds { get; set; }

		public int Balance { get; set; }
	}

	public class NatureItemScript : MonoBehaviour, IPointerClickHandler {

		public IRenderedObject2D RenderedItem { get; set; }

		public void OnPointerClick(PointerEventData data) {
			// RenderedItem must be assigned before any click arrives.
			if (RenderedItem.Object2DController.PlotObject) {
				switch (Application.SystemServices.GlobalData.GameState.Current) {
				case "Normal":
					SelectPlot();
					break;
				}
			}
		}

		private void SelectPlot() {
			// Only controllers that are Object2DController are passed on; any other controller is
			// ignored.
			if (RenderedItem.Controller as Object2DController != null) {
				Application.SystemServices.SystemManager.PlotsManager.SelectPlot(RenderedItem.Controller as Object2DController);
			}
		}
	}
}
