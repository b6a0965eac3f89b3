using System.Collections.Generic;
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.ItemStored
{
    /// <summary>
    /// Tells the player which items a room change sent to storage. The ghosts left where they stood
    /// stay in the world while the canvas is open and are destroyed when it closes.
    /// </summary>
    public class ItemStoredCanvasScript : BaseCanvas
    {
        public Text Message;

        private readonly List<ItemController> items = new List<ItemController>();
        private readonly List<IRenderedObject2D> ghosts = new List<IRenderedObject2D>();

        public static ItemStoredCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/ItemStored/Prefabs/ItemStoredCanvas"));
            var canvasScript = canvasObject.GetComponent<ItemStoredCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            canvasScript.Window.OnWindowClosed += canvasScript.ClearItems;
            return canvasScript;
        }

        /// <summary>
        /// Adds to the items already listed, so several passes of one change show together.
        /// </summary>
        public void SetItems(List<ItemController> stored)
        {
            items.AddRange(stored);
            Message.text = items.Count == 1
                ? string.Format("{0} was moved to storage.", items[0].ToolData.StoreName)
                : string.Format("{0} items were moved to storage.", items.Count);
        }

        public void SetGhosts(List<IRenderedObject2D> storedGhosts)
        {
            ghosts.AddRange(storedGhosts);
        }

        /// <summary>
        /// Empties the list and destroys the ghosts still shown from an earlier change.
        /// </summary>
        public void ClearItems()
        {
            var storageManager = Application.SystemServices.SystemManager.StorageManager;
            ghosts.ForEach(storageManager.DestroyGhost);
            ghosts.Clear();
            items.Clear();
        }

        public void OkClick()
        {
            Window.Close();
        }
    }
}
