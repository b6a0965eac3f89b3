/*
 * Builds DOTween sequences for a UI element's opening and closing animations. Each animation is an
 * optional move, fade and scale whose settings come from serialized config objects. On the first
 * OpenAnimation or CloseAnimation call, Initialize records resting values, and ResetTarget later
 * puts the closing targets back to them. Each enabled part sets its target to its start value at
 * once and is inserted at its own delay, so the parts overlap. Callers get null when a config
 * enables none.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Sugar.UI
{
	public class UIAnimationScript : MonoBehaviour
	{
		public AnimationConfig OpeningConfig = new AnimationConfig();
		public AnimationConfig ClosingConfig = new AnimationConfig();

		private bool initialized = false;

		/// <summary>
		/// Each resting value has a flag so ResetTarget only restores what Initialize recorded.
		/// </summary>
		private bool nativeAnchorPosSet = false;
		private Vector2 nativeAnchorPos;

		private bool nativeFadeSet = false;
		private float nativeFade;

		private bool nativeScaleSet = false;
		private float nativeScale;

		public virtual Sequence OpenAnimation() {
			if (!initialized)
				Initialize();

			return ConfigureSequence(OpeningConfig);
		}

		public virtual Sequence CloseAnimation() {
			if (!initialized)
				Initialize();

			return ConfigureSequence(ClosingConfig);
		}

		/// <summary>
		/// Restores the closing targets to the values recorded by Initialize; anything without a
		/// recorded value is left as it is.
		/// </summary>
		public void ResetTarget() {
			if (nativeAnchorPosSet)
				ClosingConfig.move.targetRectTransform.anchoredPosition = nativeAnchorPos;

			if (nativeFadeSet)
			{
				FadeConfig fade = ClosingConfig.fade;
				if (fade.image != null) {
					Color color = fade.image.color;
					color.a = nativeFade;
					fade.image.color = color;
				} else {
					fade.canvasGroup.alpha = nativeFade;
				}
			}

			if(nativeScaleSet)
				ClosingConfig.scale.rectTransform.localScale = new Vector3(nativeScale, nativeScale, nativeScale);
		}

		/// <summary>
		/// Resting values come from ClosingConfig, or from OpeningConfig's move when the closing move
		/// is off; the opening move also starts from the position captured here.
		/// </summary>
		private void Initialize() {
			if (ClosingConfig.move.enabled) {
				nativeAnchorPos = ClosingConfig.move.targetRectTransform.anchoredPosition;
				nativeAnchorPosSet = true;
			} else if (OpeningConfig.move.enabled) {
				nativeAnchorPos = OpeningConfig.move.targetRectTransform.anchoredPosition;
			}

			if (ClosingConfig.fade.enabled) {
				nativeFade = ClosingConfig.fade.start;
				nativeFadeSet = true;
			}

			if (ClosingConfig.scale.enabled) {
				nativeScale = ClosingConfig.scale.start;
				nativeScaleSet = true;
			}
			
			initialized = true;
		}

		#region Configuration

		/// <summary>
		/// Insert places each tween at an absolute time. A move with delay 0 and a fade with delay
		/// 0.2 therefore play together, with the fade starting 0.2 seconds in.
		/// </summary>
		private Sequence ConfigureSequence(AnimationConfig config) {
			Sequence sequence = DOTween.Sequence();
			bool hasTween = false;

			if (config.move.enabled) {
				Tween moveTween = GenerateMoveTween(config.move);

				sequence.Insert(config.move.delay, moveTween);
				hasTween = true;
			}

			if (config.fade.enabled) {
				Tween fadeTween = GenerateFadeTween(config.fade);

				sequence.Insert(config.fade.delay, fadeTween);
				hasTween = true;
			}

			if (config.scale.enabled) {
				Tween scaleTween = GenerateScaleTween(config.scale);

				sequence.Insert(config.scale.delay, scaleTween);
				hasTween = true;
			}

			// Callers get null rather than an empty sequence when nothing is enabled, so they must
			// check before playing it.
			if (!hasTween)
				return null;

			return sequence;
		}

		#region Move Methods

		private Tween GenerateMoveTween(MoveConfig move) {
			// Measuring from the resting position makes every computed start and end relative to
			// it, whatever an earlier tween left behind.
			move.targetRectTransform.anchoredPosition = nativeAnchorPos;

			float xStart = CalculateXPosition(move.canvasRectTransform, move.targetRectTransform, move.xStartPosition, move.xStartOffset);
			float xEnd = CalculateXPosition(move.canvasRectTransform, move.targetRectTransform, move.xEndPosition, move.xEndOffset);
			float yStart = CalculateYPosition(move.canvasRectTransform, move.targetRectTransform, move.yStartPosition, move.yStartOffset);
			float yEnd = CalculateYPosition(move.canvasRectTransform, move.targetRectTransform, move.yEndPosition, move.yEndOffset);

			Vector2 start = new Vector2(xStart, yStart);
			Vector2 end = new Vector2(xEnd, yEnd);

			// The target is placed at start right away, before the tween and any delay begin.
			move.targetRectTransform.anchoredPosition = start;

			Tween t;
			t = DOTween.To(delegate() { return move.targetRectTransform.anchoredPosition; }, delegate(Vector2 v) { move.targetRectTransform.anchoredPosition = v; }, end, move.duration);

			// INTERNAL_Custom means the ease comes from the customEase curve instead of a preset.
			if (move.ease != Ease.INTERNAL_Custom)
				t.SetEase(move.ease);
			else
				t.SetEase(move.customEase);

			return t;
		}

		// Calculates the x position given a canvas rect transform, target rect transform, and a screen position
		// use the TransformPoint() function to get the position of the target rect transform in the 
		// canvas rect transform's coordinates
		private float CalculateXPosition(RectTransform canvasRect, RectTransform objectRect, MoveConfig.XScreenPosition screenPosition, int offset) {
			// Where the target's pivot, its local origin, falls in the canvas's local space.
			Vector2 newCorners = TransformPoint(objectRect, canvasRect, Vector2.zero);

			switch (screenPosition) {
				case MoveConfig.XScreenPosition.Center:
					// Center shifts the target so its rect centre lands on the canvas origin.
					float deltaCenterX = (-1f * newCorners.x) - objectRect.rect.center.x;
					return nativeAnchorPos.x + deltaCenterX + offset;
				case MoveConfig.XScreenPosition.Right:
					// Right puts the target's left edge on the canvas's right edge, taken as half
					// the canvas width from its origin. Width 1000, pivot at x 100 and xMin -50
					// give 500 - 100 + 50 = 450, so the pivot moves to 550 and the whole rect lies
					// just past the right edge.
					float deltaRightX = (canvasRect.rect.width / 2f) - newCorners.x - objectRect.rect.xMin;
					return nativeAnchorPos.x + deltaRightX + offset;
				case MoveConfig.XScreenPosition.Left:
					// Left mirrors Right and puts the target's right edge (xMax) on the canvas's
					// left edge.
					float deltaLeftX = (-1f * canvasRect.rect.width / 2f) - newCorners.x - objectRect.rect.xMax;
					return nativeAnchorPos.x + deltaLeftX + offset;
				default:
					// Native keeps the resting x and adds only the offset.
					return nativeAnchorPos.x + offset;

			}
		}

		// Calculates the y position given a canvas rect transform, target rect transform, and a screen position
		// use the TransformPoint() function to get the position of the target rect transform in the 
		// canvas rect transform's coordinates
		private float CalculateYPosition(RectTransform canvasRect, RectTransform objectRect, MoveConfig.YScreenPosition screenPosition, int offset) {
			Vector2 newCorners = TransformPoint(objectRect, canvasRect, Vector2.zero);

			// Same as the x case on the vertical axis: Top puts the bottom edge (yMin) on the
			// canvas top, and Bottom puts the top edge (yMax) on the canvas bottom.
			switch (screenPosition) {
				case MoveConfig.YScreenPosition.Center:
					float deltaCenterY = (-1f * newCorners.y) - objectRect.rect.center.y;
					return nativeAnchorPos.y + deltaCenterY + offset;
				case MoveConfig.YScreenPosition.Top:
					float deltaTopY = (canvasRect.rect.height / 2f) - newCorners.y - objectRect.rect.yMin;
					return nativeAnchorPos.y + deltaTopY + offset;
				case MoveConfig.YScreenPosition.Bottom:
					float deltaBottomY = (-1f * canvasRect.rect.height / 2f) - newCorners.y - objectRect.rect.yMax;
					return nativeAnchorPos.y + deltaBottomY + offset;
				default:
					return nativeAnchorPos.y + offset;
			}
		}

		// Transforms startingPoint from the starting transform's coordinates into the ending transform's coordinates
		private Vector2 TransformPoint(RectTransform startingTransform, RectTransform endingTransform, Vector2 startingPoint) {
			// Goes from local to world space through the starting transform, then into the ending
			// transform's local space.
			Vector3 screenPoint = startingTransform.TransformPoint(startingPoint);
			Vector3 newCorners = endingTransform.InverseTransformPoint(screenPoint);
			return new Vector2(newCorners.x, newCorners.y);
		}
		#endregion

		#region Fade Methods

		private Tween GenerateFadeTween(FadeConfig fade) {
			Tween t;

			// An assigned Image wins; canvasGroup is faded only when there is no image.
			if (fade.image != null) {
				// Only alpha changes; the image's current colour channels are kept at both ends.
				Color startColor = fade.image.color;
				startColor.a = fade.start;

				Color endColor = fade.image.color;
				endColor.a = fade.end;

				fade.image.color = startColor;

				t = DOTween.To(() => { return fade.image.color; }, c => { fade.image.color = c; }, endColor, fade.duration);
			} else {
				fade.canvasGroup.alpha = fade.start;
				t = DOTween.To(() => { return fade.canvasGroup.alpha; }, a => { fade.canvasGroup.alpha = a; }, fade.end, fade.duration);
			}

			if (fade.ease != Ease.INTERNAL_Custom)
				t.SetEase(fade.ease);
			else
				t.SetEase(fade.customEase);

			return t;
		}

		#endregion

		#region Scale Methods
		private Tween GenerateScaleTween(ScaleConfig scale) {
			// Scale is uniform: one value drives x, y and z.
			Vector3 start = new Vector3(scale.start, scale.start, scale.start);
			Vector3 end = new Vector3(scale.end, scale.end, scale.end);
			scale.rectTransform.localScale = start;

			Tween t = DOTween.To(delegate() { return scale.rectTransform.localScale; }, delegate(Vector3 x) { scale.rectTransform.localScale = x; }, end, scale.duration).SetEase(scale.ease);

			if (scale.ease != Ease.INTERNAL_Custom)
				t.SetEase(scale.ease);
			else
				t.SetEase(scale.customEase);

			return t;
		}
		#endregion

		#endregion

		#region Classes
		[System.Serializable]
		public class GeneralConfig {
			/// <summary>
			/// By default a part is off, with zero duration and delay. Delay is the part's start
			/// time within the sequence.
			/// </summary>
			public bool enabled = false;
			public float duration = 0f;
			public float delay = 0f;
			public Ease ease;
			public AnimationCurve customEase = null;
		}

		[System.Serializable]
		public class MoveConfig : GeneralConfig {
			/// <summary>
			/// Native means the resting position. Left, Right, Top and Bottom put the rect just
			/// outside that canvas edge, and Center centres it on the canvas; each is then shifted
			/// by its offset.
			/// </summary>
			public enum XScreenPosition { Native, Left, Right, Center };
			public enum YScreenPosition { Native, Top, Bottom, Center };

			public RectTransform targetRectTransform;
			/// <summary>
			/// Canvas whose rect supplies the edges and centre for the screen positions.
			/// </summary>
			public RectTransform canvasRectTransform;

			public XScreenPosition xStartPosition = XScreenPosition.Native;
			public int xStartOffset = 0;
			public XScreenPosition xEndPosition = XScreenPosition.Native;
			public int xEndOffset = 0;

			public YScreenPosition yStartPosition = YScreenPosition.Native;
			public int yStartOffset = 0;
			public YScreenPosition yEndPosition = YScreenPosition.Native;
			public int yEndOffset = 0;
		}

		[System.Serializable]
		public class FadeConfig : GeneralConfig {
			/// <summary>
			/// Fade target: the Image if set, otherwise the CanvasGroup.
			/// </summary>
			public Image image;
			public CanvasGroup canvasGroup;

			/// <summary>
			/// Alpha values the fade runs between. For the closing fade, start is also the resting
			/// alpha that ResetTarget restores.
			/// </summary>
			public float start; 
			public float end;
		}

		[System.Serializable]
		public class ScaleConfig : GeneralConfig {
			public RectTransform rectTransform;

			/// <summary>
			/// Uniform scale factors. For the closing scale, start is also the resting scale that
			/// ResetTarget restores.
			/// </summary>
			public float start;
			public float end;
		}

		[System.Serializable]
		public class AnimationConfig {
			public MoveConfig move = new MoveConfig();
			public FadeConfig fade = new FadeConfig();
			public ScaleConfig scale = new ScaleConfig();
		}
		#endregion
	}
}
