/*
 * A canvas telling the player which level unlocks the next plot purchase. It is built from its
 * prefab, and SetLevel writes the level into LevelText, so SetLevel(12) shows "level 12" in black.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Plots
{
    public class PlotLevelConstrainedCanvasScript : BaseCanvas
    {
        public Text LevelText;

        public static PlotLevelConstrainedCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject visuals = (GameObject)Instantiate(Resources.Load("UI/Plots/Prefabs/PlotLevelConstrainedCanvas"));
            PlotLevelConstrainedCanvasScript script = visuals.GetComponent<PlotLevelConstrainedCanvasScript>();
            Initialize(script, layer, sortingOrder);
            return script;
        }

        public void SetLevel(int level)
        {
            LevelText.text = string.Format("Reach <color=\"#000000\">level {0}</color> to purchase a new plot of land", level);
        }
    }
}
