/*
 * Shows the task-complete popup. Create builds the canvas from its prefab, gives the window a
 * reference back to this canvas, and returns the canvas to the UI manager whenever the window
 * closes. SetTask stores the task, writes its title and shows each XP, standard and premium reward
 * panel only when that reward is above zero. OkClick leaves design mode unless the selected item
 * has a quest reward, closes this window, and then closes the knight and merchant canvases when
 * the UI manager has them.
 */
using Sugar.Tasks;
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.TaskComplete
{
    public class TaskCompleteCanvasScript : BaseCanvas
    {
        public Text Title;
        public GameObject XpPanel;
        public Text XpAmount;
        public GameObject GoldPanel;
        public Text GoldAmount;
        public GameObject GemsPanel;
        public Text GemsAmount;

        public TaskData taskData; //keep a reference to the task that is shown for post reporting

        public TaskCompleteWindowScript TaskCompleteCanvasWindow { get { return Window as TaskCompleteWindowScript; } }

        public static TaskCompleteCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject clone = GameObject.Instantiate(Resources.Load("UI/TaskComplete/Prefabs/TaskCompleteCanvas")) as GameObject;
            TaskCompleteCanvasScript canvasScript = clone.GetComponent<TaskCompleteCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            // The window's Close reads taskData through this reference, so it is set before the
            // canvas is handed out.
            canvasScript.TaskCompleteCanvasWindow.canvasScript = canvasScript;

            // Registered once per created canvas; every close hands the canvas back to the UI
            // manager for reuse.
            canvasScript.GetWindow().OnWindowClosed += () =>
            {
                Application.SystemServices.SceneResources.UIManager.ReturnCanvas<TaskCompleteCanvasScript>(canvasScript);
            };

            return canvasScript;
        }

        /// <summary>
        /// Must be called before the window is closed in the normal engine state, since Close
        /// reports the stored task.
        /// </summary>
        public void SetTask(TaskData task)
        {
            taskData = task;

            Title.text = task.Title;

            // XP reward
            if (task.Reward.XP > 0)
            {
                // Set as active
                XpPanel.SetActive(true);

                // Set reward count
                XpAmount.text = task.Reward.XP.ToString();
            }
            else
            {
                // Set as inactive
                XpPanel.SetActive(false);
            }

            // Standard currency reward
            if (task.Reward.Standard > 0)
            {
                // Set as active
                GoldPanel.SetActive(true);

                // Set reward count
                GoldAmount.text = task.Reward.Standard.ToString();
            }
            else
            {
                // Set as inactive
                GoldPanel.SetActive(false);
            }

            // Premium currency reward
            if (task.Reward.Premium > 0)
            {
                // Set as active
                GemsPanel.SetActive(true);

                // Set reward count
                GemsAmount.text = task.Reward.Premium.ToString();
            }
            else
            {
                // Set as inactive
                GemsPanel.SetActive(false);
            }
        }

        //CONTROLS
        public void OkClick()
        {
            // Stays false when nothing is selected or the selection isn't an ItemController,
            // because the "as" cast then gives null.
            bool isQuestRelated = false;
            ItemController item = Application.SystemServices.GlobalData.SelectedItem as ItemController;

            if (item != null)
            {
                // A selected item counts as quest-related when its tool data has a quest reward.
                isQuestRelated = (item.ToolData.QuestReward != null);
            }

            Global globalData = Application.SystemServices.GlobalData;
            // Only design mode with a non-quest selection switches to "Normal" and removes the
            // rotate, place and sell window; with a quest item the game stays in design mode.
            if (globalData.GameState.Current == "Design" && isQuestRelated == false)
            {
                globalData.GameState.Set("Normal");
                IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
                indicatorCanvas.Remove<ContextualRotatePlaceSellWindowScript>();
            }

            //close this window
            this.Window.Close();

            //close knight and merchant windows
            ICanvas knightCanvas = Application.SystemServices.SceneResources.UIManager.KnightCanvas;
            if (knightCanvas != null)
            {
                // Close(true) allows the closing animation; these canvases close after this popup.
                knightCanvas.GetWindow().Close(true);
            }

            ICanvas merchantCanvas = Application.SystemServices.SceneResources.UIManager.MerchantCanvas;
            if (merchantCanvas != null)
            {
                merchantCanvas.GetWindow().Close(true);
            }
        }
    }
}
