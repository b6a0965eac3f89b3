/*
 * Plays a looping tutorial hint of a finger pressing and dragging from a partition along a
 * direction. StartAnimation stores the partition, direction and drag length, mirrors the container
 * when flipped, and starts a coroutine that runs five phases in strict order: the raised finger
 * fades in, crossfades to the pressed finger, holds briefly, moves to the midpoint, then moves to
 * the end while fading out. Every tween is tracked in activeTweens until it completes, so Destroy
 * can kill any that are still running before destroying the object. Positions are recomputed from
 * the partition at the start of each loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sugar.Common;
using Sugar.WorldObjects.BuildMode.Partitions;
using Sugar.WorldObjects.BuildMode;

namespace Sugar.UI.Tutorial {
	public class TutorialFingerDragScript : MonoBehaviour {

		//draw finger
		public GameObject container;
		public SpriteRenderer FingerUp;
		public SpriteRenderer FingerDown;
		/// <summary>
		/// Holds the tweens that are still running; each one removes itself when it completes.
		/// </summary>
		List<Tweener> activeTweens = new List<Tweener>();
		/// <summary>
		/// The animation loop repeats for as long as this is true.
		/// </summary>
		bool play = false;
		Vector3 startPosition;
		Vector3 midPosition;
		Vector3 endPosition;
		PartitionController partitionController;
		Vector3 direction;
		float dragLength;

		public static TutorialFingerDragScript Create() {
			var prefab = Instantiate( Resources.Load( "UI/Tutorial/Prefabs/TutorialFingerDrag" ) ) as GameObject;
			var component = prefab.GetComponent<TutorialFingerDragScript>();
			// The two rotations are applied in this order, each about the current local axes, to
			// tilt the finger toward the camera.
			component.transform.Rotate( new Vector3( 0, 1, 0 ), -45f, Space.Self );
			component.transform.Rotate( new Vector3( 1, 1, 0 ), 30f, Space.Self );
			return component;
		}

		public void StartAnimation( PartitionController partitionController, Vector3 direction, int dragLengthTiles, bool flipped = false ) {
			var newScale = container.transform.localScale;
			// A negative x scale mirrors the finger horizontally while the y and z scale are kept.
			newScale.x = flipped ? -1 : 1;
			container.transform.localScale = newScale;
			this.partitionController = partitionController;
			this.direction = direction;
			// The length is given in tiles and converted to world meters.
			dragLength = Constants.ToMeters( dragLengthTiles );
			play = true;
			StartCoroutine( FingerAnimation() );
		}

		public void Destroy(){
			foreach( var activeTween in activeTweens ) {
				// Kill(false) stops each tween without completing it, so their OnComplete
				// callbacks don't remove entries from the list while it is being iterated.
				activeTween.Kill( false );
			}
			this.activeTweens.Clear();
			Destroy( gameObject );
		}

		IEnumerator FingerAnimation() {
			while( play ) {
				// Each phase is awaited before the next one starts, so the phases never overlap.
				yield return StartCoroutine( FingerUpAnim() );
				yield return StartCoroutine( FingerTransitionAnim() );
				yield return StartCoroutine( FingerDownAnim() );
				yield return StartCoroutine( FingerDragAnim() );
				yield return StartCoroutine( FingerDisappearAnim() );
			}
		}

		IEnumerator FingerUpAnim() {
			// Example: start (0,0,0), direction (1,0,0) and dragLength 3 give end (3,0,0) and mid
			// (1.5,0,0).
			startPosition = partitionController.RenderedObject.WorldPosition;
			endPosition = startPosition + ( direction * dragLength );
			midPosition = ( startPosition + endPosition ) / 2f;

			FingerUp.enabled = true;
			FingerDown.enabled = false;

			// The raised finger starts fully transparent so that it can fade in, and the pressed
			// finger is reset to opaque while it is hidden.
			var tempColor = Color.white;			
			tempColor.a = 0;
			FingerUp.material.color = tempColor;
			tempColor = Color.white;
			tempColor.a = 1;
			FingerDown.material.color = tempColor;

			// Snaps the finger back to the start point for each loop.
			container.transform.position = startPosition;

			var fingerUpTween = FingerUp.material.DOFade( 1, 0.15f ).SetEase( Ease.InSine );
			TrackTweenLifeCycle( fingerUpTween );

			yield return fingerUpTween.WaitForCompletion();
		}

		IEnumerator FingerTransitionAnim() {
			var tempColor = Color.white;

			FingerUp.enabled = true;
			FingerDown.enabled = true;

			tempColor.a = 1;
			FingerUp.material.color = tempColor;

			tempColor.a = 0;
			FingerDown.material.color = tempColor;

			var fingerUpTween = FingerUp.material.DOFade( 0, 0.4f ).SetEase( Ease.Linear );
			var fingerDownTween = FingerDown.material.DOFade( 1, 0.4f ).SetEase( Ease.Linear );
			TrackTweenLifeCycle( fingerUpTween );
			TrackTweenLifeCycle( fingerDownTween );

			// Both fades last 0.4 s, so waiting on one of them covers both.
			yield return fingerDownTween.WaitForCompletion();
		}

		IEnumerator FingerDownAnim() {
			FingerUp.enabled = false;
			FingerDown.enabled = true;
			var tempColor = Color.white;
			tempColor.a = 1;
			FingerUp.material.color = tempColor;
			FingerDown.material.color = tempColor;
			// Holds the pressed pose for 0.1 s before the drag begins.
			yield return new WaitForSeconds( 0.1f );
		}

		IEnumerator FingerDragAnim() {
			// The first half of the drag, to the midpoint, takes 0.65 s.
			var fingerDragTween = container.transform.DOMove( midPosition, 0.65f, false ).SetEase( Ease.Linear );
			TrackTweenLifeCycle( fingerDragTween );

			yield return fingerDragTween.WaitForCompletion();
		}

		IEnumerator FingerDisappearAnim() {
			// The 0.6 s fade ends just before the 0.65 s move, so the finger is invisible by the
			// time the loop restarts.
			var fingerFadeTween = FingerDown.material.DOFade( 0, 0.6f ).SetEase( Ease.OutSine );
			var fingerDragTween = container.transform.DOMove( endPosition, 0.65f, false ).SetEase( Ease.Linear );
			TrackTweenLifeCycle( fingerFadeTween );
			TrackTweenLifeCycle( fingerDragTween );

			yield return fingerDragTween.WaitForCompletion();
		}

		void TrackTweenLifeCycle( Tweener tween ) {
			activeTweens.Add( tween );
			// The tween removes itself from the list on completion, so the list only keeps
			// unfinished tweens.
			tween.OnComplete( () => activeTweens.Remove( tween ) );
		}
	}
}
