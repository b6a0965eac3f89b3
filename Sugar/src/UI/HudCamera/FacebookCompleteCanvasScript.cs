/*
 * Creates the share-complete canvas from its prefab. Its click handler closes the owning window
 * with default arguments.
 */
using UnityEngine;
using Sugar.WorldObjects;

namespace Sugar.UI.HudCamera {
    public class FacebookCompleteCanvasScript : BaseCanvas {
        public static FacebookCompleteCanvasScript Create(string layer, int sortingOrder) {
            GameObject hudGo = (GameObject)Instantiate(Resources.Load("UI/HUD - Camera/Prefabs/FacebookCompleteCanvas"));
            FacebookCompleteCanvasScript cs = hudGo.GetComponent<FacebookCompleteCanvasScript>();

            // Initalizes the prefab
            BaseCanvas.Initialize(cs, layer, sortingOrder);

            return cs;
        }

        public void ClickHandler() {
            Window.Close();
        }
    }
}
