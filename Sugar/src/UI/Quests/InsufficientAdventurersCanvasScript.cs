/*
 * Canvas wrapper for the insufficient-adventurers window. Create instantiates the prefab from
 * Resources, takes its script and registers it on the given sorting layer and order; the property
 * returns the window cast to its type.
 */
using UnityEngine;

namespace Sugar.UI.Quests
{
    public class InsufficientAdventurersCanvasScript : BaseCanvas
    {
        public InsufficientAdventurersWindowScript InsufficientAdventurersWindow
        {
            get
            {
                return Window as InsufficientAdventurersWindowScript;
            }
        }

        public static InsufficientAdventurersCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject canvasGameObject = (GameObject)Instantiate(Resources.Load("UI/Quests/Prefabs/InsufficientAdventurersCanvas"));
            InsufficientAdventurersCanvasScript script = canvasGameObject.GetComponent<InsufficientAdventurersCanvasScript>();
            BaseCanvas.Initialize(script, layer, sortingOrder);
            return script;
        }
    }
}
