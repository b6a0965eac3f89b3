using Sugar.WorldObjects.Items.Specialty.Tree;
using UnityEngine;

namespace Sugar.UI.SelectedTree
{
    /// <summary>
    /// Prompt over a seed; tapping it plants the seed, which grows into its next tree.
    /// </summary>
    public class PlantTreeWindowScript : IndicatorCanvasControl
    {
        public static PlantTreeWindowScript Create()
        {
            var windowObject = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/PlantTreeWindow"));
            var window = windowObject.GetComponent<PlantTreeWindowScript>();
            window.AnchorPoint = Origin.Top;
            window.Init();
            return window;
        }

        public void OnPlantClicked()
        {
            (RenderedObject.Controller as TreeController).SeedTappedCommand.Execute();
        }
    }
}
