/*
 * Keeps a BoxCollider sized to the object's RectTransform rect. As the flags choose, it refreshes
 * on Awake, on Start, on every Update, or once on the second Update.
 */
using UnityEngine;

namespace Sugar.UI
{
	public class UICollider : MonoBehaviour
	{
		public bool UpdateOnUpdate = false;
		public bool UpdateOnAwake = true;
		public bool UpdateOnStart = true;

		private BoxCollider boxCollider;
		private bool waitAFrameUpdateHackNeeded = true;
		private int waitAFrameUpdateHackCount = 0;

		void Awake() {
			if (UpdateOnAwake)
				UpdateCollider();
		}

		void Start() {
			if (UpdateOnStart)
				UpdateCollider();
		}

		void Update() {
			if (UpdateOnUpdate) {
				UpdateCollider();
			} else if (waitAFrameUpdateHackNeeded) {
				waitAFrameUpdateHackCount++;
				// Without per-frame updates, a single refresh on the second Update picks up rect
				// sizes that change after Start.
				if (waitAFrameUpdateHackCount == 2) {
					UpdateCollider();
					waitAFrameUpdateHackNeeded = false;
				}
			}
		}

		public void UpdateCollider() {
			if (boxCollider == null) {
				// Reuses an existing BoxCollider or adds one, then caches it in the field.
				var boxCollider = gameObject.GetComponent<BoxCollider>();
				this.boxCollider = boxCollider != null ? boxCollider : gameObject.AddComponent<BoxCollider>();
			}

			var rectTransform = GetComponent<RectTransform>();

			if (rectTransform != null) {
				var rect = rectTransform.rect;

				boxCollider.size = new Vector3(rect.width, rect.height, 1f);
				// The centre is the rect's middle in local space; depth is fixed at 1.
				boxCollider.center = new Vector3(rect.xMin + rect.width / 2, rect.yMin + rect.height / 2, 0f);
			}
		}
	}
}
