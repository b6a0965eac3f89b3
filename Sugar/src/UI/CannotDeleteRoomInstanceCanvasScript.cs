/*
 * Message box canvas for a room instance that cannot be deleted. Create instantiates its prefab
 * and initializes it with the given layer and sorting order. The Message and ButtonText fields are
 * left for callers to fill. OnClick closes the window.
 */
using Sugar.Services.Engine;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI
{
    public class CannotDeleteRoomInstanceCanvasScript : BaseCanvas
    {
        public Text Message;
        public Text ButtonText;

        public static CannotDeleteRoomInstanceCanvasScript Create(string layer, int sortingOrder)
        {
            // The direct cast throws InvalidCastException, rather than yielding null, when the
            // asset is not a GameObject.
            var gameObject = (GameObject)Instantiate(Resources.Load("UI/MessageBox/Prefabs/CannotDeleteRoomInstanceCanvas"));
            var canvasComponent = gameObject.GetComponent<CannotDeleteRoomInstanceCanvasScript>();

            Initialize(canvasComponent, layer, sortingOrder);

            return canvasComponent;
        }

        public void OnClick()
        {
            Window.Close();
        }
    }
}
