/*
 * A canvas created from the VisitingFailedCanvas prefab with the shared base initialization; its
 * one button handler closes the window.
 */
using UnityEngine;

namespace Sugar.UI.HudVisiting
{
    public class VisitingFailedCanvasScript : BaseCanvas
    {
        public static VisitingFailedCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/HUD - Visiting/Prefabs/VisitingFailedCanvas"));

            var canvasScript = canvasObject.GetComponent<VisitingFailedCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        #region Event handlers

        /// <summary>
        /// Closing the window is the only action taken here.
        /// </summary>
        public void ReturnHomeClicked()
        {
            Window.Close();
        }
        #endregion
    }
}
