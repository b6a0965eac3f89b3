/*
 * A banner canvas built from its prefab whose window plays the "announce" sound when it begins
 * opening; that hook is attached before Initialize applies the layer and sorting order.
 */
using UnityEngine;

namespace Sugar.UI.Plots
{
    public class PlotUnlockedBannerCanvasScript : BaseCanvas
    {
        public static PlotUnlockedBannerCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject visuals = (GameObject)Instantiate(Resources.Load("UI/Plots/Prefabs/PlotUnlockedBannerCanvas"));
            PlotUnlockedBannerCanvasScript script = visuals.GetComponent<PlotUnlockedBannerCanvasScript>();
            script.GetWindow().BeginOpenAction = () => {
                Application.SystemServices.AudioManager.PlaySound("announce", true, true, true, null);
            };
            Initialize(script, layer, sortingOrder);
            return script;
        }
    }
}
