/*
 * Grants a fixed amount of one currency when a specialty item in the world is clicked, and can
 * take that grant back. OnClicked acts only in the Normal game state: Collect adds the amount to
 * the bank matching Currency and plays the effect, then listeners are told through ItemClicked,
 * the delegate is detached and the item is destroyed. Return subtracts the same amount, and only
 * after a click, so it undoes Collect; Cleanup tears down an item through the system manager.
 */
using System;
using Sugar.Common;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items.Specialty;
using UnityEngine;

namespace Sugar
{
    public class ResourceSpecialtyItemDelegate : ISpecialtyItemDelegate
    {
        private SpecialtyItemController specialtyItem;
        /// <summary>
        /// Fixed at construction; Collect and Return both use it, so a Return takes back exactly
        /// the amount an earlier Collect granted.
        /// </summary>
        private readonly int amount;

        public bool IsItemClicked { get; protected set; }
        public Action ItemClicked { get; set; }
        public string Currency { get; set; }

        public ResourceSpecialtyItemDelegate(SpecialtyItemController item, string currency, int collectionAmount)
        {
            Currency = currency;
            specialtyItem = item;
            amount = collectionAmount;
        }

        public void OnCreated(SpecialtyItemController controller)
        {
        }

        public void OnClicked(SpecialtyItemController controller)
        {
            if (Application.SystemServices.GlobalData.GameState.Current == "Normal")
            {
                Collect();
                // The bounds are read before the item is destroyed, so the navigation update can
                // still cover the area the item occupied.
                var bounds = controller.RenderedObject.BoxCollider.bounds;
                IsItemClicked = true;
                if (ItemClicked != null)
                    ItemClicked();
                controller.SpecialtyItemDelegate = null;
                Application.SystemServices.NavManager.QueueUpdate(bounds);

                Application.SystemServices.SystemManager.SpecialtyItemManager.Destroy(controller);
            }
        }

        public void OnNewStateEntered(SpecialtyItemController controller)
        {
        }

        public void OnInteractiveStateChanged(SpecialtyItemController controller)
        {
        }

        public void OnRenderStateChanged(SpecialtyItemController controller)
        {
        }

        public void OnStateChanged(SpecialtyItemController controller)
        {
        }

        public void Cleanup()
        {
            ItemClicked = null;
            specialtyItem.SpecialtyItemDelegate = null;
            Application.SystemServices.SystemManager.Destroy(specialtyItem);
            specialtyItem = null;
        }

        /// <summary>
        /// The bank display is locked around the change and unlocked after it. Premium goes to
        /// Bank2, Standard to Bank1 and Wood to Bank3, and each sets its first-collected flag; e.g.
        /// amount 25 with Currency "Wood" raises Bank3 by 25. Any other currency changes no bank
        /// but still posts both messages.
        /// </summary>
        private void Collect()
        {
            var effectsManager = Application.SystemServices.SystemManager.EffectsManager;
            var globalData = Application.SystemServices.GlobalData;

            Messages.Post(MessageType.Bank, AbstractObjects.BankMessage.LockDisplay);

            switch (Currency)
            {
                case "Premium":
                    globalData.Bank2.Balance += amount;
                    globalData.InitialGemsCollected = true;
                    effectsManager.PremiumAdded(amount, specialtyItem.RenderedItem);
                    break;

                case "Standard":
                    Application.SystemServices.GlobalData.Bank1.Balance += amount;
                    globalData.InitialGoldCollected = true;
                    effectsManager.StandardAdded(amount, specialtyItem.RenderedItem);
                    break;

                case "Wood":
                    Application.SystemServices.GlobalData.Bank3.Balance += amount;
                    globalData.InitialWoodCollected = true;
                    effectsManager.WoodAdded(amount, specialtyItem.RenderedItem);
                    break;
            }
            Messages.Post(MessageType.Bank, AbstractObjects.BankMessage.UnlockDisplay);
        }

        public void Return()
        {
            // Without a prior click nothing was granted, so nothing is taken back; an unknown
            // currency also changes no bank.
            if (IsItemClicked)
            {
                switch (Currency)
                {
                    case "Premium":
                        Application.SystemServices.GlobalData.Bank2.Balance -= amount;
                        break;
                    case "Standard":
                        Application.SystemServices.GlobalData.Bank1.Balance -= amount;
                        break;
                    case "Wood":
                        Application.SystemServices.GlobalData.Bank3.Balance -= amount;
                        break;
                }
            }
        }
    }
}
