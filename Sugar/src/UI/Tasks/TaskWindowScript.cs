/*
 * Resets the task canvas before every open. It clears RoomsOpened, scrolls the list to the top
 * (normalized position 1), reloads both task lists and selects the advisor tab, then runs the base
 * open.
 */
namespace Sugar.UI.Tasks
{
    public class TaskWindowScript : WindowScript
    {
        public TaskCanvasScript taskCanvas;

        public override void Open(bool allowAnimation = true)
        {
            taskCanvas.RoomsOpened = false;
            taskCanvas.ScrollRect.verticalNormalizedPosition = 1;
            taskCanvas.LoadTasks();
            taskCanvas.SetAdvisorTasksActive(true);

            base.Open(allowAnimation);
        }
    }
}
