using System.Linq;
using Sugar.Service.IAPStore;
using Sugar.Services.IAPStore;
using Sugar.UI;
using Sugar.UI.IAPStore;
using Sugar.UI.InsufficientResources;
using UnityEngine.UI;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    /// <summary>
    /// From the game's start: the in-app store opened from the HUD or the need-more prompt, the store the start
    /// wires (which pays for nothing), and the ad services behind the prompt and the offer wall.
    /// </summary>
    [Collection("Game")]
    public class IAPTests
    {
        static ISystemServices s;

        static void Start()
        {
            Game.Start();
            s = Application.SystemServices;
            s.SystemManager.TutorialManager.Stop();
        }

        static int[] Banks()
        {
            var g = s.GlobalData;
            return new[] { g.Bank1.Balance, g.Bank2.Balance, g.Bank3.Balance };
        }

        /// <summary>The canvases of that type whose window is open.</summary>
        static T[] Shown<T>() where T : BaseCanvas
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(T)).OfType<T>().Where(c => !c.GetWindow().IsClosed).ToArray();
        }

        static IAPStoreWindowScript Buy(IAPCurrency currency)
        {
            var store = Game.Press<IAPStoreWindowScript>();
            Assert.Equal(currency, store.ActiveCurrency);
            var button = store.IAPButtons.First(b => b.gameObject.activeSelf);
            Assert.Equal(currency, button.CurrencyPurchase.Currency);
            button.ClickHandler();
            Game.Frames(2);
            return store;
        }

        [Fact]
        public void PlusGoldOpensTheStoreOnGoldAndTheStoresUnpaidAnswerPaysNothing()
        {
            Start();
            int[] before = Banks();
            Game.Press<HudMainCanvasScript>().OnGoldPressed();
            Buy(IAPCurrency.Gold);
            Assert.Equal(before, Banks());
            Assert.Empty(Shown<IAPRewardCanvasScript>());

            // Wood packs are shown but cannot be pressed before tutorial A2.
            Game.Press<HudMainCanvasScript>().OnWoodPressed();
            var wood = Game.Press<IAPStoreWindowScript>().IAPButtons.Where(b => b.gameObject.activeSelf);
            Assert.Equal(new[] { false, false, false }, wood.Select(b => b.GetComponent<Button>().interactable));
        }

        [Fact]
        public void NeedMoreJewelsLeadsToTheStoreOnJewelsAndNothingIsPaid()
        {
            Start();
            int[] before = Banks();
            s.GlobalData.ShowInsufficientResourcesUI("Premium");
            Game.Press<InsufficientResourcesCanvasScript>().GetMoreButtonHandler();
            Game.Frames(2);
            int stored = s.SystemManager.StorageManager.Controllers.Count;
            var store = Buy(IAPCurrency.Jewels);
            // The starter pack and item bundles go the same way.
            store.BuyButtonClicked(new IAPCurrencyPurchase { ProductIdentifier = "castle.starterpack" });
            store.BuyButtonClicked(new IAPCurrencyPurchase { ProductIdentifier = "castle.iroyalbedchamber" });
            Game.Frames(2);
            Assert.Equal(before, Banks());
            Assert.Equal(stored, s.SystemManager.StorageManager.Controllers.Count);
            Assert.Empty(Shown<StarterRewardCanvasScript>());
            Assert.Empty(Shown<ItemBundleRewardCanvasScript>());
        }

        [Fact]
        public void MockPurchasesThatTheTestMakesPayOnceIntoTheirBanksAndShowTheirRewards()
        {
            Start();
            int[] before = Banks();
            CurrencyProduct gold = s.IAPStoreService.GoldProducts[0], jewels = s.IAPStoreService.JewelsProducts[0];
            var mock = new MockIAPStoreService();
            mock.PurchaseCurrencyProduct(gold.Identifier, 1);
            mock.PurchaseCurrencyProduct(jewels.Identifier, 1);
            IAPHelper.CompletePendingTransactions();
            Game.Frames(2);
            Assert.Equal(new[] { before[0] + gold.Payout, before[1] + jewels.Payout, before[2] }, Banks());

            var shown = Shown<IAPRewardCanvasScript>().Select(c => c.payoutText.text);
            Assert.Equal(new[] { "You've received " + gold.Payout + " gold.", "You've received " + jewels.Payout + " jewels." }, shown.OrderBy(t => t));
        }

        [Fact]
        public void WatchVideoAndTheOfferWallCallTheCodesOwnAdMocksAndPayNothing()
        {
            Start();
            int[] before = Banks();
            s.GlobalData.ShowInsufficientResourcesUI("Wood");
            var prompt = Game.Press<InsufficientResourcesCanvasScript>();
            Assert.Equal("100", prompt.VideoPayoutText.text);
            prompt.WatchVideoHandler();
            Game.Frames(2);
            Assert.True(prompt.GetWindow().IsClosed);

            Game.Press<HudMainCanvasScript>().OnJewelPressed();
            Game.Press<IAPStoreWindowScript>().OfferWallClickHandler();
            Assert.Equal(before, Banks());
        }
    }
}
