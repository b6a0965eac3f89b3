/*
 * Canvas for the task screen, holding advisor (general) tasks and room tasks under two tabs.
 * Create instantiates the prefab, runs the shared canvas setup and builds an endless pulse for the
 * inactive room tab. LoadTasks rebuilds both lists from the tasks manager in sorted order. If any
 * visible room task is unviewed, it turns on the room tab alert and starts the pulse. A click on
 * the task screen marks tasks viewed, may clear the manager's new-task alert, and closes the
 * window.
 */
using DG.Tweening;
using Sugar.Tasks.GeneralTasks;
using Sugar.Tasks.RoomTasks;

namespace Sugar.UI.Tasks
{
    using UnityEngine;
    using Application = Sugar.Application;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using System;
    using System.Linq;

    public class TaskCanvasScript : BaseCanvas
    {
        public RectTransform TaskPanel;
        public ScrollRect ScrollRect;

        public GameObject AdvisorTasks;
        public GameObject RoomTasks;

        public Image RoomTaskInactiveTabImage;
        public GameObject RoomTaskInactiveTabAlert;

        public TaskTabGroupScript tabGroup;

        public TaskScreenScript TaskScreen;

        private List<RoomTaskScript> roomTaskList = new List<RoomTaskScript>();
        private List<GeneralTaskScript> generalTaskList = new List<GeneralTaskScript>();

        /// <summary>
        /// Built once by InitializePulseSequence. ShowRoomTaskTabAlert plays or rewinds it, so it
        /// must exist before LoadTasks runs; Create sees to that.
        /// </summary>
        Sequence roomPulseSequence;

        /// <summary>
        /// Tells TaskScreenClickHandler whether room tasks are also marked viewed. The window's
        /// Open and the screen click both reset it to false.
        /// </summary>
        public bool RoomsOpened { get; set; }

        public static TaskCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject obj = Instantiate(Resources.Load("UI/Tasks/Prefabs/TaskCanvas")) as GameObject;
            TaskCanvasScript taskCanvas = obj.GetComponent<TaskCanvasScript>();

            Initialize(taskCanvas, layer, sortingOrder);

            taskCanvas.InitializePulseSequence();
            
            return taskCanvas;
        }

        public void InitializePulseSequence()
        {
            // 0.45 s in each direction; with yoyo looping, one full pulse out and back lasts 0.9
            // s.
            float pulseDuration = 0.9f / 2;

            Color roomInactiveColor = new Color32(124, 90, 0, 255);
    
            this.roomPulseSequence = this.CreatePulseSequence(
                this.RoomTaskInactiveTabImage.rectTransform,
                this.RoomTaskInactiveTabImage,
                roomInactiveColor, 
                pulseDuration);

        }

        private Sequence CreatePulseSequence(RectTransform scaleTargetTransform, Image fadeTarget, Color endColor, float duration)
        {
            Sequence pulseSequence = DOTween.Sequence();

            // Fades the image's material color toward endColor while the scale tween below grows
            // the tab.
            Tweener colorTween = DOTween.To(() => fadeTarget.material.color, x => fadeTarget.material.color = x, endColor, duration).SetEase(Ease.InSine);

            // The tab grows to 104 percent of its normal size at the peak of each pulse.
            Vector3 endVec3 = Vector3.one * 1.04f;
            Tweener scaleTween = DOTween.To(() => scaleTargetTransform.localScale, 
                                            x => scaleTargetTransform.localScale = x, 
                                            endVec3, 
                                            duration).SetEase(Ease.InSine);

            // Both tweens are inserted at time 0, so color and scale change together.
            pulseSequence.Insert(0, colorTween);
            pulseSequence.Insert(0, scaleTween);

            // -1 repeats forever; Yoyo plays each loop forward and then backward.
            pulseSequence.SetLoops(-1, LoopType.Yoyo);

            return pulseSequence;
        }

        public void SetAdvisorTasksActive(bool value)
        {
            tabGroup.SetAdvisor(value);

            // Besides setting the advisor state on the tab group, this selects the matching tab:
            // true the advisor tab, false the room tab.
            if (value == true)
            {
                this.tabGroup.TabClicked(this.tabGroup.AdvisorTab);
            }
            else
            {
                this.tabGroup.TabClicked(this.tabGroup.RoomTab);
            }
        }

