/*
 * Creates the in-app store canvas: it instantiates the prefab from Resources, takes its
 * IAPStoreCanvasScript component and runs the shared BaseCanvas Initialize with the given layer
 * and sorting order.
 */
using Sugar.UI.Store;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.IAPStore
{
    public class IAPStoreCanvasScript : BaseCanvas
    {
        public static IAPStoreCanvasScript Create (string layer, int sortingOrder)
        {
            var clone = Instantiate (Resources.Load ("UI/IAPStore/Prefabs/IAPStoreCanvas")) as GameObject;
            var canvasScript = clone.GetComponent<IAPStoreCanvasScript> ();
            Initialize (canvasScript, layer, sortingOrder);
            
            return canvasScript;
        }
    }
}
