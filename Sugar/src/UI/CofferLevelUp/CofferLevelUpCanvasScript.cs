/*
 * Shows the coffer upgrade window: the price, the current and next capacities, a coin or jewel
 * cost icon and pictures of both coffer tiers. InitializeValues fills these fields from the
 * coffer's balancing data and caches the price. It also unlocks the upgrade button once the
 * player's level reaches 8. OnLevelUpClicked checks the matching bank balance against that cached
 * price, then either upgrades and closes the window or shows the insufficient-resources screen.
 * ConfigureCofferImage cuts each coffer picture out of its atlas texture.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sugar.Balancing;
using Sugar.Common;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;

namespace Sugar.UI.CofferLevelUp {
    public class CofferLevelUpCanvasScript : BaseCanvas {
        public Text CostLabel;
        public Text CurrentCapacityLabel;
        public Text UpgradedCapacityLabel;
        public Text LockedLabel;
        public TextWrapper LevelUpButtonText;
        public Button LevelUpButton;
        public UnityEngine.UI.Image LevelUpButtonImage;

        public GameObject CoinImage;
        public GameObject JewelImage;

        public RawImage CurrentCofferImage;
        public RawImage UpgradedCofferImage;
        public AspectRatioFitter CurrentImageFitter;
        public AspectRatioFitter UpgradeImageFitter;

        /// <summary>
        /// Price from the last InitializeValues call, read again on click.
        /// </summary>
        private int cost;
        /// <summary>
        /// Once true it is never cleared, so Unlock runs at most once per canvas instance.
        /// </summary>
        private bool unlocked;

        /// <summary>
        /// Null when the owning window is not a CofferLevelUpWindowScript.
        /// </summary>
        public CofferLevelUpWindowScript CofferLevelUpCanvasWindow {
            get {
                return Window as CofferLevelUpWindowScript;
            }
        }

        public static CofferLevelUpCanvasScript Create(string layer, int sortingOrder) {
            GameObject cofferLevelUpPanel = (GameObject)Instantiate(Resources.Load("UI/Coffer/Prefabs/CofferLevelUpCanvas"));
            CofferLevelUpCanvasScript cofferLevelUpCanvasScript = cofferLevelUpPanel.GetComponent<CofferLevelUpCanvasScript>();

            // Initalizes the prefab
            BaseCanvas.Initialize(cofferLevelUpCanvasScript, layer, sortingOrder);

            return cofferLevelUpCanvasScript;
        }

        public void InitializeValues(CofferController currentCofferController) {
            // Level is used as 1-based. At Level 3 the current tier is Upgrades[2] and the next is
            // Upgrades[3], so Upgrades needs more than Level entries.
            CofferConfiguration currentCofferUpgrade = currentCofferController.BalancingData.Upgrades[currentCofferController.Level - 1];
            CofferConfiguration upgradedCofferUpgrade = currentCofferController.BalancingData.Upgrades[currentCofferController.Level];

            this.cost = currentCofferUpgrade.Price;
            // Builds the next tier's art name with four-digit padding. Level 3 gives Coffer0004.
            string upgradedCofferName = string.Format("Coffer{0}", (currentCofferController.Level + 1).ToString("D4"));
            bool isGoldCoffer = currentCofferController.UpgradeCostsGold;

            // UpgradeCostsGold shows the coin icon. Otherwise the jewel icon is shown.
            CoinImage.SetActive(isGoldCoffer);
            JewelImage.SetActive(!isGoldCoffer);

            // N0 adds group separators and no decimals. In an English culture, 12500 shows as
            // 12,500.
            CostLabel.text = cost.ToString("N0");
            CurrentCapacityLabel.text = currentCofferUpgrade.Capacity.ToString("N0");
            UpgradedCapacityLabel.text = upgradedCofferUpgrade.Capacity.ToString("N0");

            ConfigureCofferImage(currentCofferController.ToolData.Name, CurrentCofferImage, CurrentImageFitter);
            ConfigureCofferImage(upgradedCofferName, UpgradedCofferImage, UpgradeImageFitter);

            // Checked on every call, so a window first opened below level 8 unlocks the next time
            // it is filled in after the player reaches 8.
            if (!unlocked && Application.SystemServices.GlobalData.Level.CurrentLevel >= 8) {
                Unlock();
            }
        }

        private void Unlock() {
            unlocked = true;

            LockedLabel.enabled = false;
            LevelUpButton.interactable = true;
            LevelUpButtonText.text = "upgrade";
            // Removing the material leaves the button image with no custom material.
            LevelUpButtonImage.material = null;
        }

        public void OnLevelUpClicked() {
            // Upgrades the first coffer controller, not the one passed to InitializeValues.
            CofferController currentCofferController = Application.SystemServices.SystemManager.CofferManager.Controllers.First();
            // Gold upgrades are paid from Bank1 and the other kind from Bank2, each compared with
            // the cached cost.
            if (currentCofferController.UpgradeCostsGold && Application.SystemServices.GlobalData.Bank1.Balance >= cost) {
                Application.SystemServices.AudioManager.PlaySound("cofferupgrade");
                currentCofferController.Upgrade();
                GetWindow().Close(true);
            } else if (!currentCofferController.UpgradeCostsGold && Application.SystemServices.GlobalData.Bank2.Balance >= cost) {
                Application.SystemServices.AudioManager.PlaySound("cofferupgrade");
                currentCofferController.Upgrade();
                GetWindow().Close(true);
            } else {
                // The currency label passed to the insufficient-resources screen follows the same
                // gold test.
                if(currentCofferController.UpgradeCostsGold) {
                    Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Standard");
                }
                else {
                    Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Premium");
                }
            }
        }

        private void ConfigureCofferImage(string cofferName, RawImage cofferImage, AspectRatioFitter fitter) {
            // Art assets are looked up by lowercased name.
            ArtAssetObject cofferArtAsset = Application.SystemServices.Repositories.ArtAssetObjectRepository[cofferName.ToLower()];
            // Prefers the image facing front in state Full, compared case-insensitively. If there
            // is none, it falls back to the asset's thumbnail.
            Sugar.WorldObjects.Items.Image uprightImageObject = cofferArtAsset.Images.Find(x => String.Compare(x.Facing, "front", StringComparison.OrdinalIgnoreCase) == 0 && 
                                                                        String.Compare(x.State, "Full", StringComparison.OrdinalIgnoreCase) == 0);

            AtlasTexture texture;
            if (uprightImageObject != null) {
                texture = Application.SystemServices.Repositories.TextureRepository.GetTexture(uprightImageObject.FileId);
            }
            else {
                texture = Application.SystemServices.Repositories.TextureRepository.GetTexture(cofferArtAsset.ThumbnailFileId);
            }
            // The picture's share of the atlas in UV units. MinUV (0.25, 0.5) and MaxUV (0.5,
            // 0.75) give a width and height of 0.25 each.
            float width = texture.MaxUV.x - texture.MinUV.x;
            float height = texture.MaxUV.y - texture.MinUV.y;

            cofferImage.texture = texture.SourceTexture;
            cofferImage.uvRect = new Rect(texture.MinUV.x, texture.MinUV.y, width, height);
            // That example gives an aspect ratio of 0.25 / 0.25 = 1.
            fitter.aspectRatio = width / height;
        }
    }
}
