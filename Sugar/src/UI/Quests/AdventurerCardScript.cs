/*
 * Builds and drives one adventurer slot card in the quest window. Create picks the knight or
 * merchant card prefab from the quest type, then stores that type and the owning container on the
 * new card. UpdateType switches the card between its four looks. AddNPC opens the matching hire
 * window and gives it the knight or merchant camp. It also passes the container's
 * RefreshAdventurerCards as a callback, so the slots can be redrawn after a hire.
 */
using Sugar.WorldObjects.Camps;

namespace Sugar.UI.Quests
{
    using UnityEngine;
    using Application = Sugar.Application;
    using Sugar.Quests;
    using UnityEngine.UI;

    public class AdventurerCardScript : MonoBehaviour
    {
        public GameObject ActiveImage;
        public GameObject AvailableImage;
        public GameObject LockedImage;
        public GameObject AddButton;

        /// <summary>
        /// Set only in Create. AddNPC reads it, so a card has to be built through Create before its
        /// add button is used.
        /// </summary>
        private AdventurerCardContainerScript parentContainer;
        /// <summary>
        /// Chooses which hire canvas AddNPC opens and which camp GetAdventurerCamp returns.
        /// </summary>
        private QuestWindowScript.QuestType questType;

        /// <summary>
        /// Card Types
        /// </summary>
        public enum CardType
        {
            Available = 0,
            Unavailable = 1,
            AddNew = 2,
            Locked = 3
        }

        public static AdventurerCardScript Create(QuestWindowScript.QuestType questType, AdventurerCardContainerScript container)
        {
            // Knight loads the knight card prefab. Merchant, or any other value, loads the
            // merchant card prefab.
            GameObject obj = questType == QuestWindowScript.QuestType.Knight
                           ? Instantiate(Resources.Load<GameObject>("UI/Quests/Prefabs/KnightNPCCard"))
                           : Instantiate(Resources.Load<GameObject>("UI/Quests/Prefabs/MerchantNPCCard"));
            AdventurerCardScript card = obj.GetComponent<AdventurerCardScript>();
            card.SetQuestType(questType);
            card.parentContainer = container;
            return card;
        }

        /// <summary>
        /// Update the card type to set the correct appearance of the card
        /// </summary>
        /// <param name="cardType">type of card</param>
        public void UpdateType(CardType cardType)
        {
            // All four visuals are hidden first, so exactly one is on after the switch, whatever
            // the card showed before.
            AddButton.SetActive(false);
            ActiveImage.SetActive(false);
            LockedImage.SetActive(false);
            AvailableImage.SetActive(false);

            switch (cardType)
            {
                case CardType.AddNew:
                    AddButton.SetActive(true);
                    break;
                // Available and any value not listed here share the available image.
                case CardType.Available:
                default:
                    AvailableImage.SetActive(true);
                    break;
                // Unavailable turns on ActiveImage, not a separate unavailable image.
                case CardType.Unavailable:
                    ActiveImage.SetActive(true);
                    break;
                case CardType.Locked:
                    LockedImage.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Sets the QuestType so the Adventurer Card knows what type of Adventurers it should be adding.
        /// </summary>
        public void SetQuestType(QuestWindowScript.QuestType type)
        {
            this.questType = type;
        }

        /// <summary>
        /// Handles the functionality of clicking the "Add NPC" button
        /// </summary>
        public void AddNPC()
        {
            // Every type other than Knight takes the merchant branch.
            if (this.questType == QuestWindowScript.QuestType.Knight)
            {
                HireKnightCanvasScript canvas = Application.SystemServices.SceneResources.UIManager.HireKnightCanvas as HireKnightCanvasScript;
                // The window receives the knight camp and the container's refresh method as a
                // callback.
                canvas.AddAdventurerWindow.Initialize(this.GetAdventurerCamp(), this.parentContainer.RefreshAdventurerCards);
                canvas.Window.Open();
            }
            else
            {
                HireMerchantCanvasScript canvas = Application.SystemServices.SceneResources.UIManager.HireMerchantCanvas as HireMerchantCanvasScript;
                canvas.AddAdventurerWindow.Initialize(this.GetAdventurerCamp(), this.parentContainer.RefreshAdventurerCards);
                canvas.Window.Open();
            }
        }

        /// <summary>
        /// Gets the Adventurer Camp (Knight or Merchant)
        /// </summary>
        private CampController GetAdventurerCamp()
        {
            switch (this.questType)
            {
                case QuestWindowScript.QuestType.Knight:
                    return Application.SystemServices.SystemManager.CampManager.GetKnightCamp();
                case QuestWindowScript.QuestType.Merchant:
                    return Application.SystemServices.SystemManager.CampManager.GetMerchantCamp();
                // Reached only when questType holds a value outside the enum's two members. In
                // that case the hire window is initialized with a null camp.
                default:
                    Application.LogWarning("Warning!  Unsupported quest type!");
                    return null;
            }
        }
    }
}
