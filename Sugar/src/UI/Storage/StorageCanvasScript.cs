/*
 * Instantiates the storage canvas prefab and initializes it on the given layer and sorting order.
 * Open then fills the list through StorageListScript.LoadItems.
 */
using UnityEngine;

namespace Sugar.UI.Storage
{
    public class StorageCanvasScript : BaseCanvas {

		public GameObject ItemContainer;
		public StorageListScript StorageListScript;

		public static StorageCanvasScript Create(string layer, int sortingOrder) {
			var prefab = Resources.Load("UI/Storage/Prefabs/StorageCanvas");
			var clone = Object.Instantiate(prefab);
			var cloneGo = clone as GameObject;
			var canvas = cloneGo.GetComponent<StorageCanvasScript>();
			Initialize(canvas, layer, sortingOrder);
			return canvas;
		}

		public void Open() {
			StorageListScript.LoadItems();
		}
	}
}
