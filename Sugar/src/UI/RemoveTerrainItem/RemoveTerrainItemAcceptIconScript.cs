using Sugar.WorldObjects.Items.Specialty;
using UnityEngine;

namespace Sugar.UI.RemoveTerrainItem
{
    /// <summary>
    /// Marks a terrain item whose removal timer is done; tapping it clears the item away.
    /// </summary>
    public class RemoveTerrainItemAcceptIconScript : IndicatorCanvasControl
    {
        public static RemoveTerrainItemAcceptIconScript Create()
        {
            var iconObject = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/RemoveTerrainItemAcceptIcon"));
            var icon = iconObject.GetComponent<RemoveTerrainItemAcceptIconScript>();
            icon.AnchorPoint = Origin.Center;
            icon.Init();
            return icon;
        }

        public void OnClick()
        {
            (RenderedObject.Controller as TerrainController).RemoveTerrainItem();
        }
    }
}
