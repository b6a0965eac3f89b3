using System.Linq;
using Sugar.UI;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty.Tree;
using UnityEngine;
using Xunit;

namespace Sugar.Tests
{
    /// <summary>
    /// Item handling in Design (rotate, storage, sell) and trees chopped for wood, from the real start.
    /// </summary>
    [Collection("Game")]
    public class ItemTests
    {
        static ISystemServices Start()
        {
            Game.Start();
            Game.SkipTutorials();
            return Application.SystemServices;
        }

        static void Tap(BaseController c)
        {
            Game.Tap(c.RenderedObject.UnityGameObject);
        }

        static ItemController BuyInDesign(ISystemServices s)
        {
            // Design mode, unless the player is in it already (its HUD in the main one's place).
            Game.Press<HudMainCanvasScript>()?.OnDesignPressed();
            Game.Frames(2);
            var name = s.Repositories.ArtAssetObjectRepository.Values.First(x => x.AssetType == "item" && x.Buyable && x.Price > 0
                && x.Price <= s.GlobalData.Bank1.Balance && x.Currency != "Premium" && x.DeliveryTime == 0 && !x.Door && !x.Window && !x.Wall).Name;
            var item = s.SystemManager.ItemsManager.Create(name);
            Game.Frames(1);
            Game.Press<ContextualCancelRotateBuyWindowScript>().OnBuyItemButtonClicked();
            Game.Frames(2);
            Assert.Equal("Normal", item.State.Current);
            Tap(item);
            return item;
        }

        [Fact]
        public void ASelectedItemRotatesGoesToStorageAndSellsForWhatGlobalSellGives()
        {
            var s = Start();
            var item = BuyInDesign(s);
            var panel = Game.Press<ContextualRotatePlaceSellWindowScript>();
            int turn = item.RenderedItem.GetLocalOrientation();
            panel.OnRotateItemButtonClicked();
            s.SystemManager.SaveData(false);
            Assert.Equal((turn + 1) % 4, s.SystemManager.GameDataManager.Get<ItemRuntime>(item.Id).LocalOrientation);

            panel.OnPlaceInStorageButtonClicked();
            Assert.DoesNotContain(item, s.SystemManager.ItemsManager.Controllers);
            Assert.Contains(s.SystemManager.StorageManager.Controllers, c => c.Name == item.ToolData.Name);

            item = BuyInDesign(s);
            int gold = s.GlobalData.Bank1.Balance, refund = s.GlobalData.CalculateSell(item), prestige = s.GlobalData.Prestige;
            Assert.True(refund > 0);
            Game.Press<ContextualRotatePlaceSellWindowScript>().OnSellItemButtonClicked();
            Game.Frames(1);
            Game.Press<Sugar.UI.SellConfirmation.SellConfirmationCanvasScript>().OnSellClicked();
            Assert.Equal(gold + refund, s.GlobalData.Bank1.Balance);
            Assert.Equal(prestige - s.GlobalData.ConvertQualityToPrestige(item.ToolData.Quality), s.GlobalData.Prestige);
            Assert.DoesNotContain(item, s.SystemManager.ItemsManager.Controllers);
        }

        [Fact]
        public void ATapWhereAnItemStandsInFrontOfAnotherSelectsTheOneInFront()
        {
            var s = Start();
            var back = BuyInDesign(s);
            // Dragged up and right on the screen, away from the camera: the next one bought, where this one was, stands in front.
            Game.Drag(back.RenderedObject.UnityGameObject, new Vector2(60, 30));
            var front = BuyInDesign(s);
            Tap(back);
            Assert.Same(back, s.GlobalData.SelectedItem);

            // The front one is tapped in the middle of its box, where the ray meets its box and, farther on, the other's.
            GameObject near = front.RenderedObject.UnityGameObject, far = back.RenderedObject.UnityGameObject;
            var ray = s.SceneResources.WorldCamera.Camera.ScreenPointToRay(Touchscreen.ScreenPoint(near).Value);
            var hits = Physics.RaycastAll(ray, 10000f).OrderBy(h => h.distance).Select(h => h.collider.gameObject).ToList();
            Assert.InRange(hits.IndexOf(near), 0, hits.IndexOf(far) - 1);
            Tap(front);
            Assert.Same(front, s.GlobalData.SelectedItem);
        }

        [Fact]
        public void FiveTapsFellATreeItsWoodPileFillsTheWoodBankMeetsTheWoodTaskAndLeavesASeedThatGrowsAgain()
        {
            var s = Start();
            // The palace task done (a plot unlocked), the wood task is on.
            TaskTests.UnlockPlot();
            var trees = s.SystemManager.TreeManager;
            var tree = trees.Controllers.First(t => t.ToolData.FinalState && t.ToolData.Yield > 0);
            int wood = s.GlobalData.Bank3.Balance, yield = tree.ToolData.Yield;
            for (int i = 0; i < 5; i++) Tap(tree);
            Assert.DoesNotContain(tree, trees.Controllers);
            var pile = trees.Controllers.Single(t => t.ToolData.Name == "tree0002");
            Assert.Equal(yield, pile.CustomYield);
            Tap(pile);
            Assert.Equal(wood + yield, s.GlobalData.Bank3.Balance);
            Assert.Contains("general-wood", s.SystemManager.TasksManager.GetCompletedGeneralTasks());
            Assert.DoesNotContain(pile, trees.Controllers);
            var seed = trees.Controllers.Single(t => t.ToolData.Name == "tree0001");
            Tap(seed);
            Assert.DoesNotContain(seed, trees.Controllers);
            Assert.Contains(trees.Controllers, t => t.ToolData.Name == tree.ToolData.GrowInto && t.GrowthTimer.State.Current == "Start");
        }

        [Fact]
        public void AReplantableTreeTakesNoTapsBeforeTutorialA2ButOneThatIsNotReplantableFalls()
        {
            var s = Start();
            s.GlobalData.IsTutorialA2Completed = false;
            var trees = s.SystemManager.TreeManager;
            var tree = trees.Controllers.First(t => t.ToolData.Replantable && !t.PlotObject);
            for (int i = 0; i < 5; i++) Tap(tree);
            Assert.Equal(0, tree.Taps);
            Assert.Contains(tree, trees.Controllers);

            tree = trees.Controllers.First(t => !t.ToolData.Replantable && t.ToolData.FinalState);
            for (int i = 0; i < 5; i++) Tap(tree);
            Assert.DoesNotContain(tree, trees.Controllers);
            Assert.False(trees.Controllers.Single(t => t.ToolData.Name == "tree0002").CustomReplantable);
        }
    }
}
