using System;
using System.Linq;
using Sugar.UI;
using Sugar.UI.SelectRoom;
using Sugar.WorldObjects.Items.Behavior;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.Navigation;
using UnityEngine;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    /// <summary>
    /// From the game's start: a room's tasks bring its NPC, who then walks a path found over the castle floor.
    /// </summary>
    [Collection("Game")]
    public class NpcTests
    {
        static FindPathCompleteArgs FindPath(Vector3 target, INavController nav)
        {
            FindPathCompleteArgs found = null;
            Application.SystemServices.NavManager.FindPath(target, nav, a => found = a);
            Game.Frames(1);
            return found;
        }

        [Fact]
        public void CompletingTheKitchenTaskBringsTheCookWhoWalksAFoundPathInsideTheRoom()
        {
            Game.Start();
            NpcBehavior.DisableActions = true;
            var services = Application.SystemServices;
            var sm = services.SystemManager;
            var cook = sm.NpcManager.ArtAssetObjectRepository.Single(a => a.Npc.Room == "Kitchen");

            // The kitchen is built as a player builds it; its first task is the one the cook needs.
            services.GlobalData.GameState.Set("Build");
            var select = (SelectRoomCanvasScript)services.SceneResources.UIManager.RoomsCanvas;
            select.SelectRoom("Kitchen");
            select.OnBuildRoom();
            var space = sm.BuildModeManager.BlueprintManager.BlueprintController.SelectedRoom.SpaceController;
            services.GlobalData.Bank1.Balance = 10000;
            ((RoomConstructionCanvasScript)services.SceneResources.UIManager.RoomConstructionCanvas).OnAcceptClicked();
            Game.Frames(5);
            Func<NpcController> arrived = () => sm.NpcManager.Controllers.SingleOrDefault(n => n.RoomOwner == space && n.ToolData == cook);
            Assert.Null(arrived());
            sm.TasksManager.CompleteTask(sm.TasksManager.ActiveRoomTasks.First(t => t.ParentId == space.Id).TaskId);
            var npc = arrived();
            Assert.Equal("Cook", npc.Type);
            Game.Frames(2);
            var behavior = npc.RenderedItem.Behavior;
            var nav = (NavController)behavior.NavController;

            // The new room has no door, so the ground past its wall is out of reach; a corner inside is not.
            var room = space.RenderedObject.BoxCollider.bounds;
            Assert.False(FindPath(room.center + new Vector3(room.extents.x + 1, 0, 0), nav).Success);
            var target = new Vector3(room.min.x + 0.75f, 0, room.min.z + 1.25f);
            var path = FindPath(target, nav).Path;
            Assert.True(path.Count >= 2);
            Assert.Equal(target, path.Last().Target);

            var start = nav.Position;
            behavior.CurrentTarget = target;
            behavior.CurrentTargetSet = true;
            behavior.UpdatePath();
            Game.Frames(3);
            Assert.Equal(NpcBehavior.NpcStatus.Walking, behavior.CurrentCommand.Status);
            Assert.NotEqual(start, nav.Position);
            for (int i = 0; i < 1200 && behavior.CurrentTargetSet; i++) Game.Frames(1);
            Assert.True(Vector3.Distance(target, nav.Position) < 0.01f);
            Assert.Equal(NpcBehavior.NpcStatus.Idling, behavior.CurrentCommand.Status);
            NpcBehavior.DisableActions = false;
        }
    }
}
