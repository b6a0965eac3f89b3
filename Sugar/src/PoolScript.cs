/*
 * Reuses GameObjects cloned from one Prefab: Return parks an object inactive under the pool, and
 * Get hands back the most recently returned one, or a new clone when none are stored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sugar {
	namespace Common {
		public class PoolScript : MonoBehaviour, IPoolScript {

			public GameObject Prefab;

			readonly Stack<GameObject> stack = new Stack<GameObject>();

			public GameObject UnityGameObject {
				get { return this.gameObject; }
			}

			public GameObject Get () {
				GameObject newItem;
				// A popped object is still inactive and parented to the pool, so the caller must
				// activate and place it.
				if (this.stack.Count > 0) {
					newItem = this.stack.Pop();
				} else {
					newItem = GameObject.Instantiate(this.Prefab);
				}

				return newItem;
			}
			public void Return (GameObject pushObject) {
				pushObject.transform.SetParent(this.transform, false);
				pushObject.SetActive(false);
				this.stack.Push(pushObject);
			}
		}
	}
}
