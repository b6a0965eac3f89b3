using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.UI.Plots;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Plots;
using UnityEngine;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    [Collection("Game")]
    public class WorldObjectTests
    {
        const float Tile = 1f / 11f;

        // A floor grid 4 x 4 m (44 tiles) at (10, 0, 10), as RenderedFloorFactory sets one up.
        static LocalGridScript Floor()
        {
            var grid = new GameObject("Floor").AddComponent<LocalGridScript>();
            grid.transform.position = new Vector3(10, 0, 10);
            grid.MovementFace = CubemapFace.PositiveY;
            grid.MovementBounds = new Vector3(44, 0, 44);
            return grid;
        }

        // An item of 2 x 2 tiles whose box starts at its pivot, shrunk as ItemPlacement's probe is.
        static GameObject Item(Vector3 pivot)
        {
            var item = new GameObject("Item");
            var box = item.AddComponent<BoxCollider>();
            box.size = new Vector3(2, 2, 2) * Tile - Constants.Shrink;
            box.center = new Vector3(1, 1, 1) * Tile;
            item.transform.position = pivot;
            return item;
        }

        [Fact]
        public void MovedItemSnapsToTheGridAndAnOverlappingSpotIsRefused()
        {
            var grid = Floor();
            var dropped = new Vector3(11.04f, 0, 11.3f);
            var snapped = grid.ToWorldPosition(grid.SnapToGrid(grid.ToLocalPosition(dropped), 1));
            Assert.Equal(10 + 11 * Tile, snapped.x, 4);
            Assert.Equal(10 + 14 * Tile, snapped.z, 4);

            var blocker = Item(snapped).GetComponent<BoxCollider>();
            var moved = Item(snapped);
            var result = Placement.FindVacant(moved, new List<BoxCollider> { blocker }, grid, 10, 1);
            Assert.True(result.Success);
            var spot = new Bounds(result.WorldLocation, moved.GetComponent<BoxCollider>().bounds.size);
            Assert.False(spot.Intersects(blocker.bounds));
            Assert.Equal(2 * Tile, Vector3.Distance(spot.center, moved.GetComponent<BoxCollider>().bounds.center), 4);
        }

        [Fact]
        public void ASpotOffTheGridOrWithNoRoomLeftIsRefused()
        {
            var grid = Floor();
            var nearEdge = Item(new Vector3(13.95f, 0, 12));
            Assert.Equal(Rectangle.BoundsCheck.PartiallyInside, grid.CheckAgainstBounds(nearEdge.GetComponent<BoxCollider>().bounds));

            var everything = new GameObject("Rock").AddComponent<BoxCollider>();
            everything.center = new Vector3(12, 0, 12);
            everything.size = new Vector3(4, 1, 4);
            var result = Placement.FindVacant(Item(new Vector3(12, 0, 12)), new List<BoxCollider> { everything }, grid, 30, 1);
            Assert.False(result.Success);
        }

        static UnlockPlotPanelScript[] Signs()
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(UnlockPlotPanelScript)).OfType<UnlockPlotPanelScript>().Where(p => p.SignButton.activeInHierarchy).ToArray();
        }

        [Fact]
        public void TheFirstPlotIsUnlockedForItsPriceNotWithoutTheGoldAndThenTheOthersAreLevelConstrained()
        {
            Game.Start();
            var services = Application.SystemServices;
            var plots = services.SystemManager.PlotsManager;
            var bank = services.GlobalData.Bank1;
            var level = services.GlobalData.Level;
            services.SystemManager.TutorialManager.Stop();
            Assert.Equal(1, level.CurrentLevel);

            var sign = Assert.Single(Signs());
            var plot = (PlotController)sign.RenderedObject.Controller;
            Assert.True(plot.First);
            int price = services.Repositories.Balancing.PlotLevels[0].Cost;
            bank.Balance = price - 1;
            sign.SignButtonClicked();
            Game.Press<PlotUnlockCanvasScript>().OnUnlockClicked();
            Game.Frames(3);
            Assert.Equal(price - 1, bank.Balance);
            Assert.Contains(plot, plots.Controllers);

            bank.Balance = price + 200;
            int xp = level.CurrentExperience;
            sign.SignButtonClicked();
            Game.Press<PlotUnlockCanvasScript>().OnUnlockClicked();
            Game.Frames(3);
            // The price is taken; the general task for a first plot is completed, pays its reward and activates
            // the task it triggers.
            var task = services.Repositories.TaskRepository.Values.Single(t => t.GeneralObjectives != null && t.GeneralObjectives.Any(o => o.PlotUnlockedEnabled));
            Assert.Equal(200 + task.Reward.Standard, bank.Balance);
            Assert.Equal(xp + task.Reward.XP, level.CurrentExperience);
            var tasks = services.SystemManager.TasksManager;
            Assert.Equal(new[] { task.TaskId }, tasks.GetCompletedGeneralTasks());
            Assert.Equal(new[] { "general-wood" }, tasks.ActiveGeneralTasks.Select(t => t.TaskId));
            Assert.DoesNotContain(plot, plots.Controllers);
            Assert.Equal(1, services.GlobalData.UnlockedPlotCount);
            services.SystemManager.SaveData();
            Assert.Equal(plots.Controllers.Count, services.SystemManager.GameDataManager.FindAll<PlotRuntime>().Count());

            // The rest: no sign; tapped, one shows the lock, which tells the level that allows the next plot.
            Assert.Empty(Signs());
            Assert.All(plots.Controllers, p => Assert.Equal("LevelConstrained", p.State.Current));
            var other = plots.Controllers[0];
            Game.Tap(other.RenderedObject.UnityGameObject);
            var panel = UnityEngine.Object.FindObjectsOfType(typeof(UnlockPlotPanelScript)).OfType<UnlockPlotPanelScript>().Single(p => p.RenderedObject.Controller == other);
            Assert.True(panel.LockButton.activeInHierarchy);
            panel.LockButtonClicked();
            Assert.Contains("level 3", Game.Press<PlotLevelConstrainedCanvasScript>().LevelText.text);
        }
    }
}
