/*
 * A notice canvas loaded from its prefab and set up on the given layer and sorting order; its OK
 * handler closes the window it sits in.
 */
using UnityEngine;

namespace Sugar.UI.MyKingdom
{
    public class NoCastlesFoundCanvasScript : BaseCanvas
    {
        public static NoCastlesFoundCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject visuals = (GameObject)Instantiate(Resources.Load("UI/My Kingdom/Prefabs/NoCastlesFound"));
            NoCastlesFoundCanvasScript script = visuals.GetComponent<NoCastlesFoundCanvasScript>();
            Initialize(script, layer, sortingOrder);
            return script;
        }

        public void OKButtonHandler()
        {
            Window.Close();
        }
    }
}
