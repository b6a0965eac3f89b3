using Sugar.Quests;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.QuestComplete
{
    /// <summary>
    /// Queued alert telling the player a knight quest has finished, or that a new visitor has come
    /// to a room. Each showing is a pooled canvas that goes back to the UIManager when it closes.
    /// </summary>
    public class QuestCompleteCanvasScript : BaseCanvas
    {
        public Text Title;
        public Text Message;

        public static QuestCompleteCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/QuestComplete/Prefabs/QuestCompleteCanvas"));
            var canvasScript = canvasObject.GetComponent<QuestCompleteCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            canvasScript.GetWindow().OnWindowClosed += () =>
            {
                Application.SystemServices.SceneResources.UIManager.ReturnCanvas<QuestCompleteCanvasScript>(canvasScript);
            };
            return canvasScript;
        }

        public void SetQuest(Quest quest)
        {
            Title.text = "Quest Complete!";
            Message.text = string.Format("{0} is complete. Visit the knights' camp to claim your reward!", quest.Name);
        }

        public void SetArrival()
        {
            Title.text = "A New Arrival!";
            Message.text = "Someone new has moved into your castle.";
        }

        public void OkClick()
        {
            Window.Close();
        }
    }
}
