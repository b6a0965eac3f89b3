using System;
using System.IO;
using System.Linq;
using Sugar.UI;
using Sugar.UI.MyKingdom;
using UnityEngine;
using Xunit;

namespace Sugar.Tests
{
    /// <summary>
    /// Two players on one CloudMine stand-in: the first uploads its castle when the host pauses it, the second
    /// visits it, follows it and comes back.
    /// </summary>
    [Collection("Game")]
    public class VisitTests
    {
        string server = Path.Combine(Path.GetTempPath(), "sugar-server-" + Guid.NewGuid().ToString("N"));
        string firstFolder, first;

        ISystemServices Services { get { return Application.SystemServices; } }
        MyKingdomCanvasScript Kingdom { get { return (MyKingdomCanvasScript)Services.SceneResources.UIManager.MyKingdomCanvas; } }

        void TwoPlayers()
        {
            Game.Start(server: server);
            firstFolder = Game.Folder;
            first = Services.CloudMineService.UserId;
            Engine.SendApplicationPause(true);
            Game.Frames(10);
            Game.Start(server: server);
        }

        void OpenKingdom()
        {
            Game.Press<HudMainCanvasScript>().OnMyKingdomPressed();
            Game.Frames(30);
        }

        void Visited()
        {
            Game.Frames(60);
            Assert.Equal("Visiting", Services.GlobalData.GameState.Current);
            Assert.Equal(first, Services.VisitService.VisitData.UserId);
            Assert.False(Services.PlayerService.IsPlaySessionLoaded);
        }

        void Back()
        {
            Game.Press<HudVisitingCanvasScript>().OnBackClicked();
            Game.Frames(60);
            Assert.Equal("Normal", Services.GlobalData.GameState.Current);
            Assert.False(Services.VisitService.Visiting);
            Assert.True(Services.PlayerService.IsPlaySessionLoaded);
        }

        [Fact]
        public void ARandomVisitLoadsTheOtherPlayersCastleReadOnlyAndBackReloadsOwn()
        {
            TwoPlayers();
            OpenKingdom();
            Game.Press<MyKingdomWindowScript>().VisitRandomButtonHandler();
            Visited();

            // Read-only: the host's pause during the visit saves and uploads nothing for this player.
            Engine.SendApplicationPause(true);
            Game.Frames(10);
            Assert.False(Directory.Exists(Path.Combine(server, "files", Services.CloudMineService.UserId)));
            Engine.SendApplicationPause(false);
            Game.Frames(30);
            Assert.Equal("Visiting", Services.GlobalData.GameState.Current);
            Back();
            Engine.SendApplicationPause(true);
            Game.Frames(10);
            Assert.True(Directory.Exists(Path.Combine(server, "files", Services.CloudMineService.UserId)));
        }

        [Fact]
        public void FollowingAVisitedCastleListsItInFavouritesToVisitAgainAndTheOtherPlayerAsAFollower()
        {
            TwoPlayers();
            // The demo castle, an operator's file on the server, cannot be followed.
            Directory.CreateDirectory(Path.Combine(server, "binary"));
            File.Copy(Directory.GetFiles(Path.Combine(server, "files", first)).Single(), Path.Combine(server, "binary", "Selrelia"));
            OpenKingdom();
            Kingdom.FriendsTabClicked();
            Kingdom.FriendsContainerPanel.GetComponentInChildren<SelreliaButtonScript>().Button.onClick.Invoke();
            Game.Frames(60);
            var demo = Game.Press<HudVisitingCanvasScript>();
            Assert.False(demo.FollowButton.activeButton.GetComponent<UnityEngine.UI.Button>().interactable);
            demo.OnFollowButton();
            Assert.Empty(Services.CloudMineService.Favorites);
            Back();

            OpenKingdom();
            Game.Press<MyKingdomWindowScript>().VisitRandomButtonHandler();
            Visited();
            var hud = Game.Press<HudVisitingCanvasScript>();
            Assert.False(hud.Following);
            hud.OnFollowButton();
            Assert.True(hud.Following);
            Back();

            OpenKingdom();
            Kingdom.FavoritesTabClicked();
            Assert.True(Kingdom.FavoritesPanel.activeSelf);
            var favourite = Kingdom.FavoritesContainerPanel.GetComponentInChildren<FavoriteButtonScript>();
            Assert.Equal(first, favourite.name);
            favourite.Button.onClick.Invoke();
            Visited();
            Assert.True(Game.Press<HudVisitingCanvasScript>().Following);

            Game.Start(firstFolder, false, server);
            OpenKingdom();
            Assert.Equal(1, Kingdom.FollowersContainerPanel.transform.childCount);
        }

        [Fact]
        public void UnfollowingRemovesTheCastleFromTheFavouritesListAndFromTheServer()
        {
            TwoPlayers();
            OpenKingdom();
            Game.Press<MyKingdomWindowScript>().VisitRandomButtonHandler();
            Visited();
            Game.Press<HudVisitingCanvasScript>().OnFollowButton();
            Back();
            OpenKingdom();
            Assert.Equal(1, Kingdom.FavoritesContainerPanel.transform.childCount);
            Game.Press<MyKingdomWindowScript>().VisitRandomButtonHandler();
            Visited();

            Game.Press<HudVisitingCanvasScript>().OnFollowButton();
            Game.Frames(1);
            Assert.Equal(0, Kingdom.FavoritesContainerPanel.transform.childCount);
            Assert.Empty(Services.CloudMineService.Favorites);
            Back();
            OpenKingdom();
            Assert.Equal(0, Kingdom.FavoritesContainerPanel.transform.childCount);
        }

        [Fact]
        public void ARandomVisitWithNoOtherCastleOnTheServerFailsAndKeepsTheOwnCastle()
        {
            Game.Start();
            OpenKingdom();
            Game.Press<MyKingdomWindowScript>().VisitRandomButtonHandler();
            Game.Frames(60);
            Assert.False(Services.SceneResources.UIManager.VisitingFailedCanvas.GetWindow().IsClosed);
            Assert.Equal("Normal", Services.GlobalData.GameState.Current);
            Assert.False(Services.VisitService.Visiting);
            Assert.True(Services.PlayerService.IsPlaySessionLoaded);
        }
    }
}
