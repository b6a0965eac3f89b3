/*
 * Tutorial version of the collectible specialty item: a click grants a starting-config amount of
 * one currency, removes the item's tutorial arrow and destroys the item. While the delegate is
 * alive, the item's GameObject sits on the tutorial manager's world-camera layer, and Cleanup puts
 * it back on its own layer if it was never clicked. Return takes back what Collect granted, and
 * only after a click. Unlike the regular resource delegate, the click is not limited to one game
 * state.
 */
using System;
using Sugar.Balancing;
using Sugar.Common;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items.Specialty;
using UnityEngine;

namespace Sugar
{
    public class TutorialSpecialtyItemDelegate : ISpecialtyItemDelegate
    {
        private SpecialtyItemController specialtyItem;
        /// <summary>
        /// Name of the layer the item had before the constructor moved it, kept so Cleanup can
        /// restore it.
        /// </summary>
        private string layer;

        public bool IsItemClicked { get; protected set; }
        public Action ItemClicked { get; set; }
        public string Currency { get; set; }

        public TutorialSpecialtyItemDelegate(SpecialtyItemController item, string currency)
        {
            Currency = currency;
            specialtyItem = item;
            layer = LayerMask.LayerToName(specialtyItem.RenderedObject.UnityGameObject.layer);
            var worldCameraLayerName = Application.SystemServices.SystemManager.TutorialManager.WorldCameraLayerName;
            specialtyItem.RenderedObject.UnityGameObject.layer = LayerMask.NameToLayer(worldCameraLayerName);
        }

        public void OnCreated(SpecialtyItemController controller)
        {
        }

        public void OnClicked(SpecialtyItemController controller)
        {
            // Collect runs before the arrow is removed and listeners are told, and the delegate is
            // detached before the item is destroyed.
            Collect();
            Application.SystemServices.SystemManager.TutorialManager.DestroyArrow(controller);
            IsItemClicked = true;
            if (ItemClicked != null)
                ItemClicked();
            controller.SpecialtyItemDelegate = null;
            Application.SystemServices.SystemManager.SpecialtyItemManager.Destroy(controller);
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
            // The layer is restored only when the item was not collected, since a click hands the
            // item to the specialty item manager for destruction.
            if (!IsItemClicked)
            {
                specialtyItem.RenderedObject.UnityGameObject.layer = LayerMask.NameToLayer(layer);
            }
            ItemClicked = null;
            specialtyItem.SpecialtyItemDelegate = null;
            Application.SystemServices.SystemManager.Destroy(specialtyItem);
            specialtyItem = null;
        }

        private void Collect()
        {
		    // Amounts come from the balancing starting config, or 1 of each when it is missing;
		    // e.g. with no config, Currency "Premium" adds 1 to Bank2. Each known currency plays
		    // the resource sound, and an unknown one changes no bank but still locks and unlocks
		    // the bank display.
		    var startingConfig = Application.SystemServices.Repositories.Balancing.StartingConfig ?? new StartingConfig
            {
                Gems = 1,
                Gold = 1,
                Wood = 1
            };

            var effectsManager = Application.SystemServices.SystemManager.EffectsManager;

		    Messages.Post(MessageType.Bank, AbstractObjects.BankMessage.LockDisplay);
		    switch (Currency)
			{
				case "Premium":
					Application.SystemServices.AudioManager.PlaySound("resource", false, false, false, null);
					var gems = startingConfig.Gems;
                    Application.SystemServices.GlobalData.Bank2.Balance += gems;
                    effectsManager.PremiumAdded(gems, specialtyItem.RenderedItem);
					break;

				case "Standard":
					Application.SystemServices.AudioManager.PlaySound("resource", false, false, false, null);
					var gold = startingConfig.Gold;
                    Application.SystemServices.GlobalData.Bank1.Balance += gold;
                    effectsManager.StandardAdded(gold, specialtyItem.RenderedItem);
					break;

				case "Wood":
					Application.SystemServices.AudioManager.PlaySound("resource", false, false, false, null);
					var wood = startingConfig.Wood;
                    Application.SystemServices.GlobalData.Bank3.Balance += startingConfig.Wood;
                    effectsManager.WoodAdded(wood, specialtyItem.RenderedItem);
					break;
			}
		    Messages.Post(MessageType.Bank, AbstractObjects.BankMessage.UnlockDisplay);
        }

        public void Return()
        {
            if (IsItemClicked)
            {
                // The amount is read from the starting config again, with the same fallback of 1,
                // mirroring Collect: Premium from Bank2, Standard from Bank1 and Wood from Bank3.
                var startingConfig = Application.SystemServices.Repositories.Balancing.StartingConfig ?? new StartingConfig
                {
                    Gems = 1,
                    Gold = 1,
                    Wood = 1
                };
                switch (Currency)
                {
                    case "Premium":
                        Application.SystemServices.GlobalData.Bank2.Balance -= startingConfig.Gems;
                        break;
                    case "Standard":
                        Application.SystemServices.GlobalData.Bank1.Balance -= startingConfig.Gold;
                        break;
                    case "Wood":
                        Application.SystemServices.GlobalData.Bank3.Balance -= startingConfig.Wood;
                        break;
                }
            }
        }
    }
}
