/*
 * Turns a click on the task screen into a close: the canvas runs its click handler, then the
 * window moves to the "NotSet" game sub-state. Clicks are ignored while the window is still
 * opening or closing.
 */
using static Sugar.Enums;
using UnityEngine;

namespace Sugar.UI.Tasks
{
    public class TaskScreenScript : MonoBehaviour
    {
        public TaskWindowScript TaskWindow;
        public TaskCanvasScript TaskCanvas;

        public void Clicked()
        {
            if (TaskWindow.IsOpening == false && TaskWindow.IsClosing == false)
            {
                this.TaskCanvas.TaskScreenClickHandler();

                this.TaskWindow.NextState(typeof(GameSubStates), "NotSet");
            }
        }
    }
}
