/*
 * Builds the locked-camp canvas from its prefab and sets its label to say which level unlocks
 * building.
 */
using UnityEngine;
using UnityEngine.UI;
using Sugar.WorldObjects;

namespace Sugar.UI.Camps {
    public class CampLockedCanvasScript : BaseCanvas {
        // Fields & Properties
        public Text Label;

        // Create Methods -------------------------------------------------------
        public static CampLockedCanvasScript Create(string layer, int sortingOrder) {
            // Loads the prefab from Resources, instantiates it and takes this script from the new
            // object.
            GameObject campLockedCanvas = (GameObject)Instantiate(Resources.Load("UI/Camps/Prefabs/CampLockedCanvas"));
            CampLockedCanvasScript campLockedCanvasScript = campLockedCanvas.GetComponent<CampLockedCanvasScript>();

            // Initalizes the prefab
            BaseCanvas.Initialize(campLockedCanvasScript, layer, sortingOrder);

            return campLockedCanvasScript;
        }

        /// <summary>
        /// Writes the trading-post text first and overwrites it only when knight is true. The
        /// rich-text color tag shows the level phrase in black.
        /// </summary>
        public void SetLevel(int level, bool knight = false) {
            Label.text = string.Format("Reach <color=\"#000000\">level {0}</color> to build the trading post!", level);
            if (knight)
            {
                Label.text = string.Format("Reach <color=\"#000000\">level {0}</color> to build the knights' camp!", level);
            }
        }
    }
}
