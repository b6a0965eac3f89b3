/*
 * Fills a row of reusable adventurer card slots for the quest window's current type. Initialize
 * must run first: it creates the cards once. RefreshAdventurerCards then walks those cards in
 * order. It marks one card per knight or merchant NPC as available or unavailable, then one add
 * card when the camp can upgrade, then locked cards up to the camp's adventurer limit. The walk
 * indexes AdventurerCards directly, so reaching past the last created card throws.
 */
using System.Collections.Generic;
using Sugar.WorldObjects.Items.Specialty.Npc;
using UnityEngine;

namespace Sugar.UI.Quests
{
    public class AdventurerCardContainerScript : MonoBehaviour
    {
        public QuestWindowScript QuestWindow;
        /// <summary>
        /// A fixed pool filled by Initialize; each refresh retypes and reparents these same cards
        /// instead of creating new ones.
        /// </summary>
        public readonly List<AdventurerCardScript> AdventurerCards = new List<AdventurerCardScript>();

        public void Initialize()
        {
            // Creates exactly four slots, one per pass, using the window's type at the moment of
            // the call.
            for (var i = 0; i < 4; i++)
            {
                AdventurerCards.Add(AdventurerCardScript.Create(QuestWindow.Type, this));
            }
        }

        public void RefreshAdventurerCards()
        {

            IEnumerable<NpcController> npcControllers;
            bool showAddButton;
            Sugar.WorldObjects.Camps.CampController campController = null;
            switch (QuestWindow.Type)
            {
                case QuestWindowScript.QuestType.Knight:
                    npcControllers = Application.SystemServices.SystemManager.NpcManager.KnightControllers;
                    campController = Application.SystemServices.SystemManager.CampManager.GetKnightCamp();
                    // The add card is offered only when the matching camp reports that it can
                    // upgrade.
                    showAddButton = campController.CanUpgrade();
                    break;
                case QuestWindowScript.QuestType.Merchant:
                    npcControllers = Application.SystemServices.SystemManager.NpcManager.MerchantControllers;
                    campController = Application.SystemServices.SystemManager.CampManager.GetMerchantCamp();
                    showAddButton = campController.CanUpgrade();
                    break;
                default:
                    npcControllers = new List<NpcController>();
                    showAddButton = false;
                    Debug.LogWarning("Unsupported quest type");
                    break;
            }

            var i = 0;
            // i counts the slots used so far, so each later phase continues from the next free
            // card.
            foreach (var npc in npcControllers)
            {
                var adventurerCard = AdventurerCards[i];
                // Only an NPC whose state is exactly "Busy" shows as unavailable; every other
                // state counts as available.
                if (npc.State.Current == "Busy")
                {
                    adventurerCard.UpdateType(AdventurerCardScript.CardType.Unavailable);
                }
                else
                {
                    adventurerCard.UpdateType(AdventurerCardScript.CardType.Available);
                }
                // Passing false to SetParent keeps the card's local layout values instead of its
                // world position, and the scale is reset to one after reparenting.
                adventurerCard.transform.SetParent(transform, false);
                adventurerCard.transform.localScale = Vector3.one;
                i++;
            }

           if (showAddButton)
            {
                var addCard = AdventurerCards[i];
                addCard.UpdateType(AdventurerCardScript.CardType.AddNew);
                addCard.transform.SetParent(transform, false);
                addCard.transform.localScale = Vector3.one;
                i++;
            }

            // Locked cards pad from the next free slot up to MaxAdventurers. For example, two
            // NPCs, an add card and a limit of four leave only slot index 3 locked. If i already
            // reaches the limit, nothing is locked.
            while (i < campController.BalancingData.MaxAdventurers)
            {
                var lockedCard = AdventurerCards[i];
                lockedCard.UpdateType(AdventurerCardScript.CardType.Locked);
                lockedCard.transform.SetParent(transform, false);
                lockedCard.transform.localScale = Vector3.one;
                i++;
            }
        }
    }
}
