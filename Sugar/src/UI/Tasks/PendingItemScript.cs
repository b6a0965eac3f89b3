/*
 * Shows one item awaiting delivery as a pooled slot. The thumbnail is fitted into its parent
 * frame, an hourglass or accept icon is chosen from the item's state, and a progress slider is
 * driven by a linear tween toward full. Each LateUpdate recomputes progress from the delivery
 * timer and restarts the tween when it drifts from the timer. Tapping pans the world camera to the
 * item and then opens its crafting panel if it is still in Delivery. Dispose kills the tween and
 * resets the icons and slider before pooling.
 */
using Sugar.Common;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Spaces;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Sugar.UI.Tasks
{
	public class PendingItemScript : MonoBehaviour
	{
		private static UIPool <PendingItemScript> pool = new UIPool <PendingItemScript>("UI/Tasks/Prefabs/PendingItem");

		/// <summary>
		/// The gap on each side between the thumbnail and its parent frame.
		/// </summary>
		private const float THUMBNAIL_PADDING = 4.0f;

		public GameObject HourglassIcon;
		public GameObject AcceptIcon;
		public RawImage ThumbnailImage;
		public Slider ProgressSlider;

		private Tween progressBarTween;
		private ItemController controller;
		private bool currentlyDisplayingHourglass = true;

		public static PendingItemScript Get( ItemController controller )
		{
			var taskScript = pool.Get ();
			taskScript.controller = controller;
			taskScript.SetThumbnailImage( controller.ToolData );
			return taskScript;
		}

		/// <summary>
		/// The atlas sub-rectangle is mapped onto the RawImage through uvRect. Assets other than
		/// walls and floors are scaled down to fit the frame, keeping their aspect ratio, and
		/// centred. For example, a 50x50 frame allows 42x42; an 84x42 atlas rect (aspect 2) becomes
		/// 42x21 at x = 0+4 = 4, y = -floor(10.5)-4 = -14. Walls and floors get a fixed 38x38 at
		/// the padding offset.
		/// </summary>
		protected void SetThumbnailImage( ArtAssetObject itemModel )
		{
			AtlasTexture texture = Application.SystemServices.Repositories.TextureRepository.GetTexture( itemModel.ThumbnailFileId );
			float width = texture.MaxUV.x - texture.MinUV.x;
			float height = texture.MaxUV.y - texture.MinUV.y;

			ThumbnailImage.texture = texture.SourceTexture;
			ThumbnailImage.uvRect = new Rect( texture.MinUV.x, texture.MinUV.y, width, height );

			RectTransform rectTransform = ThumbnailImage.transform.parent.transform as RectTransform;

			float maxWidth = rectTransform.rect.width - ( THUMBNAIL_PADDING * 2 );
			float maxHeight = rectTransform.rect.height - ( THUMBNAIL_PADDING * 2 );

			float atlasWidth = texture.AtlasRect.w;
			float atlasHeight = texture.AtlasRect.h;

			string assetType = itemModel.AssetType.ToLower();
			if( assetType != "wall" && assetType != "floor" )
			{
				float atlasAspect = texture.AtlasRect.w / System.Convert.ToSingle( texture.AtlasRect.h );

				// Width is capped first; the height check then catches tall images that are still
				// too high after the width cap.
				if( atlasWidth > maxWidth )
				{
					atlasWidth = maxWidth;
					atlasHeight = atlasWidth / atlasAspect;
				}

				if( atlasHeight > maxHeight )
				{
					atlasHeight = maxHeight;
					atlasWidth = atlasHeight * atlasAspect;
				}

				float x = Mathf.Floor( maxWidth / 2.0f - atlasWidth / 2.0f ) + THUMBNAIL_PADDING;
				// The offset is negated so the thumbnail moves down from its anchor.
				float y = -1.0f * Mathf.Floor( (maxHeight / 2.0f) - atlasHeight / 2.0f ) - THUMBNAIL_PADDING;

				ThumbnailImage.rectTransform.anchoredPosition = new Vector2( x, y );
				ThumbnailImage.rectTransform.sizeDelta = new Vector2( atlasWidth, atlasHeight );
			}
			else
			{
				ThumbnailImage.rectTransform.anchoredPosition = new Vector2( THUMBNAIL_PADDING, THUMBNAIL_PADDING );
				ThumbnailImage.rectTransform.sizeDelta = new Vector2( 38.0f, 38.0f ); 
			}
		}

		/// <summary>
		/// The sub-state is reset at once; only the crafting panel waits for the pan to finish.
		/// </summary>
		public void ShowItemButtonHandler()
		{
			Tween panTween = PanToItem();
			panTween.OnComplete( ShowCraftingPanel );

			Application.SystemServices.GlobalData.GameSubState.Set( "NotSet" );
		}

		/// <summary>
		/// The state is checked again when the pan ends, because delivery may have finished during
		/// the pan.
		/// </summary>
		private void ShowCraftingPanel()
		{
			if( controller != null && controller.State.Current == "Delivery" )
			{
				controller.OpenContextualCraftingPanel();
			}
		}

		protected Tween PanToItem()
		{
			// The camera aims one unit above the item's world centre.
			Vector3 craftOffset = new Vector3( 0.0f, 1.0f, 0.0f );

			Vector3 itemCenter = controller.RenderedItem.GetWorldCenter() + craftOffset;
			Tween panTween = Application.SystemServices.SceneResources.WorldCamera.PanTo( itemCenter, 4.6f, Ease.InOutQuad, 2.0f, Ease.InOutQuad );

			return panTween;
		}

		/// <summary>
		/// The tween is killed before the slider is reset, so it can't write over the zero value;
		/// the icons return to the hourglass state a new use starts with.
		/// </summary>
		public void Dispose()
		{
			if( progressBarTween != null )
			{
				progressBarTween.Kill(false);
				progressBarTween = null;
			}

			SetProgressSlider( 0.0f );

			HourglassIcon.SetActive( true );
			AcceptIcon.SetActive( false );
			currentlyDisplayingHourglass = true;

			pool.Return (this);
		}

		/// <summary>
		/// Runs every frame while the slot is active, so icon and progress follow the controller
		/// with no events.
		/// </summary>
		protected void LateUpdate()
		{
			ToggleHourglass();
			UpdateProgressSlider();
		}

		protected void ToggleHourglass()
		{
			bool shouldDisplayHourglass = controller.State.Current == "Delivery";
			if( ( shouldDisplayHourglass && !currentlyDisplayingHourglass ) ||
				( !shouldDisplayHourglass && currentlyDisplayingHourglass ) )
			{
				HourglassIcon.SetActive( shouldDisplayHourglass );
				AcceptIcon.SetActive( !shouldDisplayHourglass );
			}
		}

		/// <summary>
		/// Progress is 1 minus remaining/delivery time, clamped to 0..1. For example, a 60 s
		/// delivery with 15 s left gives 0.75, then tweens to 1 over 15 s. With no controller, no
		/// timer or a delivery time of zero, progress is 1 and remaining time is 0.
		/// </summary>
		protected void UpdateProgressSlider()
		{
			float progress = 1.0f;

			float timeRemaining = 0.0f;
			if( controller != null && controller.DeliveryTimer != null && controller.ToolData.DeliveryTime > 0 )
			{
				timeRemaining = controller.DeliveryTimer.TimeRemaining;
				progress = 1.0f - ( timeRemaining / controller.ToolData.DeliveryTime );
			}

			progress = Mathf.Clamp01( progress );

			if( progressBarTween == null )
			{
				StartTween( progress, timeRemaining );
			}
			else
			{
				// The tween's own remaining time, including loops, compared with the timer's
				// remaining time below.
				float tweenTime = progressBarTween.Duration( true ) - progressBarTween.Elapsed( true );

				// 1 second slop
				if( Mathf.Abs( timeRemaining - tweenTime ) > 1.0f )
				{
					progressBarTween.Kill(false);
					StartTween( progress, timeRemaining );
				}
			}
		}

		/// <summary>
		/// Jumps the slider to the current value, then tweens it linearly to 1.0 over the remaining
		/// time.
		/// </summary>
		private void StartTween( float currentProgress, float timeRemaining )
		{
			SetProgressSlider( currentProgress );
			progressBarTween = DOTween.To( GetProgressSlider, SetProgressSlider, 1.0f, timeRemaining )
				.SetEase(Ease.Linear)
				.SetUpdate(UpdateType.Normal)
				.OnComplete( TweenCompleteHandler );
		}

		/// <summary>
		/// Clearing the field lets the next UpdateProgressSlider start a new tween.
		/// </summary>
		void TweenCompleteHandler()
		{
			progressBarTween = null;
		}

		private void SetProgressSlider(float value)
		{
			ProgressSlider.value = value;
		}

		private float GetProgressSlider()
		{
			return ProgressSlider.value;
		}
	}
}
