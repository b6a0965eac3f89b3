using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Sugar.Data;
using Sugar.Packages;
using Sugar.Serializer;
using Sugar.Services.Startup;
using Sugar.Tutorial;
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Plots;
using Sugar.WorldObjects.Worlds;
using Xunit;
using Bank = Sugar.AbstractObjects.Bank;
using LevelRuntime = Sugar.AbstractObjects.Levels.LevelRuntime;
using ShapeRuntime = Sugar.AbstractObjects.ShapeRuntime;

namespace Sugar.Tests
{
    /// <summary>
    /// The committed embedded packages and default save, read as the start reads them.
    /// </summary>
    public class ContentTests
    {
        static readonly string Resources = FindResources();
        static readonly ProtoSerializerService Serializer = new ProtoSerializerService();

        static string FindResources()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "003_Sugar"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return Path.Combine(dir, "003_Sugar", "Resources");
        }

        static T Package<T>(string name)
        {
            return Serializer.DeserializeProtoObject<T>(File.ReadAllBytes(Path.Combine(Resources, "Packages", name)));
        }

        [Fact]
        public void PackagesHoldWhatTheStartAndTheJobsRead()
        {
            var meta = Package<MetadataPackage>(RepositoryLoader.EmbeddedMetadataPackageName);
            var files = Package<FilePackage>(RepositoryLoader.EmbeddedFilePackageName);
            var balancing = meta.BalancingData;
            Assert.Contains(balancing.RoomTypes, r => r.Name == "Kitchen");
            Assert.True(balancing.ExpLevels.Count > 0 && balancing.PlotLevels.Count > 0 && balancing.DailyConfig.Days.Count > 0);
            Assert.Equal(balancing.Coffer.MaxCofferLevel, balancing.Coffer.Upgrades.Count);
            Assert.All(balancing.Categories, c => Assert.NotEmpty(c.Subcategories));
            Assert.Equal(new[] { "Knight", "Merchant" }, balancing.Camps.Select(c => c.CampName));
            Assert.NotEmpty(balancing.IAPStoreConfig.GoldButtons);
            Assert.NotEmpty(balancing.RushConfig.ItemRushCosts.Buckets);
            Assert.Equal(new[] { "Knight", "Merchant" }, meta.Quests.Select(q => q.Type));
            Assert.Equal(300, meta.Quests[1].Duration.Value);
            // Empty requirements and chances still arrive as objects: the quest rules read them unchecked.
            Assert.All(meta.Quests, q => Assert.True(q.Visible != null && q.Prereq != null && q.Rewards.Experience3 != null && q.Rewards.Item4 != null));
            Assert.Equal(new[] { "General", "Room" }, meta.Tasks.Select(t => t.Type).Distinct().OrderBy(t => t));

            // Item names are looked up lower-cased; every image and thumbnail names a shipped file.
            var fileIds = files.ItemFiles.Files.Select(f => f.Id).ToList();
            Assert.All(meta.Items, i => Assert.Equal(i.Name.ToLower(), i.Name));
            Assert.All(meta.Items.SelectMany(i => i.Images.Select(m => m.FileId).Append(i.ThumbnailFileId)), id => Assert.Contains(id, fileIds));
            Assert.Equal(2, meta.Items.Where(i => i.Buyable).Select(i => i.Category).Distinct().Count());

            // Every dialog the tutorial and the tasks name exists, and each message's speaker has a portrait.
            var steps = (IEnumerable<StepInfo>)typeof(TutorialManager).GetMethod("Steps", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var named = steps.Select(s => s.DialogName).Concat(meta.Tasks.Select(t => t.BeginningDialog)).Where(n => n != null);
            Assert.All(named, n => Assert.Contains(meta.Dialogs, d => d.Name == n));
            Assert.All(meta.Dialogs.SelectMany(d => d.Messages), m =>
            {
                var variant = meta.Speakers.First(s => s.Name == m.SpeakerName).Variants.First(v => v.Name == m.VariantName);
                Assert.Contains(files.PortraitFiles.Files, p => p.File.Id == variant.PortraitFileId);
            });
        }

        [Fact]
        public void DefaultSaveIsAStartingCastleInTheGamesSchema()
        {
            var items = Package<MetadataPackage>(RepositoryLoader.EmbeddedMetadataPackageName).Items.Select(i => i.Name).ToList();
            string path = Path.Combine(Path.GetTempPath(), "sugar-default-" + Guid.NewGuid().ToString("N"));
            File.Copy(Path.Combine(Resources, "DefaultData", "default.bytes"), path);
            var connection = new PlayerDatabaseConnection(path);
            try
            {
                var data = new GameDataManager(() => connection.SQLiteConnection);
                var world = data.FindAll<WorldRuntime>().Single();
                var plots = data.FindAll<PlotRuntime>().ToList();
                var shapes = data.FindAll<ShapeRuntime>().ToList();
                Assert.Single(plots, p => p.First);
                Assert.All(plots, p => Assert.Single(shapes, s => s.Id == p.ShapeId));
                var camps = data.FindAll<CampRuntime>().ToList();
                Assert.Equal(new[] { "KnightCamp", "MerchantCamp" }, camps.Select(c => c.Type));
                Assert.All(camps, c => Assert.Single(shapes, s => s.Id == c.ShapeId));
                var objects = data.FindAll<CofferRuntime>().Cast<Object2D>().Concat(data.FindAll<TreeRuntime>()).Concat(data.FindAll<TerrainRuntime>()).ToList();
                Assert.All(objects, o => Assert.Contains(o.Name, items));
                Assert.All(objects, o => Assert.True(o.ParentId == world.Id || plots.Any(p => p.Id == o.ParentId)));
                Assert.Equal(1, data.FindAll<LevelRuntime>().Single().Current);
                Assert.Equal(3, data.FindAll<Bank>().Count());
                Assert.Equal("Down", data.FindAll<GlobalData>().Single().WallState);

                // New ids come after every stored row's.
                int lastId = objects.Select(o => o.Id).Concat(shapes.Select(s => s.Id)).Concat(plots.Select(p => p.Id)).Max();
                Assert.True(connection.GenerateId() > lastId);
            }
            finally
            {
                connection.CloseConnection();
                File.Delete(path);
            }
        }
    }
}
