/*
 * Shows the contextual message manager's current message with collapse and expand buttons;
 * ToggleMessage flips that message's Collapsed flag, hides or shows the text to match, then calls
 * UpdateButtons so that at most one button is visible.
 */
using Sugar.ContextualMessages;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.ContextualMessage
{
    public class ContextualMessageCanvasScript : BaseCanvas
    {
        public Button CollapseButton;
        public Button ExpandButton;
        public TextWrapper Text;

        public static ContextualMessageCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/ContextualMessage/Prefabs/ContextualMessageCanvas"));

            var canvasScript = canvasObject.GetComponent<ContextualMessageCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        /// <summary>
        /// The collapsed state is stored on the message object, not on this canvas, and a null
        /// current message throws here.
        /// </summary>
        public void ToggleMessage()
        {
            var message = Application.SystemServices.SystemManager.ContextualMessageManager.CurrentMessage;
            message.Collapsed = !message.Collapsed;
            Text.UnityGameObject.SetActive(!message.Collapsed);
            UpdateButtons();
        }

        public void UpdateButtons()
        {
            var message = Application.SystemServices.SystemManager.ContextualMessageManager.CurrentMessage;
            // A collapsable message shows Collapse while expanded and Expand while collapsed; a
            // non-collapsable one shows neither.
            if (message.Collapsable)
            {
                CollapseButton.gameObject.SetActive(!message.Collapsed);
                ExpandButton.gameObject.SetActive(message.Collapsed);
            }
            else
            {
                CollapseButton.gameObject.SetActive(false);
                ExpandButton.gameObject.SetActive(false);
            }
        }
    }
}
