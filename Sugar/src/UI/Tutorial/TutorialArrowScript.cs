using Sugar.Tutorial;
using UnityEngine;

namespace Sugar.UI.Tutorial {
	/// <summary>
	/// Tutorial arrow. On the indicator canvas it follows a world object; with a UIObject it sits
	/// on that UI object. Its arrow child is turned by Rotate, placed at the offset, and bobs along
	/// its own direction while animated.
	/// </summary>
	public class TutorialArrowScript : IndicatorCanvasControl, ITutorialArrow {
		const float BounceHeight = 10f;
		const float BounceSpeed = 6f;

		public RectTransform ArrowTransform;
		public Vector3 offset;
		bool animate;
		GameObject uiObject;

		public Vector3 Offset {
			get { return offset; }
			set { offset = value; }
		}

		public string Name {
			get { return name; }
		}

		/// <summary>
		/// The arrow is parented to the UI object, so it moves, shows and hides with it.
		/// </summary>
		public GameObject UIObject {
			get { return uiObject; }
			set {
				uiObject = value;
				transform.SetParent(value.transform, false);
				transform.localPosition = Vector3.zero;
			}
		}

		public static TutorialArrowScript Create() {
			GameObject go = Instantiate(Resources.Load("UI/Tutorial/Prefabs/TutorialArrow")) as GameObject;
			TutorialArrowScript arrow = go.GetComponent<TutorialArrowScript>();
			arrow.AnchorPoint = Origin.Top;
			arrow.Init();
			return arrow;
		}

		public void EnableAnimation(bool enable) {
			animate = enable;
		}

		public void Rotate(Vector3 rotation) {
			ArrowTransform.localRotation = Quaternion.Euler(rotation);
		}

		public void Destroy() {
			Removed();
			Destroy(gameObject);
		}

		/// <summary>
		/// A UI arrow has no world object to follow, so only world arrows take game state changes.
		/// </summary>
		public override void OnGameStateChangedHandler(object sender) {
			if (RenderedObject != null) {
				base.OnGameStateChangedHandler(sender);
			}
		}

		protected override void LateUpdate() {
			if (RenderedObject != null) {
				base.LateUpdate();
			}
			float bounce = animate ? Mathf.Abs(Mathf.Sin(Time.time * BounceSpeed)) * BounceHeight : 0f;
			ArrowTransform.localPosition = offset + ArrowTransform.localRotation * (Vector3.down * bounce);
		}
	}
}
