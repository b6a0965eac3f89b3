/*
 * Creates a top-anchored singleton indicator panel from a Resources prefab that bobs up and down
 * and opens the knight canvas window when clicked. Create sets the anchor and singleton flag,
 * calls Init, then starts the looping tween, and Removed kills that tween. GetPositioningBounds
 * keeps the base bounds but sets their height component to 6.
 */
using UnityEngine;
using Sugar.Common;
using Sugar.Tasks;
using Sugar.Tutorial;
using Sugar.UI.ContextualItemPanel;
using DG.Tweening;

namespace Sugar
{
	public class CampTreasureChestPanelScript : IndicatorCanvasControl 
	{
		public RectTransform ContainerRectTransform;
		
		Tween tween;

		public static CampTreasureChestPanelScript Create()
		{
			var prefab = Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/CampTreasureChestPanel"));
			var script = (prefab as GameObject).GetComponent<CampTreasureChestPanelScript>();
			script.AnchorPoint = UI.Origin.Top;
			script.IsSingleton = true;
			script.Init ();			
			script.StartAnimation ();
			
			return script;
		}
		
		public void ClickHandler()
		{
			Sugar.Application.SystemServices.SceneResources.UIManager.KnightCanvas.GetWindow().Open();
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
			bounds.y = 6;
			return bounds;
		}
		
		private void StartAnimation()
		{
			var targetPos = this.ContainerRectTransform.anchoredPosition + new Vector2(0f, 10);
			// Moves the container 10 units up over 0.4 seconds and back again, looping without end
			// (-1 loops, yoyo), measured from wherever the container sits when this runs.
			tween = ContainerRectTransform.DOAnchorPos(targetPos, 0.4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		}
	}
}
