/*
 * Runs the open or close tweens of a list of UI animation components together as one DOTween
 * sequence, and ignores any new request while one is still playing. When the sequence finishes, it
 * invokes the caller's callback, then resets every target and clears the busy flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using Sugar.Common;

namespace Sugar.UI{
	public class UIAnimationControllerScript : MonoBehaviour {

		public List<UIAnimationScript> UIAnimations;
		public bool AnimationInProgess { get; protected set; }

		public virtual void PlayOpenAnimation( Action onComplete = null) {
			PlayAnimation( true, onComplete );
		}

		public virtual void PlayCloseAnimation( Action onComplete = null) {
			PlayAnimation( false, onComplete );
		}
		
		protected virtual void PlayAnimation( bool isOpening, Action onComplete = null) {

			// A request made while an animation is running is dropped entirely, and its onComplete
			// is never invoked.
			if( AnimationInProgess ){
				return;
			}

			//immediately return if we don't have any child UI to open up
			if( UIAnimations.Count == 0 ) {
				if( onComplete != null ) {
					onComplete.Invoke();
				}
				return;
			}

			AnimationInProgess = true;
			var sequence = DOTween.Sequence();

			foreach( UIAnimationScript animation in UIAnimations ) {
				var tween = isOpening ? animation.OpenAnimation() : animation.CloseAnimation();
				// Components that return no tween are skipped.
				if( tween != null ) {
					// Inserting every tween at time 0 makes them play in parallel, so the sequence
					// lasts as long as its longest tween.
					sequence.Insert( 0, tween );
				}
			}

			sequence.OnComplete( () => {
				if( onComplete != null ){
					onComplete.Invoke();
				}

				// The reset runs after the callback, so the callback still sees the animated
				// state. Because the flag is cleared last, a PlayAnimation call made from inside
				// the callback is ignored.
				ResetUIToDefaults();
				AnimationInProgess = false; 
			});
		}

		protected void ResetUIToDefaults() {

			if(UIAnimations.Count > 0 ){
				for(int i =0; i < UIAnimations.Count; i++){
					UIAnimations[i].ResetTarget();
				}
			}
		}
	}
}
