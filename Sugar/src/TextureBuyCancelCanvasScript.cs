/*
 * Confirms or abandons the purchase of a texture previewed on a room element. The pending texture
 * is the one the preview replaced: cancelling puts it back and destroys the preview, while buying
 * charges the price and wood, moves the pending texture to storage or destroys it, and makes the
 * preview permanent. Both paths restore the wall state and clear the selected item, then move the
 * sub-state on, to Store after a cancel and to NotSet after a purchase.
 */
using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.Tasks.RoomTasks;
using Sugar.UI;
using Sugar.WorldObjects.Items.Specialty.TextureItem;
using UnityEngine;

namespace Sugar
{
    public class TextureBuyCancelCanvasScript : BaseCanvas
    {
        /// <summary>
        /// Both button handlers dereference it, so it has to be set before either button is
        /// pressed.
        /// </summary>
        public TextureItemController TextureItemController { get; set; }

        public static TextureBuyCancelCanvasScript Create(string layer, int sortingOrder)
        {
            var gameObject = (GameObject)Instantiate(Resources.Load("UI/HUD - Design/Prefabs/TextureBuyCancelCanvas"));
            var script = gameObject.GetComponent<TextureBuyCancelCanvasScript>();
            Initialize(script, layer, sortingOrder);
            return script;
        }

        public void OnCancelButtonClicked()
        {
            Window.Close();

            Application.SystemServices.GlobalData.SetSelectedItem(null);
            var textureManager = Application.SystemServices.SystemManager.TextureItemManager;
            var pendingTexture = Application.SystemServices.SystemManager.TextureItemManager.GetPendingTexture();
            if (pendingTexture != null)
            {
                textureManager.ReplaceTexture(TextureItemController, pendingTexture);

            }

            else
            {
                textureManager.ReplaceTexture(TextureItemController);
            }

            // The preview controller is destroyed only after its element has been given a texture
            // again.
            Application.SystemServices.SystemManager.Destroy(TextureItemController);
            Application.SystemServices.GlobalData.RestoreWallState();
            Window.NextState(typeof(Enums.GameSubStates), "Store");
        }

        public void OnBuyButtonClicked()
        {
            var sufficientStandard = Utility.SufficientStandard(TextureItemController.ToolData);
            var sufficientPremium = Utility.SufficientPremium(TextureItemController.ToolData);
            var sufficientWood = Utility.SufficientWood(TextureItemController.ToolData);

            // All three checks must pass; otherwise only the first shortage in the order Standard,
            // Premium, Wood is reported, e.g. lacking both premium and wood shows only Premium.
            if (sufficientStandard && sufficientPremium && sufficientWood)
            {
                var currency = TextureItemController.ToolData.Currency;
                // The price is charged to one bank only: Premium charges Bank2 and any other
                // currency charges Bank1, while WoodNeeded is always charged to Bank3; e.g. Price
                // 40 in Premium with WoodNeeded 5 takes 40 from Bank2 and 5 from Bank3.
                switch (currency)
                {
                    case "Premium":
                        DeductPremium(TextureItemController);
                        break;
                    default:
                        DeductStandard(TextureItemController);
                        break;
                }

                DeductWood(TextureItemController);

                // Built from the controller before the state changes below, and consumed at the
                // end, after the sub-state is back at NotSet.
                var storeUiOpener = new StoreUIOpener(TextureItemController);
                PlaceOldTextureInStorage();

                Application.SystemServices.GlobalData.RestoreWallState();
                Window.Close();
                TextureItemController.State.Set("Normal");
                Application.SystemServices.GlobalData.SetSelectedItem(null);
                Window.NextState(typeof(Enums.GameSubStates), "NotSet");

                storeUiOpener.ConsumeAndDispose();
            }
            else
            {
                if (!sufficientStandard)
                {
                    Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Standard");
                }
                else if (!sufficientPremium)
                {
                    Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Premium");
                }
                else
                {
                    Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Wood");
                }
            }
        }

        private void DeductStandard(TextureItemController controller)
        {
            var bank = Application.SystemServices.GlobalData.Bank1;
            bank.Balance -= controller.ToolData.Price;
        }

        private void DeductPremium(TextureItemController controller)
        {
            var bank = Application.SystemServices.GlobalData.Bank2;
            bank.Balance -= controller.ToolData.Price;
        }

        private void DeductWood(TextureItemController controller)
        {
            var bank = Application.SystemServices.GlobalData.Bank3;
            bank.Balance -= controller.ToolData.WoodNeeded;
        }

        private void PlaceOldTextureInStorage()
        {
            var textureManager = Application.SystemServices.SystemManager.TextureItemManager;
            var pendingTexture = textureManager.GetPendingTexture();
            if (pendingTexture != null)
            {
                // The pending flag is cleared first; a non-default texture then goes to storage,
                // while a default one is destroyed instead.
                pendingTexture.PendingTexture = false;
                if (!pendingTexture.IsDefault)
                {
                    textureManager.PlaceInStorage(pendingTexture);
                }
                else
                {
                    textureManager.Destroy(pendingTexture);
                }
            }
        }
    }
}
