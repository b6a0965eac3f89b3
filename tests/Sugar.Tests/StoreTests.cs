using System.Linq;
using Sugar.UI;
using Sugar.UI.Store;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Walls;
using UnityEngine;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    /// <summary>
    /// From the game's start, past tutorial A: the design HUD's store (items, a set, floor and wall textures), the buy panels; storage.
    /// </summary>
    [Collection("Game")]
    public class StoreTests
    {
        static ISystemServices S => Application.SystemServices;

        internal static void StartPastTutorial()
        {
            Game.Start();
            S.SystemManager.TutorialManager.Stop();
            S.GlobalData.IsTutorialACompleted = true;
            Game.Frames(3);
        }

        static StoreItemScript Tile(string storeName, bool stored = false)
        {
            return Object.FindObjectsOfType(typeof(StoreItemScript)).OfType<StoreItemScript>()
                .First(s => s.name == storeName && (s.StorageController != null) == stored);
        }

        static StoreItemScript OpenStoreAt(string category, string storeName, string subcategory = null)
        {
            // Design mode, unless the player is in it already (its HUD in the main one's place).
            Game.Press<HudMainCanvasScript>()?.OnDesignPressed();
            Game.Frames(3);
            Game.Press<HudDesignCanvasScript>().OnStoreClicked();
            Game.Frames(30);
            var store = Game.Press<StoreCanvasScript>();
            var cat = store.Categories.First(c => c.CategoryInfo.Name == category);
            store.SelectCategory(cat);
            if (subcategory != null) store.SelectSubcategory(cat.Subcategories.First(c => c.name == subcategory));
            Game.Frames(2);
            return Tile(storeName);
        }

        static ItemController Table => S.SystemManager.ItemsManager.Controllers.SingleOrDefault(c => c.ToolData.Name == "kitchentable");

        internal static void BuyTable()
        {
            OpenStoreAt("Furniture", "Kitchen Table").ClickHandler();
            Game.Frames(3);
            Game.Press<ContextualCancelRotateBuyWindowScript>().OnBuyItemButtonClicked();
            Game.Frames(3);
        }

        [Fact]
        public void BuyingTheKitchenTableFromTheStorePlacesItTakesItsPriceAndKeepsItAfterARestart()
        {
            StartPastTutorial();
            var gold = S.GlobalData.Bank1.Balance;
            BuyTable();
            Assert.Equal(gold - 100, S.GlobalData.Bank1.Balance);
            Assert.Equal("Normal", Table.State.Current);
            Assert.NotNull(Table.Parent);
            Assert.False(Table.RenderedItem.InvalidLocation);

            // Back in normal mode, the periodic save writes the castle.
            Game.Press<HudDesignCanvasScript>().OnBackClicked();
            Game.Frames(250, 1f);
            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal(gold - 100, S.GlobalData.Bank1.Balance);
            Assert.NotNull(Table);
        }

        [Fact]
        public void AFloorAndAWallTextureFromTheStoreAreLaidOnATappedFloorAndWallFaceAndPaidForOnBuy()
        {
            StartPastTutorial();
            S.GlobalData.GameState.Set("Build");
            var select = (Sugar.UI.SelectRoom.SelectRoomCanvasScript)S.SceneResources.UIManager.RoomsCanvas;
            select.SelectRoom("Kitchen");
            select.OnBuildRoom();
            ((RoomConstructionCanvasScript)S.SceneResources.UIManager.RoomConstructionCanvas).OnAcceptClicked();
            Game.Frames(5);
            var floor = S.SystemManager.FloorsManager.Controllers.Single();
            int gold = S.GlobalData.Bank1.Balance;

            OpenStoreAt("Textures", "Oak Floor", "Floors").ClickHandler();
            Game.Frames(2);
            Game.Tap(floor.RenderedObject.UnityGameObject);
            Game.Frames(1);
            Game.Press<TextureBuyCancelCanvasScript>().OnBuyButtonClicked();
            Game.Frames(2);
            Assert.Equal("floor0020", floor.FloorTexture.ToolData.Name);
            Assert.Equal(gold - 50, S.GlobalData.Bank1.Balance);

            // A wall texture on the north wall's inner face, tapped: the face is nearer than the wall's click box.
            var wall = S.SystemManager.WallsManager.Controllers.Single(w => w.Direction == "n");
            int interior = wall.InteriorTexture.Id;
            OpenStoreAt("Textures", "Stone Wallpaper", "Walls").ClickHandler();
            Game.Frames(2);
            var face = wall.RenderedObject.UnityGameObject.GetComponentsInChildren<FaceScript>().Single(f => !f.Exterior);
            Game.Tap(face.gameObject);
            Game.Frames(1);
            Game.Press<TextureBuyCancelCanvasScript>().OnBuyButtonClicked();
            Game.Frames(2);
            Assert.Equal("wall0020", wall.InteriorTexture.ToolData.Name);
            Assert.Equal(gold - 100, S.GlobalData.Bank1.Balance);
            S.SystemManager.SaveData();
            Assert.NotEqual(interior, S.SystemManager.GameDataManager.Get<WallRuntime>(wall.Id).InteriorItemId);
        }

        [Fact]
        public void ATilesSetListsItsFellowsToBuyAndAnItemShortOfJewelsIsRefused()
        {
            StartPastTutorial();
            OpenStoreAt("Furniture", "Kitchen Table").ViewSetClickHandler();
            Game.Frames(5);
            var set = Game.Press<Sugar.UI.StoreSet.StoreSetCanvasScript>().GetComponentsInChildren<StoreItemScript>();
            Assert.Equal(new[] { "Kitchen Table", "Stove" }, set.Select(t => t.name).OrderBy(n => n));
            int gold = S.GlobalData.Bank1.Balance;
            set.Single(t => t.name == "Stove").ClickHandler();
            Game.Frames(3);
            Game.Press<ContextualCancelRotateBuyWindowScript>().OnBuyItemButtonClicked();
            Assert.Equal(gold - 250, S.GlobalData.Bank1.Balance);
            Assert.Equal("Delivery", S.SystemManager.ItemsManager.Controllers.Single(c => c.ToolData.Name == "stove").State.Current);

            S.GlobalData.Bank2.Balance = 4;
            OpenStoreAt("Furniture", "Bench", "Decor").ClickHandler();
            Game.Frames(3);
            Game.Press<ContextualCancelRotateBuyWindowScript>().OnBuyItemButtonClicked();
            Game.Frames(3);
            Assert.Equal(4, S.GlobalData.Bank2.Balance);
            Assert.NotEqual("Normal", S.SystemManager.ItemsManager.Controllers.Single(c => c.ToolData.Name == "bench").State.Current);
        }

        [Fact]
        public void AStoredItemIsListedInStorageAndPlacedBackFromItsTile()
        {
            StartPastTutorial();
            BuyTable();
            Game.Tap(Table.RenderedObject.UnityGameObject);
            Game.Press<ContextualRotatePlaceSellWindowScript>().OnPlaceInStorageButtonClicked();
            Game.Frames(2);
            Assert.Null(Table);
            var gold = S.GlobalData.Bank1.Balance;

            Game.Press<HudDesignCanvasScript>().OnStorageClicked();
            Game.Frames(30);
            Tile("Kitchen Table", stored: true).ClickHandler();
            Game.Frames(3);
            Assert.Empty(S.SystemManager.StorageManager.Controllers);
            Assert.Equal("Normal", Table.State.Current);
            Assert.Equal(gold, S.GlobalData.Bank1.Balance);
        }
    }
}
