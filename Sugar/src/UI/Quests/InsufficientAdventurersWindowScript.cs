/*
 * Tells the player a quest lacks adventurers, and closes itself once enough are free. Initialize
 * stores the quest and the needed count: knights if knights are enabled in the quest cost,
 * merchants otherwise. UpdateUI then runs every LateUpdate. It compares that count with the NPC
 * manager's available knights or merchants, chosen by quest type, and closes the window when the
 * need is met.
 */
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.Quests;
using UnityEngine;

namespace Sugar.UI.Quests
{
    public class InsufficientAdventurersWindowScript : WindowScript
    {
        public QuestController QuestController { get; protected set; }
        public int RequiredAdventurers { get; protected set; }

        public GameObject KnightContainer;
        public GameObject MerchantContainer;

        /// <summary>
        /// Needs Initialize to have set QuestController before the first frame, since UpdateUI
        /// reads it.
        /// </summary>
        void LateUpdate()
        {
            UpdateUI();
        }

        public void Initialize(QuestController questController)
        {
            QuestController = questController;
            if (questController.ToolData.Cost.KnightsEnabled)
            {
                RequiredAdventurers = questController.ToolData.Cost.Knights;
            }
            else
            {
                RequiredAdventurers = questController.ToolData.Cost.Merchants;
            }
            UpdateUI();
        }

        public void OkClickHandler()
        {
            Close();
        }

        void UpdateUI()
        {
            var availableAdventurers = 0;
            NpcManager npcManager = Application.SystemServices.SystemManager.NpcManager;
            // Example: a Knight quest needing 3 stays open with 2 free knights and closes on the
            // frame a third becomes free.
            switch (QuestController.ToolData.Type)
            {
                case "Knight":
                    availableAdventurers = npcManager.AvailableKnights;
                    KnightContainer.SetActive(true);
                    MerchantContainer.SetActive(false);
                    break;

                case "Merchant":
                    availableAdventurers = npcManager.AvailableMerchants;
                    KnightContainer.SetActive(false);
                    MerchantContainer.SetActive(true);
                    break;

                default:
                    // For an unknown type the available count stays 0, so the window closes only
                    // if the requirement is 0 or less.
                    Application.LogWarning("Warning: unsupported quest type!");
                    break;
            }

            if (availableAdventurers >= RequiredAdventurers)
            {
                Close();
            }
        }

        private enum PromptType
        {
            UpgradeCamp,
            RushAdventurers,
            NotSet
        }
    }
}
