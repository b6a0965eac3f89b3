/*
 * Creates the new-quest panel from its prefab, anchored at its center.
 */
using UnityEngine;
using Sugar.WorldObjects;

namespace Sugar.UI.Camps {
    public class NewQuestWindowScript : IndicatorCanvasControl {
        // Create Methods -------------------------------------------------------
        public static NewQuestWindowScript Create() {
            GameObject questWindow = (GameObject)Instantiate(Resources.Load("UI/Camps/Prefabs/NewQuestPanel"));
            NewQuestWindowScript questWindowScript = questWindow.GetComponent<NewQuestWindowScript>();
            // The anchor is set before Init runs.
            questWindowScript.AnchorPoint = Origin.Center;
            questWindowScript.Init();

            return questWindowScript;
        }
    }
}
