/*
 * A canvas built from its prefab and placed on the given layer and sorting order; it adds nothing
 * beyond BaseCanvas.
 */
using UnityEngine;

namespace Sugar.UI.Plots
{
    public class PlotLocationConstrainedCanvasScript : BaseCanvas
    {
        public static PlotLocationConstrainedCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject visuals = (GameObject)Instantiate(Resources.Load("UI/Plots/Prefabs/PlotLocationConstrainedCanvas"));
            PlotLocationConstrainedCanvasScript script = visuals.GetComponent<PlotLocationConstrainedCanvasScript>();
            Initialize(script, layer, sortingOrder);
            return script;
        }
    }
}