        public void LoadTasks()
        {
            var roomTaskControllers = Application.SystemServices.SystemManager.TasksManager.ActiveRoomTasks;
            LoadRoomTasks(roomTaskControllers);

            var taskControllers = Application.SystemServices.SystemManager.TasksManager.ActiveGeneralTasks;
            LoadGeneralTasks(taskControllers);

            // True only when some room task is both unviewed and visible; an empty list gives
            // false.
            var show = roomTaskControllers.Any(t => t.Viewed == false && t.IsVisible() == true);
            ShowRoomTaskTabAlert(show);

        }

        public void ShowRoomTaskTabAlert(bool show)
        {
            RoomTaskInactiveTabAlert.SetActive(show);
            if (show == true)
            {
                // The color is reset to black before playing, so the pulse starts from black.
                RoomTaskInactiveTabImage.material.color = Color.black;
                roomPulseSequence.Play();
            }
            else
            {
                // Rewind returns the tweens to their start; the color is then set back to black.
                roomPulseSequence.Rewind();
                RoomTaskInactiveTabImage.material.color = Color.black;
            }
        }

        public void LoadGeneralTasks(List<GeneralTaskController> taskControllers)
        {
            // remove current task objects
            foreach (var task in generalTaskList)
            {
                // Old task objects are disposed and the list cleared before the new set is built,
                // so nothing is listed twice.
                task.Dispose();
            }

            generalTaskList.Clear();

            // Sort
            var sortedTaskList = taskControllers.ToList();
            sortedTaskList.Sort();

            // re-create
            foreach (var taskController in sortedTaskList)
            {
                this.CreateGeneralTask(taskController);
            }
        }

        public void LoadRoomTasks(List<RoomTaskController> taskControllers)
        {
            // remove current task objects
            foreach (var task in roomTaskList)
            {
                task.Dispose();
            }
            roomTaskList.Clear();

            // Sort
            var sortedTaskList = taskControllers.ToList();
            sortedTaskList.Sort();

            // re-create
            foreach (var taskController in sortedTaskList)
            {
                this.CreateRoomTask(taskController);
            }
        }

        private void CreateGeneralTask(GeneralTaskController taskController)
        {
            var task = GeneralTaskScript.Get(taskController);

            GameObject obj = AdvisorTasks;
            task.gameObject.name = "Task";

            // Parenting with worldPositionStays false keeps the prefab's local layout values; the
            // scale is then forced to 1.
            task.gameObject.transform.SetParent(obj.transform, false);
            task.transform.localScale = Vector3.one;

            generalTaskList.Add(task);
        }

        private void CreateRoomTask(RoomTaskController taskController)
        {
            var task = RoomTaskScript.Create(taskController);

            GameObject obj = RoomTasks;
            task.gameObject.name = "Task";

            task.gameObject.transform.SetParent(obj.transform, false);
            task.transform.localScale = Vector3.one;

            roomTaskList.Add(task);
        }

        public void TaskScreenClickHandler()
        {
            // Tasks are marked viewed only after tutorial A is completed. Before that, the click
            // just clears RoomsOpened and closes the window.
            if (Application.SystemServices.GlobalData.IsTutorialACompleted)
            {
                this.MarkTasksAsOld(RoomsOpened);
            }

            this.RoomsOpened = false;

            this.Window.Close();
        }

        public void MarkTasksAsOld(bool includeRoomTasks)
        {
            foreach (GeneralTaskScript generalTaskScript in this.generalTaskList)
            {
                generalTaskScript.MarkOld();
            }

            // Room tasks are marked viewed only when requested, while general tasks are always
            // marked.
            if (includeRoomTasks)
            {
                foreach (TaskScript roomTaskScript in this.roomTaskList)
                {
                    roomTaskScript.MarkOld();
                }
            }

            // The manager's alert is cleared when room tasks were marked, or when every room task
            // is already viewed or invisible. All is true for an empty list, so no room tasks also
            // clears it.
            if (includeRoomTasks || this.roomTaskList.All(t => t.IsViewedOrInvisible()))
            {
                Application.SystemServices.SystemManager.TasksManager.ShowNewTaskAlert(false);
            }
        }
    }
}
