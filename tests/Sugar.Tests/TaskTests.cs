using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Sugar.AbstractObjects.Levels;
using Sugar.Services.Analytics;
using Sugar.Services.Player;
using Sugar.Balancing;
using Sugar.Common;
using Sugar.Data;
using Sugar.Services.CloudMine;
using Sugar.Services.Engine;
using Sugar.Tasks;
using Sugar.Tasks.GeneralTasks;
using Sugar.Tasks.RoomTasks;
using Sugar.UI;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.Spaces;
using UnityEngine;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    /// <summary>
    /// Tasks through TaskManager and the controllers that feed it (items entering Normal, level-ups). The scene
    /// root is not joined yet, so a proxy answers the services these paths read, over a save in a temp file.
    /// </summary>
    [Collection("Application.SystemServices")]
    public class TaskTests
    {
        public class Proxy : DispatchProxy
        {
            public Dictionary<string, object> Answers;
            protected override object Invoke(MethodInfo method, object[] args) { return Answers[method.Name.Replace("get_", "")]; }
        }

        static T Fake<T>(Dictionary<string, object> answers)
        {
            T t = DispatchProxy.Create<T, Proxy>();
            ((Proxy)(object)t).Answers = answers;
            return t;
        }

        static void Set(object target, string property, object value)
        {
            target.GetType().GetProperty(property).SetValue(target, value);
        }

        static TaskData Task(string id, string type, int order, int standard, int premium, string next = null)
        {
            return new TaskData
            {
                TaskId = id, Type = type, Room = "Kitchen", Order = order, Title = id,
                Reward = new Reward { Standard = standard, Premium = premium, XP = 10 },
                Next = next == null ? null : new List<NextTask> { new NextTask { TaskId = next } }
            };
        }

        static string NewSave()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            System.IO.File.WriteAllBytes(path, new byte[0]);
            return path;
        }

        // The services the task paths read, with a TaskManager over an empty save.
        static TaskManager Start(params TaskData[] tasks)
        {
            Engine.Reset();
            var db = new PlayerDatabaseConnection(NewSave());
            var repositories = new Repositories
            {
                TaskRepository = tasks.ToDictionary(t => t.TaskId), ArtAssetObjectRepository = new Dictionary<string, ArtAssetObject>(),
                Balancing = new BalancingData { ExpLevels = new List<ExpLevel> { new ExpLevel { Number = 2, XP = 50 } } }
            };
            var system = (SystemManager)RuntimeHelpers.GetUninitializedObject(typeof(SystemManager));
            typeof(SystemManager).GetField("baseControllerManagers", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(system, new Dictionary<string, BaseControllerManager>());
            Set(system, "GameDataManager", new GameDataManager(() => db.SQLiteConnection));
            Set(system, "TasksManager", new TaskManager());
            Set(system, "SpacesManager", new SpaceManager(null));
            var factory = new RenderedObject2DFactory(new Dictionary<string, ArtAssetObject>(), null);
            Set(system, "NpcManager", new NpcManager(factory));
            Set(system, "CofferManager", new Sugar.WorldObjects.Items.Specialty.CofferManager(factory));
            var player = (PlayerService)RuntimeHelpers.GetUninitializedObject(typeof(PlayerService));
            typeof(PlayerService).GetField("gameSession", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(player, new PlaySession(NewSave()));
            var engine = new EngineService();
            Messages.Post<ulong>(MessageType.CloudMine, CloudMineMessage.UpdateServerTime, 0);
            var camera = new GameObject("UICamera").AddComponent<Camera>();
            var ui = new UIManager(camera);
            var global = new Global();
            global.GameStateChangeCommand.ClearHandlers();
            Application.SystemServices = Fake<ISystemServices>(new Dictionary<string, object>
            {
                ["Repositories"] = repositories, ["SystemManager"] = system, ["GlobalData"] = global, ["PlayerService"] = player,
                ["EngineService"] = engine, ["AnalyticsService"] = new MockAnalyticsService(),
                ["SceneResources"] = Fake<ISceneResources>(new Dictionary<string, object> { ["UIManager"] = ui, ["UICamera"] = camera })
            });
            global.Level = new LevelController(new LevelRuntime { Current = 1 });
            return system.TasksManager;
        }

        static ItemController Item(string category, int quality)
        {
            var item = new ItemController { ToolData = new ArtAssetObject { Name = "stool", Category = category, Quality = quality, Currency = "Standard", Price = 20 } };
            return item;
        }

        // What an item entering Normal asks the task manager (ItemController.CheckForTaskCompletion).
        static bool Place(TaskManager tasks, ItemController item)
        {
            return tasks.CheckForRoomTaskCompletion(item.GetTaskCompletionArgs(), 40, item);
        }

        [Fact(Skip = "CompleteTask opens TaskCompleteCanvas, whose blank prefab's Window is no TaskCompleteWindowScript")]
        public void RoomTaskCompletesWhenItsItemsArePlacedPaysItsRewardAndUnlocksTheNext()
        {
            TaskData decorate = Task("decorate", "Room", 0, 100, 3, "furnish");
            decorate.Objectives = new List<RoomObjectiveData> { new RoomObjectiveData { Count = 2, CategoryEnabled = true, Category = "Decoration", QualityEnabled = true, Quality = 2 } };
            TaskData furnish = Task("furnish", "Room", 1, 0, 0);
            furnish.Objectives = new List<RoomObjectiveData> { new RoomObjectiveData { Count = 1 } };
            TaskManager tasks = Start(decorate, furnish);
            var kitchen = new SpaceController { Id = 40, Room = true, Name = "Kitchen" };
            RoomTaskController task = tasks.CreateRoomTasks(kitchen).Single();

            // Too plain, then of another category: neither counts.
            Assert.False(Place(tasks, Item("Decoration", 1)));
            Assert.False(Place(tasks, Item("Table", 3)));
            Assert.True(Place(tasks, Item("Decoration", 3)));
            Assert.Equal("n:1;", task.GetData().ObjectivesState);

            Assert.True(Place(tasks, Item("Decoration", 2)));
            Assert.True(task.IsComplete);
            Global global = Application.SystemServices.GlobalData;
            Assert.Equal(new[] { 100, 3, 10 }, new[] { global.Bank1.Balance, global.Bank2.Balance, global.Level.CurrentExperience });
            RoomTaskController next = tasks.ActiveRoomTasks.Single();
            Assert.Equal(new object[] { "furnish", 40 }, new object[] { next.TaskId, next.ParentId });
            Assert.Equal(new[] { "decorate" }, tasks.GetCompletedTasks());
        }

        [Fact]
        public void ItemsInDeliveryArePendingUpToTheRemainingCountAndAnAcceptedOneCounts()
        {
            TaskData decorate = Task("decorate", "Room", 0, 0, 0);
            decorate.Objectives = new List<RoomObjectiveData> { new RoomObjectiveData { Count = 2, PremiumEnabled = true, Premium = 5 } };
            TaskManager tasks = Start(decorate);
            RoomObjective objective = tasks.CreateRoomTasks(new SpaceController { Id = 40, Room = true, Name = "Kitchen" }).Single().Objectives[0];
            var dear = Enumerable.Range(1, 3).Select(id => Item("Decoration", 1)).ToList();
            dear.ForEach(item => { item.Id = dear.IndexOf(item) + 1; item.ToolData.Currency = "Premium"; item.ToolData.Price = 5; });

            tasks.CheckForFutureTaskCompletion(Item("Decoration", 1));
            dear.ForEach(tasks.CheckForFutureTaskCompletion);
            // The third is not linked: two pending items already cover the count.
            Assert.Equal(new[] { true, true, false }, dear.Select(item => item.IsLinkedToRoomObjective()));
            Assert.Equal("n:2:1-2;", objective.GetState());

            Assert.True(Place(tasks, dear[0]));
            Assert.False(dear[0].IsLinkedToRoomObjective());
            Assert.Equal("n:1:2;", objective.GetState());
            Assert.True(objective.PendingItemsWillComplete());
        }

        [Fact(Skip = "GeneralTaskCompleted needs SystemManager.TutorialManager and AudioManager: wants the real start")]
        public void GeneralTaskIsActivatedByItsTriggerAndCompletedByTheLevelUp()
        {
            TaskData level = Task("reach-level-2", "General", 0, 0, 5);
            level.Triggers = new GeneralTaskTriggers { PlayerLevelEnabled = true, PlayerLevel = 2 };
            level.GeneralObjectives = new List<GeneralObjectiveData> { new GeneralObjectiveData { Count = 1, PlayerLevelEnabled = true, PlayerLevel = 2 } };
            TaskManager tasks = Start(level);
            IEnumerator load = tasks.Load();
            while (load.MoveNext()) { }
            // Level 1 does not meet the trigger: the task waits inactive.
            Assert.Empty(tasks.ActiveGeneralTasks);

            Application.SystemServices.GlobalData.Level.AddExperience(50);
            Assert.Equal(2, Application.SystemServices.GlobalData.Level.CurrentLevel);
            Assert.Empty(tasks.ActiveGeneralTasks);
            Assert.Equal(new[] { "reach-level-2" }, tasks.GetCompletedGeneralTasks());
            Assert.Equal(5, Application.SystemServices.GlobalData.Bank2.Balance);
        }
    }
}
