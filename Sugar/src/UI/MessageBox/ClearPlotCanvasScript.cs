/*
 * Instantiates the ClearPlotCanvas prefab from Resources and applies the shared base
 * initialization with the given layer and sorting order.
 */
using UnityEngine;

namespace Sugar.UI.MessageBox
{
    public class ClearPlotCanvasScript : BaseCanvas
    {
        public static ClearPlotCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/MessageBox/Prefabs/ClearPlotCanvas"));

            var canvasScript = canvasObject.GetComponent<ClearPlotCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }
    }
}
