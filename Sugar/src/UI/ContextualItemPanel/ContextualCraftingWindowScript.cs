/*
 * Crafting pop-up that hides itself on any game state change except to Design or Normal, and
 * clears the selected item when it opens.
 */
using UnityEngine;
using Sugar.WorldObjects;


namespace Sugar.UI.ContextualItemPanel {
    public class ContextualCraftingWindowScript : IndicatorCanvasControl {
        public override void OnGameStateChangedHandler(object sender) {
            string gameState = Application.SystemServices.GlobalData.GameState.Current;
            switch (gameState) {
                case "Design":
                case "Normal":
                    break;
                default:
                    Hide();
                    break;
            }
        }

        public override void Open(bool allowAnimation = true) {
            base.Open(allowAnimation);
            // Cleared after the base open.
            Application.SystemServices.GlobalData.SetSelectedItem(null);
        }
    }
}
