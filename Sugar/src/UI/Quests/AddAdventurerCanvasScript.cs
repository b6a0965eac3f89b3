/*
 * Canvas wrapper for the add-adventurer window. Create loads the prefab from Resources, takes its
 * script and registers it on the given layer and sort order; AddAdventurerWindow returns the
 * window cast to its type.
 */
using UnityEngine;

namespace Sugar.UI.Quests
{
    public class AddAdventurerCanvasScript : BaseCanvas
    {
        public AddAdventurerWindowScript AddAdventurerWindow
        {
            get
            {
                return Window as AddAdventurerWindowScript;
            }
        }

        public static AddAdventurerCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject canvasGameObject = (GameObject)Instantiate(Resources.Load("UI/Quests/Prefabs/AddAdventurerCanvas"));
            AddAdventurerCanvasScript script = canvasGameObject.GetComponent<AddAdventurerCanvasScript>();
            BaseCanvas.Initialize(script, layer, sortingOrder);
            return script;
        }
    }
}
