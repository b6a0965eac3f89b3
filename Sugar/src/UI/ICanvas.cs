using UnityEngine;

namespace Sugar.UI
{

    /// <summary>
    /// Represents a canvas in the UI, Canvases manage game objects and perform handling of the buttons on the canvases.
    /// </summary>
    public interface ICanvas
    {
        /// <summary>
        /// Canvas access through a method.
        /// </summary>
        GameObject GetGameObject();
        IWindow GetWindow();
        void ClearHandlers();
    }
}
