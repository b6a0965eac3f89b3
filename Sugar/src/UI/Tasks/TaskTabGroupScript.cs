/*
 * Switches a task panel between an advisor view and a room view. The tab toggle handlers act only
 * when a tab becomes selected, and SetAdvisor shows one sign and task list while hiding the other
 * and points the scroll view at whichever list is visible.
 */
using UnityEngine;
using Sugar.Common;

namespace Sugar.UI.Tasks {
	public class TaskTabGroupScript : TabGroupScript {

		public TaskCanvasScript TaskCanvas;
		public GameObject AdvisorSign;
		public GameObject RoomSign;
		public GameObject AdvisorTasks;
		public GameObject RoomTasks;
		public UnityEngine.UI.ScrollRect ViewPort;
		public GameObject RoomTab;
		public GameObject AdvisorTab;

		public void AdvisorTabClicked( bool selected ){
			if ( selected ){
				SetAdvisor(true);
			}
		}

        public void RoomTabClicked(bool selected)
        {
            if (selected)
            {
                SetAdvisor(false);
                // RoomsOpened is set only here, so calling SetAdvisor(false) directly switches
                // views without marking rooms as opened.
                TaskCanvas.RoomsOpened = true;
            }
        }

		public void SetAdvisor( bool advisor ){
			AdvisorSign.SetActive( advisor );
			AdvisorTasks.SetActive( advisor );
			RoomSign.SetActive( !advisor );
			RoomTasks.SetActive( !advisor );

			if (advisor)
			{
				ViewPort.content = AdvisorTasks.GetComponent<RectTransform>();
			}
			else
			{
                // Showing the room view clears the room tab's alert.
                TaskCanvas.ShowRoomTaskTabAlert(false);
                // The scroll rect must scroll the visible list, so its content is swapped along
                // with the active lists.
                ViewPort.content = RoomTasks.GetComponent<RectTransform>();
			}
		}
	}
}
