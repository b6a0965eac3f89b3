/*
 * Shows a coffer's balance and capacity as text on a right-anchored singleton indicator panel.
 * Update refreshes the text every frame while the engine state is Normal, and Show refreshes it
 * once before the base class shows the panel. GetCofferCapacity rebuilds the string only when the
 * balance or capacity differs from the cached pair, so unchanged frames reuse the last text.
 */
using DG.Tweening;

namespace Sugar.UI.Coffer
{
	using UnityEngine;
	using Application = Sugar.Application;
	using Services;
	using Sugar.Services.Engine;
	using Sugar.WorldObjects.Items.Specialty;
	using UI.ContextualItemPanel;

	public class CofferCapacityPanelScript : IndicatorCanvasControl 
	{
		public TextWrapper CofferCapacity;
		private string cofferCapacityText;
		private int cofferBalance;
		private int cofferCapacity;

		public static CofferCapacityPanelScript Create()
		{
			var prefab = Object.Instantiate(Resources.Load("UI/Coffer/Prefabs/CofferCapacityPanel"));
			var script = (prefab as GameObject).GetComponent<CofferCapacityPanelScript>();
			script.AnchorPoint = Sugar.UI.Origin.Right;
			script.IsSingleton = true;
			
			return script;
		}

		private void Update()
		{
			if (Application.SystemServices.EngineService.State == EngineState.Normal)
			{
				UpdateCofferCapacity ();
			}
		}

		public override void Show()
		{
			UpdateCofferCapacity ();
			base.Show ();
		}

		private string GetCofferCapacity()
		{
			if (RenderedObject != null)
			{
				// If there is no rendered object or its controller is not a coffer, the previously
				// built text is returned unchanged.
				var coffer = RenderedObject.Controller as CofferController;
				if (coffer != null)
				{
					if (cofferBalance != coffer.Balance || cofferCapacity != coffer.Capacity)
					{
						cofferBalance = coffer.Balance;
						cofferCapacity = coffer.Capacity;
						// Example: with BalanceAsText "30" and CapacityAsText "100" the label
						// reads capacity: 30/100.
						cofferCapacityText = string.Format ("capacity: {0}/{1}", coffer.BalanceAsText, coffer.CapacityAsText);
					}
				}
			}

			return cofferCapacityText;
		}


		public void UpdateCofferCapacity()
		{
			CofferCapacity.text = GetCofferCapacity ();

		}
	}
}
