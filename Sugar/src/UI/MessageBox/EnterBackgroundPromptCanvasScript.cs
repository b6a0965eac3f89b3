/*
 * A prompt canvas from the EnterBackgroundPromptCanvas prefab with two handlers: OK closes the
 * window and then sends the app to the background, and Cancel only closes it.
 */
using UnityEngine;

namespace Sugar.UI.MessageBox
{
    public class EnterBackgroundPromptCanvasScript : BaseCanvas
    {
        public static EnterBackgroundPromptCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/MessageBox/Prefabs/EnterBackgroundPromptCanvas"));

            var canvasScript = canvasObject.GetComponent<EnterBackgroundPromptCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        #region Event handlers

        /// <summary>
        /// Closing first means the prompt is already gone when the app is backgrounded.
        /// </summary>
        public void OkClickHandler()
        {
            Window.Close();
            Application.SystemServices.SendAppToBackground();
        }

        public void CancelClickHandler()
        {
            Window.Close();
        }
        #endregion

    }
}
