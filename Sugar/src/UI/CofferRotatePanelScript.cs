/*
 * A right-anchored rotate button that CanShow allows only while the game state is Design. A click
 * plays the rotate sound and turns the selected item clockwise, but only when the selection is a
 * coffer controller; otherwise nothing happens.
 */
using UnityEngine.UI;

namespace Sugar.UI
{
	using UnityEngine;
	using Application = Sugar.Application;
	using Sugar.UI.Coffer;
	using Sugar.WorldObjects.Items.Specialty;

	public class CofferRotatePanelScript : IndicatorCanvasControl 
	{
		public static CofferRotatePanelScript Create()
		{
			var prefab = Object.Instantiate (Resources.Load ("UI/Coffer/Prefabs/CofferRotatePanel"));
			var script = (prefab as GameObject).GetComponent<CofferRotatePanelScript>();
			script.AnchorPoint = Sugar.UI.Origin.Right;
			script.IsSingleton = true;
			
			return script;
		}

		public void OnRotateClicked()
		{
			var coffer = Application.SystemServices.GlobalData.SelectedItem as CofferController;
			if (coffer != null)
			{
				Application.SystemServices.AudioManager.PlaySound("rotateitem");
				coffer.RenderedItem.RotateClockwise ();
			}
		}
		
		public override bool CanShow()
		{
			if (Application.SystemServices.GlobalData.GameState.Current == "Design")
				return true;
			return false;
		}
	}
}
