/*
 * Instantiates the quest canvas prefab and puts its window into knight or merchant mode. It then
 * runs the shared BaseCanvas setup with the given layer and sorting order.
 */
using UnityEngine;

namespace Sugar.UI.Quests
{
    public class QuestCanvasScript : BaseCanvas
    {
        public QuestWindowScript QuestWindow;

        public static QuestCanvasScript Create(QuestWindowScript.QuestType questType, string layer, int sortingOrder)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("UI/Quests/Prefabs/QuestCanvas"));
            QuestCanvasScript canvas = obj.GetComponent<QuestCanvasScript>();

            // SetQuestType also sets the header texts and initializes the adventurer card
            // container, so these match the type before the canvas is initialized.
            canvas.QuestWindow.SetQuestType(questType);

            BaseCanvas.Initialize(canvas, layer, sortingOrder);
            return canvas;
        }
    }
}
