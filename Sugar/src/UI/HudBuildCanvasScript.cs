/*
 * Drives the Build Mode HUD: Create instantiates the canvas prefab and applies the layer and
 * sorting order, and the two handlers ask the window to move to the Normal game state or to the
 * RoomSelection sub-state.
 */
using static Sugar.Enums;
using UnityEngine;

namespace Sugar.UI
{
    /// <summary>
    /// Build Mode's HUD.
    /// </summary>
    public class HudBuildCanvasScript : BaseCanvas
    {
        public static HudBuildCanvasScript Create(string layer, int sortingOrder)
        {
            var go = Instantiate(Resources.Load<GameObject>("UI/HUD - Build/Prefabs/HudBuildCanvas"));
            var helper = go.GetComponent<HudBuildCanvasScript>();
            Initialize(helper, layer, sortingOrder);

            return helper;
        }

        public void OnBackClicked()
        {
            Window.NextState(typeof(GameStates), GameStates.Normal.ToString());
        }

        public void OnBuildNewRoomClicked()
        {
            Window.NextState(typeof(GameSubStates), GameSubStates.RoomSelection.ToString());
        }
    }
}
