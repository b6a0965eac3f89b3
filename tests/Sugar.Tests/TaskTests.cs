using System.Linq;
using Sugar.UI;
using Sugar.UI.LevelUp;
using Sugar.UI.MessageBox;
using Sugar.UI.Plots;
using Sugar.UI.SelectRoom;
using Sugar.UI.TaskComplete;
using Sugar.UI.Tasks;
using Xunit;

namespace Sugar.Tests
{
    /// <summary>Tasks from the game's start on: listed in the task canvas, completed by the player's action, paid.</summary>
    [Collection("Game")]
    public class TaskTests
    {
        // A new player (or one back from that folder's save) past the opening dialog, the tutorial stopped.
        internal static ISystemServices Start(string folder = null)
        {
            Game.Start(folder);
            ReadDialogs();
            Application.SystemServices.SystemManager.TutorialManager.Stop();
            return Application.SystemServices;
        }

        static void ReadDialogs()
        {
            var dialogs = Application.SystemServices.SystemManager.DialogManager;
            while (dialogs.CurrentDialog != null) dialogs.NextMessage();
        }

        // The player unlocks a plot from its sign and taps the queued banner away; returns the price.
        internal static int UnlockPlot()
        {
            Game.Press<UnlockPlotPanelScript>().SignButtonClicked();
            var unlock = Game.Press<PlotUnlockCanvasScript>();
            int price = unlock.PlotController.Price();
            unlock.OnUnlockClicked();
            Game.Frames(2);
            Game.Press<PlotUnlockedBannerCanvasScript>().GetWindow().Close();
            Game.Frames(30);
            return price;
        }

        static LevelUpCanvasScript Shown()
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(LevelUpCanvasScript)).OfType<LevelUpCanvasScript>().Single(c => !c.GetWindow().IsClosed);
        }

        [Fact]
        public void ExperienceRaisesTheLevelPerExpLevelsShowsTheLevelUpAndUnlocksTheNextPlot()
        {
            var s = Start();
            UnlockPlot();
            Game.Press<TaskCompleteCanvasScript>().OkClick();
            Game.Frames(30);
            Game.Press<ClearPlotCanvasScript>().GetWindow().Close();
            Game.Frames(30);
            var plots = s.SystemManager.PlotsManager.Controllers;
            var level = s.GlobalData.Level;
            Assert.Equal(new[] { 1, 50 }, new[] { level.CurrentLevel, level.CurrentExperience });
            Assert.All(plots, p => Assert.Equal("LevelConstrained", p.State.Current));

            // The other tasks' XP (all but the palace's 50) brings a new player to level 3: 100 XP to level 2,
            // 120 more to level 3 (Balancing.ExpLevels), 20 left over.
            level.AddExperience(s.Repositories.TaskRepository.Values.Sum(t => t.Reward.XP) - 50);
            Assert.Equal(new[] { 3, 20, 150 }, new[] { level.CurrentLevel, level.CurrentExperience, level.RequiredXP });
            // One alert at a time: level 2's, then tutorial B's dialog that level 2 triggers, then level 3's.
            Assert.Equal("2", Shown().LevelText.text);
            Shown().OkClick();
            Game.Frames(30);
            Assert.True(s.GlobalData.TriggerTutorialB);
            ReadDialogs();
            Game.Frames(30);
            Assert.Equal("3", Shown().LevelText.text);
            Assert.Contains(plots, p => p.State.Current == "Unlockable");
        }
    
        [Fact]
        public void ExperienceBeyondTheLastExpLevelStopsAtItAndKeepsLessThanItsXP()
        {
            var level = Start().GlobalData.Level;
            level.AddExperience(100000);
            var top = Application.SystemServices.Repositories.Balancing.ExpLevels.Last();
            Assert.Equal(top.Number, level.CurrentLevel);
            Assert.InRange(level.CurrentExperience, 0, top.XP - 1);
        }

        internal static void BuildKitchen()
        {
            Game.Press<HudMainCanvasScript>().OnBuildPressed();
            Game.Frames(3);
            Game.Press<HudBuildCanvasScript>().OnBuildNewRoomClicked();
            Game.Frames(3);
            var select = Game.Press<SelectRoomCanvasScript>();
            select.OnRoomButtonSelected("Kitchen");
            select.OnBuildRoom();
            Game.Frames(3);
            Game.Press<RoomConstructionCanvasScript>().OnAcceptClicked();
            Game.Frames(5);
        }

        [Fact]
        public void ABuiltKitchenGetsItsFirstRoomTaskListedWithItsObjective()
        {
            var s = Start();
            BuildKitchen();
            var kitchen = s.SystemManager.SpacesManager.Controllers.Single();
            var task = Assert.Single(s.SystemManager.TasksManager.ActiveRoomTasks);
            Assert.Equal(new object[] { "kitchen-1", kitchen.Id }, new object[] { task.TaskId, task.ParentId });

            Game.Press<HudMainCanvasScript>().OnTasksPressed();
            Game.Frames(2);
            var row = Game.Press<TaskCanvasScript>().RoomTasks.GetComponentsInChildren<RoomTaskScript>().Single();
            Assert.Equal("A Place to Eat", row.Title.text);
            Assert.Equal(new[] { "Place a kitchen table" }, row.GetComponentsInChildren<RoomObjectiveScript>().Select(o => o.Text.text));
        }
    
        [Fact]
        public void Kitchen1KeptOverARestartIsMetByPlacingTheKitchenTableCompletedPaidAndUnlocksKitchen2()
        {
            Start();
            BuildKitchen();
            // Saved on pause, the unfinished room task comes back active after a restart.
            UnityEngine.Engine.SendApplicationPause(true);
            Game.Frames(3);
            var s = Start(Game.Folder);
            Assert.Equal(new[] { "kitchen-1" }, s.SystemManager.TasksManager.ActiveRoomTasks.Select(t => t.TaskId));
            var global = s.GlobalData;
            int gold = global.Bank1.Balance, xp = global.Level.CurrentExperience, prestige = global.Prestige;
            StoreTests.BuyTable();
            Game.Press<HudDesignCanvasScript>().OnBackClicked();
            // A new room queues the notifications prompt (unless an earlier start in this process accepted it: Config's
            // path is static) ahead of the completion; closed, not accepted, so it carries nothing over.
            Game.Press<PushNotificationCanvasScript>()?.GetWindow().Close();
            Game.Frames(30);
            Assert.Equal("A Place to Eat", Game.Press<TaskCompleteCanvasScript>().Title.text);
            Assert.Contains("kitchen-1", s.SystemManager.TasksManager.GetCompletedTasks());
            Assert.Equal(new[] { "kitchen-2" }, s.SystemManager.TasksManager.ActiveRoomTasks.Select(t => t.TaskId));
            // The table's price back as the task's 100 gold; 50 XP; 5 prestige besides the table's own (quality 1).
            Assert.Equal(gold - 100 + 100, global.Bank1.Balance);
            Assert.Equal(new[] { xp + 50, prestige + global.ConvertQualityToPrestige(1) + 5 }, new[] { global.Level.CurrentExperience, global.Prestige });
        }
    }
}
