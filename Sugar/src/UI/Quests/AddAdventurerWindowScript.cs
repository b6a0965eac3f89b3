/*
 * Confirms adding an adventurer to a camp by buying the camp's upgrade. Initialize must run first:
 * it stores the camp, its cost and the bank name, and fills the price texts on the owning canvas.
 * The OK button then checks the matching bank balance. If it covers the cost, the button upgrades
 * the camp and calls the optional handler once; otherwise it opens the insufficient-resources
 * prompt for that bank.
 */
using System;
using Sugar.AbstractObjects;
using UnityEngine;
using Sugar.WorldObjects.Camps;
using Sugar.Services.IAPStore;

namespace Sugar.UI.Quests
{
    public class AddAdventurerWindowScript : WindowScript
    {
        /// <summary>
        /// One-shot callback, cleared after a successful OK so it does not fire for a later camp.
        /// </summary>
        public Action AdventurerAddedHandler;

        private CampController camp;
        private int cost;
        private string bankType;

        public void Initialize(CampController campController, Action adventurerAddedHandler=null)
        {
            // A null argument keeps any handler set earlier rather than clearing it.
            if (adventurerAddedHandler!=null)
            {
                AdventurerAddedHandler = adventurerAddedHandler;
            }
            camp = campController;
            cost = campController.UpgradeCost;

            // "Premium" and "Wood" keep their names; any other currency string becomes "Standard",
            // which GetBank maps to Bank1.
            switch (campController.UpgradeCostCurrency)
            {
                case "Premium":
                    bankType = "Premium";
                    break;

                case "Wood":
                    bankType = "Wood";
                    break;

                default:
                    bankType = "Standard";
                    break;
            }

            // The owning canvas must implement IAdventurerCanvas. Both price texts get the same
            // cost.
            IAdventurerCanvas script = UnityGameObject.GetComponent<BaseCanvas>() as IAdventurerCanvas;

            script.GoldText.text = cost.ToString();
            script.JewelsText.text = cost.ToString();
            // One icon is shown only for "Standard" or "Premium"; a wood cost shows neither.
            script.GoldImage.gameObject.SetActive(campController.UpgradeCostCurrency == "Standard");
            script.JewelsImage.gameObject.SetActive(campController.UpgradeCostCurrency == "Premium");
        }

        private Bank GetBank()
        {
            switch (bankType)
            {
                case "Premium": return Application.SystemServices.GlobalData.Bank2;

                case "Wood": return Application.SystemServices.GlobalData.Bank3;

                default: return Application.SystemServices.GlobalData.Bank1;
            }
        }

        public void OkButtonHandler()
        {
            // An equal balance is enough: a cost of 50 with a balance of 50 upgrades.
            if(GetBank().Balance >= cost)
            {
                Application.SystemServices.AudioManager.PlaySound("recruit", true);
                camp.Upgrade();

                if (AdventurerAddedHandler!=null)
                {
                    AdventurerAddedHandler();
                }
                AdventurerAddedHandler = null;

                Close();
            }
            else
            {
                // Otherwise nothing is upgraded and this window is not closed.
                Application.SystemServices.GlobalData.ShowInsufficientResourcesUI(bankType);
            }
        }

        public void CancelButtonHandler()
        {
            Close();
        }
    }
}
