/*
 * A right-anchored, bobbing collect button for the first coffer the coffer manager holds. Update
 * calls Show every frame until the panel is removed, so whether it appears depends on CanShow.
 * CanShow hides it in the Build and Design states, while visiting, when there is no coffer, and
 * when the coffer is not Full and holds less than 50. Clicking collects from that coffer and hides
 * the panel.
 */
using DG.Tweening;

namespace Sugar.UI.Coffer
{
	using UnityEngine;
	using Application = Sugar.Application;
	using Object = UnityEngine.Object;
	using System;
	using Sugar.Common;
	using Services;
	using Sugar.WorldObjects.Items.Specialty;
	using UI.ContextualItemPanel;
	using System.Linq;

	public class CofferCollectPanelScript : IndicatorCanvasControl
	{
		public RectTransform ContainerRectTransform;
		private Tween tween;

		public static CofferCollectPanelScript Create()
		{
			var prefab = Object.Instantiate (Resources.Load ("UI/Coffer/Prefabs/CofferCollectPanel"));
			var script = (prefab as GameObject).GetComponent<CofferCollectPanelScript>();
			script.AnchorPoint = Sugar.UI.Origin.Right;
			script.IsSingleton = true;
			script.StartAnimation ();
			script.Init ();
			
			return script;
		}
		
		public override void Removed ()
		{
			base.Removed ();
			// Unregisters OnGameStateChangedHandler and kills the endless tween so neither keeps
			// running after removal.
			Application.SystemServices.GlobalData.GameStateChangeCommand.RemoveHandler (OnGameStateChangedHandler);
			if (tween != null)
			{
				tween.Kill ();
			}
		}
		
		public void OnClick()
		{
			CofferController coffer = Application.SystemServices.SystemManager.CofferManager.Controllers.FirstOrDefault ();
			coffer.Collect ();
			Hide ();
		}

		public override bool CanShow ()
		{
			var canShow = true;
			
			// handle cases (like in edit and visit modes) that we dont want to show this panel
			CofferController coffer = Application.SystemServices.SystemManager.CofferManager.Controllers.FirstOrDefault ();
			var gameState = Application.SystemServices.GlobalData.GameState.Current;
			
			switch (gameState)
			{
				case "Build":
				case "Design":
				{
					canShow = false;
					break;
				}
			}
			
			if (Application.SystemServices.VisitService.Visiting)
			{
				canShow = false;
			}
			
			if (canShow)
			{
				// handle cases that require a certain state of the coffer i.e. only showing collectable
				if (coffer == null)
				{
					canShow = false;
				}
				else
				{
					// Example: a coffer not in the Full state with balance 49 stays hidden;
					// balance 50, or the Full state at any balance, lets it show.
					var isNotFull = coffer.State.Current != "Full";
					var balanceIsUnder1Gallon = coffer.Balance < 50;
					
					if (isNotFull && balanceIsUnder1Gallon)
					{
						canShow = false;
					}
				}
			}
					
			return canShow;
		}
		
		private void Update()
		{
			if (!removed)
			{
				Show();
			}
		}

		private void StartAnimation()
		{
			var targetPos = this.ContainerRectTransform.anchoredPosition + new Vector2(0f, 10);
			// Bobs the container 10 units up and back over 0.4 seconds, forever, starting from its
			// position at call time.
			tween = ContainerRectTransform.DOAnchorPos(targetPos, 0.4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		}
	}
}
