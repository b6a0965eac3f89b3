using System;
using System.Collections.Generic;
using System.Linq;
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
        public void PlacingTheKitchenTableBringsTheCookWhoWalksAFoundPathInsideTheRoomByHimself()
        {
            var sm = TaskTests.Start().SystemManager;
            var cook = sm.NpcManager.ArtAssetObjectRepository.Single(a => a.Npc.Room == "Kitchen");

            // The kitchen is built (as in tutorial A) and, past the tutorials, its first task met; that brings the cook.
            TaskTests.BuildKitchen();
            Game.SkipTutorials();
            var space = sm.SpacesManager.Controllers.Single();
            Func<NpcController> arrived = () => sm.NpcManager.Controllers.SingleOrDefault(n => n.RoomOwner == space && n.ToolData == cook);
            Assert.Null(arrived());
            StoreTests.BuyTable();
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

            // Idle loops end every second; once he has idled past his longest wait (the device clock set back, as
            // it cannot pass here) he acts, and about one act in two is a walk home, each to a free cell of the
            // kitchen picked at random: five walks end on at least three cells.
            var cells = new HashSet<Vector3>();
            for (int walk = 0; walk < 5; walk++)
            {
                for (int i = 0; i < 1200 && behavior.CurrentCommand.Status != NpcBehavior.NpcStatus.Walking; i++)
                {
                    if (i % 30 == 0) behavior.LastCheck = DateTime.Now.AddMilliseconds(-behavior.MaximumWait);
                    Game.Frames(1);
                }
                Assert.Equal(NpcBehavior.NpcStatus.Walking, behavior.CurrentCommand.Status);
                Assert.True(behavior.CurrentTargetSet);
                for (int i = 0; i < 1200 && behavior.CurrentTargetSet; i++) Game.Frames(1);
                Assert.True(Vector3.Distance(behavior.CurrentTarget, nav.Position) < 0.01f);
                Assert.NotEqual(NpcBehavior.NpcStatus.Walking, behavior.CurrentCommand.Status);
                Assert.True(room.Contains(new Vector3(nav.Position.x, room.center.y, nav.Position.z)));
                cells.Add(behavior.CurrentTarget);
            }
            Assert.True(cells.Count >= 3, cells.Count + " cells");
        }
    }
}
