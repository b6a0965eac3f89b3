using System;
using System.Linq;
using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.UI;
using Sugar.UI.SelectRoom;
using Sugar.WorldObjects;
using Sugar.WorldObjects.BuildMode.Rooms;
using Sugar.WorldObjects.Floors;
using Sugar.WorldObjects.Spaces;
using Sugar.WorldObjects.Walls;
using UnityEngine;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    /// <summary>
    /// Rooms in build mode from the game's start on: a new one chosen from the room types, a wall dragged out,
    /// accepted through the construction panel; a built one turned or deleted; walls and camera from the slideout.
    /// </summary>
    [Collection("Game")]
    public class RoomTests
    {
        // Build mode, a new room of that type from the room list; with drag, its south wall dragged 4 tiles out:
        // the screen move that the camera turns into that ground move.
        static RoomController NewRoom(string type, bool drag)
        {
            Game.Press<HudMainCanvasScript>().OnBuildPressed();
            Game.Frames(3);
            Game.Press<HudBuildCanvasScript>().OnBuildNewRoomClicked();
            Game.Frames(3);
            var select = Game.Press<SelectRoomCanvasScript>();
            select.OnRoomButtonSelected(type);
            Assert.True(select.BuildRoomButton.interactable);
            select.OnBuildRoom();
            Game.Frames(3);
            var room = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController.SelectedRoom;
            Assert.Equal(type, room.RoomName);
            if (drag)
            {
                float depth = room.WestPartition.Length;
                var wall = room.SouthPartition.RenderedObject.UnityGameObject;
                var dragger = wall.GetComponentInChildren<Draggable>(true);
                var camera = Application.SystemServices.SceneResources.WorldCamera;
                Vector3 right = camera.ScreenDeltaToWorldDelta(Vector2.right * dragger.MoveFactor, Vector3.up), up = camera.ScreenDeltaToWorldDelta(Vector2.up * dragger.MoveFactor, Vector3.up);
                Func<Vector3, Vector2> screen = v => new Vector2(Vector3.Dot(right, v) / right.sqrMagnitude, Vector3.Dot(up, v) / up.sqrMagnitude);
                Game.Drag(dragger.gameObject, screen(-wall.transform.forward * 2 / Constants.TilesPerMeter));
                Assert.Equal(depth + 4 / Constants.TilesPerMeter, room.WestPartition.Length, 3);
                Assert.True(room.Cost > room.BaseCost);
            }
            return room;
        }

        [Fact]
        public void NewRoomIsPaidForAndSavedWithWallsAndFloorAndRefusedWhenGoldIsShort()
        {
            Game.Start();
            var services = Application.SystemServices;
            var sm = services.SystemManager;
            var bank = services.GlobalData.Bank1;
            var data = sm.GameDataManager;
            sm.TutorialManager.Stop();

            var room = NewRoom("Kitchen", true);
            bank.Balance = room.Cost + 500;
            var space = room.SpaceController;
            float depth = room.WestPartition.Length;
            Game.Press<RoomConstructionCanvasScript>().OnAcceptClicked();
            Game.Frames(5);
            Assert.Equal(500, bank.Balance);
            Assert.Equal("Normal", services.GlobalData.GameState.Current);
            sm.SaveData();
            var saved = Assert.Single(data.FindAll<SpaceRuntime>());
            Assert.Equal(new object[] { space.Id, "Built" }, new object[] { saved.Id, saved.State });
            Assert.Equal(depth, data.Get<ShapeRuntime>(saved.ShapeId).Height, 3);
            Assert.Equal(4, data.FindAll<WallRuntime>().Count(w => w.ParentId == space.Id));
            Assert.Single(data.FindAll<FloorRuntime>(), f => f.ParentId == space.Id);

            // Short of gold: the need-more-gold notice takes the player out of build mode and the room is dropped.
            room = NewRoom("Great Hall", false);
            bank.Balance = room.Cost - 1;
            Game.Press<RoomConstructionCanvasScript>().OnAcceptClicked();
            Game.Frames(5);
            Assert.Equal(room.Cost - 1, bank.Balance);
            Assert.Equal("Normal", services.GlobalData.GameState.Current);
            Assert.Single(sm.SpacesManager.Controllers);
        }

        [Fact]
        public void WallsRaisedAndLoweredAndCameraTurnedFromTheSlideoutPanelAreSavedAndTheCameraButtonEntersCameraMode()
        {
            Game.Start();
            var services = Application.SystemServices;
            services.SystemManager.TutorialManager.Stop();
            NewRoom("Kitchen", false);
            Game.Press<RoomConstructionCanvasScript>().OnAcceptClicked();
            Game.Frames(5);
            Func<bool> collapsed = () => services.SystemManager.WallsManager.Controllers.All(w => w.RenderedWall.Collapsed);
            Assert.True(collapsed());
            Func<Vector3> floor = () => services.SystemManager.FloorsManager.Controllers.Single(f => f.ParentType == "Space").RenderedObject.UnityGameObject.transform.position;
            var built = floor();

            // A tap on the walls toggle: its prefab flips it, then hands it to the panel's handler.
            var slide = Game.Press<SlideoutPanelCanvasScript>();
            Action walls = () => { slide.WallsButton.ToggleState(false); slide.OnWallsPressed(slide.WallsButton); };
            slide.OnSlidePanelPressed();
            Game.Click("WallsButton", walls);
            slide.OnRotatePressed();
            Game.Frames(30);
            Assert.Equal("Up", services.GlobalData.WallState.Current);
            Assert.Equal(4, services.SystemManager.WallsManager.Controllers.Count(w => !w.RenderedWall.Collapsed));
            Assert.Equal(1, services.SceneResources.WorldCamera.Orientation);
            slide.OnCameraPressed();
            Game.Frames(3);
            Assert.Equal("Camera", services.GlobalData.GameState.Current);

            Engine.SendApplicationPause(true);
            Game.Frames(3);
            Game.Start(Game.Folder, acceptTerms: false);
            services = Application.SystemServices;
            Assert.Equal("Up", services.GlobalData.WallState.Current);
            Assert.False(collapsed());
            Assert.Equal(0, Vector3.Distance(built, floor()), 3);
            Assert.Equal(1, services.SceneResources.WorldCamera.Orientation);

            slide = Game.Press<SlideoutPanelCanvasScript>();
            slide.OnSlidePanelPressed();
            Game.Click("WallsButton", walls);
            Game.Frames(3);
            Assert.Equal("Down", services.GlobalData.WallState.Current);
            Assert.True(collapsed());
        }

        [Fact]
        public void ABuiltRoomTurnedInBuildModeIsSavedTurnedAndTheOnlyRoomOfItsNameIsNotDeleted()
        {
            Game.Start();
            var sm = Application.SystemServices.SystemManager;
            sm.TutorialManager.Stop();
            NewRoom("Kitchen", false);
            Game.Press<RoomConstructionCanvasScript>().OnAcceptClicked();
            Game.Frames(5);
            int orientation = sm.SpacesManager.Controllers.Single().GetData().LocalOrientation;

            Game.Press<HudMainCanvasScript>().OnBuildPressed();
            Game.Frames(3);
            Game.Tap(sm.BuildModeManager.RoomManager.Controllers.Single().RenderedRoom.UnityGameObject);
            Game.Frames(3);
            var panel = Game.Press<RoomConstructionCanvasScript>();
            panel.OnDeleteRoomClicked();
            Game.Frames(3);
            Assert.NotNull(Game.Press<CannotDeleteRoomInstanceCanvasScript>());
            panel.OnRotateRoomClicked();
            panel.OnAcceptClicked();
            Game.Frames(5);
            sm.SaveData();
            var saved = Assert.Single(sm.GameDataManager.FindAll<SpaceRuntime>());
            Assert.Equal((orientation + 1) % 4, saved.LocalOrientation);
        }
    }
}
