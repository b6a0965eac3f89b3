using Sugar.WorldObjects.Items.Specialty;
using UnityEngine;

namespace Sugar.UI.RemoveTerrainItem
{
    /// <summary>
    /// Marks a terrain item whose removal timer runs; tapping it offers to finish now.
    /// </summary>
    public class RemoveTerrainItemDeliveryIconScript : IndicatorCanvasControl
    {
        public static RemoveTerrainItemDeliveryIconScript Create()
        {
            var iconObject = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/RemoveTerrainItemDeliveryIcon"));
            var icon = iconObject.GetComponent<RemoveTerrainItemDeliveryIconScript>();
            icon.AnchorPoint = Origin.Center;
            icon.Init();
            return icon;
        }

        public void OnClick()
        {
            (RenderedObject.Controller as TerrainController).ShowRushUI();
        }
    }
}
