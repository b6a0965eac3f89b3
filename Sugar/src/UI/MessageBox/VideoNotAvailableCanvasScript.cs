/*
 * A canvas from the VideoNotAvailableCanvas prefab, set up by the shared base initialization; its
 * click handler closes the window and does nothing else.
 */
using UnityEngine;

namespace Sugar.UI.MessageBox
{
    public class VideoNotAvailableCanvasScript : BaseCanvas
    {
        public static VideoNotAvailableCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/MessageBox/Prefabs/VideoNotAvailableCanvas"));

            var canvasScript = canvasObject.GetComponent<VideoNotAvailableCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        public void OnClick()
        {
            Window.Close();
        }
    }
}
