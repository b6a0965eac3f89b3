/*
 * Rebuilds the quest card list for the window's type. RefreshQuestCards destroys every existing
 * card, then creates new ones from the quest manager's quests. A quest is kept only if its tool
 * data type is "Knight" or "Merchant" to match the window, and its state is Visible, Available,
 * InProgress or Completed. Story quests come first, then quests are ordered by their Order value.
 * ResetPosition scrolls the list back to its start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Sugar.UI.Quests
{
    public class QuestCardContainerScript : MonoBehaviour
    {
        public readonly List<QuestCardScript> QuestCards = new List<QuestCardScript>();

        public QuestWindowScript QuestWindow;
        public ScrollRect scrollRect;

        public void RefreshQuestCards()
        {
            RemoveQuestCards();
            AddQuestCards();
        }

        public void RemoveQuestCards()
        {
            for (var i = 0; i < QuestCards.Count; i++)
            {
                // Deactivating before Destroy hides the card at once, because Unity only removes
                // destroyed objects at the end of the frame.
                QuestCards[i].gameObject.SetActive(false);
                Destroy(QuestCards[i].gameObject);
            }
            // Clearing drops references to the destroyed objects, so AddQuestCards starts from an
            // empty list.
            QuestCards.Clear();
        }

        public void AddQuestCards()
        {
            IEnumerable<Sugar.Quests.QuestController> quests;
            switch (QuestWindow.Type)
            {
                case QuestWindowScript.QuestType.Knight:
                    quests = Application.SystemServices.SystemManager.QuestManager.Quests.Where(x => x.ToolData.Type == "Knight");
                    break;
                case QuestWindowScript.QuestType.Merchant:
                    quests = Application.SystemServices.SystemManager.QuestManager.Quests.Where(x => x.ToolData.Type == "Merchant");
                    break;
                default:
                    quests = new List<Sugar.Quests.QuestController>();
                    Debug.LogWarning("Unsupported quest type");
                    break;
            }

            var visibleQuests = quests.Where(x => x.State.Current == "Visible" || x.State.Current == "Available" || x.State.Current == "InProgress" || x.State.Current == "Completed");

            // OrderByDescending on a bool puts true, the Story subtype, before false; ThenBy then
            // sorts within each group by Order.
            foreach (var quest in visibleQuests.OrderByDescending(q => q.ToolData.Subtype == "Story").ThenBy(q => q.ToolData.Order))
            {
                var card = QuestCardScript.Create(quest, this);
                card.transform.SetParent(transform, false);
                card.transform.localScale = Vector3.one;
                QuestCards.Add(card);
            }
        }

        public void ResetPosition()
        {
            // Zero is the left edge of horizontal scrolling; clearing the velocity stops leftover
            // inertia from carrying the view away again.
            scrollRect.horizontalNormalizedPosition = 0;
            scrollRect.velocity = Vector2.zero;
        }
    }
}
