/*
 * Fills a quest's cost header from its tool data. SetValues is the entry point. It writes the
 * currency cost and the duration, with a short unit label from GetTimeUnitsString. It then calls
 * SetAdventurers to show the knight or merchant icon and the number of adventurers required.
 */
using System;
using Sugar.Quests;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Quests
{
    public class CostHeaderPanelScript : MonoBehaviour
    {
        public GameObject KnightIcon;
        public GameObject MerchantIcon;
        public Text CurrencyCostText;
        public Text TimeCostText;
        public Text TimeUnitsText;
        public Text AdventurerCostText;

        public void SetValues(Quest questToolData)
        {
            // If the quest is premium-only, just show the premium cost
            if (questToolData.Cost.PremiumEnabled)
            {
                // When premium is enabled, the premium amount is still shown, but this warning is
                // logged every time the header is filled.
                Debug.LogWarning("Warning: Quest UI not configured to support quests that cost premium currency!");
                this.CurrencyCostText.text = questToolData.Cost.Premium.ToString();
            }
            else
            {
                this.CurrencyCostText.text = questToolData.Cost.Standard.ToString();
            }

            this.TimeCostText.text = questToolData.Duration.Value.ToString();
            this.TimeUnitsText.text = GetTimeUnitsString(questToolData.Duration.Units);
            
            SetAdventurers(questToolData);
        }

        private void SetAdventurers(Quest questToolData)
        {
            int cost;

            // Only the exact string "Knight" selects the knight icon and knight count. Any other
            // Type, including null, is treated as a merchant quest.
            switch (questToolData.Type)
            {
                case "Knight":
                    cost = questToolData.Cost.Knights;
                    this.KnightIcon.SetActive(true);
                    this.MerchantIcon.SetActive(false);
                    break;
                default:
                    cost = questToolData.Cost.Merchants;
                    this.KnightIcon.SetActive(false);
                    this.MerchantIcon.SetActive(true);
                    break;
            }

            this.AdventurerCostText.text = cost.ToString();
        }

        /// <summary>
        /// Labels are fixed and singular whatever the amount, e.g. a duration of 3 days shows "3"
        /// and "day". Any unit other than days, hours or minutes falls through to "sec".
        /// </summary>
        private static String GetTimeUnitsString(DurationUnits units)
        {
            switch (units)
            {
                case DurationUnits.Days:
                    return "day";
                case DurationUnits.Hours:
                    return "hr";
                case DurationUnits.Minutes:
                    return "min";
                default:
                    return "sec";
            }
        }
    }
}
