/*
 * Recycles UI components on a stack. Get reuses a returned item or instantiates the prefab at
 * prefabPath, then activates it. Return deactivates it, moves it under the UI manager's pool
 * container and pushes it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sugar.UI
{
	public class UIPool<T> where T : MonoBehaviour
	{
		private readonly string prefabPath;

		private readonly Stack<T> stack = new Stack<T>();

		public UIPool(string prefabPath) {
			this.prefabPath = prefabPath;
		}

		public T Get() {
			T item;
			if (stack.Count > 0) {
				item = stack.Pop();
			} else {
				var prefab = Object.Instantiate(Resources.Load(prefabPath)) as GameObject;
				// The prefab's root must carry a T component.
				item = prefab.GetComponent<T>();
			}

			item.gameObject.SetActive(true);
			return item;
		}

		public void Return(T returnObject) {
			returnObject.gameObject.SetActive(false);
			var poolContainer = Application.SystemServices.SceneResources.UIManager.UIPoolContainer;
			returnObject.transform.SetParent(poolContainer.transform, false);
			stack.Push(returnObject);
		}

		public delegate T CreateObject();
	}
}
