/*
 * Shows the quest list and the adventurer slots for one quest type. Refreshes are deferred:
 * RefreshContents only sets RefreshPending, and LateUpdate does one rebuild of both containers
 * after the frame's Update calls. Many requests in one frame, such as from each quest card,
 * therefore lead to a single rebuild. Opening requests a refresh and a scroll reset. Closing marks
 * every listed quest card viewed.
 */
using Sugar.WorldObjects.Camps;

namespace Sugar.UI.Quests
{
    using UnityEngine.UI;
    using UnityEngine;
   
    public class QuestWindowScript : WindowScript
    {
        public enum QuestType
        {
            Knight = 0,
            Merchant = 1
        }

        public Text HeaderText;
        public Text AvailableText;

        public QuestCardContainerScript QuestCardContainer;
        public AdventurerCardContainerScript AdventurerCardContainer;

        public QuestType Type { get; private set; }

        /// <summary>
        /// Raised by RefreshContents and cleared by LateUpdate after RefreshContentsImmediately
        /// runs.
        /// </summary>
        public bool RefreshPending { get; private set; }

        /// <summary>
        /// Set on open and consumed by the next rebuild, so the list scrolls back only after
        /// opening and not after later refreshes.
        /// </summary>
        private bool resetPosition;

        private void LateUpdate()
        {
            if (RefreshPending)
            {
                this.RefreshContentsImmediately();
                RefreshPending = false;
            }
        }

        public void SetQuestType(QuestType type)
        {
            this.Type = type;

            switch (type)
            {
                case QuestType.Knight:
                    this.HeaderText.text = "Knight Quests";
                    this.AvailableText.text = "available knights:";
                    break;
                case QuestType.Merchant:
                    this.HeaderText.text = "Trade Routes";
                    this.AvailableText.text = "available merchants:";
                    break;
                default:
                    // Reached only for a value outside the two enum members. AvailableText keeps
                    // whatever it held before.
                    this.HeaderText.text = "Window opened as a non-supported quest type!";
                    break;
            }

            // The adventurer container is initialized each time the type is set, after the labels.
            this.AdventurerCardContainer.Initialize();
        }

        public override void Open(bool allowAnimation = true)
        {
            // Opening an already active window does nothing, so it requests no refresh and no
            // scroll reset.
            if (!this.gameObject.activeSelf)
            {
                base.Open(allowAnimation);

                this.resetPosition = true;
                RefreshContents();
            }
        }

        public override void Close(bool allowAnimation = true)
        {
            base.Close(allowAnimation);

            // Every listed card is marked viewed, so new-quest alerts are gone when the cards are
            // next built.
            foreach (QuestCardScript card in this.QuestCardContainer.QuestCards)
            {
                card.MarkOld();
            }
        }

        /// <summary>
        /// Rebuilds the quest cards before the adventurer cards. Scroll reset happens after the
        /// quest cards exist.
        /// </summary>
        public void RefreshContentsImmediately()
        {
            this.QuestCardContainer.RefreshQuestCards();
            this.AdventurerCardContainer.RefreshAdventurerCards();

            if (this.resetPosition)
            {
                this.QuestCardContainer.ResetPosition();
                this.resetPosition = false;
            }
        }

        public void RefreshContents()
        {
            this.RefreshPending = true;
        }
    }
}
