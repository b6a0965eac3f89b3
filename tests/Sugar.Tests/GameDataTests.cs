using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Sugar.AbstractObjects;
using Sugar.AbstractObjects.Levels;
using Sugar.AbstractObjects.Storages;
using Sugar.Balancing;
using Sugar.Data;
using Xunit;

namespace Sugar.Tests
{
    /// <summary>
    /// Save and load through GameDataManager on a save opened by PlayerDatabaseConnection. The scene root that
    /// sets Application.SystemServices is not there yet, so a proxy answers the few services these paths read.
    /// </summary>
    [Collection("Application.SystemServices")]
    public class GameDataTests
    {
        public class Services : DispatchProxy
        {
            public Dictionary<string, object> Answers;
            protected override object Invoke(MethodInfo method, object[] args) { return Answers[method.Name.Replace("get_", "")]; }
        }

        static ISystemServices Fake(Dictionary<string, object> answers)
        {
            ISystemServices services = DispatchProxy.Create<ISystemServices, Services>();
            ((Services)(object)services).Answers = answers;
            return services;
        }

        static string NewSave()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            System.IO.File.WriteAllBytes(path, new byte[0]);
            return path;
        }

        [Fact]
        public void GlobalsLevelBanksAndGlobalDataComeBackFromTheSave()
        {
            string path = NewSave();
            var db = new PlayerDatabaseConnection(path);
            var levels = new List<ExpLevel> { new ExpLevel { Number = 2, XP = 50 }, new ExpLevel { Number = 3, XP = 100 }, new ExpLevel { Number = 4, XP = 200 } };
            Application.SystemServices = Fake(new Dictionary<string, object> { ["Repositories"] = new Repositories { Balancing = new BalancingData { ExpLevels = levels } } });
            var data = new GameDataManager(() => db.SQLiteConnection);
            // What Global.Save writes: the level's data, the three banks, the GlobalData row.
            data.Save(new LevelController(new LevelRuntime { Id = db.GenerateId(), Current = 3, CurrentExperience = 40 }).GetData());
            var banks = new[] { new Bank("bank1", 120), new Bank("bank2", 5), new Bank("bank3", 9) };
            foreach (Bank bank in banks) { bank.Id = db.GenerateId(); data.Save(bank); }
            data.Save(new GlobalData { Id = db.GenerateId(), Prestige = 250, WallState = "Up", TutorialAStep = "4", CompletedTasks = "a|b" });
            banks[0].Balance = 80;
            data.Save(banks[0]);
            db.CloseConnection();

            db = new PlayerDatabaseConnection(path);
            // What Global.Load reads back: the first level row into a LevelController, banks in stored order.
            var level = new LevelController(data.FindAll<LevelRuntime>().Single());
            Assert.Equal(new[] { 3, 40, 200 }, new[] { level.CurrentLevel, level.CurrentExperience, level.RequiredXP });
            Assert.Equal(new[] { "bank1:80", "bank2:5", "bank3:9" }, data.FindAll<Bank>().Select(b => b.BankName + ":" + b.BankBalance));
            GlobalData row = data.FindAll<GlobalData>().Single();
            Assert.Equal(new object[] { 250, "Up", "4", "a|b" }, new object[] { row.Prestige, row.WallState, row.TutorialAStep, row.CompletedTasks });
            Assert.Equal(row.Id, data.Get<GlobalData>(row.Id).Id);
            Assert.Null(data.Find<GlobalData>(row.Id + 100));
            db.CloseConnection();
        }

        [Fact]
        public void StorageManagerSaveThenLoadGivesBackItsControllersWithoutTheDestroyedOne()
        {
            var db = new PlayerDatabaseConnection(NewSave());
            var systemManager = (SystemManager)RuntimeHelpers.GetUninitializedObject(typeof(SystemManager));
            typeof(SystemManager).GetProperty("GameDataManager").SetValue(systemManager, new GameDataManager(() => db.SQLiteConnection));
            Application.SystemServices = Fake(new Dictionary<string, object> { ["SystemManager"] = systemManager });
            var storages = new StorageManager();
            storages.Create(new StorageRuntime { Id = 7, Name = "Throne", ControllerType = "Item", State = "Delivery", TimeRemaining = 30, Viewed = true });
            storages.Create(new StorageRuntime { Id = 8, Name = "Bench", ControllerType = "Item", State = "Normal", Viewed = true });
            storages.Save();
            storages.Destroy(storages.Find(8));
            storages.Save();

            var loaded = new StorageManager();
            IEnumerator load = loaded.Load();
            while (load.MoveNext()) { }
            StorageController throne = loaded.Controllers.Single();
            Assert.Equal(new object[] { 7, "Throne", "Delivery", 30L }, new object[] { throne.Id, throne.Name, throne.ItemState, throne.TimeRemaining });
            db.CloseConnection();
        }

        [Fact]
        public void GetFileReadsBackWhatSaveFileWroteAndNullForNoFile()
        {
            var file = new Sugar.Common.File { Id = "i6-" + Path.GetRandomFileName(), Name = "crest", Data = System.Convert.ToBase64String(new byte[] { 1, 2, 3 }) };
            Sugar.Common.PathUtility.SaveFile(file, Auth.EncryptionKey, Auth.EncryptionIV);
            Sugar.Common.File read = new Repositories().GetFile(file.Id);
            System.IO.File.Delete(Path.Combine(Sugar.Common.PathUtility.GetFilesDirectory(), file.Id));
            Assert.Equal(new object[] { "crest", new byte[] { 1, 2, 3 } }, new object[] { read.Name, read.GetData() });
            Assert.Null(new Repositories().GetFile(file.Id));
        }
    }
}
