/*
 * Creates a top-anchored singleton indicator panel from a Resources prefab that bobs up and down
 * and opens the merchant canvas window when clicked. Create calls Init and then starts the looping
 * tween, and Removed kills it. GetPositioningBounds keeps the base bounds but sets their height
 * component to 1.1.
 */
using UnityEngine;
using Sugar.Common;
using Sugar.Tasks;
using Sugar.Tutorial;
using Sugar.UI.ContextualItemPanel;
using DG.Tweening;

namespace Sugar.UI.ContextualItemPanel
{
	public class CampMoneyBagPanelScript : IndicatorCanvasControl 
	{
		public RectTransform ContainerRectTransform;
		
		Tween tween;

		public static CampMoneyBagPanelScript Create()
		{
			var prefab = Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/CampMoneyBagPanel"));
			var script = (prefab as GameObject).GetComponent<CampMoneyBagPanelScript>();
			script.AnchorPoint = Origin.Top;
			script.IsSingleton = true;
			script.Init ();			
			script.StartAnimation ();
			
			return script;
		}
		
		public void ClickHandler()
		{
			Sugar.Application.SystemServices.SceneResources.UIManager.MerchantCanvas.GetWindow().Open();
		}
		
		public override void Removed ()
		{
			base.Removed ();
			
			if (tween != null)
			{
				tween.Kill();
			}
		}

		protected override Vector3 GetPositioningBounds ()
		{
			var bounds = base.GetPositioningBounds ();
			bounds.y = 1.1f;
			return bounds;
		}
		
		private void StartAnimation()
		{
			var targetPos = this.ContainerRectTransform.anchoredPosition + new Vector2(0f, 10);
			// Moves the container 10 units up over 0.4 seconds and back, looping forever in yoyo
			// fashion from its position at call time.
			tween = ContainerRectTransform.DOAnchorPos(targetPos, 0.4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		}
	}
}
